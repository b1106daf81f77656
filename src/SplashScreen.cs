/*
 * Fades every tk2dSprite under the "Logo" object in, holds it, fades it out, then loads the
 * "Underwater0" level. Update steps a three-state machine timed from _lastUpdated, and OnGUI
 * copies the shared _alpha onto each sprite's color. Start must run first to fill _logoElements
 * and set the first start time.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour 
{
	private enum FadeState
	{
		FadeIn,
		FadeOut,
		Wait
	}

	public float _fadeInTime;
	public float _fadeWaitTime;
	public float _fadeOutTime;
	
	private tk2dSprite[] _logoElements;
	
	private float _lastUpdated = 0;
	private float _alpha = 0;
	
	private FadeState _fadeState = FadeState.FadeIn;

	// Use this for initialization
	void Start () {
		_logoElements = GameObject.Find("Logo").GetComponentsInChildren<tk2dSprite>();
		_fadeState = FadeState.FadeIn;
		
		_lastUpdated = Time.timeSinceLevelLoad;
	}
	
	// Update is called once per frame
	void Update () {
		float now = Time.timeSinceLevelLoad;
		// Time spent in the current phase, because _lastUpdated is reset at each state change.
		float delta = now - _lastUpdated;
		print(delta);
		
		switch(_fadeState)
		{
		case FadeState.FadeIn:
			// Lerp clamps t to 0..1, so with _fadeInTime 2 and delta 1 alpha is 0.5, and past 2 it
			// stays 1.
			_alpha = Mathf.Lerp(0, 1, delta / _fadeInTime);
			
			if(delta > _fadeInTime)
			{
				_fadeState = FadeState.Wait;
				_lastUpdated = now;
			}
			
			break;
		case FadeState.Wait:
			if(delta > _fadeWaitTime)
			{
				_fadeState = FadeState.FadeOut;
				_lastUpdated = now;
			}
			
			break;
		case FadeState.FadeOut:
			_alpha = Mathf.Lerp(1, 0, delta / _fadeOutTime);
			
			if(delta > _fadeOutTime)
			{
				Application.LoadLevel("Underwater0");
			}
			
			break;
		}
		
	}
	
	void OnGUI () {
		for(int i = 0; i < _logoElements.Length; i++)
		{
			Color color = _logoElements[i].color;
			color.a = _alpha;
			_logoElements[i].color = color;
			
		}
	}
}
