/*
 * Fires a fan of shots for each trigger pull, then runs a reload step that subclasses can
 * override. Fire plays the sound and starts the FireBurst coroutine. While firingBurst is set,
 * further Fire calls are ignored. After the last shot the burst waits a third of the muzzle-flash
 * clip, then starts Reload, which does nothing here and which Shotgun overrides.
 */
using UnityEngine;
using System.Collections;

public class BurstWeapon : FiringWeapon
{
	public int burstQuantity;
	
	public float burstDelay;
	
	public float bulletConeAngle;
	
	public float dispersion;
	
	public int throwCasingAfterShots;
	protected int mShotsBeforeCasing;

	protected float muzzleTime;
	
	protected bool firingBurst;
	
	private IEnumerator FireBurst()
	{
		firingBurst = true;
		
		// Gap between shots in the cone: a 30° cone with 4 shots gives 10°.
		float angleDiff = bulletConeAngle / Mathf.Max(burstQuantity - 1, 1);
		
		// First shot angle: with a weapon at 90° and a 30° cone it is 75°, and four shots land at
		// 75, 85, 95 and 105 before dispersion is added.
		float weaponStartAngle = transform.eulerAngles.z - (bulletConeAngle / 2);
		
		bool throwDelayedCasings = false;
		
		for (int i = 0; i < burstQuantity; ++i)
		{
			float angle = weaponStartAngle + (i * angleDiff) + Random.Range(-dispersion, dispersion);
			
			Fire(Quaternion.Euler(0.0f, 0.0f, angle));
			
			mShotsBeforeCasing++;
			// A casing is thrown per shot only when this value is 1; otherwise Reload in a
			// subclass can throw them.
			if (throwCasingAfterShots == 1)
			{
				ThrowCasing();
			}
			
			ShowMuzzleFlash();
			
			if (burstDelay > 0.0f)
			{
				yield return new WaitForSeconds(burstDelay);
			}
		}

		firingBurst = false;
		
		// Clip length is frames divided by fps: 12 frames at 24 fps give 0.5 s, so the wait is
		// about 0.17 s.
		muzzleTime = mMuzzleFlash.CurrentClip.frames.Length / mMuzzleFlash.CurrentClip.fps;
		yield return new WaitForSeconds(muzzleTime / 3);
		StartCoroutine(Reload());
	}

	public override void Activate()
	{
		base.Activate();
		
		// Unity stops coroutines when an object is deactivated, so a burst cut short would leave
		// firingBurst set; clearing it here keeps the weapon able to fire.
		firingBurst = false;
	}
	
	public virtual IEnumerator Reload()
	{
		yield return null;
	}
	
	public override void Fire(Vector3 target)
	{
		if (gameObject.activeSelf && !firingBurst)
		{
			//There are some weapons that continously fire
			//i.e. SMG, so don't restart a sound that is still playing
			if (!continuousFire || !WofAudioManager.IsPlaying(weaponSound))
			{
				PlayWeaponSound();
			}
			
			StartCoroutine(FireBurst());
			
			WofLevelData.AddShot();
		}
	}
	
	public override void ReleaseTrigger()
	{
		// Only continuous-fire weapons stop their looping sound and play the end sound on release.
		if (continuousFire)
		{
			WofAudioManager.StopSound(weaponSound);
			PlaySound(endFireSound);
		}
	}
}
