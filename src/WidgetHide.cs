/*
 * Moves this object offscreen at Start in the chosen direction, keeping its local appear position
 * so GetFinalPosition can report where it should end up. The distance past the screen edge is half
 * the largest width or height among child UIWidgets. It works in screen pixels through
 * UICamera.mainCamera and converts back to world space.
 */
using UnityEngine;

public class WidgetHide : MonoBehaviour {
	
	public enum HideDirection {
		NONE,
		UP,
		DOWN,
		LEFT,
		RIGHT
	}
	
	public HideDirection hideDirection;
	
	[Range(0.0f,1.0f)]
	public float alphaHide = 1.0f;
	
	private Vector3 mAppearPosition;
	
	// Use this for initialization
	void Start () {
		Camera currentCamera = UICamera.mainCamera;
		// Read before the move below overwrites position; this is local space, while hide is world
		// space.
		mAppearPosition = transform.localPosition; //Record the appear position
		
		// Get all children widgets
		UIWidget[] widgets = gameObject.GetComponentsInChildren<UIWidget>();
		
		Rect rect = currentCamera.pixelRect;
		
		// Get this object's screen position
		Vector3 origin = currentCamera.WorldToScreenPoint(transform.position);
		
		// Calculate hide position
		Vector3 hide = Vector3.zero;
		
		// Maximums for widget if needed
		int x = 0;
		int y = 0;
		
		switch(hideDirection) {
		case HideDirection.DOWN:
			y = GetMaxHeightFromWidgets(widgets);			
			// y is an int, so y / 2 truncates: a tallest widget of 101 puts the point 50 pixels
			// below the bottom edge.
			hide = currentCamera.ScreenToWorldPoint(new Vector3(origin.x, - y / 2, origin.z));
			break;
		case HideDirection.UP:
			y = GetMaxHeightFromWidgets(widgets);
			// rect.height is the camera's pixel height, so this point sits half the tallest widget
			// above the top edge.
			hide = currentCamera.ScreenToWorldPoint(new Vector3(origin.x, rect.height + y / 2, origin.z));
			break;
		case HideDirection.LEFT:
			x = GetMaxWidthFromWidgets(widgets);
			hide = currentCamera.ScreenToWorldPoint(new Vector3(- x / 2, origin.y, origin.z));
			break;
		case HideDirection.RIGHT:
			x = GetMaxWidthFromWidgets(widgets);
			hide = currentCamera.ScreenToWorldPoint(new Vector3(rect.width + x / 2, origin.y, origin.z));
			break;
		}		
		// With NONE no case matches, so hide stays Vector3.zero and the object moves to the world
		// origin.
		transform.position = hide;
	}
	
	// Returns the final position after the animation has finished
	public Vector3 GetFinalPosition() {
		return mAppearPosition;
	}
	
	private int GetMaxWidthFromWidgets(UIWidget[] widgets) {
		
		// With no widgets the loop is skipped and 0 is returned, so the hide point lands on the
		// screen edge itself.
		if(widgets.Length == 0) {
			print ("Warning: no widgets present.");
		}		
		
		int max = 0;
		for(int i = 0;i < widgets.Length;i ++) {
			
			int width = widgets[i].width;
			if(width > max) {
				max = width; // Record max width
			}
		}
		
		return max;
	}
	
	private int GetMaxHeightFromWidgets(UIWidget[] widgets) {
		
		if(widgets.Length == 0) {
			print ("Warning: no widgets present.");
		}		
		
		int max = 0;
		for(int i = 0;i < widgets.Length;i ++) {
			
			int height = widgets[i].height;
			if(height > max) {
				max = height; // Record max height
			}
		}
		
		return max;
	}
}
