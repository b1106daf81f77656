/*
 * Gives a name combo for each enemy touching it, and on hitting the floor resets its rotation,
 * plays its break animation and stops.
 */
using UnityEngine;

public class Glass : Interactive
{
	public tk2dSpriteAnimator mainAnim;

	void OnCollisionEnter (Collision collision)
	{
		switch (collision.gameObject.tag) {
		case "Enemy":
			WofComboManager.SubmitNameCombo(this, collision.contacts[0].point);
			break;
		case "Floor":
			BreakGlass();
			break;
		}
	}

	void BreakGlass ()
	{
		transform.rotation = Quaternion.identity;
		mainAnim.Play ("glass_break");
		Set2DStopStaticRigidBody();
	}
}
