/*
 * Base class for trigger volumes: a matching collider entering starts the subclass's
 * TriggerFunction as a coroutine.
 */
using UnityEngine;
using System.Collections;

public abstract class WofTrigger : MonoBehaviour
{
	public GameObject trigger;

	void OnTriggerEnter(Collider collider)
	{
		// Untagged colliders never fire, even when the trigger object is untagged too.
		if(collider.tag != "Untagged" && collider.tag == trigger.tag)
		{
			StartCoroutine(TriggerFunction(collider));
		}
	}

	// Performs the trigger action in corotuines
	public abstract IEnumerator TriggerFunction(Collider collider);

}
