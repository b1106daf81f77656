/*
 * Keeps a crosshair object at a screen-space pointer position and switches its look between a
 * static sprite and an animated clip. Start records the offset and distance to the object named
 * HeroShield once. Move then places the crosshair at a screen point converted to world space,
 * keeping the crosshair's starting depth.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour
{
	private float mRadius;
	public float radius
	{
		get{return mRadius;}
	}

	private Vector2 mPosToHero;
	public Vector2 posToHero
	{
		get
		{
			return mPosToHero;
		}
		set
		{
			mPosToHero = value;
		}
	}
	
	private float initialZ;

	public float speed;
	
	public tk2dSprite crossHairSprite;
	public tk2dSpriteAnimator crossHairSpriteAnim;
	
	void Start ()
	{
		
		HeroShield hs = GameObject.Find("HeroShield").GetComponent<HeroShield>();
		// The Vector3 difference is assigned to a Vector2, which drops z. radius is the length of
		// this offset at start, and nothing here updates it afterwards.
		mPosToHero = hs.transform.position - transform.position;
		mRadius = mPosToHero.magnitude;

		// Move reuses this depth so the converted point doesn't take the camera's z.
		initialZ = transform.position.z;
	}
	
	public void SelectCrosshairSprite(tk2dSprite sprite)
	{
		// Disabling the animator stops it advancing frames, so the static sprite set next stays
		// shown.
		crossHairSpriteAnim.enabled = false;
		crossHairSprite.SetSprite(sprite.spriteId);
	}
	
	public void SelectCrosshairSpriteAnim(tk2dSpriteAnimator animSprite)
	{
		crossHairSpriteAnim.enabled = true;
		crossHairSpriteAnim.Play(animSprite.CurrentClip);
		
	}
	
	public void Move(Vector2 screenPos)
	{
		Vector3 trans = Camera.main.ScreenToWorldPoint(screenPos);
		trans.z = initialZ;
		transform.position = trans;
	}
}
