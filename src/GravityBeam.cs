using UnityEngine;

/// <summary>
/// Draws the beam as a base sprite clipped to length, plus up to five repeating snake sprites.
/// </summary>
public class GravityBeam : MonoBehaviour
{
	private Hero _hero;

	public GameObject beamEnd;
	
	public tk2dClippedSprite beamRaySprite;
	
	public tk2dClippedSprite beamSnakingRay;
	
	public Vector3 snakingRayOffset;
	
	private tk2dClippedSprite[] _beamSnakingRays = new tk2dClippedSprite[5];
	
   	private Vector3 initBeamEndPos;
    
    private BeamEnd beamEndScript;
    
   	private float beamBaseLength;
	
	private float beamSnakingRayLength;
	
	void Awake()
	{
		beamEndScript = beamEnd.GetComponentInChildren<BeamEnd>();
		
		beamBaseLength = beamRaySprite.GetBounds().size.x;
		
		beamSnakingRayLength = beamSnakingRay.GetUntrimmedBounds().size.x;
		
		initBeamEndPos = beamEnd.transform.localPosition;
		
		for (int i = 0; i < _beamSnakingRays.Length; ++i)
		{
			// Copies are made once and reused; a beam longer than five sprite lengths uses all five.
			_beamSnakingRays[i] = Instantiate(beamSnakingRay, transform.position, transform.rotation) as tk2dClippedSprite;
			
			_beamSnakingRays[i].transform.parent = beamRaySprite.transform.parent;
		}
	}
	
	public void PointBeam(Vector3 origin, Vector3 target, float angle)
	{
		gameObject.transform.position = origin;
		
		Vector3 targetWorld = Camera.main.ScreenToWorldPoint(target);
		// Uses the origin's depth so the length is measured in the beam's plane.
		targetWorld.z = origin.z;
		
		float totalLength = Vector3.Magnitude(targetWorld - origin);
		
		//Depending on how long the beam is, we send more or fewer snake sprites
		int snakeSpritesQty = Mathf.Min(Mathf.CeilToInt(totalLength / beamSnakingRayLength), _beamSnakingRays.Length);
		
		for (int i = 0; i < snakeSpritesQty; ++i)
		{
			tk2dClippedSprite raySprite = _beamSnakingRays[i];
			raySprite.transform.localPosition = snakingRayOffset;
			raySprite.transform.Translate(i * beamSnakingRayLength, 0.0f, 0.0f);
			
			//Show the whole sprite again before the last one gets clipped
			raySprite.ClipRect = new Rect(0, 0, 1, 1);
			
			raySprite.gameObject.SetActive(true);
		}
		
		for (int i = snakeSpritesQty; i < _beamSnakingRays.Length; ++i)
		{
			_beamSnakingRays[i].gameObject.SetActive(false);
		}
		
		//Also, modify the last snaking ray to fill all the way to the end
		float remaining = totalLength - ((snakeSpritesQty - 1) * beamSnakingRayLength);
		float lastScaleX = remaining / (beamSnakingRayLength);
		_beamSnakingRays[snakeSpritesQty - 1].ClipRect = new Rect(0, 0, lastScaleX, 1);
		
		//And do the same for the base ray
		float scaleX = totalLength / beamBaseLength;
		
		beamRaySprite.ClipRect = new Rect(0, 0, scaleX, 1);
		
		// Reset to the start before translating so the offset does not build up from frame to
		// frame.
		beamEnd.transform.localPosition = initBeamEndPos;
		beamEnd.transform.Translate(totalLength, 0, 0);
		
		//Rotate
		gameObject.transform.rotation = Quaternion.Euler(0,0,angle);
	}
	
	public void TurnOff()
	{
		beamEndScript.FreeDragged();
	}
}
