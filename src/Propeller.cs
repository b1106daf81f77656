/*
 * A propeller that any weapon hit knocks loose into free physics, with a random detach sound.
 * Enemies striking it give a name combo if it is already loose or if they were dragged to death.
 */
using UnityEngine;

public class Propeller : Interactive
{
	public AudioClip[] detachSounds;

	void OnCollisionEnter (Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		switch (otherObject.tag) {
		case "Enemy":
			NormalEnemy enemy = otherObject.GetComponent<NormalEnemy> ();
			if(!rigidbody.isKinematic || enemy.WasDraggedToDeath())
				WofComboManager.SubmitNameCombo(this, collision.contacts[0].point);
			break;
		case "Slicer":
			DetachPropeller();
			break;
		case "Bullet":
			DetachPropeller();
			break;
		case "Blowup":
			DetachPropeller();
			break;
		}
	}

	void DetachPropeller ()
	{
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
		// The impulse throws the propeller sideways along x and slightly down.
		rigidbody.AddForce (100.0f, -10.0f, 0.0f, ForceMode.Impulse);
		Set2DFreeRigidBody ();
		// The integer Random.Range excludes its upper bound, so the index always falls inside
		// detachSounds.
		PlaySound (detachSounds [Random.Range (0, detachSounds.Length)]);
	}
}
