/*
 * Drives an enemy that fires pooled projectiles in step with its sprite animation and dies in a
 * way picked by the tag of whatever it touches. OnCollisionEnter hands each collision to
 * CollisionDecide, whose handlers play a clip and call Die. Die sets the DEAD state, counts the
 * kill, stops firing and may drop a pickup. It may also start a cleanup coroutine that deactivates
 * the object once a clip or the split halves are done. Entering NORMAL starts FireCoroutine, and
 * Drag and UnDrag stop and restart it around a beam.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class NormalEnemy : Enemy
{
	private const string FROZEN_COMBO = "Chill!";
	
	/// <summary>
	/// Only its x is used, added to the impaler's x when an impaled enemy is placed.
	/// </summary>
	public Vector3 impaleOffset;
	/// <summary>
	/// Applied in the Stucker anchor's local space after the enemy has been moved onto that anchor.
	/// </summary>
	public Vector3 stuckerOffset;
		
	/// <summary>
	/// The two halves that DestroyOnPartsDisappear shows after the "split" clip ends.
	/// </summary>
	public tk2dSpriteAnimator leftSplitAnim;
	public tk2dSpriteAnimator rightSplitAnim;
	
	/// <summary>
	/// Only its name is read, in Start, to find the pool that Transmute draws from.
	/// </summary>
	public TransmutedObject transmuteObject;
	
	public AudioClip fireSound;
	
	public AudioClip bulletDieSound;
	public AudioClip iceBreakDieSound;
	public AudioClip sliceDieSound;
	public AudioClip friedDieSound;
	public AudioClip impaleDieSound;
	public AudioClip abyssDragSound;
	public AudioClip transmutationSound;
	
	protected ObjectPool<MonoBehaviour> _transmutedObjectPool;
	
	/// <summary>
	/// Additive tint shown while a beam drags the enemy.
	/// </summary>
	private Color colorGravBeam = new Color(171.0f/255.0f, 0.0f, 152.0f/255.0f, 1.0f);
	private Color colorSplitPartsWhite = new Color(60.0f/255.0f, 60.0f/255.0f, 80.0f/255.0f);
			
	protected NormalEnemy () {}
	
	/// <summary>
	/// Only NORMAL does work here: firing restarts and the idle "main" clip plays.
	/// </summary>
	public override void OnStateSwitch ()
	{
		switch (mCurrentState) {
			case EntityState.NORMAL:
				StartCoroutine("FireCoroutine");
				mainAnim.Play("main");
				break;
			default:
				break;
		}
	}
	
	protected void Start ()
	{
		base.Start();
		// Assumes ObjectPoolManager built its pools in its Awake; GetPool returns null when no
		// pool carries that name.
		_transmutedObjectPool = ObjectPoolManager.GetPool(transmuteObject.name);
	}
	
	void OnCollisionEnter (Collision collision)
	{
		CollisionDecide(collision);
	}
	
	protected void CollisionDecide (Collision collision)
	{
		// A living enemy dies by the handler for the tag; a dead one reacts only to the cases in
		// the else branch.
		if (!IsDead()) {			
			switch (collision.gameObject.tag) {
				case "Bullet":
					BulletDie();
					break;
				case "Electric":
					Electrocute();
					break;
				case "Impale":
					Impale(collision);
					break;
				case "Blowup":
				case "Rocket":
					Explode();
					break;
				case "Slicer":
					Slice();
					break;
				case "Eater":
					Eaten(collision);
					break;
				case "Crusher":
					DragToCrush(collision);
					break;
				case "Stucker":
					GetStuck(collision);
					break;
				case "Freezer":
					Freeze();
					break;
				case "Abyss":
					StartCoroutine(DragIntoAbyss(collision));
					break;
				case "Transmuter":
					Transmute();
					break;
				default:
					break;
			}
		} else {
			switch (collision.gameObject.tag) {
				case "Bullet":
				case "Blowup":
					// The FROZEN flag is set by Freeze, so only frozen corpses shatter when hit by a
					// bullet or blast.
					if ((attributes & FROZEN) == FROZEN) {
						FrozenBreak();	
					}
					break;
				default:
					break;
			}
		}
	}
	
	public IEnumerator DragIntoAbyss (Collision collision)
	{
		GameObject abyssObject = collision.gameObject;
		
		// Die runs first, so the state is DEAD and the collider is off before the tweening starts.
		Die(null);
		
		transform.rotation = abyssObject.transform.rotation;
		
		Vector3 anchorPos = abyssObject.transform.position;
		// Four spins: each tweens 100 units right of the anchor with x scale flipped to -1, then
		// 100 units left with scale back to 1, and each leg waits until the position reaches its
		// target.
		int numSpins = 4;
		int numSpin = 0;
		float finalScale = 4.0f;
		
		PlaySound(abyssDragSound);
		
		while (numSpin < numSpins) {
			Vector3 moveTo = anchorPos + new Vector3(100.0f, 0.0f, 0.0f);
			LeanTween.move(gameObject, moveTo, 0.1f);
			LeanTween.scaleX(gameObject, -1.0f, 0.1f);
			while (transform.position.x < moveTo.x) {
				yield return null;
			}
			moveTo = anchorPos + new Vector3(-100.0f, 0.0f, 0.0f);
			LeanTween.move(gameObject, moveTo, 0.1f);
			LeanTween.scaleX(gameObject, 1.0f, 0.1f);
			while (transform.position.x > moveTo.x) {
				yield return null;
			}
			numSpin++;
		}
		
		// The enemy then returns to the anchor, squashes to 0.2 wide by 4 high, and slides 1000
		// units down over 0.2 s.
		LeanTween.move(gameObject, anchorPos, 0.1f);
		while (transform.position.x != anchorPos.x) {
			yield return null;
		}
		LeanTween.scale(gameObject, new Vector3(0.2f, finalScale, 1.0f), 0.1f);
		while (transform.localScale.y != finalScale) {
			yield return null;
		}
		Vector3 moveRest = anchorPos + new Vector3(0.0f, -1000.0f, 0.0f);
		LeanTween.move(gameObject, moveRest, 0.2f);
		
	}
		
	public void Freeze ()
	{
		Die(null);
		mainAnim.Play("freeze");
		AddAttributes(FROZEN);
		// Die turned the collider off, so it is switched back on here; the frozen body can then
		// still be hit and shatter through CollisionDecide's dead branch.
		mainAnim.collider.enabled = true;
		
		WofComboManager.SubmitSimpleKillMessage(transform.position, FROZEN_COMBO, 20);	
		Set2DFreeRigidBody();
	}
	
	public void FrozenBreak ()
	{
		// One pooled ice-shard particle marks the break before the object is deactivated.
		SimpleParticle part = _iceShardsObjPool.Get() as SimpleParticle;
		
		PlaySound(iceBreakDieSound);
		part.Reset(transform.position, Quaternion.identity);
		WofComboManager.SubmitSimpleKill(transform.position, mBaseScore);

		gameObject.SetActive(false);
	}
	
	public void RestoreColor ()
	{
		// The blend shader with a white colour shows the sprite untinted; TintAddColor swaps in
		// the additive shader instead.
		mainAnim.renderer.material.shader = mBlendShader;
		mainAnim.Sprite.color = Color.white;
	}
	
	public void TintAddColor (Color color)
	{
		mainAnim.renderer.material.shader = mAddShader;
		mainAnim.Sprite.color = color;
	}
	
	public override void Drag(GameObject dragObject)
	{
		if (!IsDead()) {
			// The enemy sits one unit below the beam's z and becomes its child, so it follows the
			// beam.
			transform.position = new Vector3(transform.position.x, transform.position.y, dragObject.transform.position.z - 1);
			transform.parent = dragObject.transform;
			
			TintAddColor(colorGravBeam);
			
			// Stopping by name works because every start of FireCoroutine in this class also uses
			// the name.
			StopCoroutine("FireCoroutine");
			mainAnim.Play("main");
			SwitchToState(EntityState.DRAGGED);
		}
	}

	public override void UnDrag()
	{
		// Only a DRAGGED enemy is released; the turn back to 0 lasts fireInitialDelay, the same
		// wait FireCoroutine makes before its first shot.
		if (IsInState(EntityState.DRAGGED)) {
			RestoreColor();
			StartCoroutine("FireCoroutine");
			gameObject.transform.parent = null;
			LeanTween.rotateZ(gameObject, 0.0f, fireInitialDelay);
			SwitchToState(EntityState.NORMAL);
		}
	}
	
	protected void Transmute ()
	{	
		Die(null);
		PlaySound(transmutationSound);
		
		// Only the sprite child is hidden; the pooled TransmutedObject appears at the same
		// position and rotation.
		mainAnim.gameObject.SetActive(false);
		TransmutedObject part = _transmutedObjectPool.Get() as TransmutedObject;
		part.Reset(transform.position, transform.rotation);
	}
	
	protected void Eaten (Collision collision)
	{
		GameObject eater = collision.gameObject;
		
		Die(null);
		Hashtable eatenParams = new Hashtable();
		// LeanTween calls Disappear by name when the shrink ends, which deactivates the object.
		eatenParams.Add("onComplete", "Disappear");
		LeanTween.scaleX(gameObject, 0.1f, fireInitialDelay, eatenParams);
		// Made kinematic so physics no longer moves it while it sits at the eater's x, one unit
		// above the eater's z.
		rigidbody.isKinematic = true;
		transform.position = new Vector3(eater.transform.position.x, transform.position.y, eater.transform.position.z + 1);
		AshesBlood(10);
	}
	
	protected void GetStuck (Collision collision)
	{		
		// Only an enemy held by a beam gets stuck; otherwise the touch does nothing.
		if (IsBeingDragged()) {
			GameObject stucker = collision.gameObject;
			
			mainAnim.Play("stuck");
			Die(null);
			Stucker dragger = stucker.GetComponent<Stucker>();
			// Die has cleared the parent, so the enemy is only placed on the anchor, not attached:
			// rotated to match, one unit lower in z, then shifted by stuckerOffset.
			transform.rotation = dragger.anchor.transform.rotation;
			Vector3 parentPos = dragger.anchor.transform.position;
			parentPos.z--;
			transform.position = parentPos;
			transform.Translate(stuckerOffset, dragger.anchor.transform);
		}
	}
	
	protected void Disappear ()
	{
		gameObject.SetActive(false);
	}
	
	protected void BulletDie ()
	{
		mainAnim.Play("death");
		// DestroyOnAnimFinish lets the "death" clip play out before the object is deactivated.
		Die(DestroyOnAnimFinish());
		AshesBlood(10);
		PlaySound(bulletDieSound);
		WofComboManager.SubmitSimpleKill(transform.position, mBaseScore);
	}
	
	protected void Electrocute ()
	{
		mainAnim.Play("fried");
		PlaySound(friedDieSound);
		Die(DestroyOnAnimFinish());
		BubblesSmoke(5);
		AshesSmoke(5);
	}
	
	protected virtual void Impale (Collision collision)
	{
		Transform parent = collision.gameObject.transform;
		mainAnim.Play("impaled");
		// Die clears transform.parent, so parenting to the impaler has to come after it.
		Die(null);
		rigidbody.isKinematic = true;
		transform.parent = parent;
		float contactY = collision.contacts[0].point.y;
		float dist = Mathf.Abs(contactY - transform.position.y);
		Vector3 impalePos = new Vector3();
		impalePos.x = parent.position.x + impaleOffset.x;
		impalePos.z = parent.position.z - 1;
		// The contact height is used only when it lies more than 20% of the sprite's half-height
		// from the centre. With a half-height of 50 the threshold is 10: a contact 30 away moves
		// the enemy to the contact y, and one 5 away leaves y unchanged.
		if (dist > (mainAnim.Sprite.GetBounds().extents.y * 0.2f)) {
			impalePos.y = contactY;
		} else {
			impalePos.y = transform.position.y;
		}
		transform.position = impalePos;
		transform.rotation = parent.rotation;
		PlaySound(impaleDieSound);
		AshesBlood(5);
	}
	
	protected void DragToCrush (Collision collision)
	{
		GameObject crusher = collision.gameObject;
		// The enemy is not killed here. It holds the first "crush" frame, turns ATTACHED and rides
		// the crusher at the contact point until Crush is called.
		mainAnim.Play("crush");
		mainAnim.Stop();
		mainAnim.SetFrame(0);
		SwitchToState(EntityState.ATTACHED);
		mainAnim.collider.enabled = false; 
		rigidbody.isKinematic = true;
		transform.parent = crusher.transform;
		RestoreColor();
		Vector3 contactPoint = collision.contacts[0].point;
		contactPoint.z = crusher.transform.position.z - 1;
		transform.position = contactPoint;
		AshesBlood(5);	
	}
	
	public void Crush ()
	{
		// The guard keeps an already dead enemy from being killed and counted a second time.
		if (!IsDead()) {
			mainAnim.Play("crush");
			transform.parent = null;
			transform.rotation = Quaternion.identity;
			// Position and rotation are frozen so the crushed body stays where it was released.
			rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			Die(null);
			AshesBlood(5);
		}
	}
	
	protected void Slice ()
	{
		rightSplitAnim.tag = leftSplitAnim.tag = "Passthrough";
		mainAnim.Play("split");
		PlaySound(sliceDieSound);
		Die(DestroyOnPartsDisappear());
		BubblesBlood(5);
		AshesBlood(10);
	}
	
	protected void Explode ()
	{
		// Without mainAnim the object is deactivated at once and Die is not called, though the
		// particles still spawn.
		if (mainAnim != null) {
			mainAnim.Play("explosion");
			Die(DestroyOnAnimFinish());
			BubblesBlood(5);
			AshesBlood(5);
		} else {
			gameObject.SetActive(false);
			BubblesBlood(5);
			AshesBlood(5);
		}		
	}
	
	protected void TintPartsWhite ()
	{
		leftSplitAnim.renderer.material.shader = mAddShader;
		rightSplitAnim.renderer.material.shader = mAddShader;
		leftSplitAnim.Sprite.color = colorSplitPartsWhite;
		rightSplitAnim.Sprite.color = colorSplitPartsWhite;
	}
	
	protected IEnumerator DestroyOnPartsDisappear ()
	{
		// Waits for the "split" clip to end, then swaps the whole sprite for the two tinted
		// halves.
		while (mainAnim.Playing) {
			yield return null;
		}
		mainAnim.gameObject.SetActive(false);
		leftSplitAnim.gameObject.SetActive(true);
		leftSplitAnim.Play();
		rightSplitAnim.gameObject.SetActive(true);
		rightSplitAnim.Play();
		TintPartsWhite();
		// While either half is still seen by the main camera, each half emits one blood-tinted ash
		// per second; once both are off screen the object is deactivated.
		while (leftSplitAnim.renderer.IsVisibleFrom(Camera.main) || rightSplitAnim.renderer.IsVisibleFrom(Camera.main)) {
			ParticlesRandom(_ashesObjPool, leftSplitAnim.gameObject, bloodColor, 1);
			ParticlesRandom(_ashesObjPool, rightSplitAnim.gameObject, bloodColor, 1);
			yield return new WaitForSeconds(1);
		}
		gameObject.SetActive(false);
	}
							
	protected IEnumerator DestroyOnAnimFinish ()
	{
		while (mainAnim.Playing) {
			yield return null;
		}
		gameObject.SetActive(false);
	}
		
	protected void Die (IEnumerator dieCondition)
	{
		// DEAD is set first so IsDead checks succeed from here on; clearing the parent releases
		// any beam, crusher or impaler.
		SwitchToState(EntityState.DEAD);
		
		WofLevelData.KillEnemy();
		transform.parent = null;
		StopCoroutine("FireCoroutine");
		// A null condition leaves the object active, so the caller decides when it goes away.
		if (dieCondition != null) {
			StartCoroutine(dieCondition);
		}
		// Integer Random.Range returns 0 to 99, so a dropPickupProbability of 25 passes on 25 of
		// those values, a 25% chance.
		if (UnityEngine.Random.Range(0, 100) < dropPickupProbability) {
			Pickup pickup = _pickupObjPool.Get() as Pickup;
			pickup.Reset(transform.position, Quaternion.identity, pickupDropOnDeath);			
		}
		// Freeze turns this collider back on after Die returns.
		mainAnim.collider.enabled = false;
		RestoreColor();
		projectile.gameObject.SetActive(false);
	}
	
	protected virtual void Fire ()
	{		
		EnemyProjectile newProjectile = _projectilePool.Get() as EnemyProjectile;
		newProjectile.Reset(transform.position + fireOffset, transform.rotation);
	}

	protected virtual IEnumerator FireCoroutine ()
	{
		// Each cycle waits for the last frame of the current clip, plays "shooting", fires on
		// fireFrame and waits for that clip to end. It then returns to "main" and pauses fireRate
		// seconds; with an 8-frame main clip, the first wait is for frame 7.
		yield return new WaitForSeconds(fireInitialDelay);	
		while (true) {
			while (mainAnim.CurrentFrame != mainAnim.CurrentClip.frames.Length - 1) {
				yield return null;
			}
			mainAnim.Play("shooting");
			while (mainAnim.CurrentFrame != fireFrame) {
				yield return null;
			}
			Fire();
			while (mainAnim.Playing) {
				yield return null;
			}
			mainAnim.Play("main");
			yield return new WaitForSeconds(fireRate);
		}
	}
	
	protected void AshesSmoke (int numAshes)
	{
		ParticlesRandom(_ashesObjPool, gameObject, ashColor, numAshes);
	}
	
	protected void AshesBlood (int numAshes)
	{
		ParticlesRandom(_ashesObjPool, gameObject, bloodColor, numAshes);
	}
	
	protected void BubblesSmoke (int numBubbles)
	{
		ParticlesRandom(_bubblesObjPool, gameObject, ashColor, numBubbles);
	}
	
	protected void BubblesBlood (int numBubbles)
	{
		ParticlesRandom(_bubblesObjPool, gameObject, bloodColor, numBubbles);
	}
	
	protected void ParticlesRandom (ObjectPool<MonoBehaviour> pool, GameObject emitter, Color tint, int particles)
	{
		// Particles spread uniformly over the main sprite's bounds around the emitter: bounds of
		// 40 by 20 give x offsets in -20..20 and y offsets in -10..10, even when the emitter is a
		// split half.
		Vector3 animBounds = mainSprite.GetBounds().size;
		for (int i = 0; i < particles; i++) {
			float offsetX = UnityEngine.Random.Range(-animBounds.x/2, animBounds.x/2);
			float offsetY = UnityEngine.Random.Range(-animBounds.y/2, animBounds.y/2);
			SimpleParticle ash = pool.Get() as SimpleParticle;
			Vector3 pos = emitter.transform.position + new Vector3(offsetX, offsetY, 0);
			ash.Reset(pos, Quaternion.identity);
			ash.Tint(tint);
		}
	}
}
