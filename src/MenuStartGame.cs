/*
 * Loads the scene at build index 1 when the button is clicked.
 */
using UnityEngine;

public class MenuStartGame : MonoBehaviour {
	
	void OnClick () {
        Application.LoadLevel(1);
	}
	
}
