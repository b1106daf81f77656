/*
 * A breakable chest that a bullet, blowup or slicer hit breaks open, releasing two bubble
 * particles and COINS coin pickups from shared object pools. Awake caches the animator and both
 * pools, so Break can run on any later collision.
 */
using UnityEngine;

public class Chest : GameEntity
{
	private const string BREAK_ANIM = "chest_break";
	private const int COINS = 3;

	public SimpleParticle bubble;
	public Vector3 _coinAppearOffset;
	public Vector2 _coinDispersion;
	public AudioClip breakSound;

	tk2dSpriteAnimator _animator;
	private ObjectPool<MonoBehaviour> _pickupPool;
	private ObjectPool<MonoBehaviour> _bubblesPool;

	// Use this for initialization
	void Awake ()
	{
		_animator = gameObject.GetComponentInChildren<tk2dSpriteAnimator> ();
		_pickupPool = ObjectPoolManager.GetPool ("Pickup");
		// The bubble pool is looked up by the prefab's name, so the pool registered in
		// ObjectPoolManager must share that name.
		_bubblesPool = ObjectPoolManager.GetPool (bubble.name);
		base.Awake ();
	}

	void OnCollisionEnter (Collision collision)
	{
		switch (collision.gameObject.tag) {
		case "Bullet":
		case "Blowup":
		case "Slicer":
			Break ();
			break;
		}
	}

	void Break ()
	{
		// Turning off the animator's collider stops that collider from reporting more hits, so the
		// chest breaks and drops coins once.
		_animator.collider.enabled = false;
		_animator.Play (BREAK_ANIM);
		PlaySound (breakSound);
		
		for (int i = 0; i < 2; i++) {
			SimpleParticle bubbles = _bubblesPool.Get () as SimpleParticle;
			// Random.Range with floats picks each axis within plus or minus the dispersion; with a
			// dispersion of (1, 0.5), x falls in -1..1 and y in -0.5..0.5.
			bubbles.transform.position = transform.position + new Vector3 (Random.Range (-_coinDispersion.x, _coinDispersion.x), Random.Range (-_coinDispersion.y, _coinDispersion.y), -1.0f);
			bubbles.gameObject.SetActive (true);
		}
		for (int i = 0; i < COINS; i++) {
			Pickup coin = _pickupPool.Get () as Pickup;
			Vector3 coinPosition = transform.position + _coinAppearOffset + new Vector3 (Random.Range (-_coinDispersion.x, _coinDispersion.x), Random.Range (-_coinDispersion.y, _coinDispersion.y), -1.0f);
			coin.Reset (coinPosition, Quaternion.identity, PICKUP.COIN);
		}
	}
}
