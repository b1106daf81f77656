using UnityEngine;

/// <summary>
/// Bar made of a row of blocks, its children: one block is shown per point of value.
/// </summary>
public class UIRepeatProgressBar : MonoBehaviour {
	public void SetValueCurrent(int value) {
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(i < value);
		}
	}
}
