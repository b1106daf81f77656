/*
 * Flashes the tongue sprite toward a damage colour and back whenever something tagged "Impale"
 * hits it. The tween chain is built once in Start and replayed with restart on each hit.
 */
using UnityEngine;

public class ChaseSharkTongue : MonoBehaviour
{
	public Color _damageGlow;

	tk2dSprite tongueSprite;
	private GoTweenChain _damageGlowChain;

	// Use this for initialization
	void Start ()
	{
		tongueSprite = gameObject.GetComponent<tk2dSprite> ();
		_damageGlowChain = new GoTweenChain();
		// The colour is read before any tween runs, so the chain always fades back to the sprite's
		// starting colour.
		Color originalColor = tongueSprite.color;
		GoTween toDamageGlow = new GoTween ( tongueSprite,0.2f, new GoTweenConfig().colorProp("color", _damageGlow, false).setEaseType(GoEaseType.ElasticOut));
		GoTween toOriginalColor = new GoTween ( tongueSprite,0.5f, new GoTweenConfig().colorProp("color", originalColor, false).setEaseType(GoEaseType.ElasticOut));

		_damageGlowChain = new GoTweenChain().append(toDamageGlow).append(toOriginalColor);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnCollisionEnter (Collision collision)
	{
		switch (collision.gameObject.tag) {
		case "Impale":
			// Restarting replays the flash from the beginning, even if a previous flash is still
			// running.
			_damageGlowChain.restart();
			break;
		}
	}
}
