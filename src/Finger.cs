/*
 * Handles one touch point. A press ahead of the hero's weapon aims the arm and fires. A press
 * elsewhere switches the finger into drag mode, so later moves slide the hero by the touch's
 * screen delta. Raise ends both modes and releases the trigger.
 */
using UnityEngine;

public class Finger {
	
	protected Hero _hero;
	protected Vector3 _lastPos;

	enum FingerMode { NORMAL, HERO_DRAG }
	FingerMode _mode;
	protected Vector3 diff;

	public Finger () {
		_hero = GameObject.Find("Hero").GetComponent<Hero>();
	}

	/// <summary>
	/// The mode is only changed on the drag branch, so a press in front of the hero keeps NORMAL,
	/// which is the enum default and the mode Raise restores.
	/// </summary>
	public void Down (Vector3 position) {
		if (InFrontOfHero(position)) {
			float direction = _hero.FiringAngle(position);
			_hero.RotateArm(direction);
			_hero.Fire(position);
		} else {
			_mode = FingerMode.HERO_DRAG;
			_lastPos = new Vector3(position.x, position.y, _hero.transform.position.z);
		}
	}

	public void Move (Vector3 position) {
		switch (_mode) {
			case FingerMode.NORMAL: {
				if (_hero.GetCurrentWeapon().IsContinuousFire()) {
					if (InFrontOfHero(position)) {
						float direction = _hero.FiringAngle(position);
						_hero.RotateArm(direction);
						_hero.Fire(position);
					} else {
						_hero.ReleaseTrigger();
					}
				}
				break;
			}
			case FingerMode.HERO_DRAG: {
				// Only x and y are written and z stays at its default 0, so the hero is moved
				// within its plane. For example, a touch going from (100,200) to (130,190)
				// translates the hero by (30,-10).
				diff.x = position.x - _lastPos.x;
				diff.y = position.y - _lastPos.y;
				_hero.transform.Translate(diff);
				_lastPos = position;
				break;
			}
		}
	}

	public void Raise () {
		_mode = FingerMode.NORMAL;
		_hero.ReleaseTrigger();
		_lastPos = Vector3.zero;
	}

	/// <summary>
	/// Compares screen-space x with the weapon's right limit converted to screen space, so the
	/// touch position must be in screen pixels.
	/// </summary>
	protected bool InFrontOfHero (Vector3 position) {
		return position.x > Camera.main.WorldToScreenPoint(_hero.GetWeaponRightLimit()).x;
	}
}
