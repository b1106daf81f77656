/*
 * One slot of the weapon drop-down. ChangeWeaponImage shows a weapon's preview and ammo and
 * remembers that weapon, and dropping onto the slot switches the hero to it.
 */
using UnityEngine;

public class WeaponDropDownButton : MonoBehaviour {

    public Hero hero;
    public UISprite weaponSprite;
    public UILabel ammoLabel;

    private Weapon _weapon;

	void OnDrop (GameObject dropObject) {
        hero.SwitchToWeapon(_weapon);
	}

    public void ChangeWeaponImage(Weapon weapon) {
        weaponSprite.spriteName = weapon.GetBigPreviewName();
        weaponSprite.MakePixelPerfect();
        ammoLabel.text = weapon.GetAmmoAsString();
        _weapon = weapon;
    }
}
