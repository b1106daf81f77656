/*
 * Pooled shell casing that deactivates itself once its sprite leaves the main camera's view. Reset
 * zeroes its pose and velocities so FiringWeapon.ThrowCasing can place it and push it from rest.
 */
using UnityEngine;

public class BulletCase : GameEntity
{
	private tk2dSprite mainSprite;
	
	void Start()
	{
		mainSprite = GetComponentInChildren<tk2dSprite>();
	}

	void Update()
	{
		// Turning itself off is what hands the casing back to the pool for reuse.
		if (!mainSprite.renderer.IsVisibleFrom(Camera.main))
		{
			gameObject.SetActive(false);
		}
	}
	
	public void Reset()
	{
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
