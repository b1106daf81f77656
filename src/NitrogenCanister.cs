/*
 * A gas canister that plays its break animation, a gas sound and a pooled explosion when hit by a
 * bullet, slicer or blowup. The pool is looked up by the explosion prefab's name in Awake.
 */
using UnityEngine;

public class NitrogenCanister : GameEntity
{
	public SimpleParticle nitrogenExplosion;
	public tk2dSpriteAnimator mainAnim;
	public AudioClip gasSound;
	private ObjectPool<MonoBehaviour> _explosionPool;

	// Use this for initialization
	void Awake ()
	{
		_explosionPool = ObjectPoolManager.GetPool (nitrogenExplosion.name);
		base.Awake ();
	}

	void OnCollisionEnter (Collision collision)
	{
		GameObject otherObject = collision.gameObject;
		switch (otherObject.tag) {
		case "Bullet":
		case "Slicer":
		case "Blowup":
			Detonate();
			break;
		}
	}

	void Detonate ()
	{
		mainAnim.Play("break");
		PlaySound (gasSound);
		SimpleParticle explosion = _explosionPool.Get () as SimpleParticle;
		explosion.Reset(transform.position, Quaternion.identity);
	}
}
