/*
 * Pooled physics object that, on each Reset, moves into place, sets its sprite to the name
 * returned by spriteNames.Rand() and clears any velocity left from its last use.
 */
using UnityEngine;

public class TransmutedObject : GameEntity
{
	public string[] spriteNames;
	
	private tk2dSprite mTransformSprite;
	void Awake()
	{
		mTransformSprite = GetComponentInChildren<tk2dSprite>();
	}
	
	public void Reset(Vector3 position, Quaternion rotation)
	{
		base.Reset(position, rotation);
		
		mTransformSprite.SetSprite(spriteNames.Rand());
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
