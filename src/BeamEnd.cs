/*
 * Attaches objects tagged "Enemy" that touch the beam's end to it, up to three at a time, and
 * scales an orb sprite so it encloses them. Awake caches the orb's sprite size and child
 * animators, then hides the orb. OnCollisionEnter registers an enemy, calls its Drag with this
 * object, makes its rigidbody kinematic and resizes the orb and bubble rays. Update drops dead
 * entities and keeps each bubble ray playing a random clip. FreeDragged, which GravityBeam.TurnOff
 * calls, undoes all of this and shows the end flash again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeamEnd : MonoBehaviour
{
	/// <summary>
	/// Caps both the dragged list and the number of FixedJoint components added in Awake.
	/// </summary>
	private const int MAX_DRAG_ENTITIES = 3;
	
	public GameObject gravityOrb;
	
	public tk2dSpriteAnimator bubbleRay;
	
	private List<GameEntity> _draggedEntities;
	
	private Vector3 _gravityOrbSize;
	
	private tk2dSprite _gravityOrbSprite;
	
	private float _currentRadius;
	
	private tk2dSprite _beamEndFlash;
	
	private FixedJoint[] mFixedJoints = new FixedJoint[MAX_DRAG_ENTITIES];
	
	/// <summary>
	/// Pool of clip names; Update picks one at random from bubbleRay's library whenever a ray's
	/// clip stops.
	/// </summary>
	private static string[] _rayNames = {"RayBubble_a", 
		"RayBubble_b", 
		"RayBubble_c", 
		"RayBubble_d",
		"RayBubble_e",
		"RayBubble_f",
		"RayBubble_g",
		"RayBubble_h",
		};
	
	private int startIndex;
	private int endIndex;
	
	private tk2dSpriteAnimator[] _bubbleRays;

	void Awake()
	{
		_draggedEntities = new List<GameEntity>();
		
		
		// The orb is switched on first because GetComponentsInChildren without includeInactive
		// skips inactive objects, so the child animators would not be found while it is hidden.
		gravityOrb.SetActive(true);
		_gravityOrbSprite = gravityOrb.GetComponent<tk2dSprite>();
		_bubbleRays = gravityOrb.GetComponentsInChildren<tk2dSpriteAnimator>();
		
		// Unscaled orb size, read once; OnCollisionEnter divides by it on every resize.
		_gravityOrbSize = _gravityOrbSprite.GetBounds().size;
		gravityOrb.SetActive(false);
		
		_beamEndFlash = GetComponentInChildren<tk2dSprite>();
		
		for (int i = 0; i < mFixedJoints.Length; ++i)
		{
			mFixedJoints[i] = gameObject.AddComponent<FixedJoint>();
		}
	}
	
	void Update()
	{
		for (int i = 0; i < _draggedEntities.Count; ++i)
		{
			if (_draggedEntities[i].IsDead())
			{
				_draggedEntities.RemoveAt(i);
			}
		}
		
		for (int j = 0; j < _bubbleRays.Length; ++j)
		{
			if (!_bubbleRays[j].Playing)
			{
				_bubbleRays[j].Play(bubbleRay.Library.GetClipByName(_rayNames[Random.Range(0, _rayNames.Length)]));
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		
		// A fourth enemy is ignored until FreeDragged empties the list.
		if (_draggedEntities.Count < MAX_DRAG_ENTITIES && otherObject.tag == "Enemy")
		{
			GameEntity entity = otherObject.GetComponent<GameEntity>();
			if (!_draggedEntities.Contains(entity))
			{
				_beamEndFlash.gameObject.SetActive(false);
				_draggedEntities.Add(entity);
				
				gravityOrb.SetActive(true);
				
				entity.Drag(gameObject);
				entity.rigidbody.isKinematic = true;
				
				//Calculate the gravity orb scale based on the distance of the dragged entities
				float longestDist = 0.0f;
				int longestIndex = 0;
				for (int i = 0; i < _draggedEntities.Count; i++)
				{
					// Both ends are converted to screen points, and the Vector2 drops the depth
					// difference, so the distance is measured in screen pixels.
					Vector2 distance = Camera.main.WorldToScreenPoint(transform.position) - Camera.main.WorldToScreenPoint(_draggedEntities[i].transform.position);
					
					//We don't need the distance, so sqrMagnitude it is
					float distanceMag = distance.sqrMagnitude;
					if (distanceMag > longestDist)
					{
						longestDist = distanceMag;
						longestIndex = i;
					}
				}
				
				//Before scale we need to know the size of the enemy that is farther away in terms of the radius of its bounding circle
				float maxObjRadius = _draggedEntities[longestIndex].GetComponentInChildren<tk2dSprite>().GetBounds().size.magnitude;
				
				// Example: a squared distance of 10000 gives 100, and a sprite bounds magnitude of
				// 60 adds 20, giving 120.
				longestDist = Mathf.Sqrt(longestDist) + (maxObjRadius / 3);
				
				// The value is doubled because the distance works as a radius and the orb size is
				// a diameter: 120 against an orb 60 wide gives a scale of 4.
				float newScaleX = (longestDist / _gravityOrbSize.x) * 2;
				float newScaleY = (longestDist / _gravityOrbSize.y) * 2;
				
				_gravityOrbSprite.scale = new Vector3(newScaleX, newScaleY);
				
				for (int i = 0; i < _bubbleRays.Length; ++i)
				{
					// The bubble rays get the same scale so they stay matched to the orb.
					_bubbleRays[i].Sprite.scale = new Vector3(newScaleX, newScaleY);
				}
			}
		}
	}
	
	public void FreeDragged()
	{
		for (int i = 0; i < _draggedEntities.Count; i++)
		{
			// The Unity object test is false for destroyed entities, so they are skipped rather
			// than touched.
			if (_draggedEntities[i])
			{
				_draggedEntities[i].rigidbody.isKinematic = false;
				
				_draggedEntities[i].UnDrag();
			}
		}
		gravityOrb.SetActive(false);
		// The list is cleared only after every remaining entity has been released.
		_draggedEntities.Clear();
		
		_beamEndFlash.gameObject.SetActive(true);
	}
}
