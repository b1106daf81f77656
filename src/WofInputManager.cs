/*
 * Chooses the touch or standalone input source once at startup and runs it every LateUpdate while
 * input is enabled.
 */
using UnityEngine;

public class WofInputManager : MonoBehaviour {

	InputSource _mainInputSource;
	bool enableInput = true;
	
	// Use this for initialization
	void Start () {
		_mainInputSource = Input.touchSupported ? (InputSource)new TouchInputSource() : new StandaloneInputSource();
	}

	public void EnableInput () {
		enableInput = true;
	}

	public void DisableInput () {
		enableInput = false;
	}

	public bool IsInputEnabled () {
		return enableInput;
	}
	
	void LateUpdate () {
		if (enableInput) {
			_mainInputSource.ManageInput();
		}
	}
}
