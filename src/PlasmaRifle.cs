/*
 * Charge-shot weapon. The first Fire call while nothing is charged plays the warm-up sound, takes
 * a pooled projectile, pins it to the weapon and freezes it. Later calls keep it at the weapon and
 * grow its sprite toward full scale. ReleaseTrigger fires it through the base Fire(Projectile).
 */
using UnityEngine;

public class PlasmaRifle : FiringWeapon
{
	public float inflateTime;
	
	private Projectile mChargedProjectile;
	
	private Transform mProjectileT;
	
	private tk2dSprite mProjectileSprite;
	
	public void Start()
	{
		base.Start();
	}
	
	public override void Fire(Vector3 target)
	{
		if (mChargedProjectile == null)
		{
			PlaySound(warmupSound);
			
			mChargedProjectile = mProjectilePool.Get() as Projectile;
			mChargedProjectile.gameObject.SetActive(true);
			
			mProjectileT = mChargedProjectile.transform;
			mProjectileT.position = transform.position;
			mProjectileT.rotation = transform.rotation;

			mProjectileSprite = mChargedProjectile.GetComponentInChildren<tk2dSprite>();
			
			mChargedProjectile.Freeze();
		}
		else
		{
			mProjectileT.position = transform.position;
			mProjectileT.rotation = transform.rotation;
			
			// The step shrinks as the scale approaches 1: at 0.5 with inflateTime 2 it grows 0.25
			// per second, so the charge slows near the end.
			float increment = (1 - mProjectileSprite.scale.x) / inflateTime;
			mProjectileSprite.scale += new Vector3(increment * Time.deltaTime, 
				increment * Time.deltaTime,
				0);
			if (mProjectileSprite.scale.x > 1.0f || mProjectileSprite.scale.y > 1.0f)
			{
				// Overshoot from a long frame is clamped to exactly 1.
				mProjectileSprite.scale = Vector3.one;
			}
		}
	}
	
	public override void ReleaseTrigger()
	{
		// The projectile may have switched itself off while charging, for example by leaving the
		// camera view; only a live one is launched.
		if (mChargedProjectile != null && mChargedProjectile.gameObject.activeSelf)
		{
			// Fire resets the projectile, which restores its speed and so undoes the Freeze from
			// charging.
			Fire(mChargedProjectile);
		}
		
		// Cleared in every case so the next trigger press starts a new charge.
		mChargedProjectile = null;
	}
}
