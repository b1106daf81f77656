/*
 * A hazard that shows a lightning burst when hit by a weapon, and awards a name combo when an
 * enemy that was dragged to death touches it. The body collider stays off while the burst plays
 * and comes back on when the burst animation completes.
 */
using UnityEngine;

public class Anemone : Interactive
{
	public tk2dSprite anemoneBody;
	public tk2dSpriteAnimator lightningBurstAnim;
	public AudioClip lightningSound;

	void OnCollisionEnter (Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		switch (otherObject.tag) {
		case "Enemy":
			{
				NormalEnemy enemy = otherObject.GetComponent<NormalEnemy>();
				if (enemy.WasDraggedToDeath()) 
					WofComboManager.SubmitNameCombo(this, collision.contacts[0].point);
				break;
			}
		case "Bullet":
		case "Slicer":
		case "Blowup":
			LightningBurst();
			break;
		}
	}

	void LightningBurst ()
	{
		lightningBurstAnim.gameObject.SetActive (true);
		lightningBurstAnim.Play ();
		PlaySound (lightningSound);
		// Disabling the body collider keeps further weapon hits from restarting the burst until
		// the completion handler below turns it back on.
		anemoneBody.collider.enabled = false;
		lightningBurstAnim.AnimationCompleted += 
			delegate(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
				anemoneBody.collider.enabled = true;
		};
	}
}
