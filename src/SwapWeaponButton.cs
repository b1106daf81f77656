/*
 * Tells a tap from a long press on the swap button. A quick release switches to the next weapon,
 * while holding past the threshold opens the weapon drop-down, and releasing then hides it.
 */
using UnityEngine;

public class SwapWeaponButton : MonoBehaviour {

    public Hero hero;
    public float longPressThreshold;

    private bool longPress;
    /// <summary>
    /// Infinity while not pressed makes the elapsed time in FixedUpdate negative infinity, so no
    /// long press can fire.
    /// </summary>
    private float startPress = Mathf.Infinity;

    void FixedUpdate () {
        if (!longPress && Time.timeSinceLevelLoad - startPress > longPressThreshold) {
            longPress = true;
            WofUIManager.DisplayWeaponDropDown();
        }
    }

    void OnPress(bool isDown) {
        if (isDown) {
            startPress = Time.timeSinceLevelLoad;
        } else {
            if (!longPress) {
                hero.SwitchToNextWeapon();
            } else {
                WofUIManager.HideWeaponDropDown();
            }
            startPress = Mathf.Infinity;
            longPress = false;
        }

    }
}
