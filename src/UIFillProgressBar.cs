using UnityEngine;

/// <summary>
/// Bar that fills in proportion to its value: the foreground is scaled along x from 0 to valueMax.
/// </summary>
public class UIFillProgressBar : MonoBehaviour {
	public Transform foreground;
	public int valueMax = 100;

	public void SetValueCurrent(int value) {
		Vector3 scale = foreground.localScale;
		scale.x = Mathf.Clamp01((float)value / valueMax);
		foreground.localScale = scale;
	}
}
