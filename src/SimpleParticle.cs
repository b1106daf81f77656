/*
 * One-shot animated particle. Awake caches the child sprite, animator and its clips, makes the
 * object deactivate itself when a clip completes, then calls the Init hook for subclasses. Reset
 * places it, plays a random clip, the clip named mClipName, or the default, and picks a random
 * drift speed; Update moves it while playing and deactivates it once playback stops.
 */
using UnityEngine;

public class SimpleParticle : GameEntity {
	public Vector3 minSpeed;
	public Vector3 maxSpeed;
	public bool selectRandomAnimation;

	protected tk2dSpriteAnimator mMainAnim;
	protected tk2dSprite mMainSprite;

	protected tk2dSpriteAnimationClip[] mClips;

	protected Vector3 _speed;

	protected string mClipName = string.Empty;

	private void Awake() {
		mMainSprite = GetComponentInChildren<tk2dSprite>();
		mMainAnim = GetComponentInChildren<tk2dSpriteAnimator>();
		mClips = mMainAnim.Library.clips;
		mMainAnim.AnimationCompleted = (anim, clip) => { gameObject.SetActive(false); return; };

		Init();
	}

	protected virtual void Init() {}

	private void Update() {
		if (mMainAnim.Playing) {
			transform.Translate(_speed * Time.deltaTime);
		} else {
			gameObject.SetActive(false);
		}
	}

	public void Reset(Vector3 position, Quaternion rotation) {
		base.Reset(position, rotation);

		if (selectRandomAnimation) {
			mMainAnim.Play(mClips[Random.Range(0, mClips.Length)]);
		} else if (mClipName != string.Empty) {
			mMainAnim.Play(mClipName);
		} else {
			mMainAnim.Play();
		}

		// The z speed is always 0, so particles drift only in x and y.
		_speed = new Vector3(Random.Range(minSpeed.x, maxSpeed.x), Random.Range(minSpeed.y, maxSpeed.y), 0);
	}

	public void Tint(Color tint) {
		mMainSprite.color = tint;
	}
}
