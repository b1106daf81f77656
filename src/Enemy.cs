/*
 * Base enemy driven as a per-frame state machine over the GameEntity state. INACTIVE polls until
 * mainSprite's renderer passes IsVisibleFrom(Camera.main), then shows the sprite, starts its
 * animation and goes NORMAL. NORMAL runs the OnNormal hook and, like DEAD, deactivates the object
 * once that check fails; DRAGGED runs OnDrag, and ATTACHED does nothing here. Start fetches the
 * shared pools by name and the two shaders.
 */
using UnityEngine;

public class Enemy : GameEntity {
	public Vector3 speed;

	[SerializeField]
	protected int mBaseScore;
	public int baseScore { get { return mBaseScore; } }

	[SerializeField]
	protected int mBaseWill;
	public int baseWill { get { return mBaseWill; } }

	public Color bloodColor;
	public Color ashColor;

	public tk2dSprite mainSprite;
	public tk2dSpriteAnimator mainAnim;

	public Projectile projectile;
	public Vector3 fireOffset;
	public float fireRate;
	public int fireFrame;

	public PICKUP pickupDropOnDeath;
	[Range(0, 100)]
	public int dropPickupProbability;

	protected const float fireInitialDelay = 0.3f;

	protected ObjectPool<MonoBehaviour> _projectilePool;
	protected ObjectPool<MonoBehaviour> _bubblesObjPool;
	protected ObjectPool<MonoBehaviour> _ashesObjPool;
	protected ObjectPool<MonoBehaviour> _iceShardsObjPool;
	protected ObjectPool<MonoBehaviour> _pickupObjPool;

	protected Shader mAddShader;
	protected Shader mBlendShader;

	/// <summary>
	/// Left empty, CheckVisibility plays the clip named "main" instead.
	/// </summary>
	public string mainAnimName = string.Empty;

	protected void Start() {
		_bubblesObjPool = ObjectPoolManager.GetPool("UWRisingBubbles");
		_ashesObjPool = ObjectPoolManager.GetPool("UWRisingAshes");
		// The pool key is the projectile prefab's name, so projectile must be assigned before
		// Start runs.
		_projectilePool = ObjectPoolManager.GetPool(projectile.name);
		_iceShardsObjPool = ObjectPoolManager.GetPool("IceShards");
		_pickupObjPool = ObjectPoolManager.GetPool("Pickup");

		mAddShader = Shader.Find("LitTintAdditiveVertexColor");
		mBlendShader = Shader.Find("tk2d/LitBlendVertexColor");

		// The animator's object stays hidden until CheckVisibility finds the enemy on camera.
		mainAnim.gameObject.SetActive(false);
		if (mainSprite == null) {
			mainSprite = (tk2dSprite)mainAnim.Sprite;
		}
	}

	private void Update() {
		switch (mCurrentState) {
			case EntityState.NORMAL:
				OnNormal();
				DestroyOnScreenDisappear();
				break;
			case EntityState.DRAGGED:
				OnDrag();
				break;
			case EntityState.INACTIVE:
				CheckVisibility();
				break;
			case EntityState.DEAD:
				DestroyOnScreenDisappear();
				break;
		}
	}

	protected virtual void OnNormal() {}

	protected virtual void OnDrag() {}

	protected virtual void CheckVisibility() {
		if (mainSprite.renderer.IsVisibleFrom(Camera.main)) {
			mainSprite.gameObject.SetActive(true);
			if (mainAnim != null) {
				if (mainAnimName != string.Empty) {
					mainAnim.Play(mainAnimName);
				} else {
					mainAnim.Play("main");
				}
			}
			SwitchToState(EntityState.NORMAL);
		}
	}

	protected void DestroyOnScreenDisappear() {
		if (!mainSprite.renderer.IsVisibleFrom(Camera.main)) {
			gameObject.SetActive(false);
		}
	}

	public bool WasDraggedToDeath() {
		// && binds tighter than ||, so this is true while being dragged, or when dead with DRAGGED
		// as the state just before death.
		if (mCurrentState == EntityState.DRAGGED ||
			mCurrentState == EntityState.DEAD && mLastState == EntityState.DRAGGED) {
			return true;
		}
		return false;
	}
}
