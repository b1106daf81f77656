/*
 * Rocket projectile that explodes on impact and lingers until its smoke has faded. Awake uses the
 * rocket sprite as the main sprite, gets the explosion pool and picks the air or underwater smoke
 * trail. Deactivate hides and disables the rocket, stops new smoke and freezes it, then a
 * coroutine switches the object off once no particles remain. Reset reverses each of those steps
 * before the base reset.
 */
using UnityEngine;
using System.Collections;

public class ProjectileRocket : Projectile
{
	public SimpleParticle explosion;
	
	public tk2dSprite _fireSprite;
	
	public tk2dSprite _rocketSprite;
	
	public ParticleSystem _smokeTrail;
	
	public ParticleSystem _uwSmokeTrail;
	
	public AudioClip explosionSound;
	
	private ObjectPool<MonoBehaviour> _explosionPool;
	
	private ParticleSystem mSmokeTrail;
	
	void Awake()
	{
		mainSprite = _rocketSprite;
		
		_explosionPool = ObjectPoolManager.GetPool(explosion.name);
		
		HeroConfig heroConfig = GameObject.Find("HeroConfig").GetComponent<HeroConfig>();
		switch (heroConfig.levelType)
		{
		case HeroConfig.LevelType.OPEN_AIR:
			mSmokeTrail = _smokeTrail;
			break;
		case HeroConfig.LevelType.UNDERWATER:
			mSmokeTrail = _uwSmokeTrail;
			break;
		}
		// Only the trail chosen for the level type is activated.
		mSmokeTrail.gameObject.SetActive(true);
	}
	
	void Start()
	{
		base.Start();
	}

	protected override void Impact(Collision collision)
	{
		PlaySound(explosionSound);
		
		GameObject otherObject = collision.gameObject;
		
		SimpleParticle particle = _explosionPool.Get() as SimpleParticle;
		particle.gameObject.SetActive(true);
		
		Vector3 pos = new Vector3(collision.contacts[0].point.x, collision.contacts[0].point.y, this.transform.position.z);
		
		// The explosion takes the rotation of the object that was hit, not the rocket's own.
		particle.Reset(pos, otherObject.transform.rotation);
		
		// Deactivate replaces the base behaviour, so the rocket is hidden now and the object is
		// switched off later.
		Deactivate();
	}
	
	protected IEnumerator DestroyOnParticlesFinish()
	{
		// Checked once per frame until every smoke particle has died.
		while (mSmokeTrail.IsAlive())
		{
			yield return null;
		}
		
		gameObject.SetActive(false);
	}
	
	protected override void Deactivate()
	{
		// Turning emission off lets particles already emitted finish instead of vanishing.
		mSmokeTrail.enableEmission = false;
		
		_rocketSprite.renderer.enabled = false;
		_fireSprite.renderer.enabled = false;
		
		// The collider is disabled so the invisible rocket cannot hit anything while its smoke
		// fades.
		_rocketSprite.collider.enabled = false;
		
		Freeze();
		
		StartCoroutine (DestroyOnParticlesFinish());
	}
	
	public override void Reset(Vector3 position, Quaternion rotation)
	{
		// Clears smoke left over from the last flight of this pooled rocket.
		mSmokeTrail.Clear();
		mSmokeTrail.enableEmission = true;
		
		_rocketSprite.renderer.enabled = true;
		_fireSprite.renderer.enabled = true;
		
		_rocketSprite.collider.enabled = true;
		
		// The base reset runs last, restoring speed and re-aiming a homing rocket.
		base.Reset(position, rotation);
	}
}
