/*
 * An enemy that speeds up and slows down with its animation frames and, each time the animation
 * reaches fireFrame, fires three spikes and releases bubbles. The overridden FireCoroutine drives
 * firing from the animation frame, and the slow and fast speeds are fixed in Start from the
 * starting speed.
 */
using UnityEngine;
using System.Collections;

public class Octopus : NormalEnemy
{
	public const int slowDownFrame = 4;
	public const int speedUpFrame = 7;

	public float topShootingAngle;
	public float middleShootingAngle;
	public float bottomShootingAngle;
	public float slowFactor;
	public Vector3 bubbleOffset;
	private Vector3 _fastSpeed;
	private Vector3 _slowSpeed;

	// Use this for initialization
	void Start ()
	{
		base.Start ();
		_fastSpeed = speed;
		_slowSpeed = speed * slowFactor;
	}

	protected override void OnNormal ()
	{
		// Speed changes at frame 4 and returns at frame 7; between them the last speed set is
		// kept.
		if (mainAnim.CurrentFrame == slowDownFrame) {
			speed = _slowSpeed;
		} else if (mainAnim.CurrentFrame == speedUpFrame) {
			speed = _fastSpeed;
		}
		transform.Translate (speed.x * Time.deltaTime, 0.0f, 0.0f);
	}

	protected override void Fire ()
	{
		if (mainAnim.renderer.IsVisibleFrom (Camera.main)) {
			// Spikes are spread 10 units above and below the centre one, angled by the top and
			// bottom shooting angles; the middle one leaves unrotated.
			SpawnSpike (new Vector3 (0.0f, 10.0f, 0.0f), Quaternion.Euler (0.0f, 0.0f, topShootingAngle));
			SpawnSpike (Vector3.zero, Quaternion.identity);
			SpawnSpike (new Vector3 (0.0f, -10.0f, 0.0f), Quaternion.Euler (0.0f, 0.0f, bottomShootingAngle));
		}
	}

	void ReleaseBubbles ()
	{
		SimpleParticle bubble = _bubblesObjPool.Get () as SimpleParticle;
		// A null result from the pool is skipped, so no bubble or spike is spawned that time.
		if (bubble != null)
			bubble.Reset (transform.position + bubbleOffset, Quaternion.identity);
	}

	void SpawnSpike (Vector3 offset, Quaternion rotation)
	{
		EnemyProjectile projectile = _projectilePool.Get () as EnemyProjectile;
		if (projectile != null)
			projectile.Reset (transform.position + offset + fireOffset, rotation);
	}

	protected override IEnumerator FireCoroutine ()
	{
		yield return new WaitForSeconds (fireInitialDelay);
		while (true) {
			// wait for the animation to reach the fire frame
			while (mainAnim.CurrentFrame != fireFrame) {
				yield return null;
			}
			// fire
			Fire ();
			ReleaseBubbles ();
			// wait until the fire frame has passed
			while (mainAnim.CurrentFrame == fireFrame) {
				yield return null;
			}
		}
	}
}
