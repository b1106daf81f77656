/*
 * Beam weapon that fires no projectiles. The first Fire call switches the beam on and loops its
 * sound, and every call re-aims the beam at the screen-space target. ReleaseTrigger frees dragged
 * enemies through the beam, stops the sound and hides the beam; Deactivate calls it first so
 * nothing stays attached to a hidden beam.
 */
using UnityEngine;

public class GravityWeapon : Weapon
{
	public GravityBeam gravBeam;
	
	private bool _on;
	
	public override void Deactivate()
	{
		ReleaseTrigger();
		
		base.Deactivate();
	}
	
	public override void Fire(Vector3 target)
	{
		TurnOn();
		
		gravBeam.PointBeam(transform.position, target, transform.eulerAngles.z);
	}
	
	public void TurnOn()
	{
		if (!_on)
		{
			_on = true;
			
			WofAudioManager.PlaySound(weaponSound, true);
			
			gravBeam.gameObject.SetActive(true);
		}
	}
	
	public override void ReleaseTrigger()
	{
		if (_on)
		{
			gravBeam.TurnOff();
			
			WofAudioManager.StopSound(weaponSound);
			
			gravBeam.gameObject.SetActive(false);
			
			_on = false;
		}
	}
	
	public override string GetAmmoAsString()
	{
		// Ammo is shown as a percentage: 25 of 50 gives "50%".
		return "" + ((float)_ammo * 100 / maxAmmo) + "%";
	}
	
	public override bool HasAmmo()
	{
		// Always reports ammo, so the beam never counts as empty.
		return true;
	}
}
