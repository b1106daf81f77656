using UnityEngine;

/// <summary>
/// Base for game objects with a state machine, bit-flag attributes and 2D rigidbody helpers.
/// </summary>
public class GameEntity : MonoBehaviour {
	public enum EntityState {
		INACTIVE,
		NORMAL,
		DRAGGED,
		ATTACHED,
		DEAD
	}

	/// <summary>
	/// Bit flag for attributes; combine flags with bitwise OR.
	/// </summary>
	public const int FROZEN = 0x1;

	protected int attributes = 0;

	protected EntityState mCurrentState;
	protected EntityState mLastState;
	
	protected Transform cachedTransform;

	protected void Awake() {
		cachedTransform = transform;
	}

	protected void PlaySound(AudioClip clip) {
		if (clip != null) {
			WofAudioManager.PlaySound(clip);
		}
	}

	/// <summary>
	/// DEAD is terminal: once in it, no further switch is accepted, and mLastState keeps the state
	/// before death.
	/// </summary>
	protected void SwitchToState(EntityState newState) {
		if (!IsInState(EntityState.DEAD)) {
			mLastState = mCurrentState;
			mCurrentState = newState;

			OnStateSwitch();
		}
	}

	/// <summary>
	/// Flags are ORed in and never cleared here, so adding the same flag twice has no effect.
	/// </summary>
	public void AddAttributes(int attributes) {
		this.attributes |= attributes;
	}

	public virtual void OnStateSwitch() {}

	/// <summary>
	/// Used when taking an object from a pool; it is placed before it is activated.
	/// </summary>
	public virtual void Reset(Vector3 position, Quaternion rotation) {
		transform.position = position;
		transform.rotation = rotation;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Setup the rigidbody to act on 2D besides the motion itself. No gravity included.
	/// </summary>
	public void Set2DFloatyRigidBody() {
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = false;
	}

	/// <summary>
	/// Setup the rigidbody to act on 2D besides the motion itself. Gravity included.
	/// </summary>
	public void Set2DFreeRigidBody() {
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rigidbody.isKinematic = false;
		rigidbody.useGravity = true;
	}

	/// <summary>
	/// 'Setup' here means simple stop all motions and disable the gravity.
	/// </summary>
	public void Set2DStopStaticRigidBody() {
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
	}

	public bool IsInState(EntityState state) {
		return mCurrentState == state;
	}

	public bool IsBeingDragged() {
		return mCurrentState == EntityState.DRAGGED;
	}

	public bool IsDead() {
		return mCurrentState == EntityState.DEAD;
	}

	/// <summary>
	/// Drag the the specified dragObject.
	/// </summary>
	/// <param name="dragObject">Drag object.</param>
	public virtual void Drag(GameObject dragObject) {}

	public virtual void UnDrag() {}
}
