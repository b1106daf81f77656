/*
 * Enemy with hit points: any collision costs one HP, floored at zero; Fire places a pooled bullet
 * at position plus fireOffset.
 */
using UnityEngine;

public class HeavyEnemy : Enemy {
	public int startHP;
	protected int mHP;

	private void OnCollisionEnter(Collision collision) {
		Damage(1);
	}

	protected virtual void Damage(int damage) {
		mHP -= damage;
		print ("lala" + mHP);
		if (mHP < 0) {
			mHP = 0;
		}
	}

	protected void Fire() {
		EnemyProjectile bullet = _projectilePool.Get() as EnemyProjectile;
		bullet.Reset(transform.position + fireOffset, transform.rotation);
	}
}
