/*
 * A floating box that picks one random drop type at start, showing its label, and breaks on any
 * weapon or enemy hit, swapping to broken sprites and releasing one pooled object of that type.
 * Start must run before a hit, since it sets the type and the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropBox : GameEntity
{
	public tk2dSprite boxSprite;
	public tk2dSprite labelSprite;
	public tk2dSprite buoySprite;
	public List<MonoBehaviour> _dropObjects;
	public List<string> _labels;
	public AudioClip boxBreakSound;
	private ObjectPool<MonoBehaviour> _dropObjectPool;
	int boxType;
	
	// Use this for initialization
	void Start ()
	{
		// The integer Random.Range excludes its upper bound, so boxType is a valid index into
		// _dropObjects.
		boxType = Random.Range(0, _dropObjects.Count);
		// _labels holds two sprites per drop type, the intact one at 2 * boxType and the broken
		// one right after; three drop types need six labels.
		labelSprite.SetSprite(_labels[2 * boxType]);
		_dropObjectPool = ObjectPoolManager.GetPool(_dropObjects[boxType].name);
	}

	void OnCollisionEnter (Collision collision)
	{
		switch (collision.gameObject.tag) {
		case "Bullet":
		case "Blowup":
		case "Slicer":
		case "Enemy":
			BreakAndDropObject();
			break;
		}
	}
	
	/// <summary>
	/// Breaks once: further hits on the broken box drop nothing.
	/// </summary>
	void BreakAndDropObject ()
	{
		if (IsDead ()) return;
		SwitchToState (EntityState.DEAD);
		boxSprite.SetSprite("box_02");
		labelSprite.SetSprite(_labels[2 * boxType + 1]);
		buoySprite.SetSprite("box_float_02");
		PlaySound (boxBreakSound);
		
		GameEntity droppedObject = _dropObjectPool.Get() as GameEntity;
		droppedObject.Reset(transform.position, transform.rotation);
		// The dropped object is set free to move under physics after being placed at the box's
		// position.
		droppedObject.Set2DFreeRigidBody();
	}
}
