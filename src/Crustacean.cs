/*
 * An enemy whose walk speed follows its animation: at frame slowDownFrame it drops to speed times
 * slowFactor, and at frame speedUpFrame it goes back to full speed. Both speeds are fixed in Start
 * from the starting speed.
 */
using UnityEngine;

public class Crustacean : NormalEnemy
{
	public const int slowDownFrame = 5;
	public const int speedUpFrame = 2;

	public tk2dSprite crustaceanLegs;
	public float shootingAngle;
	public float slowFactor;
	private Vector3 _fastSpeed;
	private Vector3 _slowSpeed;

	// Use this for initialization
	void Start ()
	{
		base.Start ();
		_fastSpeed = speed;
		// With speed.x of 4 and slowFactor of 0.5, the crab moves at 2 from frame 5 until frame 2
		// comes round again.
		_slowSpeed = speed * slowFactor;
	}

	protected override void Impale (Collision collision)
	{
		base.Impale (collision);
		crustaceanLegs.gameObject.SetActive (true);
	}

	protected override void OnNormal ()
	{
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
			EnemyProjectile projectile = _projectilePool.Get () as EnemyProjectile;
			// Shots leave at the fixed shootingAngle about the z axis, not along the crab's own
			// rotation.
			projectile.Reset (transform.position + fireOffset, Quaternion.Euler (0.0f, 0.0f, shootingAngle));
		}
	}
}
