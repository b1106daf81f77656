/*
 * Handles desktop play with keyboard and mouse or a gamepad. Each call moves the hero, switches
 * weapons and, unless the pointer is over UI, aims the crosshair, keeps it on screen and handles
 * firing. currentInput records which device was used last. That decides whether the crosshair
 * follows the mouse or is steered by the right stick. The arm angle computed while aiming is
 * reused by the rotation limit on the next frame.
 */
using UnityEngine;

public class StandaloneInputSource : InputSource {

	private enum INPUT { Controller, KBMouse}

	private bool fired = false;

	/// <summary>
	/// The distance the hero moves per frame at full axis. It is not scaled by Time.deltaTime.
	/// </summary>
	private Vector3 _heroSpeed = new Vector3(10, 10, 0);

	/// <summary>
	/// Evaluated once when the object is built, so a later resolution change does not affect it.
	/// </summary>
	private float mCrosshairTransSpeed = Screen.width * 2;
	private float mCrossHairRotSpeed = 180;

	/// <summary>
	/// Hysteresis for an analog trigger. Firing starts when the axis rises more than 0.15 above the
	/// last recorded level. It releases when the axis falls 0.05 or more below that level.
	/// </summary>
	private float fireDownThreshold = 0.15f;
	private float fireUpThreshold = -0.05f;
	private float fireCurrentMin = 0;

	private INPUT currentInput = INPUT.KBMouse;

	float mArmAngle;

	void Start () {
		LimitHeroMovement();
	}
	
	public override void ManageInput () {
		// While time is stopped, only the pause and protect keys are handled.
		if (Time.timeScale != 0) {
			ManageHeroMovement();
			ManageWeapons();
			if (!UICamera.hoveredObject) {
				ManageCrosshair();
				LimitCrosshairScreenMovement();
				ManageHeroFire();
			}
		}

		if (Input.GetButtonDown("Pause")) { 
			WofGame.TogglePause();
		}

		if (Input.GetKeyDown(KeyCode.G)) {
			mHero.ToggleProtect();
		}
	}
	
	public void ManageHeroMovement () {
        float v = Input.GetAxis("Vertical");
		float h = Input.GetAxis("Horizontal");
		float vj = Input.GetAxis("VerticalJoy");
		float hj = Input.GetAxis("HorizontalJoy");
		
		// Keyboard axes take priority over the joystick. Vertical input is negated before
		// translating.
		if (v != 0f || h != 0f) {
			mHero.transform.Translate(new Vector2(_heroSpeed.x * h, -_heroSpeed.y * v));
			LimitHeroMovement();
			currentInput = INPUT.KBMouse;
		} else if (vj != 0 || hj != 0) {
			Vector2 distance = new Vector2(_heroSpeed.x * hj, -_heroSpeed.y * vj);
			mHero.transform.Translate(distance);
			// The crosshair moves with the hero only when the hero was not clamped, so their
			// offset is kept only on free moves.
			if (!LimitHeroMovement()) {
				mCrosshair.transform.Translate(distance);
			}
			currentInput = INPUT.Controller;
		}
	}

	protected void ManageWeapons () {
		// Only the first matching button is handled per frame. Weapon1 through Weapon10 map to
		// indices 0 through 9.
		if (Input.GetButtonDown("NextWeapon")) {
			mHero.SwitchToNextWeapon();										   
		} else if (Input.GetButtonDown("PreviousWeapon")) {
			mHero.SwitchToPreviousWeapon();										   
		} else if (Input.GetButtonDown("Weapon1")) {
			mHero.SwitchToWeapon(0);
		} else if (Input.GetButtonDown("Weapon2")) {
			mHero.SwitchToWeapon(1);
		} else if (Input.GetButtonDown("Weapon3")) {
			mHero.SwitchToWeapon(2);
		} else if (Input.GetButtonDown("Weapon4")) {
			mHero.SwitchToWeapon(3);
		} else if (Input.GetButtonDown("Weapon5")) {
			mHero.SwitchToWeapon(4);
		} else if (Input.GetButtonDown("Weapon6")) {
			mHero.SwitchToWeapon(5);
		} else if (Input.GetButtonDown("Weapon7")) {
			mHero.SwitchToWeapon(6);
		} else if (Input.GetButtonDown("Weapon8")) {
			mHero.SwitchToWeapon(7);
		} else if (Input.GetButtonDown("Weapon9")) {
			mHero.SwitchToWeapon(8);
		} else if (Input.GetButtonDown("Weapon10")) {
			mHero.SwitchToWeapon(9);
		}
	}

	/// <summary>
	/// Unlike the hero limit, this uses the whole screen. It always writes the position back,
	/// keeping the crosshair's world z.
	/// </summary>
	protected void LimitCrosshairScreenMovement () {
		Transform crosshair = mCrosshair.transform;
		Vector3 crosshairScreenPos = Camera.main.WorldToScreenPoint(crosshair.position);
		
		float crosshairScreenX = crosshairScreenPos.x;
		float crosshairScreenY = crosshairScreenPos.y;
		
		float upLimit = Screen.height;
		float downLimit = 0;
		float rightLimit = Screen.width;
		float leftLimit = 0;
		
		if ( crosshairScreenX < leftLimit)
			crosshairScreenX = leftLimit;
		else if (crosshairScreenX > rightLimit)
			crosshairScreenX = rightLimit;

		if ( crosshairScreenY < downLimit)
			crosshairScreenY = downLimit;
		else if (crosshairScreenY > upLimit)
			crosshairScreenY = upLimit;
		
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(crosshairScreenX, crosshairScreenY ,0));
		worldPos.z = crosshair.position.z;
		crosshair.position = worldPos;
	}

	public void ManageCrosshair () {
		float mouseCrosshairX = Mathf.Abs(Input.GetAxisRaw("MouseCrosshairX"));
		float mouseCrosshairY = Mathf.Abs(Input.GetAxisRaw("MouseCrosshairY"));
		float joyCrosshairX = Input.GetAxis("JoyCrosshairX");
		float joyCrosshairY = Input.GetAxis("JoyCrosshairY");

		// Any mouse motion switches to mouse aiming. Right stick motion switches to controller
		// aiming only when the mouse is still.
		if (mouseCrosshairX > 0 || mouseCrosshairY > 0) {
			currentInput = INPUT.KBMouse;
		} else if (joyCrosshairX != 0 || joyCrosshairY != 0) {
			currentInput = INPUT.Controller;
		}

		switch (currentInput) {
			case INPUT.Controller: {
				Weapon currentWeapon = mHero.GetCurrentWeapon();
				// With a gravity weapon, the stick moves the crosshair freely and scales with
				// frame time. Other weapons orbit the crosshair around the shield instead.
				if (currentWeapon is GravityWeapon) {
					mCrosshair.transform.Translate(mCrosshairTransSpeed * new Vector2(joyCrosshairX, -joyCrosshairY) * Time.deltaTime);
				} else {
					if (joyCrosshairX >= 0) {
						float deltaAngle = -mCrossHairRotSpeed * joyCrosshairY * Time.deltaTime;
						float newAngle = mArmAngle + deltaAngle;
						// The limit is checked against the arm angle from the previous frame. A
						// step that would pass ±80 degrees is skipped.
						if (newAngle < 80 && newAngle > -80) {
							mCrosshair.transform.RotateAround(mHeroShield.transform.position, new Vector3(0,0,1), deltaAngle);
						}
						mCrosshair.transform.localRotation = Quaternion.identity;
						mCrosshair.posToHero = mHeroShield.transform.position - mCrosshair.transform.position;
					}
					// Re-applied after any rotation so the crosshair returns to the configured
					// radius from the shield.
					CrosshairFollowHero();
				}
				
				mArmAngle = mHero.FiringAngle(Camera.main.WorldToScreenPoint(mCrosshair.transform.position));
				break;
			}
			case INPUT.KBMouse: {
				mCrosshair.transform.rotation = Quaternion.identity;
				mCrosshair.Move(Input.mousePosition);

				mArmAngle = mHero.FiringAngle(Input.mousePosition);
				break;
			}
		}


		if (InFrontOfHero()) {
			mHero.RotateArm(mArmAngle);
		}
	}

	/// <summary>
	/// Example for an analog trigger starting at 0. If f is 0.2, fireMax is 0.2, which is over
	/// 0.15, so the hero fires and the minimum becomes 0.2. If f then drops to 0.1, fireMax is
	/// -0.1, which is at most -0.05, so the trigger is released and the minimum becomes 0.1. While
	/// the trigger is held, only continuous-fire weapons keep firing.
	/// </summary>
	public void ManageHeroFire () {
		float f = Input.GetAxis("Fire");
		float fireMax = f - fireCurrentMin;

		if (Input.GetButtonDown("Fire") && !fired) {
			if (InFrontOfHero()) {
				mHero.Fire(Camera.main.WorldToScreenPoint(mCrosshair.transform.position));
				fired = true;
			}
		} else if (fireMax > fireDownThreshold && !fired) {
			fireCurrentMin = f;
			mHero.Fire(Camera.main.WorldToScreenPoint(mCrosshair.transform.position));
			fired = true;
		} else if (Input.GetMouseButtonUp(0) || fireMax <= fireUpThreshold) {
			fireCurrentMin = f;
			mHero.ReleaseTrigger();
			fired = false;
		} else if (Input.GetButton("Fire") || Input.GetAxis("Fire") > 0) {
			if (mHero.GetCurrentWeapon().IsContinuousFire()) {
				if (InFrontOfHero()) {
					mHero.Fire(Camera.main.WorldToScreenPoint(mCrosshair.transform.position));
				} else {
					mHero.ReleaseTrigger();
				}
			}
		}
	}

	/// <summary>
	/// Measures the distance in the xy plane and moves along the shield's local x axis by the
	/// difference from the crosshair's radius.
	/// </summary>
	protected void CrosshairFollowHero () {
		Vector2 posToHero = mHeroShield.transform.position - mCrosshair.transform.position;
		float distToHero = posToHero.magnitude;
		// Move crosshair to the radius limit
		if (distToHero != mCrosshair.radius) {
			float deltaDistToHero = distToHero - mCrosshair.radius;
			mCrosshair.transform.Translate(new Vector3(-deltaDistToHero,0,0),mHeroShield.transform);
		}
	}
	
	/// <summary>
	/// Compares world-space x, unlike the screen-space check used by Finger.
	/// </summary>
	protected bool InFrontOfHero () {
		return mCrosshair.transform.position.x > mHero.GetWeaponRightLimit().x;
	}
}
