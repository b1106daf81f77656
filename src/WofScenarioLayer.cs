/*
 * Moves a background layer for parallax. Each frame it places the layer at the camera's
 * displacement from a start reference, scaled by distance / 1000 and clamped to ±1, with z set to
 * distance. Setting tint recolours every child tk2d sprite. ExecuteInEditMode makes this also run
 * in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WofScenarioLayer : MonoBehaviour
{
	public Color tint
	{
		set
		{
			_tint = value;	
			// Children are fetched again on every set, so sprites added since Start are tinted
			// too.
			_layerObjects = GetComponentsInChildren<tk2dSprite>();
			
			for(int i = 0; i < _layerObjects.Length; i++)
			{
				_layerObjects[i].color = tint;
			}
		}
		
		get
		{
			return _tint;
		}
	}
	
	public Color _tint;

	public float distance;
	private float _parallaxFactor;

	private tk2dSprite[] _layerObjects;
	private tk2dCamera _camera;
	
	private Vector3 _initialPos;
	private Transform _cameraTransform;
	
	private const float MAX_DIST = 1000;
	
	void Start ()
	{
		_layerObjects = GetComponentsInChildren<tk2dSprite>();
			
		for(int i = 0; i < _layerObjects.Length; i++)
		{
			_layerObjects[i].color = tint;
		}

		
		// Example: distance 250 gives a factor of 0.25, so the layer moves a quarter as far as the
		// camera. Distance 2000 clamps to 1, and the layer moves fully with the camera.
		_parallaxFactor = distance / MAX_DIST;
		
		if(_parallaxFactor > 1)
		{
			_parallaxFactor = 1;
		}
		else if(_parallaxFactor < -1)
		{
			_parallaxFactor = -1;
		}
		
		
		_camera = Camera.main.GetComponent<tk2dCamera>();
		_cameraTransform = Camera.main.transform;
		WofCamera componentWofCamera = Camera.main.GetComponent<WofCamera>();
		// Without a WofCamera, _initialPos stays at zero, so the offset is measured from the world
		// origin.
		if(componentWofCamera)
		{
			_initialPos = componentWofCamera.cameraStartReference;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 offset = (_cameraTransform.position - _initialPos) * _parallaxFactor;
		offset.z = distance;
		// The result is a world position, so the layer ignores any parent's placement.
		transform.position = offset;
	}
}
