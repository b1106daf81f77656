/*
 * A stalactite that impales enemies and breaks into two pieces when a weapon hits it or when its
 * third enemy arrives. Enemies below that count each earn a name combo; on breaking, the impaled
 * enemies are reparented to the bottom piece.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Impaler : Interactive
{
	static string COMBO_SKEWER = "Skewer!";
	static int SKEWER_SCORE = 20;
	private const int MAX_ENEMIES = 3;

	public GameObject stalactiteBase;
	public GameObject stalactiteBrokenBottom;
	public GameObject stalactiteBrokenTop;

	List<GameObject> mEnemiesImpaled;
	bool mBroken;

	void Start ()
	{
		base.Start ();
		mEnemiesImpaled = new List<GameObject> ();
	}
	
	void Break ()
	{
		stalactiteBase.SetActive (false);
		stalactiteBrokenTop.SetActive (true);
		stalactiteBrokenBottom.SetActive (true);
	}

	IEnumerator BreakWithEnemies ()
	{
		// mBroken and the null check on the broken top keep the swap from running more than once.
		if (stalactiteBrokenTop != null && !mBroken) {
			// The swap waits one frame after the triggering hit.
			yield return null;
			Break ();
			for (int i = 0; i < mEnemiesImpaled.Count; i++) {
				// Parenting the enemies to the bottom piece makes them move with it.
				mEnemiesImpaled [i].transform.parent = stalactiteBrokenBottom.transform;
			}
			mBroken = true;
		}
	}

	void OnCollisionEnter (Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		switch (otherObject.tag) {
		case "Enemy":
			mEnemiesImpaled.Add (otherObject);
			// The enemy that fills the stalactite triggers the break instead of a combo.
			if (mEnemiesImpaled.Count == MAX_ENEMIES) {
				StartCoroutine (BreakWithEnemies());
			} else {
				WofComboManager.SubmitNameCombo(this, transform.position);
			}
			break;
		case "Bullet":
		case "Blowup":
		case "Slicer":
			StartCoroutine (BreakWithEnemies ());
			break;
		}
	}
}
