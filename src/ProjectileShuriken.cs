/*
 * Shuriken projectile whose blades spin through a Go tween chain. Awake builds the chain once,
 * turning the blades by the rotation field, relative to their current angle, over 1.2 s. Each
 * Reset restarts it one frame later, and OnDestroy removes the chain from Go.
 */
using UnityEngine;
using System.Collections;

public class ProjectileShuriken : Projectile
{
	public tk2dSprite core;
	
	public Transform blades;
	
	private GoTweenChain mRotateShuriken;
	
	void Awake()
	{
		// The core is the sprite the base checks for visibility.
		mainSprite = core;
		
		mRotateShuriken = new GoTweenChain();
		
		mRotateShuriken.append(new GoTween(blades, 1.2f, new GoTweenConfig().localRotation(new Vector3(0, 0, rotation), true)));
	}
	
	public override void Reset(Vector3 position, Quaternion rotation)
	{
		base.Reset(position, rotation);
		
		StartCoroutine(ExpandShuriken());
	}
	
	public IEnumerator ExpandShuriken()
	{
		// The restart waits one frame after Reset.
		yield return null;
		
		mRotateShuriken.restart(true);
	}
	
	void OnDestroy()
	{
		Go.removeTween(mRotateShuriken);
	}
}
