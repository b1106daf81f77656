/*
 * A hanging weight that falls when hit, carries along enemies that touch it, and crushes them on
 * reaching the floor. TryDetach turns it into a falling body once; AttachEnemy collects
 * passengers; the first Floor contact freezes it and calls CrushPassengers, which scores them all
 * as one special combo.
 */
using UnityEngine;
using System.Collections.Generic;

public class Crusher : Interactive
{
	List<NormalEnemy> mEnemiesToCrush;
	WofCamera mWofCamera;
	public AudioClip detachSound;
	public AudioClip impactSound;

	bool crushed;
	bool detached;
	
	// Use this for initialization
	void Start ()
	{
		base.Start ();
		mEnemiesToCrush = new List<NormalEnemy> ();
		mWofCamera = Camera.main.GetComponent<WofCamera>();
	}

	void OnCollisionEnter (Collision collision)
	{
		switch (collision.gameObject.tag) {
		case "Bullet":
		case "Blowup":
		case "Slicer":
			TryDetach ();
			break;
		case "Enemy":
			// An enemy both knocks the crusher loose and becomes one of its passengers.
			TryDetach ();
			AttachEnemy (collision.gameObject.GetComponent<NormalEnemy> ());
			break;
		case "Floor":
			// The crushed flag keeps later floor contacts from crushing or scoring again.
			if (!crushed) {
				crushed = true;
				rigidbody.isKinematic = true;
				CrushPassengers ();
			}
			break;
		}
	}

	void CrushPassengers ()
	{
		int enemyCount = mEnemiesToCrush.Count;
		if (enemyCount > 0) {
			int comboTotalScore = 0;
			for (int i = 0; i < enemyCount; i++) {
				NormalEnemy enemy = mEnemiesToCrush[i];
				Vector3 enemyPos = enemy.transform.position;
				Vector3 crushedEnemyPos = new Vector3 (enemyPos.x, enemyPos.y, transform.position.z - 1.0f);
				enemy.transform.position = crushedEnemyPos;
				comboTotalScore += enemy.baseScore;
				enemy.Crush ();
			}
			// Score grows by half for each passenger: two enemies with base score 10 and a
			// comboScore of 20 give (20 + 20) * (1 + 0.5 * 2) = 80.
			comboTotalScore = (int)((comboTotalScore + comboScore) * (1.0f + 0.5f * enemyCount));
			WofComboManager.SubmitSpecialCombo (this, transform.position, comboString, comboTotalScore);
		}
		PlaySound (impactSound);
		mWofCamera.TriggerQuake (6, 0.3f);
	}

	void AttachEnemy (NormalEnemy enemy)
	{
		// Repeated contacts from one enemy are ignored, so each passenger is scored once.
		if (!mEnemiesToCrush.Contains (enemy)) {
			Vector3 enemyPos = enemy.transform.position;
			Vector3 attachedEnemyPos = new Vector3 (enemyPos.x, enemyPos.y, transform.position.z + 1.0f);
			enemy.transform.position = attachedEnemyPos;
			mEnemiesToCrush.Add (enemy);
		}
	}

	void TryDetach ()
	{
		if (!detached) {
			detached = true;
			PlaySound (detachSound);
			// Unparenting lets physics move the crusher freely, while the constraints keep it in
			// its z plane and rotating about z alone.
			transform.parent = null;
			rigidbody.useGravity = true;
			rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		}
	}
}
