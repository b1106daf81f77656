using UnityEngine;

public class ButtonMenu : MonoBehaviour {

	void OnClick () {
		// Restores normal speed before leaving, since a slowed time scale would otherwise carry
		// into the loaded scene.
		Time.timeScale = 1; //set back in case player just played the real-time powerup
        Application.LoadLevel(0);
	}

}
