/*
 * Makes the camera follow the object named HeroTraveller at the offset it had at start, and can
 * shake it vertically for a set time. Each FixedUpdate resets the position to hero plus offset, so
 * a shake jolt lasts only until the next follow step.
 */
using UnityEngine;
using System.Collections;

public class WofCamera : MonoBehaviour
{
	public Vector3 cameraStartReference;
	
	private HeroTraveller _hero;
	private Vector3 _heroOffset;

	void Start ()
	{
		_hero = GameObject.Find("HeroTraveller").GetComponent<HeroTraveller>();
		_heroOffset = transform.localPosition - _hero.transform.position;
	}
	
	void FixedUpdate ()
	{
		transform.localPosition = _hero.transform.position + _heroOffset;
	}
	
	public void TriggerQuake(int magnitude, float duration)
	{
		StartCoroutine(Quake(magnitude, duration));
	}

	IEnumerator Quake(int magnitude, float duration)
	{
		float startTime = Time.timeSinceLevelLoad;
		while(Time.timeSinceLevelLoad - startTime < duration)
		{
			// With int arguments Random.Range excludes the maximum: magnitude 3 yields whole steps
			// from -3 to 2.
			float y = Random.Range(-magnitude,magnitude);
			transform.Translate(new Vector2(0,y));
			yield return null;
		}
	}
}
