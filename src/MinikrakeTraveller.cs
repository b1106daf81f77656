using UnityEngine;

/// <summary>
/// The level's boss: waits off screen until the level ends, then swims into view.
/// </summary>
public class MinikrakeTraveller : MonoBehaviour {
	/// <summary>
	/// Where the boss stops, in viewport coordinates of the main camera.
	/// </summary>
	public Vector3 viewportTarget = new Vector3(0.75f, 0.5f, 0);
	public float appearTime = 1.5f;

	public void AppearIntoScreen() {
		Vector3 target = Camera.main.ViewportToWorldPoint(viewportTarget);
		target.z = transform.position.z;
		LeanTween.move(gameObject, target, appearTime);
	}
}
