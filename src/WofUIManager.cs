/*
 * Central HUD and menu controller reached through static methods that all act on one stored
 * instance. Awake caches the weapon drop-down buttons and the hero HUD, measures one button for
 * spacing, hides the HUD instantly and then starts its animated reveal. Gameplay code pushes
 * values in through the Update methods, which only write labels or progress bars. Menus fade their
 * grandchildren in or out with alpha tweens. Every static call needs Awake to have run first,
 * because instance is null until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WofUIManager : MonoBehaviour {

    public Hero hero;

    public HeroShield shield;

    public UISprite uiCurrentWeaponSprite;
    public UISprite uiNextWeaponSprite;
    public UILabel uiCurrentAmmoLabel;
    public UILabel uiNextAmmoLabel;
    public UILabel uiScoreLabel;
    public UILabel uiCashLabel;
    public UILabel uiLevelNumberLabel;
    public UIFillProgressBar uiWillBar;
    public UIRepeatProgressBar uiShieldBar;
    public UIRepeatProgressBar uiHealthBar;
    public UIButton uiSwapWeaponButton;
    public UISprite uiFadeOutQuad;
    public GameObject uiPauseMenu;
    public GameObject uiRetryMenu;
    public GameObject uiLevelCompleteMenu;
    
    private static WofUIManager instance;
    private WeaponDropDownButton[] uiWeaponDDButtons;
    private float dropDownHeight;
    private WofHeroUI uiHeroUI;

    // Use this for initialization
    void Awake() {
        // Only the first WofUIManager is stored, and every static method acts on that one.
        if (instance == null) {
            instance = this;
        }
        // Scene objects are looked up by the names ButtonsWeaponDropDown and HeroUI, so renaming
        // either breaks Awake.
        uiWeaponDDButtons = GameObject.Find("ButtonsWeaponDropDown").GetComponentsInChildren<WeaponDropDownButton>();
        uiHeroUI = GameObject.Find("HeroUI").GetComponent<WofHeroUI>();

        // The first button's bounds height, twice its y extent, becomes the vertical step for
        // every slot. With no buttons found, indexing [0] throws.
        WeaponDropDownButton singleButton = uiWeaponDDButtons[0];
        dropDownHeight = NGUIMath.CalculateRelativeWidgetBounds(singleButton.gameObject.transform).extents.y*2;

        //hide hero ui elements at startup
        instance.uiHeroUI.HideNoAnim();
        // The instant hide just before gives this animated show a hidden state to tween from.
        ShowHeroUI();
    }

    #region Static_UI_Double Functions

    /// <summary>
    /// Spawn the weapon buttons and make them drop down sequentially
    /// </summary>
    public static void DisplayWeaponDropDown() {
        List<Weapon> weapons = instance.hero.GetWeaponStash();
        Weapon currWeapon = instance.hero.GetCurrentWeapon();
        // idx counts only the weapons shown, so slots fill consecutively. Example: a stash of [A
        // (current), B (no ammo), C, D] puts C in slot 0 and D in slot 1.
        int idx = 0;
        for (int i = 0; i < weapons.Count; i++) {
            Weapon weapon = weapons[i];
            // The current weapon is matched by name, so any stash entry sharing its name is also
            // left out.
            if (weapon.HasAmmo() && weapon.name != currWeapon.name) {
                // The button array must hold at least as many entries as there are qualifying
                // weapons.
                WeaponDropDownButton weaponButton = instance.uiWeaponDDButtons[idx];
                GameObject weaponObject = weaponButton.gameObject;
                // Resetting to the origin makes each drop start from the top, even after a hide
                // tween moved the button aside.
                weaponObject.transform.localPosition = Vector2.zero; //set back to 0 
                // Slot idx lands idx button heights below the origin: with 60-unit buttons, slot 2
                // ends at y = -120, reached in 0.1 s.
                TweenPosition.Begin(weaponObject, 0.1f, new Vector2(0,-idx*instance.dropDownHeight));
                weaponButton.ChangeWeaponImage(weapon);
                weaponObject.SetActive(true);
                idx++;
            }
        }
    }

    /// <summary>
    /// Hide and kill the weapon buttons with a drop down sequentially
    /// </summary>
    public static void HideWeaponDropDown() {
        instance.StartCoroutine(instance.HideWeaponDropDownCoroutine());
    }

    /// <summary>
    /// Slides every drop-down button, used or not, to x = -270 over 0.1 s; the buttons are moved
    /// but stay active.
    /// </summary>
    IEnumerator HideWeaponDropDownCoroutine() {
        foreach(WeaponDropDownButton wButton in instance.uiWeaponDDButtons) {
            TweenPosition.Begin(wButton.gameObject, 0.1f, new Vector2(-270,0));
        }
        yield return null;
    }
    
    #endregion
    
    #region Static_UI_Hero Functions
    public static void HideHeroUI() {
        instance.uiHeroUI.HideAnimated();
    }
    
    public static void ShowHeroUI() {
        instance.uiHeroUI.ShowAnimated();
    }

    #endregion
    
    #region Static_UI_Sync Functions

    #region Static_UI_Sync_Hero
    public static void UpdateHealth(int health) {
        instance.uiHealthBar.SetValueCurrent(health);
    }
    #endregion
    
    public static void UpdateLevel(int level) {
        instance.uiLevelNumberLabel.text = level.ToString();
    }

    public static void UpdateWeaponPreview(string currentWeaponName) {
        instance.uiCurrentWeaponSprite.spriteName = currentWeaponName;
        instance.uiCurrentWeaponSprite.MakePixelPerfect();
    }

    public static void UpdateNextWeaponPreview(string nextWeaponName) {
        instance.uiNextWeaponSprite.spriteName = nextWeaponName;
        instance.uiNextWeaponSprite.MakePixelPerfect();
    }

    /// <summary>
    /// The int and string overloads write the same label; the string form allows text that is not a
    /// number.
    /// </summary>
    public static void UpdateNextWeaponAmmo(int ammo) {
        instance.uiNextAmmoLabel.text = ammo.ToString();
    }

    public static void UpdateNextWeaponAmmo(string ammoString) {
        instance.uiNextAmmoLabel.text = ammoString;
    }

    public static void UpdateAmmo(string ammoString) {
        instance.uiCurrentAmmoLabel.text = ammoString;
    }

    public static void UpdateCash(int cash) {
        instance.uiCashLabel.text = cash.ToString();
    }

    public static void UpdateAmmo(int ammo) {
        instance.uiCurrentAmmoLabel.text = ammo.ToString();
    }
    
    public static void UpdateScore(int score) {
        instance.uiScoreLabel.text = score.ToString();
    }
    
    #region Static_UI_Sync_HeroShield
    public static void UpdateWill(int will) {
        instance.uiWillBar.SetValueCurrent(will);
    }

    public static void UpdateShield(int shieldEnergy) {
        instance.uiShieldBar.SetValueCurrent(shieldEnergy);
    }
    #endregion
    
    #endregion
    
    #region Static_General_UI

    /// <summary>
    /// Tweens the full-screen quad to black at the given alpha over 0.2 s; UnFadeGame tweens it
    /// back to transparent black.
    /// </summary>
    public static void FadeGame(float alpha) {
        instance.uiFadeOutQuad.FadeToColor(new Color(0,0,0,alpha), 0.2f);
    }
    
    public static void UnFadeGame() {
        instance.uiFadeOutQuad.FadeToColor(new Color(0,0,0,0), 0.2f);
    }
    
    #endregion
    
    #region Static_UI_Menus
    
    public static void HidePauseMenu() {
        HideMenu(instance.uiPauseMenu);
    }
    
    public static void ShowPauseMenu() {
        ShowMenu(instance.uiPauseMenu);
    }

    public static void ShowRetryMenu() {
        ShowMenu(instance.uiRetryMenu);
    }
    
    public static void ShowLevelCompleteMenu() {
        instance.uiLevelCompleteMenu.gameObject.SetActive(true);
        LevelCompleteUI.Show();
    }
    
    static EventDelegate.Callback dp;
    
    /// <summary>
    /// Shows the cursor, activates the container, and fades every grandchild (each child of a
    /// direct child) to alpha 1 over 0.3 s; the direct children themselves are not tweened.
    /// </summary>
    private static void ShowMenu(GameObject menuContainer) {
    	Screen.showCursor = true;
        menuContainer.SetActive(true);
        Transform menuTransform = menuContainer.transform;
        for (int i = 0; i < menuTransform.childCount; i++) {
            Transform menu = menuTransform.GetChild(i);
            TweenAlpha tween = null;
            for (int j = 0; j < menu.childCount; j++)
                tween = TweenAlpha.Begin(menu.GetChild(j).gameObject, 0.3f, 1);
            if (tween != null) {
                EventDelegate.Set(tween.onFinished, delegate(){

                });
            }
        }   
    }
    
    /// <summary>
    /// The mirror of ShowMenu: it hides the cursor, fades every grandchild to 0 over 0.3 s, and
    /// deactivates the container when the last tween of a menu finishes. All tweens share one
    /// length, so the container turns inactive as the fade completes. A menu with no children
    /// registers no callback, so a container whose menus are all empty stays active.
    /// </summary>
    private static void HideMenu(GameObject menuContainer) {
    	Screen.showCursor = false;
        Transform menuTransform = menuContainer.transform;
        for (int i = 0; i < menuTransform.childCount; i++) {
            Transform menu = menuTransform.GetChild(i);
            TweenAlpha tween = null;
            for (int j = 0; j < menu.childCount; j++) {
                tween = TweenAlpha.Begin(menu.GetChild(j).gameObject, 0.3f, 0);
            }
            if (tween != null) {
                EventDelegate.Set(tween.onFinished, delegate() {
                    menuContainer.SetActive(false);
                });
            }
        }   
    }
    
    #endregion
}
