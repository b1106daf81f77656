/*
 * Base for the platform input handlers. The constructor looks up the scene's Hero, HeroShield and
 * Crosshair objects by name, records the crosshair's resting local position, creates the per-touch
 * Finger slots and hides the cursor. Subclasses implement ManageInput, which is called each frame.
 * LimitHeroMovement is shared by subclasses to keep the hero inside a screen region.
 */
using UnityEngine;
using XInputDotNetPure;

public abstract class InputSource {
	
	/// <summary>
	/// Sets both the size of mFingers and the number of touches a touch handler processes each
	/// frame.
	/// </summary>
	protected int MAX_FINGERS = 2;
	
	protected Hero mHero;
	protected HeroShield mHeroShield;
	protected Vector3 _lastPos;
	protected Vector3 diff;
	protected bool _draggingHero;
	protected Transform mCrosshairRotator;
	protected Crosshair mCrosshair;
	protected Vector3 mCrossHairRestPos;
	
	protected Finger[] mFingers;

	public InputSource () {
		mHero = GameObject.Find("Hero").GetComponent<Hero>();
		mHeroShield = GameObject.Find("HeroShield").GetComponent<HeroShield>();
		mCrosshair = GameObject.Find("Crosshair").GetComponent<Crosshair>();
		mCrossHairRestPos = mCrosshair.transform.localPosition;

		mFingers = new Finger[MAX_FINGERS];
		for (int i=0; i<MAX_FINGERS; ++i) {
			mFingers[i] = new Finger();
		}

		Screen.showCursor = false;
	}

	public abstract void ManageInput ();

	/// <summary>
	/// Sets vibration to zero on gamepad indices 0 through 3.
	/// </summary>
	private void OnApplicationQuit() {
		for (int i=0; i<4; i++) {
			GamePad.SetVibration((XInputDotNetPure.PlayerIndex)i, 0, 0);
		}
	}

	/// <summary>
	/// Clamps the hero's screen position to a box: 5% to 100% of the width and 22% to 90% of the
	/// height. On a 1000x800 screen, a hero at screen x 20 is pushed to x 50 and converted back to
	/// world space with its own z kept. Returns true if any clamp happened, so callers can tell
	/// whether the move was cut short.
	/// </summary>
	protected bool LimitHeroMovement () {
		Vector3 screenPos = Camera.main.WorldToScreenPoint(mHero.transform.position);
		float screenX = screenPos.x;
		float screenY = screenPos.y;
		
		float upLimit = Screen.height * 0.9f;
		float downLimit = Screen.height * 0.22f;
		float rightLimit = Screen.width;
		float leftLimit = Screen.width * 0.05f;
		
		bool limited = false;
		if (screenX < leftLimit) {
			screenX = leftLimit;
			limited = true;
		} else if (screenX > rightLimit) {
			screenX = rightLimit;
			limited = true;
		}
		if (screenY < downLimit) {
			screenY = downLimit;
			limited = true;
		} else if (screenY > upLimit) {
			screenY = upLimit;
			limited = true;
		}
		
		if (limited) {
			Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(screenX, screenY ,0));
			worldPos.z = mHero.transform.position.z;
			mHero.transform.position = worldPos;
		}
		
		return limited;
	}
}
