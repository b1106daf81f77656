/*
 * Runs the player hero: health, will and level, the weapon stash, arm aiming, pickups, glow
 * feedback and death. Awake needs scene objects named HeroConfig and HeroBounce and builds one
 * color tween chain per sprite, which damage, health and pickups restart. A weapon swap is one
 * coroutine, restarted by name, that deactivates the old weapon, waits out the arm's swap
 * animation, then activates the new one and updates WofUIManager. Health reaching zero plays the
 * death animation, then calls WofGame.LostGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Hero : GameEntity {
	public Weapon defaultWeapon;
    public List<Weapon> weaponStash;
    public AudioClip weaponSwapSound;

	public GameObject heroArmFrontRotater;
	public GameObject heroArmFront;
	private tk2dSprite[] _heroAllParts;
	private tk2dSpriteAnimator _heroArmFrontAnim;
	private tk2dSprite[] _heroArmFrontSprites;

	public Transform head;
	public Transform mount;
	
    private Weapon _currentWeapon;
    private Weapon _nextWeapon;
    private Quaternion _armRestRotation;
    private Vector3 _lastPos;
    private bool _draggingHero;

	private int _level = 1;
	private int _will = 0;
	private int _maxWill = 100;

	private int _health = 0;
	private int _maxHealth = 3;

	public HeroShield shield;

	public Crosshair crosshair;
	private BoxCollider _heroCollider;

	public AudioClip dieSound;
	
	private float _lastFired = 0f;

	public Color _damageGlow;
	public Color _pickupGlow;
	public Color _healthGlow;

	private GoTweenChain[] _damageGlowChains;
	private GoTweenChain[] _healthGlowChains;
	private GoTweenChain[] _pickupGlowChains;

	private float _armAnimDelay = 1f;
	private float _bounceInTime = 0.2f;
	private float _bounceOutTime = 0.5f;

	private Animator mAnimator;

	private HeroConfig mHeroConfig;
	
	public int will { get { return _will; } }
	public int level { get { return _level; } }
	public int health { get { return _health; } }

	private void Awake() {
		_health = _maxHealth;

		_armRestRotation = heroArmFrontRotater.transform.rotation;
		_heroCollider = GetComponent<BoxCollider>();

		_heroArmFrontAnim = heroArmFront.GetComponentInChildren<tk2dSpriteAnimator>();
		_heroArmFrontSprites = heroArmFront.GetComponentsInChildren<tk2dSprite>();
		// Gathered before SpawnParts runs, so sprites on the spawned mount and wearables are not
		// in this array and never glow.
		_heroAllParts = GetComponentsInChildren<tk2dSprite>();

		_damageGlowChains = new GoTweenChain[_heroAllParts.Length];
		_pickupGlowChains = new GoTweenChain[_heroAllParts.Length];
		_healthGlowChains = new GoTweenChain[_heroAllParts.Length];

		mHeroConfig = GameObject.Find("HeroConfig").GetComponent<HeroConfig>();

		SpawnParts();
		for (int i = 0; i < _heroAllParts.Length; i++) {
			Color tempColor = _heroAllParts[i].color;
			// Each glow color takes this sprite's alpha, so a glow changes only RGB and the
			// fade-out returns to the captured original color.
			_healthGlow.a = _pickupGlow.a = _damageGlow.a = tempColor.a;
			GoTween damageTweenIn = new GoTween(_heroAllParts[i], _bounceInTime, new GoTweenConfig().colorProp("color", _damageGlow).setEaseType(GoEaseType.ElasticOut));
			GoTween pickupTweenIn = new GoTween(_heroAllParts[i], _bounceInTime, new GoTweenConfig().colorProp("color", _pickupGlow).setEaseType(GoEaseType.ElasticOut));
			GoTween healthTweenIn = new GoTween(_heroAllParts[i], _bounceInTime, new GoTweenConfig().colorProp("color", _healthGlow).setEaseType(GoEaseType.ElasticOut));
			GoTween tweenOut = new GoTween(_heroAllParts[i], _bounceOutTime, new GoTweenConfig().colorProp("color", tempColor).setEaseType(GoEaseType.ElasticOut));
			// Chains are index-aligned with _heroAllParts; all three share one fade-out tween back
			// to the sprite's starting color.
			_damageGlowChains[i] = new GoTweenChain().append(damageTweenIn).append(tweenOut);
			_pickupGlowChains[i] = new GoTweenChain().append(pickupTweenIn).append(tweenOut);
			_healthGlowChains[i] = new GoTweenChain().append(healthTweenIn).append(tweenOut);
		}

		// Activating then deactivating each weapon once lets Unity run its Awake and OnEnable,
		// leaving every stash weapon hidden.
		for (int i = 0; i < weaponStash.Count; i++) {
            weaponStash[i].gameObject.SetActive(true);
            weaponStash[i].gameObject.SetActive(false);
        }

		_heroArmFrontAnim.renderer.sharedMaterial.shader = Shader.Find("LitTintAdditiveVertexColor");

		mAnimator = GameObject.Find("HeroBounce").GetComponent<Animator>();

		mAnimator.Play("HeroBounce");
		
        // The default weapon is active from Awake on, so Start's SwitchToDefaultWeapon finds it
        // current and changes nothing unless a swap animation is playing.
        _currentWeapon = defaultWeapon;
        _currentWeapon.Activate();
	}

	private void Start() {
        SwitchToDefaultWeapon();
		WofUIManager.UpdateLevel(_level);
    }

	private void OnDestroy() {
		foreach (GoTweenChain chain in _damageGlowChains) {
			Go.removeTween(chain);
		}
		foreach (GoTweenChain chain in _healthGlowChains) {
			Go.removeTween(chain);
		}
		foreach (GoTweenChain chain in _pickupGlowChains) {
			Go.removeTween(chain);
		}
	}

	private void OnCollisionEnter(Collision collision) {
		switch (collision.gameObject.tag) {
            case "EnemyBullet":
                Damage(1);
                break;
        }
   	}

	private int _timesLost = 0;

	/// <summary>
	/// Death triggers when health reaches 0 or below; health never shows below 0, and a dead hero
	/// takes no more damage.
	/// </summary>
	public void Damage(int damage) {
		if (_health <= 0) return;
		_health -= damage;
		
		// The damage glow plays on every hit, including the killing one.
		GlowDamage();
		if (_health <= 0) {
			_timesLost++;
			print ("YOU LOST " + _timesLost + " TIMES MOTHERFUCKER!");
			_health = 0;
			StartCoroutine(Die());
		}
		// The UI always receives the clamped value, so it never shows negative health.
		WofUIManager.UpdateHealth(_health);
	}

	public IEnumerator Die() {
		mAnimator.SetTrigger("HeroDie");
		PlaySound(dieSound);
		// SetTrigger takes effect on a later animator update, so wait until HeroDie is actually
		// the current state before reading its progress.
		while (mAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeroDie") == false) {
			yield return null;
		}

		// normalizedTime counts loops from 0; waiting for 0.99 ends just before the clip's first
		// pass completes.
		while (mAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f) {
			yield return null;
		}
		
		WofGame.LostGame();
	}
	
	public void AddHealth(int health) {
		_health += health;
		if (_health > _maxHealth) {
			_health = _maxHealth;
		}
		WofUIManager.UpdateHealth(_health);
	}

	public void AddWill(int will) {
		_will += will;
		// Only strictly above _maxWill levels up, one level at most: will 90 plus 30 gives 120, so
		// level +1 and will 20; exactly 100 stays 100.
		if (_will > _maxWill) {
			_level++;
			_will %= _maxWill;
		}
		WofUIManager.UpdateWill(_will);
		WofUIManager.UpdateLevel(_level);
	}

	public Vector3 GetWeaponRightLimit() {
		return _currentWeapon.transform.position;
	}

	private void SwitchToDefaultWeapon() {
		SwitchToWeapon(defaultWeapon);
		// Set at once so _currentWeapon points at the default even while the swap coroutine is
		// still animating.
		_currentWeapon = defaultWeapon;
    }
    
    public List<Weapon> GetWeaponStash() {
        return weaponStash;
    }

    private int FindWeaponIndexByName(string weaponName) {
		for (int i = 0; i < weaponStash.Count; i++) {
			if (weaponStash[i].name == weaponName ) {
				return i;
			}
		}
		// An unknown name falls back to index 0, so a pickup for a missing weapon adds ammo to the
		// first stash weapon.
		return 0;
	}

	/// <summary>
	/// Ignores an out-of-range index or the weapon already held, unless a swap is under way. The old
	/// weapon is deactivated and the new one activated only after the swap animation finishes.
	/// </summary>
	private IEnumerator SwitchToWeaponCoroutine(int weaponIndex) {
    	// With three weapons and weapon 1 current, requesting 1 does nothing unless
    	// JacketArmSwapWeapon is playing, so a restarted swap still reactivates it.
    	if ((weaponIndex < weaponStash.Count) && (weaponIndex != weaponStash.IndexOf(_currentWeapon) || _heroArmFrontAnim.IsPlaying("JacketArmSwapWeapon"))) {
    		
    		// Releases the trigger on the outgoing weapon and schedules the arm animation replay
    		// before the swap.
    		ReleaseTrigger();

			// The static arm sprites are hidden so only the animator's swap animation shows; they
			// return once it ends.
			for (int i = 0; i < _heroArmFrontSprites.Length; i++) {
				_heroArmFrontSprites[i].renderer.enabled = false;
			}
			_heroArmFrontAnim.renderer.enabled = true;
    		_heroArmFrontAnim.Play("JacketArmSwapWeapon");
    		PlaySound(weaponSwapSound);
    		_currentWeapon.Deactivate();
			while (_heroArmFrontAnim.IsPlaying("JacketArmSwapWeapon") && _heroArmFrontAnim.Playing) {
				yield return null;
			}
			_heroArmFrontAnim.Play("JacketArmFront");
			for (int i = 0; i < _heroArmFrontSprites.Length; i++) {
				_heroArmFrontSprites[i].renderer.enabled = true;
			}
    		Weapon weapon = weaponStash[weaponIndex];
            // The preview weapon wraps: with three weapons, index 2 gives next index 0.
            int nextWeapon = (weaponIndex + 1) % weaponStash.Count;
    		_currentWeapon = weapon;
    		_currentWeapon.Activate();
            _nextWeapon = weaponStash[nextWeapon];
    		PlaySound(_currentWeapon.GetSwapSound());
			crosshair.SelectCrosshairSprite(_currentWeapon.GetCrosshair());
			WofUIManager.UpdateAmmo(_currentWeapon.GetAmmoAsString());
            WofUIManager.UpdateNextWeaponAmmo(_nextWeapon.GetAmmoAsString());
            WofUIManager.UpdateNextWeaponPreview(_nextWeapon.GetSmallPreviewName());
            WofUIManager.UpdateWeaponPreview(_currentWeapon.GetBigPreviewName());
		}
        yield return null;
    }
    
    public void SwitchToWeapon(int weaponIndex) {
		// Stopping by name first keeps one swap running; a new request cancels one mid-animation,
		// after the old weapon was deactivated.
		StopCoroutine("SwitchToWeaponCoroutine");
		StartCoroutine("SwitchToWeaponCoroutine", weaponIndex);
    }

	private void GlowDamage() {
		for (int i = 0; i < _damageGlowChains.Length; i++) {
			_damageGlowChains[i].restart();
		}
	}

	private void GlowHealth() {
		for (int i = 0; i < _healthGlowChains.Length; i++) {
			_healthGlowChains[i].restart();
		}
	}

	private void GlowPickup() {
		for (int i = 0; i < _damageGlowChains.Length; i++) {
			_pickupGlowChains[i].restart();
		}
	}

	private void OnTriggerEnter(Collider collider) {
		GameObject other = collider.gameObject;
		switch (other.tag) {
			case "Pickup":
				PickupObject(other);
				break;
		}
	}

	private void SpawnParts() {
		SpawnPrefab(mHeroConfig.mount, mount);
		SpawnPrefab(mHeroConfig.headWear, head);
		SpawnPrefab(mHeroConfig.eyeWear, head);
		SpawnPrefab(mHeroConfig.mouthWear, head);
	}

	private void SpawnPrefab(Prefab prefab, Transform parent) {
		if (prefab.transform != null && prefab.enable) {
			// Spawned at the origin with the configured rotation, then parented and placed at the
			// source transform's own localPosition under the new parent.
			GameObject spawn = Instantiate(prefab.transform.gameObject, Vector3.zero, Quaternion.Euler(prefab.localRotation)) as GameObject;
			spawn.transform.parent = parent;
			spawn.transform.localPosition = prefab.transform.localPosition;
		}
	}

	private void PickupObject(GameObject pickup) {
		Pickup p = pickup.GetComponent<Pickup>();
		print(p);
		if (p != null) {
			switch (p.type) {
				case PICKUP.ASSAULT_RIFLE_AMMO:
					Weapon gun1 = weaponStash[FindWeaponIndexByName("AssaultRifle")];
					gun1.AddAmmo(p.GetPickupQuantity());
					GlowPickup();
					break;
				case PICKUP.ROCKET_LAUNCHER_AMMO:
					Weapon gun2 = weaponStash[FindWeaponIndexByName("RocketLauncher")];
					gun2.AddAmmo(p.GetPickupQuantity());
					GlowPickup ();
					break;
				case PICKUP.COIN:
					WofLevelData.AddCash(p.GetPickupQuantity());
					GlowPickup ();
					break;
				case PICKUP.SHIELD:
					shield.AddEnergy(p.GetPickupQuantity());
					break;
				case PICKUP.HEALTH:
					GlowHealth();
					AddHealth(p.GetPickupQuantity());
					break;
			}
		}
	}

	public void Protect() {
		// With the box collider off, enemy bullets no longer hit the hero; HeroShield calls this
		// when powering on.
		_heroCollider.enabled = false;
	}
	
	public void UnProtect(){
		_heroCollider.enabled = true;
	}

	public void ToggleProtect() {
		if (_heroCollider.enabled) {
			Protect();
		} else {
			UnProtect();
		}
	}
	
	public float FiringAngle(Vector3 target) {
		// target is expected in screen coordinates, since the arm pivot is converted to screen
		// space to match.
		Vector3 origin = Camera.main.WorldToScreenPoint(heroArmFrontRotater.transform.position);
		float deltaX = target.x - origin.x;
		float deltaY = target.y - origin.y;
		// Atan of the slope stays within -90 to 90 degrees, so dx 100, dy 100 and dx -100, dy -100
		// both give 45.
		return Mathf.Atan(deltaY / deltaX) * Mathf.Rad2Deg;
	}

	public void RotateArm(float angle) {
		// The angle is applied from the stored rest rotation, not added to the current one, so
		// repeated calls do not accumulate.
		heroArmFront.transform.localRotation = Quaternion.Euler(0, 0, 0);
		heroArmFrontRotater.transform.rotation = _armRestRotation;
		heroArmFrontRotater.transform.Rotate(0, 0, angle);

		// Aiming stops the arm animation and cancels a replay already scheduled by ReleaseTrigger.
		heroArmFront.animation.Stop();
		CancelInvoke("ArmAnimReplay");
	}

	public Weapon GetCurrentWeapon() {
		return _currentWeapon;
	}

	public void Fire(Vector3 target) {
		if (_currentWeapon.gameObject.activeSelf) {
			if (!_currentWeapon.HasAmmo()) {
				// An empty weapon is not fired; the hero swaps back to the default weapon instead.
				SwitchToDefaultWeapon();
			} else {
				_currentWeapon.Fire(target);
	    	}
		}
	}

	private void ArmAnimReplay() {
		heroArmFront.animation.Play();
	}

	public void ReleaseTrigger() {
		Invoke("ArmAnimReplay", _armAnimDelay);
		_currentWeapon.ReleaseTrigger();
    }

    public void SwitchToNextWeapon() {
        int nextWeapon = (weaponStash.IndexOf(_currentWeapon) + 1) % weaponStash.Count;
        SwitchToWeapon(nextWeapon);
    }
    
    public void SwitchToPreviousWeapon() {
        int previousWeapon = weaponStash.IndexOf(_currentWeapon) - 1;
        if (previousWeapon < 0) {
           // Wraps backward: from index 0 with three weapons, -1 becomes 2.
           previousWeapon += weaponStash.Count;
        }
        SwitchToWeapon(previousWeapon);
    }
    
    public void SwitchToWeapon(Weapon weapon) {
    	SwitchToWeapon(weaponStash.IndexOf(weapon));
    }
}
