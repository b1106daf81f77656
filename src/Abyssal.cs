/*
 * Moves an enemy along its local x axis at speed.x per second, firing one pooled projectile along
 * its own rotation only while its animation is visible to the main camera.
 */
using UnityEngine;

public class Abyssal : NormalEnemy
{
	
	// Use this for initialization
	void Start ()
	{
		base.Start ();
	}

	protected override void OnNormal ()
	{
		transform.Translate (speed.x * Time.deltaTime, 0.0f, 0.0f);
	}

	protected override void Fire ()
	{
		if (mainAnim.renderer.IsVisibleFrom (Camera.main)) {
			EnemyProjectile projectile = _projectilePool.Get () as EnemyProjectile;
			projectile.Reset (transform.position + fireOffset, transform.rotation);
		}
	}
}
