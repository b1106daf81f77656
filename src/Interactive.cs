/*
 * A base for level objects that stay hidden until near the camera and vanish once they leave its
 * range. Start records and hides active children; Update checks distance each frame by state:
 * while INACTIVE it waits to come into range and then shows them, while NORMAL or DEAD it
 * deactivates once out of range. Combo text and score come from serialized fields that subclasses
 * and the combo manager read.
 */
using UnityEngine;
using System.Collections.Generic;
///	<summary>
///	Base for level objects that react to enemies and submit combos
///	</summary>
public class Interactive : GameEntity
{
	[SerializeField]
	protected string comboString;
	[SerializeField]
	protected int comboScore;
	[SerializeField]
	protected bool dragRequiredToAct;
	private tk2dSprite mainSprite;
	private float SQR_DIST_TO_CAM;
	private List<Transform> defaultActive = new List<Transform>(); 
	
	protected void Start ()
	{
		// The first child sprite found sets the range and is shown again on activation.
		mainSprite = GetComponentInChildren<tk2dSprite> ();
		float dist = mainSprite.renderer.bounds.size.magnitude;
		// The camera radius is padded by the sprite bounds' diagonal and squared before being
		// passed to the range check.
		SQR_DIST_TO_CAM = (WofGame.CAM_CIRCLE_DIST + dist) * (WofGame.CAM_CIRCLE_DIST + dist);
		for (int i = 0; i < transform.childCount; ++i) {
			Transform child = transform.GetChild (i);
			// Children already inactive at start are not recorded, so they stay hidden when the
			// object activates.
			if (child.gameObject.activeSelf) {
				defaultActive.Add (child);
				child.gameObject.SetActive (false);
			}
		}
	}
	
	void Update ()
	{
		switch (mCurrentState) {
		case EntityState.NORMAL:
			DestroyOnScreenDisappear ();
			break;
		case EntityState.DRAGGED:
			break;
		case EntityState.INACTIVE:
			// Waiting for appropriate enabling condition
			CheckForActiveCondition ();
			break;
		case EntityState.DEAD:
			DestroyOnScreenDisappear ();
			break;
		}
	}
	
	protected virtual void CheckForActiveCondition ()
	{
		if (SimpleVisibility.IsInCameraRadius (cachedTransform.position, SQR_DIST_TO_CAM)) {
			for (int i = 0; i < defaultActive.Count; ++i) {
				defaultActive [i].gameObject.SetActive (true);
			}
			mainSprite.gameObject.SetActive (true);
			// Moving to NORMAL ends the waiting, so the children are shown once.
			SwitchToState (EntityState.NORMAL);
		}
	}
	
	protected void DestroyOnScreenDisappear ()
	{
		if (!SimpleVisibility.IsInCameraRadius (cachedTransform.position, SQR_DIST_TO_CAM)) {
			// Objects are deactivated, not destroyed.
			gameObject.SetActive (false);
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		switch (otherObject.tag) {
		case "Enemy":
			WofComboManager.SubmitNameCombo (this, collision.contacts[0].point);
			break;
		}
	}
	
	public string GetComboString ()
	{
		return comboString;
	}

	public int GetComboScore ()
	{
		return comboScore;
	}
}
