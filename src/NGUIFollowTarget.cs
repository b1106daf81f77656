/*
 * Keeps a UI object at a fixed screen-space offset from a world object seen by the main camera.
 */
using UnityEngine;

public class NGUIFollowTarget : MonoBehaviour {
    
    public GameObject targetObject;
    
    private Vector3 _relativeViewportPos;
    
    private Camera uiCamera;

	// Use this for initialization
	void Start () {
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
        
        // The offset is captured once from both screen positions; Update subtracts it from the
        // target's current screen point and maps the result back through the UI camera.
        _relativeViewportPos = Camera.main.WorldToScreenPoint(targetObject.transform.position) -
                               uiCamera.WorldToScreenPoint(transform.position);
    }
    
	// Update is called once per frame
	void Update () {
        Vector3 posTarget = Camera.main.WorldToScreenPoint(targetObject.transform.position);
        transform.position = uiCamera.ScreenToWorldPoint(posTarget - _relativeViewportPos);
	}
}
