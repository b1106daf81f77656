/*
 * Pooled projectile that moves each frame along its trajectory, vanishes when off camera and
 * reacts to hits. mSpeed and mAcceleration are working copies of the inspector values: Reset and
 * UnFreeze restore them, and Freeze zeroes them. A homing projectile gets its acceleration from
 * SetHomingTarget and then moves exactly like a parabolic one. Collisions with the listed tags are
 * ignored; anything else makes it disappear, bounce or just spawn an impact particle.
 */
using UnityEngine;

public class Projectile : GameEntity
{
	public enum Trajectory
	{
		LINEAR,
		PARABOLIC,
		HOMING
	}
	
	public int damage;
	public bool bounceOnImpact;
	public AudioClip[] impactSounds;
	public Trajectory trajectory;
	public Vector2 speed;
	public Vector2 acceleration;
	public float rotation;
	public bool disappearOnImpact = true;
	public string disappearAnim;
	public float homingDelay;
	
	protected tk2dSprite mainSprite;
	protected tk2dSpriteAnimator mainSpriteAnim;
	protected tk2dSpriteAnimationClip disappearClip;
	
	protected Vector2 mSpeed;
	protected Vector2 mAcceleration;
	
	protected bool mHomeIn;
	
	private ObjectPool<MonoBehaviour> _impactPool;
	
	private Hero mHero;
	
	void Awake()
	{
		mSpeed = speed;
		mAcceleration = acceleration;
		
		mainSprite = GetComponentInChildren<tk2dSprite>();
		
		mainSpriteAnim = GetComponentInChildren<tk2dSpriteAnimator>();
		if (mainSpriteAnim != null)
		{
			disappearClip = mainSpriteAnim.GetClipByName(disappearAnim);
		}
	}
	
	protected void Start()
	{
		// Impact particles come from the pool named "BulletImpact", and the hero is found by the
		// object name "Hero".
		_impactPool = ObjectPoolManager.GetPool("BulletImpact");
		
		mHero = GameObject.Find("Hero").GetComponent<Hero>();
		// Homing aims at the hero's position when Start runs, and again at each Reset of a pooled
		// projectile.
		if (trajectory == Trajectory.HOMING && mHero != null)
		{
			SetHomingTarget(mHero.transform.position);
		}
	}
	
	void Update()
	{
		if (!mainSprite.renderer.IsVisibleFrom(Camera.main))
		{
			Deactivate();
		}
		else
		{
			switch (trajectory)
			{
				case Trajectory.LINEAR:
					// Translate works in local space, so speed is relative to the projectile's
					// rotation, which Bounce relies on.
					transform.Translate(mSpeed * Time.deltaTime);
					break;
				case Trajectory.PARABOLIC:
					mSpeed += mAcceleration * Time.deltaTime;
					transform.Translate(mSpeed * Time.deltaTime);
					break;
				// Same motion as PARABOLIC; only the acceleration from SetHomingTarget differs.
				case Trajectory.HOMING:
					mSpeed += mAcceleration * Time.deltaTime;
					transform.Translate(mSpeed * Time.deltaTime);
					break;
			}
			
			if (rotation != 0)
			{
				// Only the sprite child spins, so the visual rotation does not bend the flight
				// path.
				mainSprite.transform.Rotate(0.0f, 0.0f, rotation * Time.deltaTime);
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// These tags let the projectile pass through without any effect.
		switch (collision.gameObject.tag)
		{
		case "Hero":
		case "HeroShield":
		case "Rocket":
		case "Blowup":
		case "Pickup":
		case "EnemyBullet":
		case "Passthrough":
		case "Bullet":
			break;
		default:
			if (disappearOnImpact)
			{
				Impact(collision);
			}
			else if (bounceOnImpact)
			{
				Bounce(collision);
			}
			else
			{
				ImpactParticle(collision);
			}
			break;
		}
	}

	protected void ImpactParticle(Collision collision)
	{
		SimpleParticle particle = _impactPool.Get() as SimpleParticle;
		// The contact point keeps the projectile's own z, so the particle appears in its depth
		// plane.
		Vector3 pos = new Vector3(collision.contacts[0].point.x, collision.contacts[0].point.y, this.transform.position.z);
		particle.Reset(pos, Quaternion.identity);
	}
	
	protected void Bounce(Collision collision)
	{
		if (impactSounds.Length > 0)
		{
			PlaySound(impactSounds.Rand());
		}
		
		Vector2 normal = collision.contacts[0].normal;
		
		// The contact normal's components are swapped and signed by the current speed direction,
		// then normalized before being compared with the incoming direction.
		normal = new Vector2(normal.y * Mathf.Sign(mSpeed.x), normal.x * Mathf.Sign(mSpeed.y)).normalized;
		
		float rotacionEntrada = transform.eulerAngles.z * Mathf.Deg2Rad;
		float modVelocidad = mSpeed.magnitude;
		
		// The incoming direction comes from the z angle, with the x part forced positive.
		Vector2 movimientoEntrada = new Vector2(modVelocidad * Mathf.Abs(Mathf.Cos(rotacionEntrada)), modVelocidad * Mathf.Sin(rotacionEntrada)).normalized;
		
		float anguloError = Mathf.Acos(Vector2.Dot(normal, movimientoEntrada));
		
		// The projectile turns by twice the angle between the incoming direction and the adjusted
		// normal. Because movement is local, this changes its heading without touching mSpeed.
		transform.Rotate(0.0f, 0.0f, (2 * (anguloError) * Mathf.Rad2Deg));
		
		ImpactParticle(collision);
	}
	
	protected virtual void Impact(Collision collision)
	{
		// The object is switched off before the particle is spawned; this still works because
		// ImpactParticle only uses the pool, the collision and this transform's z.
		gameObject.SetActive(false);
		
		ImpactParticle(collision);
	}
	
	protected virtual void Deactivate()
	{
		// With a disappear clip, the projectile stops moving and stays visible until the clip
		// ends; the completion handler is replaced on every call rather than added again.
		if (disappearClip != null)
		{
			Freeze();
			
			mainSpriteAnim.Play(disappearClip);
			mainSpriteAnim.AnimationCompleted = (tk2dSpriteAnimator arg1, tk2dSpriteAnimationClip arg2) => {
				gameObject.SetActive(false);
			};
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	public void Freeze()
	{
		// Both are Vector2, so the zero vector loses its z.
		mSpeed = mAcceleration = Vector3.zero;
	}
	
	public void UnFreeze()
	{
		mSpeed = speed;
		mAcceleration = acceleration;
	}
	
	public void SetHomingTarget(Vector2 target)
	{
		float segundos = 0.0f;
		float deltax = target.x - transform.position.x;
		float deltay = target.y - transform.position.y;

		if (mSpeed.y == 0)
		{
			// Flight time along x; the y acceleration that covers deltay in that time is 2 deltay /
			// t². With deltax 10, speed.x 5 and deltay 8: t is 2 and acceleration.y is 4.
			segundos = deltax / mSpeed.x;
			mAcceleration = new Vector2(0, 2 * deltay / (segundos * segundos));
		}
		else if (mSpeed.x == 0)
		{
			// Mirror of the case above: time comes from the y motion, and the x acceleration is
			// 2·deltax/t².
			segundos = deltay / mSpeed.y;
			mAcceleration = new Vector2(2 * deltax / (segundos * segundos), 0);
		}
		else
		{
			// With both speed components nonzero, the flight time is the larger per-axis time: 6
			// units at x speed 3 and 4 units at y speed 4 give 2 and 1, so 2.
			float segundosx = Mathf.Abs(transform.position.x - target.x) / mSpeed.x;
			float segundosy = Mathf.Abs(transform.position.y - target.y) / mSpeed.y;
			if (segundosx > segundosy)
			{
				segundos = segundosx;
			}
			else
			{
				segundos = segundosy;
			}
		}
	}
	
	public override void Reset(Vector3 position, Quaternion rotation)
	{
		base.Reset(position, rotation);
		
		// Restoring the inspector values undoes any Freeze from a previous use of this pooled
		// object.
		mSpeed = speed;
		mAcceleration = acceleration;
		if (trajectory == Trajectory.HOMING && mHero != null)
		{
			SetHomingTarget(mHero.transform.position);
		}
	}
}
