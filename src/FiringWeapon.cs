/*
 * Base class for weapons that launch pooled projectiles. Start chooses the muzzle flash for the
 * level type, gets the projectile and casing pools by prefab name, and wires the
 * animation-complete callbacks. Every shot goes through Fire(Projectile, Quaternion), which places
 * the projectile at the muzzle offset, plays the fire animation, spends one ammo and reports the
 * shot. The target overload also plays the sound, throws a casing and flashes. ThrowCasing
 * launches a pooled BulletCase with a random push and spin.
 */
using UnityEngine;

public class FiringWeapon : Weapon
{
	public Projectile projectile;
	
	public BulletCase casing;
	
	public tk2dSpriteAnimator muzzleFlashAir;
	public tk2dSpriteAnimator muzzleFlashUW;
	
	public tk2dSpriteAnimator fireAnim;
	
	protected tk2dSpriteAnimator mMuzzleFlash;
	
	protected ObjectPool<MonoBehaviour> mProjectilePool;
	protected ObjectPool<MonoBehaviour> mCasingPool;

	//Default values for casing throwing direction and force
	protected Vector2 _casingDirRange = new Vector2(0.5f, 1);
	
	protected float _casingMaxForce = 300;
	
	protected float _casingMaxTorque = 80;
	
	protected void Start()
	{
		HeroConfig heroConfig = GameObject.Find("HeroConfig").GetComponent<HeroConfig>();
		// A level type that matches neither case leaves mMuzzleFlash null, and every muzzle-flash
		// step is then skipped.
		switch (heroConfig.levelType)
		{
			case HeroConfig.LevelType.UNDERWATER:
				mMuzzleFlash = muzzleFlashUW;
				break;
			case HeroConfig.LevelType.OPEN_AIR:
				mMuzzleFlash = muzzleFlashAir;
				break;
		}
		
		mProjectilePool = ObjectPoolManager.GetPool(projectile.name);
		
		// Casings are optional; with no pool, ThrowCasing does nothing.
		if (casing != null)
		{
			mCasingPool = ObjectPoolManager.GetPool(casing.name);
		}
		
		if (mMuzzleFlash != null)
		{
			// The flash object stays active while its renderer is off, so ShowMuzzleFlash only has
			// to enable the renderer and play.
			mMuzzleFlash.gameObject.SetActive(true);
			
			mMuzzleFlash.AnimationCompleted = OnMuzzleFinish;
			
			mMuzzleFlash.renderer.enabled = false;
		}
		
		if (fireAnim != null)
		{
			fireAnim.AnimationCompleted = OnFireAnimFinish;
		}
	}

	protected void Fire(Quaternion rotation)
	{
		// The pool holds MonoBehaviours, so the `as` cast gives null if the pooled object is not a
		// Projectile.
		Projectile projectile = mProjectilePool.Get() as Projectile;

		Fire(projectile, rotation);
	}
	
	protected void Fire(Projectile projectile, Quaternion rotation)
	{
		projectile.gameObject.SetActive(true);

		Vector3 projectilePos = transform.position + _fireOffset;
		
		projectile.Reset(projectilePos, rotation);
		
		if (fireAnim != null)
		{
			fireAnim.Play();
		}
		
		// Ammo is clamped so it never goes below 0: firing at 0 gives -1, which is reset to 0.
		_ammo--;
		if (_ammo < 0)
		{
			_ammo = 0;
		}
		
		WofUIManager.UpdateAmmo(GetAmmoAsString());
		
		WofLevelData.AddShot();
	}
	
	public override void Fire(Vector3 target)
	{
		Projectile projectile = mProjectilePool.Get() as Projectile;
		
		Fire(projectile);
	}
	
	public void Fire(Projectile projectile)
	{
		Fire(projectile, transform.rotation);
		
		PlayWeaponSound();
		ThrowCasing();
		ShowMuzzleFlash();
	}
	
	protected void PlayWeaponSound()
	{
		PlaySound(weaponSound);
	}
	
	protected void ThrowCasing()
	{
		if (mCasingPool != null)
		{
			BulletCase bCase = mCasingPool.Get() as BulletCase;
			
			bCase.gameObject.SetActive(true);
			
			bCase.Reset();
			
			Vector3 casingPos = transform.position;
			
			//In the foreground trick
			casingPos.z -= 3;
			
			bCase.gameObject.transform.position = casingPos;
			
			bCase.gameObject.transform.rotation = transform.rotation;
			
			// With the defaults, each axis gets 300 times a factor from 0.5 to 1, so 150 to 300.
			// Negating x pushes the casing toward negative world x and up, applied as an immediate
			// velocity change.
			float direccionx = _casingMaxForce * Random.Range(_casingDirRange.x, _casingDirRange.y);
			float direcciony = _casingMaxForce * Random.Range(_casingDirRange.x, _casingDirRange.y);
			
			bCase.rigidbody.AddForce(-direccionx, direcciony, 0.0f, ForceMode.VelocityChange);
			// Spin about z lies between 0 and 80, because the float overload of Random.Range is
			// used.
			bCase.rigidbody.AddTorque(0.0f, 0.0f, Random.Range(0, _casingMaxTorque));
			
			PlaySound(shellSound);
		}
	}
	
	protected void ShowMuzzleFlash()
	{
		if (mMuzzleFlash != null)
		{
			mMuzzleFlash.renderer.enabled = true;
			
			mMuzzleFlash.Play();
		}
	}
	
	//Delegates
	private void OnMuzzleFinish(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		// Hides the flash once its clip ends, ready for the next ShowMuzzleFlash.
		sprite.renderer.enabled = false;
	}
	
	private void OnFireAnimFinish(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		// Stops the fire animation once its clip completes.
		fireAnim.Stop();
	}
	
	public override void ReleaseTrigger()
	{
	
	}
}
