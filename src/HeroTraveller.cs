/*
 * Moves its object each physics step by heroSpeed units per second along its local axes.
 */
using UnityEngine;

public class HeroTraveller : MonoBehaviour {
	[SerializeField]
	private Vector3 heroSpeed;
	
	public Vector3 HeroSpeed {
		get {
			return heroSpeed;
		}
		set {
			heroSpeed = value;
		}
	}

	void FixedUpdate() {
		transform.Translate(heroSpeed * Time.deltaTime);
	}
}
