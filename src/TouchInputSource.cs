/*
 * Touch-device input. Each frame, while time runs, the current touches are sent to their Finger
 * slots by phase.
 */
using UnityEngine;

public class TouchInputSource : InputSource {

	public override void ManageInput () {
		if (Time.timeScale != 0) {
			ManageTouch();
		}
	}
	
	
	public void ManageTouch () {
		// Touches are indexed by fingerId into the two Finger slots. The loop stops after the
		// second touch.
		for (int i=0; i < Input.touches.Length; ++i) {
			Touch touch = Input.touches[i];
		
			switch (touch.phase) {
				case TouchPhase.Began: {
					mFingers[touch.fingerId].Down(touch.position);
					break;
				}
				case TouchPhase.Moved: {
					mFingers[touch.fingerId].Move(touch.position);
					// Only drag moves are clamped here. A stationary touch calls Move so that
					// continuous fire keeps going.
					LimitHeroMovement();
					break;
				}
				case TouchPhase.Ended: {
					mFingers[touch.fingerId].Raise();
					break;
				}
				case TouchPhase.Stationary: {
					mFingers[touch.fingerId].Move(touch.position);
					break;
				}
				case TouchPhase.Canceled: {
					mFingers[touch.fingerId].Raise();
					break;
				}				
			}

			if (i == MAX_FINGERS - 1) {
				break;
			}
		}
	}
}
