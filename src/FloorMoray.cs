/*
 * A floor eel that eats an enemy on contact: it plays a bite, slides its tongue out of view, and
 * after burpDelay seconds releases a pooled bubble burst. A name combo is added only when the
 * eaten enemy had been dragged to death.
 */
using UnityEngine;

public class FloorMoray : Interactive
{
	public tk2dSpriteAnimator morayHead;
	public tk2dSpriteAnimator morayTongue;
	public Vector3 tongueDisappearOffset;
	public Vector3 burpOffset;
	public float burpDelay;
	public AudioClip morayEatSound;
	protected ObjectPool<MonoBehaviour> _bubblesObjPool;

	void Start ()
	{
		base.Start ();
		_bubblesObjPool = ObjectPoolManager.GetPool("UWRisingBubbles");
	}

	void OnCollisionEnter (Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		switch (otherObject.tag) {
		case "Enemy":
			{
				NormalEnemy enemy = otherObject.GetComponent<NormalEnemy> ();
				// Turning off the head's collider keeps later contacts from starting another bite.
				morayHead.collider.enabled = false;
				morayHead.Play ("bite");
				PlaySound (morayEatSound);
				Vector3 endPosition = transform.position + tongueDisappearOffset;
				// The tongue's target is pushed one unit further along z as it moves to the
				// offset.
				endPosition.z++;
				LeanTween.move (morayTongue.gameObject, endPosition, 0.6f);
				// Invoke finds the method by its name string, so renaming BurpAfterEat breaks the
				// burp.
				Invoke("BurpAfterEat", burpDelay);
				if (enemy.WasDraggedToDeath())
					WofComboManager.SubmitNameCombo(this, collision.contacts[0].point);
				break;
			}
		}
	}

	protected void BurpAfterEat ()
	{
		SimpleParticle particle = _bubblesObjPool.Get() as SimpleParticle;
		particle.Reset(transform.position + burpOffset, Quaternion.identity);
		particle.Tint(Color.white);
	}
}
