/*
 * Holds game-wide flow and camera data. It caches the main camera's frustum planes and position
 * every frame for other code, and applies frame rate and vsync. It switches between playing,
 * paused, won and lost by setting Time.timeScale, fading the game, stopping audio and showing the
 * matching menu. Awake fills the camera statics so they hold values before the first Update
 * refresh.
 */
using UnityEngine;
using XInputDotNetPure;

public class WofGame : MonoBehaviour
{
	public static Plane[] mainCamPlanes;
	public static Vector3 mainCamPos;
	public static float CAM_CIRCLE_DIST;
	
	public int frameRate = 30;
	public int vsync;
	
	void Awake()
	{
		 mainCamPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		 mainCamPos = Camera.main.transform.position;

		Vector2 nativeResolution = Camera.main.GetComponent<tk2dCamera>().NativeResolution;
		
		// Half the native resolution's diagonal. For example, 1280×720 halves to (640,360), whose
		// length is about 734, reaching from the screen centre to a corner.
		CAM_CIRCLE_DIST = (nativeResolution/2).magnitude;
	}
	
	void Start ()
	{
		Application.targetFrameRate = frameRate;
		QualitySettings.vSyncCount = vsync;
	}
	
	void Update()
	{
		mainCamPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		mainCamPos = Camera.main.transform.position;
	}
	
	void OnApplicationQuit()
	{
		// Both motors are set to zero so the controller stops vibrating when the game quits.
		GamePad.SetVibration(PlayerIndex.One, 0, 0);
	}
	
	public static void Retry()
	{
		Application.LoadLevel(Application.loadedLevel);
		// Pause, LostGame and LevelComplete leave the time scale at 0, and Time.timeScale is
		// global and is not reset by loading a level.
		Time.timeScale = 1;
	}
	
	public static void TogglePause()
	{
		// The exact comparison holds because Pause sets exactly 0 and Resume sets exactly 1.
		if(Time.timeScale == 0)
		{
			Resume();
		}
		else
		{
			Pause();
		}
	}
	
	public static void Resume()
	{
		Time.timeScale = 1;
		WofUIManager.UnFadeGame();
		WofUIManager.HidePauseMenu();
	}
	
	public static void Pause()
	{
		Time.timeScale = 0;
		WofUIManager.FadeGame(.2f);
		WofAudioManager.StopAllSounds();
		WofUIManager.ShowPauseMenu();
	}
	
	public static void LevelComplete()
	{
		Time.timeScale = 0;
		Screen.showCursor = true;
		
		WofUIManager.FadeGame(.8f);
		WofAudioManager.StopAllSounds();
		
		// Level stats are added to the profile before SaveProfile writes it, so this order
		// matters.
		WofLevelData.DumpToProfile();
		WofProfile.SaveProfile();
		
		WofUIManager.ShowLevelCompleteMenu();
	}
	
	public static void LostGame()
	{
		Time.timeScale = 0;
		WofUIManager.FadeGame(.2f);
		WofAudioManager.StopAllSounds();
		
		WofUIManager.ShowRetryMenu();
	}

}
