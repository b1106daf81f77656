/*
 * A floating mine that explodes when touched by an enemy or any other object with a rigidbody,
 * pushing that object away, shaking the camera and spawning a pooled explosion. Enemy contacts
 * also submit a score. UnlinkFloat sets it drifting by floatSpeed every frame until it is
 * disabled.
 */
using UnityEngine;
using System.Collections;

public class Explosive : Interactive
{
	public SimpleParticle uwExplosion;
	public float explosionForce, explosionRadius;
	public Vector3 floatSpeed;
	public AudioClip explosionSound;
	private ObjectPool<MonoBehaviour> mExplosionPool;
	private WofCamera mWofCamera;
	private tk2dSprite[] mSprite;

	void Awake ()
	{
		// Cached in Awake because Explode reads the first child sprite's renderer to tell whether
		// the mine is still shown.
		mSprite = GetComponentsInChildren<tk2dSprite>();
		base.Awake();
	}

	void Start ()
	{
		base.Start ();
		mWofCamera = Camera.main.GetComponent<WofCamera>();
		mExplosionPool = ObjectPoolManager.GetPool (uwExplosion.name);
	}

	void OnCollisionEnter (Collision collision)
	{
		GameObject collisionObject = collision.gameObject;
		switch (collisionObject.tag) {
		// Enemy bullets, the floor and untagged objects do not set the mine off.
		case "EnemyBullet":
		case "Floor":
		case "Untagged":
			break;
		case "Enemy":
			StartCoroutine (Explode (collisionObject));
			NormalEnemy en = collisionObject.GetComponent<NormalEnemy>();
			// A dragged-to-death enemy earns the mine's name combo; any other enemy gives a plain
			// kill at its base score.
			if(en.WasDraggedToDeath())
				WofComboManager.SubmitNameCombo(this, transform.position);
			else
				WofComboManager.SubmitSimpleKill(transform.position, en.baseScore);
			break;
		default:
			// Any other object has a force applied to it
			if (collisionObject.rigidbody) {
				StartCoroutine (Explode (collisionObject));
			}
			break;
		}
	}

	IEnumerator Explode (GameObject collisionObject)
	{
		if (mSprite[0].renderer.enabled) {
			collisionObject.rigidbody.AddExplosionForce (explosionForce, transform.position, explosionRadius);
			PlaySound (explosionSound);
			mWofCamera.TriggerQuake(10, 0.3f);
			SimpleParticle explosion = mExplosionPool.Get() as SimpleParticle;
			explosion.Reset(transform.position, Quaternion.identity);
			// Deactivating the object stops this coroutine in Unity, so the two-second wait below
			// only runs when the first sprite's renderer was already disabled.
			gameObject.SetActive (false);
		}
		yield return new WaitForSeconds (2.0f);
		gameObject.SetActive (false);
	}

	public void UnlinkFloat ()
	{
		// Unity cannot start a coroutine on an inactive object, so an exploded mine does not start
		// floating.
		if (gameObject.activeSelf) {
			StartCoroutine (Float ());
		}
	}

	IEnumerator Float ()
	{
		Transform trans = gameObject.transform;
		while (true) {
			// The step is per frame and not scaled by Time.deltaTime, so drift speed depends on
			// frame rate.
			trans.Translate (floatSpeed);
			yield return null;
		}
	}
}
