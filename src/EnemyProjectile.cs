/*
 * Hitting the hero deactivates an enemy bullet; hitting the shield deactivates or bounces it, by
 * disappearOnShieldImpact.
 */
using UnityEngine;

public class EnemyProjectile : Projectile {
	public bool disappearOnShieldImpact;

	private void OnCollisionEnter(Collision collision) {
		switch (collision.gameObject.tag) {
			case "HeroShield":
				if (disappearOnShieldImpact) {
					Deactivate();
				} else {
					Bounce(collision);
				}
				break;
			case "Hero":
				Deactivate();
				break;
		}
	}
}
