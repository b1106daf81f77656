/*
 * Holds the shared state of a player weapon: ammo capped at maxAmmo, sounds, crosshair and HUD
 * preview textures. Subclasses supply Fire and ReleaseTrigger. Ammo reaches the HUD either as
 * text, where infinite ammo shows INFINITY_STRING, or as a percentage.
 */
using UnityEngine;

public abstract class Weapon : GameEntity
{
	public const string INFINITY_STRING = "*inf*";

	[SerializeField] protected bool continuousFire;
	[SerializeField] protected bool infiniteAmmo;
	[SerializeField] protected bool freeCrosshair;
	[SerializeField] protected float crosshairRadius;
	[SerializeField] protected Texture2D bigLightHudPreview;
	[SerializeField] protected Texture2D smallDarkHudPreview;
	
	[SerializeField] protected AudioClip warmupSound;
	[SerializeField] protected AudioClip weaponSound;
	[SerializeField] protected AudioClip endFireSound;
	[SerializeField] protected AudioClip shellSound;
	[SerializeField] protected AudioClip swapSound;
	
	protected Vector3 _fireOffset;
	
	[SerializeField] protected tk2dSprite _weaponSprite;
	[SerializeField] protected tk2dSprite _crosshair;
	
	public int maxAmmo;
	public int startAmmo;
	
	protected int _ammo;

	void Awake ()
	{
		_fireOffset = Vector3.zero;
		_ammo = startAmmo;
	}

	public virtual void Activate ()
	{
		gameObject.SetActive(true);	
	}
	
	public virtual void Deactivate ()
	{
		gameObject.SetActive(false);
	}
	
	public bool IsContinuousFire () { return continuousFire; }
	
	public string GetBigPreviewName () { return bigLightHudPreview.name; }
	public string GetSmallPreviewName () { return smallDarkHudPreview.name; }
	
	public int GetAmmo () { return _ammo; }

	public AudioClip GetSwapSound () { return swapSound; }
	
	public tk2dSprite GetCrosshair () { return _crosshair; }
	
	public virtual string GetAmmoAsString ()
	{
		if (infiniteAmmo) {
			return INFINITY_STRING;
		}
		return _ammo.ToString();
	}
	
	public void AddAmmo (int ammo)
	{
		// Adding clamps at maxAmmo: with maxAmmo 100, 95 plus 10 leaves 100.
		_ammo += ammo;
		if (_ammo > maxAmmo) {
			_ammo = maxAmmo;
		}
		WofUIManager.UpdateAmmo(GetAmmoAsString());
	}
	
	public virtual bool HasAmmo ()
	{
		// Infinite ammo counts as having ammo whatever the counter holds.
		return (_ammo > 0) || (infiniteAmmo == true);
	}
	
	public abstract void Fire (Vector3 target);
	
	public abstract void ReleaseTrigger ();
	
	protected void UpdateAmmoPercent ()
	{
		// The float cast avoids integer division: 30 of 120 gives 25 rather than 0.
		int percent = (int)((float)_ammo / maxAmmo * 100.0f);
		WofUIManager.UpdateAmmo(percent);
	}
}
