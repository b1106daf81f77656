/*
 * Runs the main menu's intro. Start restores normal time, caches the main camera and logo
 * animations, and launches two coroutines side by side. One plays the intro music once and then
 * starts a looping track. The other waits for the camera clip, plays the logo, fades in the start
 * button, and slides in two button groups 0.2 seconds apart.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

    public GameObject startButton;
    public GameObject controlsButton;
    public GameObject indiegogoButton;
    public GameObject socialButtonBar;
    
    public AudioSource _mainIntro;
    public AudioSource _mainLoop;
    
    private Animation _cameraAnim;
    private Animation _logoAnim;

	// Use this for initialization
	void Start () {
        Time.timeScale = 1; //set back in case player just played the real-time powerup

        _cameraAnim = Camera.main.GetComponent<Animation>();
        _logoAnim = GameObject.Find("BigLogoWof").GetComponent<Animation>();

        StartCoroutine(AnimateMenu());
        StartCoroutine(WaitForFullToLoop());
        
	}
    
    IEnumerator WaitForFullToLoop() {
        _mainIntro.loop = false;
        _mainIntro.Play();
        // The wait equals the intro clip's length, so the loop starts as the intro ends;
        // WaitForSeconds counts scaled time.
        yield return new WaitForSeconds(_mainIntro.clip.length);
        _mainLoop.loop = true;
        _mainLoop.Play();
    }

    IEnumerator AnimateMenu() {
        // Waits out the camera's default clip, so the logo plays only after the camera intro
        // finishes.
        yield return new WaitForSeconds(_cameraAnim.clip.length);
        _logoAnim.Play();

        yield return new WaitForSeconds(_logoAnim.clip.length);
        
        // Once the logo is done, the camera switches to a separate named clip.
        _cameraAnim.Play("MenuCameraSlowMovement");
        
        startButton.SetActive(true);
        // Alpha is zeroed first so the fade-in starts from invisible rather than from the widgets'
        // design alpha.
        HideObject(startButton);
        FadeInButton(startButton, 0.5f);
        
        yield return new WaitForSeconds(0.2f);
        // Each group tweens from its current position to the position its WidgetHide reports; the
        // 0.2 s waits stagger the three entrances.
        BringFromSides(indiegogoButton.GetComponent<WidgetHide>(), 0.2f);
        
        yield return new WaitForSeconds(0.2f);
        BringFromSides(socialButtonBar.GetComponent<WidgetHide>(), 0.2f);
    }
    
    private void HideObject(GameObject button) {
        UIWidget[] uiWidgets = button.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < uiWidgets.Length; i++)
            uiWidgets[i].alpha = 0;
    }
    
    private void FadeInButton(GameObject button, float duration) {
        UIWidget[] uiWidgets = button.GetComponentsInChildren<UIWidget>();
        for (int i = 0; i < uiWidgets.Length; i++)
            TweenAlpha.Begin(uiWidgets[i].gameObject, duration, 1);
    }
    
    private void BringFromSides(WidgetHide widgetHide, float duration) {
        TweenPosition.Begin(widgetHide.gameObject, duration, widgetHide.GetFinalPosition());
    }

}
