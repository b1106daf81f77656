/*
 * A heavy armored enemy whose hit points equal its armor pieces; each hit knocks one piece off
 * with a random force and spin. LateUpdate opens the mouth from animation frame 6 on and closes it
 * on earlier frames, and the fired flag makes it shoot once per opening.
 */
using UnityEngine;

public class SlugShark : HeavyEnemy
{
	public Transform[] armorPieces;
	public Transform topMouthArmor;
	public Transform bottomMouthArmor;
	protected bool fired = false;

	private float topMouthOpenAngle = -10.3f;
	private float bottomMouthOpenAngle = 8.3f;
	
	// Casing variables
	protected Vector2 _casingDirRange = new Vector2 (0.5f, 1.0f);
	protected float _casingMaxForce = 400.0f;
	protected float _casingMaxTorque = 80.0f;

	// Use this for initialization
	void Awake ()
	{
		// Awake sets hit points from the armor count, so the number of pieces sets how many hits
		// it takes.
		mHP = armorPieces.Length;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if (mainAnim.CurrentFrame >= 6) {
			OpenMouth ();
		} else if (mainAnim.CurrentFrame >= 0) {
			CloseMouth ();
		}
	}

	protected override void OnNormal ()
	{
		transform.Translate (speed.x * Time.deltaTime, 0.0f, 0.0f);
	}

	protected override void Damage (int damage)
	{
		base.Damage (damage);
		// Pieces fall off in array order: with three pieces and mHP at 2 after the base call,
		// index 3 - 2 - 1 = 0.
		Transform piece = armorPieces [armorPieces.Length - mHP - 1];
		print ("Piece: " + piece);
		float force1 = _casingMaxForce * Random.Range (_casingDirRange.x, _casingDirRange.y);
		float force2 = _casingMaxForce * Random.Range (_casingDirRange.x, _casingDirRange.y);
		piece.GetComponent<Rigidbody>().useGravity = true;
		// Both force components are at least half of _casingMaxForce, so each piece flies up and
		// in positive x.
		piece.GetComponent<Rigidbody>().AddForce (force1, force2, 0.0f, ForceMode.VelocityChange);
		piece.GetComponent<Rigidbody>().AddTorque (0.0f, 0.0f, Random.Range (0.0f, _casingMaxTorque));
		Collider collider = piece.collider;
		if (collider != null) {
			collider.enabled = true;
		}
	}

	protected void OpenMouth ()
	{
		topMouthArmor.rotation = Quaternion.Euler (0.0f, 0.0f, topMouthOpenAngle);
		bottomMouthArmor.rotation = Quaternion.Euler (0.0f, 0.0f, bottomMouthOpenAngle);
		// The flag stays set until CloseMouth clears it, so the shark shoots once each time its
		// mouth opens.
		if (!fired) {
			Fire ();
			fired = true;
		}
	}

	protected void CloseMouth ()
	{
		topMouthArmor.rotation = Quaternion.identity;
		bottomMouthArmor.rotation = Quaternion.identity;
		fired = false;
	}
}
