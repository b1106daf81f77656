/*
 * A sticky hazard that plays a random sound on each enemy contact, gives a name combo only for
 * enemies dragged to death, and releases a pooled bubble at its anchor every two to four seconds
 * while active.
 */
using UnityEngine;
using System.Collections;

public class Stucker : Interactive
{
	public GameObject anchor;
	public AudioClip[] stuckSounds;
	private ObjectPool<MonoBehaviour> _bubblePool;

	void Start ()
	{
		base.Start ();
		_bubblePool = ObjectPoolManager.GetPool ("UWRisingBubbles");
		StartCoroutine (RandomBubble ());
	}

	void OnCollisionEnter (Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		switch (otherObject.tag) {
		case "Enemy":
			{
				NormalEnemy nrmlEnemy = otherObject.GetComponent<NormalEnemy> ();
				PlaySound (stuckSounds [Random.Range (0, stuckSounds.Length)]);
				if (nrmlEnemy.WasDraggedToDeath())
					WofComboManager.SubmitNameCombo(this, collision.contacts[0].point);
				break;
			}
		}
	}

	IEnumerator RandomBubble ()
	{
		// The loop ends once the object is inactive; Unity also stops the coroutine when the
		// object is deactivated.
		while (gameObject.activeSelf) {
			SimpleParticle bubbles = _bubblePool.Get () as SimpleParticle;
			Vector3 bubblePos = anchor.transform.position;
			bubbles.Reset (bubblePos, Quaternion.identity);
			bubbles.Tint (Color.white);

			// A fresh random delay each pass keeps the bubbles from coming at an even rate.
			yield return new WaitForSeconds (Random.Range (2.0f, 4.0f));
		}
	}
}
