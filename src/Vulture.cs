/*
 * Flies along its local x axis at speed.x units per second and fires only while its sprite is seen
 * by the main camera.
 */
using UnityEngine;

public class Vulture : NormalEnemy
{
	void Start ()
	{
		base.Start ();
	}

	protected override void OnNormal ()
	{
		transform.Translate(speed.x * Time.deltaTime, 0.0f, 0.0f);
	}
	
	protected override void Fire ()
	{
		if (mainAnim.renderer.IsVisibleFrom(Camera.main)) {
			EnemyProjectile newProjectile = _projectilePool.Get() as EnemyProjectile;
			newProjectile.Reset(transform.position + fireOffset, transform.rotation);
		}
	}
}
