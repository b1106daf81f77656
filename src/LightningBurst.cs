/*
 * Its completion handler is added once in Awake, so reusing the object does not stack handlers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///     - Sets it self to inactive when completes burst animation
/// </summary>
public class LightningBurst : Interactive
{
	private tk2dSpriteAnimator _lightningAnimator;
	List<NormalEnemy> _shockedEnemies = new List<NormalEnemy>();
	
	// Use this for initialization
	void Awake ()
	{
		_lightningAnimator = GetComponent<tk2dSpriteAnimator> ();
		_lightningAnimator.AnimationCompleted += 
			delegate(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clip) {
				_lightningAnimator.gameObject.SetActive(false);
		};
		base.Awake ();
	}

	void OnCollisionEnter (Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		switch (otherObject.tag) {
		case "Enemy":
				// The combo scores the enemy's baseScore alone; comboScore is not added.
				WofComboManager.SubmitSpecialCombo(this, transform.position, this.comboString, otherObject.GetComponent<NormalEnemy>().baseScore);
			break;
		}
	}
}
