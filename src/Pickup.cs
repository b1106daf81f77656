/*
 * Runs a collectible whose look, value and sound come from the PickupData entry for its PICKUP
 * type. Awake fills the type table and builds the bounce and glow tween chains that Reset and the
 * bounce rely on. Reset runs from Start or when a pooled pickup is reused; it turns ANY into a
 * random concrete type and applies the sprite, glow and bounce. A Hero entering the trigger plays
 * the sound and an optional clip, then deactivates the pickup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum PICKUP { ANY, ASSAULT_RIFLE_AMMO, ROCKET_LAUNCHER_AMMO, HEALTH, SHIELD, COIN }

public class Pickup : GameEntity
{
	[SerializeField] private tk2dSpriteAnimator mainAnim;
	[SerializeField] private tk2dSpriteAnimator glowAnim;
	
	[SerializeField] private Shader glowShader;
	
	/// <summary>
	/// The type Start passes to Reset; later Reset calls replace it.
	/// </summary>
	[SerializeField] private PICKUP mType;
	
	private Dictionary<PICKUP, PickupData> pickupTypes;
	private PickupData mPickupData;
	
	private Vector3 mBounceInSize = new Vector3(1.1f, 1.1f, 1.0f);
	private Color mBounceInGlow = new Color(0.3f, 0.3f, 0.3f);
	private float mBounceInTime = 0.1f;
	private float mBounceOutTime = 0.4f;
	
	public PickupData assaultRifleData;
	public PickupData rocketLauncherData;
	public PickupData coinData;
	public PickupData healthData;
	public PickupData shieldData;
	
	private PICKUP[] mPickupItems;
	
	public PICKUP type {
		get { return mType; }
		set { mType = value; }
	}
	
	private GoTweenChain mBounceChain;
	private GoTweenChain mColorChain;
	
	void Awake ()
	{
		// ANY has no entry, so Reset turns it into a concrete type before the lookup.
		pickupTypes = new Dictionary<PICKUP, PickupData>();
		pickupTypes.Add(PICKUP.ASSAULT_RIFLE_AMMO, assaultRifleData);
		pickupTypes.Add(PICKUP.ROCKET_LAUNCHER_AMMO, rocketLauncherData);
		pickupTypes.Add(PICKUP.COIN, coinData);
		pickupTypes.Add(PICKUP.HEALTH, healthData);
		pickupTypes.Add(PICKUP.SHIELD, shieldData);
		
		// Each bounce scales to 1.1 over 0.1 s and back to 1 over 0.4 s. Over the same times the
		// sprite colour rises to 0.3 grey and returns to black.
		GoTween inTween = new GoTween(gameObject.transform, mBounceInTime, new GoTweenConfig().scale(mBounceInSize).setEaseType(GoEaseType.ElasticOut));
		GoTween outTween = new GoTween(gameObject.transform, mBounceOutTime, new GoTweenConfig().scale(1).setEaseType(GoEaseType.ElasticOut));
		
		mBounceChain = new GoTweenChain();
		
		mBounceChain.append(inTween);
		mBounceChain.append(outTween);
		
		GoTween colorInTween = new GoTween(mainAnim.Sprite, mBounceInTime, new GoTweenConfig().colorProp("color", mBounceInGlow).setEaseType(GoEaseType.ElasticOut));
		GoTween colorOutTween = new GoTween(mainAnim.Sprite, mBounceOutTime, new GoTweenConfig().colorProp("color", Color.black).setEaseType(GoEaseType.ElasticOut));
		
		mColorChain = new GoTweenChain();
		
		mColorChain.append(colorInTween);
		mColorChain.append(colorOutTween);
	}
	
	void Start ()
	{
		mainAnim.renderer.material.shader = glowShader;
		glowAnim.renderer.material.shader = glowShader;
		
		Reset(transform.position, transform.rotation, mType);
		
		mPickupItems = (PICKUP[])Enum.GetValues(typeof(PICKUP));
	}
	
	void OnTriggerEnter (Collider collider)
	{
		switch (collider.gameObject.tag) {
			case "Hero":
				GetPickup();
				break;
			default:
				break;
		}
	}
	
	void OnDestroy ()
	{
		Go.removeTween(mBounceChain);
		Go.removeTween(mColorChain);
	}
	
	public void Reset (Vector3 position, Quaternion rotation, PICKUP type)
	{		
		Reset(position, rotation);
		
		if (type == PICKUP.ANY) {
			mPickupItems = (PICKUP[])Enum.GetValues(typeof(PICKUP));
			// The enum runs from ANY=0 to COIN=5, so Length is 6 and the integer Range(1, 5) picks
			// 1 to 4: rifle ammo, rocket ammo, health or shield.
			mType = mPickupItems[UnityEngine.Random.Range(1, mPickupItems.Length-1)];
		} else {
			mType = type;	
		}
		
		mPickupData = pickupTypes[mType];
		// Without this, a reused pooled pickup would keep the hiding handler that GetPickup set.
		mainAnim.AnimationCompleted = null;
		
		glowAnim.Sprite.enabled = mPickupData.glowEnabled;
		
		// An animation name wins over a static sprite name; with both empty the sprite is left as
		// it was.
		if (mPickupData.spriteAnimName != string.Empty) { 
			mainAnim.Play(mPickupData.spriteAnimName);
		} else if (mPickupData.spriteName != string.Empty) {
			mainAnim.Sprite.SetSprite(mPickupData.spriteName);
		}
		
		if (mPickupData.isBounceAnim) {
			StartCoroutine(BounceAndShine());
		}
	}
	
	private IEnumerator BounceAndShine ()
	{
		// Restarts both chains once a second while the object is active.
		while (gameObject.activeSelf) {
			BounceInOut();
			yield return new WaitForSeconds(1);
		}
		yield return null;
	}
	
	private void BounceInOut ()
	{
		mBounceChain.restart(true);
		mColorChain.restart(true);
	}
	
	public int GetPickupQuantity ()
	{
		return mPickupData.pickupValue;	
	}
	
	private void GetPickup ()
	{
		PlaySound(mPickupData.pickupSound);
		
		if (mPickupData.pickupAnimName != string.Empty) {
			// The animator is enabled before playing so the pickup clip runs.
			mainAnim.enabled = true;
			mainAnim.Play(mPickupData.pickupAnimName);
			// The completion handler hides the pickup, which returns it to its pool; Reset clears
			// it.
			mainAnim.AnimationCompleted = delegate(tk2dSpriteAnimator spriteAnim, tk2dSpriteAnimationClip spriteClip) {
				gameObject.SetActive(false);
			};
		} else {
			gameObject.SetActive(false);
		}			
	}
	
	[Serializable] public class PickupData
	{
		public string spriteName;
		public string spriteAnimName;
		public string pickupAnimName;
		public bool glowEnabled;
		public bool isBounceAnim;
		public int pickupValue;
		public AudioClip pickupSound;
	}
}
