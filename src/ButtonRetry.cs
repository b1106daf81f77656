/*
 * Button handler that restarts the current level through WofGame.Retry.
 */
using UnityEngine;

public class ButtonRetry : MonoBehaviour {

	void OnClick () {
        WofGame.Retry();
	}
}
