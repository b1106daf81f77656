/*
 * Energy shield for the hero. Start fills energy to maxEnergy and builds the impact flash and
 * power tweens. Each enemy bullet that hits costs one energy with a sound and flash; at zero it
 * powers off, re-enabling the hero's collider and hiding itself. AddEnergy at zero powers it back
 * on, disabling the hero's collider, and every change is sent to WofUIManager.
 */
using UnityEngine;

public class HeroShield : GameEntity {
	public Hero mHero;

	public float mPowerOnTime = 0.7f;
	public float mPowerOutTime = 0.5f;
	public int maxEnergy;
	public Color impactGlow;
	
	public AudioClip shieldPowerOn;
	public AudioClip shieldPowerOff;
	public AudioClip shieldHit;
	
	private int mEnergy;
	
	private GoTweenChain mShieldImpact;
	private GoTweenChain mImpactChain;
	private GoTweenChain mPowerOnChain;
	
	private GoTween mPowerOff;

	private float mImpactInTime = 0.2f;
	private float mImpactOutTime = 0.5f;

	private tk2dSprite mShieldSprite;

	/// <summary>
	/// Impact flashes fade back to this black tint.
	/// </summary>
	private Color mReturnColor = Color.black;

	void Start () {
		mEnergy = maxEnergy;

		mShieldSprite = GetComponentInChildren<tk2dSprite>();

		GoTween colorChangeIn = new GoTween(mShieldSprite, mImpactInTime, new GoTweenConfig().colorProp("color", impactGlow).setEaseType(GoEaseType.ElasticOut));
		GoTween colorChangeOut = new GoTween(mShieldSprite, mImpactOutTime, new GoTweenConfig().colorProp("color", mReturnColor).setEaseType(GoEaseType.ElasticOut));

		mImpactChain = new GoTweenChain().append(colorChangeIn).append(colorChangeOut);

		// Power-on snaps the sprite to a tenth of its size in 0.01 s, then springs to full scale
		// over mPowerOnTime.
		GoTween powerOnScale = new GoTween(mShieldSprite, 0.01f, new GoTweenConfig().vector3Prop("scale", new Vector3(0.1f, 0.1f, 1)).setEaseType(GoEaseType.ElasticOut));
		GoTween powerOnCompleted = new GoTween(mShieldSprite, mPowerOnTime, new GoTweenConfig().vector3Prop("scale", Vector3.one).setEaseType(GoEaseType.ElasticOut));

		mPowerOnChain = new GoTweenChain().append(powerOnScale).append(powerOnCompleted);

		GoTween powerOnScale2 = new GoTween(mShieldSprite, 0.01f, new GoTweenConfig().vector3Prop("scale", new Vector3(0.1f, 0.1f, 1)).setEaseType(GoEaseType.ElasticOut));
		GoTween powerOnCompleted2 = new GoTween(mShieldSprite, mPowerOnTime, new GoTweenConfig().vector3Prop("scale", Vector3.one).setEaseType(GoEaseType.ElasticOut));
		
		mPowerOnChain = new GoTweenChain().append(powerOnScale2).append(powerOnCompleted2);

		mPowerOff = new GoTween(mShieldSprite, 0.01f, new GoTweenConfig().vector3Prop("scale", new Vector3(0.1f, 0.1f, 1)).setEaseType(GoEaseType.ElasticOut));
	}

	private void OnCollisionEnter(Collision collision) {
		switch (collision.gameObject.tag) {
			case "EnemyBullet":
				Damage();
				break;
		}
	}

	private void Damage() {
		mEnergy--;
		// Energy 1 drops to 0 and powers off; energy 3 drops to 2 and only plays the hit sound and
		// flash.
		if (mEnergy <= 0) {
			mEnergy = 0;
			PowerOff();
		} else {
		    PlaySound(shieldHit);
			mImpactChain.restart();
		}
		WofUIManager.UpdateShield(mEnergy);
	}

	public void AddEnergy(int energy) {
		// Checked before adding, so only a fully drained shield powers on.
		if (mEnergy == 0) {
			PowerOn();
		}
		mEnergy += energy;

		// Capped: with maxEnergy 5, energy 4 plus 3 gives 5.
		if (mEnergy > maxEnergy) {
			mEnergy = maxEnergy;
		}
		WofUIManager.UpdateShield(mEnergy);
	}

	public void PowerOn() {
		gameObject.SetActive(true);
		mHero.Protect();
		mPowerOnChain.restart();
		PlaySound(shieldPowerOn);
	}
	
	public void PowerOff() {
		mHero.UnProtect();
		mPowerOff.restart();
		PlaySound(shieldPowerOff);
		gameObject.SetActive(false);
	}

	private void DisableShield() {
		gameObject.SetActive(false);
	}

	public float GetEnergy() {
		return mEnergy;
	}
}
