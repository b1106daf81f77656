/*
 * Keeps an object dormant until the camera comes near and deactivates it once the camera moves
 * away again. Start disables every other script on the object, its renderer and any collider.
 * Update then checks the camera's x and y distance each frame, switching everything on when the
 * object first falls inside the radius and deactivating it when it later leaves.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SimpleVisibility : MonoBehaviour 
{
	enum Visibility
	{
		OUT_OF_SCREEN,
		VISIBLE
	}
	
	private MeshRenderer renderer;
		
	private MonoBehaviour[] scripts;
	
	private Vector3 bounds;
	
	private float SQR_DIST_TO_CAM;
	
	private Transform myTransform;
	
	public bool debug = false;
	
	private Visibility visibility = Visibility.OUT_OF_SCREEN;
	
	void Start () 
	{
		renderer = GetComponent<MeshRenderer>();
		scripts = GetComponents<MonoBehaviour>();
		
		myTransform = transform;
		bounds = renderer.bounds.size;
		
		// The radius is the camera circle distance plus the renderer's diagonal, squared so
		// IsInCameraRadius compares without a square root.
		SQR_DIST_TO_CAM = (WofGame.CAM_CIRCLE_DIST + bounds.magnitude)*(WofGame.CAM_CIRCLE_DIST + bounds.magnitude);
		
		for (int i = 0; i < scripts.Length; i++) {
			MonoBehaviour script = scripts[i];
			// This script stays enabled so Update keeps checking.
			if (script != this) {
				scripts[i].enabled = false;
			}
		}
		
		renderer.enabled = false;
		
		if (collider != null) {
			collider.enabled = false;	
		}
	}
	
	void Update ()
	{
		switch (visibility) {
			case Visibility.OUT_OF_SCREEN:
				CheckVisibility();
				break;
			case Visibility.VISIBLE:
				DestroyOnScreenDisappear();
				break;
			default:
				break;
		}
	}
	
	public static bool IsInCameraRadius(Vector3 position, float sqrRadius)
	{
		float dx = WofGame.mainCamPos.x - position.x;
		float dy = WofGame.mainCamPos.y - position.y;
		float squareDist = dx*dx + dy*dy;
		return (squareDist < sqrRadius);
	}
	
	protected virtual void CheckVisibility ()
	{
		if (IsInCameraRadius(myTransform.position, SQR_DIST_TO_CAM)) {
			for (int i = 0; i < scripts.Length; i++) {
				scripts[i].enabled = true;
			}
			renderer.enabled = true;
			if (collider != null) {
				collider.enabled = true;
			}
			visibility = Visibility.VISIBLE;	
		}
	}
	
	protected void DestroyOnScreenDisappear ()
	{
		if (!IsInCameraRadius(myTransform.position, SQR_DIST_TO_CAM)) {
			gameObject.SetActive(false);
		}
	}
}
