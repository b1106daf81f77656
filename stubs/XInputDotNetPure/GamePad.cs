// Stand-in for XInputDotNetPure (the XInput gamepad wrapper). Here a pretend device: SetVibration
// keeps the last motor values set for each player's pad; nothing reads them back.
namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }

	public static class GamePad
	{
		static readonly float[,] vibration = new float[4, 2];

		public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			vibration[(int)playerIndex, 0] = leftMotor;
			vibration[(int)playerIndex, 1] = rightMotor;
		}
	}
}
