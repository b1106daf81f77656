/*
 * BurstWeapon whose reload rocks the barrel to reloadAngle and back, each half taking half of
 * reloadTime with bounce easing. After the first half it throws throwCasingAfterShots casings 0.05
 * s apart. With reloadTime 1 and three casings, they fly out between 0.5 s and 0.6 s. OnDestroy
 * removes the tween chain from Go.
 */
using UnityEngine;
using System.Collections;

public class Shotgun : BurstWeapon
{
	public Transform reloadBarrel;
	
	public float reloadAngle;
	
	public float reloadTime;
	
	private GoTweenChain mBarrelRotate;

	void Start()
	{
		// This Start hides the base one, so the explicit call is what sets up the pools and muzzle
		// flash that ThrowCasing and FireBurst use.
		base.Start();
		
		GoTween intro = new GoTween(reloadBarrel, reloadTime / 2, new GoTweenConfig().localRotation(Quaternion.Euler(0, 0, reloadAngle), false).setEaseType(GoEaseType.BounceOut));
		
		GoTween outro = new GoTween(reloadBarrel, reloadTime / 2, new GoTweenConfig().localRotation(Quaternion.identity, false).setEaseType(GoEaseType.BounceOut));
		
		mBarrelRotate = new GoTweenChain();
		
		mBarrelRotate.append(intro);
		mBarrelRotate.append(outro);
	}
	
	public override IEnumerator Reload()
	{
		mBarrelRotate.restart(true);
		
		yield return new WaitForSeconds(reloadTime / 2);
		
		for (int i = 0; i < throwCasingAfterShots; ++i)
		{
			ThrowCasing();
			
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	void OnDestroy()
	{
		Go.removeTween(mBarrelRotate);
	}
}
