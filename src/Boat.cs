using UnityEngine;

/// <summary>
/// Plays its engine sound while its sprite is visible to the main camera, without stacking a second
/// copy.
/// </summary>
public class Boat : GameEntity
{
	public tk2dSprite mainSprite;
	public AudioClip boatSound;

	// Use this for initialization
	void Start ()
	{
		// Create a seperate audio source for this object.
		gameObject.AddComponent<AudioSource> ();
		audio.clip = boatSound;
	}
	
	void FixedUpdate ()
	{
		if (mainSprite.renderer.IsVisibleFrom (Camera.main)) {
			// Checked every physics step, so without this guard the clip would restart constantly.
			if(!WofAudioManager.IsPlaying(boatSound))
				PlaySound(boatSound);
		}
	}
}
