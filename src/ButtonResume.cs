/*
 * On click, resumes the game and then animates the hero HUD back in.
 */
using UnityEngine;

public class ButtonResume : MonoBehaviour {

	void OnClick () {
	    WofGame.Resume();
        
        WofUIManager.ShowHeroUI();
	}
}
