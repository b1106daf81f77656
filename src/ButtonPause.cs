/*
 * Button handler that toggles the game's pause state through WofGame.
 */
using UnityEngine;

public class ButtonPause : MonoBehaviour {
	
	void OnClick () {
	    WofGame.TogglePause();
	}
	
}
