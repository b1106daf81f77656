// The level's managers and HUD: game, audio, combos, text, input, level data, profile, saves,
// tracking, the NGUI camera and WofUIManager's widgets and menus.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using static Build;

/// <summary>
/// Creates the level's managers and its NGUI HUD in one call. The hero must already be built, with
/// its shield and weapon stash in place, because the HUD reads `hero.shield.maxEnergy`,
/// `hero.defaultWeapon` and `hero.GetWeaponStash()` to size and fill its widgets.
/// </summary>
public static class LevelHud
{
	/// <summary>
	/// Builds in this order: the manager objects, the shared font, the UI root, the HUD widgets
	/// wired into WofUIManager, and then the menus, which are left inactive.
	/// </summary>
	public static void Build(Hero hero)
	{
		GameObject managers = Obj("Managers");
		WofGame game = Obj("Game", managers).AddComponent<WofGame>();
		game.frameRate = 30;
		game.vsync = 0;
		WofAudioManager audio = Obj("AudioManager", managers).AddComponent<WofAudioManager>();
		audio.soundInitSize = 12;
		audio.volume = 1;
		Obj("InputManager", managers).AddComponent<WofInputManager>();
		Obj("LevelData", managers).AddComponent<WofLevelData>();
		Obj("Profile", managers).AddComponent<WofProfile>();
		Obj("SaveManager", managers).AddComponent<WofSaveManager>();
		Obj("TrackingManager", managers).AddComponent<TrackingManager>();

		// One font object serves both the combo manager and the TextManager below. Build.Prefab
		// passes it to EngineHost.MakePrefab right after creation.
		UIFont font = Obj("ComboFont").AddComponent<UIFont>();
		Prefab(font.gameObject);
		WofComboManager combo = Obj("ComboManager", managers).AddComponent<WofComboManager>();
		combo.comboFont = font;
		combo.simpleComboColor = Color.white;
		combo.simpleOutlineColor = Color.black;
		combo.simpleOutlineThickness = 2;
		combo.nameComboColor = new Color(1, 0.85f, 0.2f);
		combo.nameOutlineColor = new Color(0.3f, 0.15f, 0);
		combo.nameOutlineThickness = 3;
		combo.specialComboColor = new Color(1, 0.4f, 0.1f);
		combo.specialOutlineColor = new Color(0.3f, 0, 0);
		combo.specialOutlineThickness = 3;
		// Build.Set finds the field by reflection at any visibility. Its Convert step copies the
		// string array into a new array or List<string>, whichever the field declares.
		Set(combo, "comboStrings", new[] { "Double Combo!", "Triple Combo!", "Quad Combo!", "Penta Combo!", "Hexa Combo!",
			"Mega Combo!", "Ultra Combo!", "Monster Combo!", "Insane Combo!", "Godlike Combo!" });

		// UIRoot places the UI camera and the panel at y = UIY (20000), far above the world the
		// main camera shows, so world sprites never appear behind the HUD.
		GameObject ui = UIRoot();
		UIPanel textPanel = Obj("TextPanel", ui).AddComponent<UIPanel>();
		TextManager text = Obj("TextManager", managers).AddComponent<TextManager>();
		text.textPanel = textPanel;
		text.defaultFont = font;

		// Copies `hero.shield`, so LevelWorld.MakeHero must have assigned it before this call.
		WofUIManager hud = Obj("UIManager", managers).AddComponent<WofUIManager>();
		hud.hero = hero;
		hud.shield = hero.shield;

		// Hero UI: bars at the top left, score and cash at the top right, the swap button at the bottom left.
		GameObject heroUI = Obj("HeroUI", ui);
		WofHeroUI hui = heroUI.AddComponent<WofHeroUI>();
		// UIObj turns screen pixels into world positions under the root. For example, (0, 1080)
		// becomes (-960, 540 + 20000): the top-left corner of a 1920×1080 screen.
		GameObject topLeft = UIObj("AnchorTopLeft", heroUI, 0, 1080);
		GameObject topRight = UIObj("AnchorTopRight", heroUI, 1920, 1080);
		GameObject bottomLeft = UIObj("AnchorBottomLeft", heroUI, 0, 0);

		// Obj positions a child relative to its parent's world position, so the bar sits 60 pixels
		// right of and 60 pixels below the top-left corner.
		GameObject health = Obj("HealthBar", topLeft, 60, -60);
		hud.uiHealthBar = health.AddComponent<UIRepeatProgressBar>();
		// Three health blocks spaced 50 pixels apart, at x = 0, 50 and 100 inside the bar.
		for (int i = 0; i < 3; i++) UISpr("HealthBlock" + (i + 1), health, i * 50, 0, "HealthBlock", 40, 40);
		GameObject shieldBar = Obj("ShieldBar", topLeft, 60, -115);
		hud.uiShieldBar = shieldBar.AddComponent<UIRepeatProgressBar>();
		// One block per unit of shield energy. LevelWorld sets maxEnergy to 2, so two blocks are
		// made.
		for (int i = 0; i < hud.shield.maxEnergy; i++) UISpr("ShieldBlock" + (i + 1), shieldBar, i * 50, 0, "ShieldBlock", 40, 40);
		GameObject will = Obj("WillBar", topLeft, 240, -170);
		UISpr("WillBarBack", will, 0, 0, "WillBarBack", 400, 30);
		UIFillProgressBar willBar = will.AddComponent<UIFillProgressBar>();
		// The fill sprite's transform is the bar's foreground. The value range is 0 to 100, and
		// the bar starts empty.
		willBar.foreground = UISpr("WillBarFill", will, 0, 0, "WillBarFill", 400, 30).transform;
		willBar.valueMax = 100;
		willBar.SetValueCurrent(0);
		hud.uiWillBar = willBar;
		Label("LabelLevelTitle", topLeft, 60, -220, "Level", 28);
		hud.uiLevelNumberLabel = Label("LabelLevel", topLeft, 150, -220, "1", 28);

		hud.uiScoreLabel = Label("LabelScore", topRight, -200, -50, "0", 40);
		hud.uiCashLabel = Label("LabelCash", topRight, -200, -100, "0", 32);
		UILabel currency = Label("LabelCurrency", topRight, -100, -100, WofS.MOOLA_SYMBOL, 32);

		// Button gives the object a UISprite, a trigger BoxCollider of the same 260×160 size, and
		// a UIButton. SwapWeaponButton then joins them on the same object.
		GameObject swap = Button("ButtonSwapWeapon", bottomLeft, 160, 110, "ButtonSwapWeapon", 260, 160);
		SwapWeaponButton swapButton = swap.AddComponent<SwapWeaponButton>();
		swapButton.hero = hero;
		swapButton.longPressThreshold = 0.5f;
		hud.uiSwapWeaponButton = swap.GetComponent<UIButton>();
		hud.uiCurrentWeaponSprite = UISpr("CurrentWeaponPreview", swap, -50, 20, "WeaponPreview", 120, 80);
		hud.uiCurrentAmmoLabel = Label("LabelAmmo", swap, -50, -50, "0", 32);
		hud.uiNextWeaponSprite = UISpr("NextWeaponPreview", swap, 80, 30, "NextWeaponPreview", 60, 40);
		hud.uiNextAmmoLabel = Label("LabelNextAmmo", swap, 80, -40, "0", 24);

		// What the HUD shows before the first swap: the default weapon and the one after it.
		List<Weapon> stash = hero.GetWeaponStash();
		// If there is no default weapon or the stash is empty, both previews keep their
		// placeholder sprites and the labels stay at "0".
		Weapon current = hero.defaultWeapon;
		if (current != null && stash.Count > 0) {
			// The index wraps around the stash. With seven weapons and the default at index 0, the
			// next one is index 1; from index 6, (6 + 1) % 7 gives 0. A default that is not in the
			// stash gets IndexOf -1 and so shows stash[0] as next.
			Weapon next = stash[(stash.IndexOf(current) + 1) % stash.Count];
			// StartAmmo also writes `_ammo` onto the weapon itself, not only into the label text.
			hud.uiCurrentAmmoLabel.text = StartAmmo(current);
			hud.uiNextAmmoLabel.text = StartAmmo(next);
			hud.uiCurrentWeaponSprite.spriteName = current.GetBigPreviewName();
			hud.uiNextWeaponSprite.spriteName = next.GetSmallPreviewName();
		}

		// Each element gets its own disappear offsets: the swap button uses x 160, the health and
		// shield bars use y 150, and the will bar uses 0 on both axes.
		hui.weaponSwapDisappear = 160;
		hui.buttonTapToSwap = Element(swap, 160, 0);
		hui.healthBar = Element(health, 0, 150);
		hui.shieldBar = Element(shieldBar, 0, 150);
		hui.willBar = Element(will, 0, 0);
		hui.labelCash = hud.uiCashLabel;
		hui.labelCurrency = currency;
		hui.labelScore = hud.uiScoreLabel;

		// The drop-down of the other weapons: one button per weapon but the held one, parked off the left edge.
		GameObject dropDown = UIObj("ButtonsWeaponDropDown", ui, 150, 880);
		// At least one drop-down button is always made. With LevelWorld's seven weapons this gives
		// six, one for each weapon except the one being held.
		int buttons = Mathf.Max(1, stash.Count - 1);
		for (int i = 0; i < buttons; i++) {
			// Every button sits 270 pixels left of the drop-down anchor at screen x 150, which
			// puts it at screen x -120, just past the left edge.
			GameObject b = Button("WeaponDropDown" + (i + 1), dropDown, -270, 0, "WeaponDropDownBack", 200, 90);
			WeaponDropDownButton wb = b.AddComponent<WeaponDropDownButton>();
			wb.hero = hero;
			wb.weaponSprite = UISpr("WeaponDropDown" + (i + 1) + "Preview", b, -30, 0, "WeaponPreview", 100, 60);
			wb.ammoLabel = Label("WeaponDropDown" + (i + 1) + "Ammo", b, 60, 0, "0", 24);
		}

		// The pause button is anchored at the top centre of the screen, 50 pixels below the top
		// edge.
		GameObject pause = Button("ButtonPause", UIObj("PauseAnchor", ui, 960, 1030), 0, 0, "ButtonPause", 90, 90);
		pause.AddComponent<ButtonPause>();

		// A full-screen 1920×1080 quad centred on the screen. Its colour alpha is 0, so it is
		// invisible until its colour is changed.
		hud.uiFadeOutQuad = UISpr("FadeQuad", UIObj("FadeAnchor", ui, 960, 540), 0, 0, "White", 1920, 1080);
		hud.uiFadeOutQuad.color = new Color(0, 0, 0, 0);

		// Menus: each child window's widgets fade in when WofUIManager shows the menu.
		GameObject pauseWin = Menu(ui, "PauseMenu", "PauseMenuWindow", "Paused", 0, out hud.uiPauseMenu);
		MenuButton<ButtonResume>("ButtonResume", pauseWin, 0, 100);
		MenuButton<ButtonRetry>("ButtonRetry", pauseWin, 0, -20);
		MenuButton<ButtonMenu>("ButtonMenu", pauseWin, 0, -140);

		GameObject retryWin = Menu(ui, "RetryMenu", "RetryMenuWindow", "Try again?", 0, out hud.uiRetryMenu);
		MenuButton<ButtonRetry>("ButtonRetryAgain", retryWin, 0, 0);
		MenuButton<ButtonMenu>("ButtonRetryMenu", retryWin, 0, -120);

		// This window starts with alpha 1, so its background and title are visible as soon as the
		// menu is activated, unlike the pause and retry menus, which start at 0.
		GameObject doneWin = Menu(ui, "LevelCompleteMenu", "LevelCompleteWindow", "Level Complete!", 1, out hud.uiLevelCompleteMenu);
		// LevelCompleteUI sits on the menu root, while the labels it refers to are children of the
		// window below it.
		LevelCompleteUI done = hud.uiLevelCompleteMenu.AddComponent<LevelCompleteUI>();
		done.levelName = Label("LabelLevelName", doneWin, 0, 240, "", 36);
		done.levelStats = Label("LabelLevelStats", doneWin, -250, 80, "", 28);
		done.levelScore = Label("LabelLevelScore", doneWin, 250, 160, "", 36);
		done.rank = Label("LabelRank", doneWin, 250, 100, "", 36);
		done.levelCash = Label("LabelLevelCash", doneWin, 250, 40, "", 28);
		done.totalCash = Label("LabelTotalCash", doneWin, 250, -20, "", 28);
		done.currentXP = Label("LabelCurrentXP", doneWin, 250, -80, "", 28);
		done.currentLevel = Label("LabelHeroLevel", doneWin, 250, -140, "", 28);
		// MenuButton sets every button to alpha 0, so these two are raised back to 1 to match this
		// window's visible start.
		MenuButton<ButtonRetry>("ButtonCompleteRetry", doneWin, -160, -260).GetComponent<UISprite>().alpha = 1;
		MenuButton<ButtonMenu>("ButtonCompleteMenu", doneWin, 160, -260).GetComponent<UISprite>().alpha = 1;
	}

	// Weapon.Awake starts the ammo at startAmmo; set here first so the label reads as it will.
	static string StartAmmo(Weapon w)
	{
		// Build.Set reaches the `_ammo` field through the weapon's base types. The value passes
		// through Convert, so it is changed to the field's own type if it differs.
		Set(w, "_ammo", w.startAmmo);
		return w.GetAmmoAsString();
	}

	static WofHeroUI.HeroUIElement Element(GameObject go, float xDisappear, float yDisappear)
	{
		// GetUninitializedObject allocates the element without running any constructor or field
		// initializer. Every field not assigned below keeps its zero or null default.
		var e = (WofHeroUI.HeroUIElement)RuntimeHelpers.GetUninitializedObject(typeof(WofHeroUI.HeroUIElement));
		e.uiObject = go;
		e.xDisappear = xDisappear;
		e.yDisappear = yDisappear;
		return e;
	}

	// An inactive menu at the screen centre holding one window whose widgets start at the given alpha.
	static GameObject Menu(GameObject ui, string name, string window, string title, float alpha, out GameObject menu)
	{
		// The menu root sits at the screen centre. Its window and widgets are placed relative to
		// it.
		menu = UIObj(name, ui, 960, 540);
		GameObject win = Obj(window, menu);
		UISpr(name + "Background", win, 0, 0, "MenuBackground", 900, 700).alpha = alpha;
		Label(name + "Title", win, 0, 300, title, 56).alpha = alpha;
		// Deactivating the root after the children are made hides the window and every widget
		// under it.
		menu.SetActive(false);
		return win;
	}

	static GameObject MenuButton<T>(string name, GameObject window, float x, float y) where T : MonoBehaviour
	{
		// The button's sprite name is the same as its object name, and every menu button is
		// 300×90.
		GameObject b = Button(name, window, x, y, name, 300, 90);
		// Alpha 0 makes the button invisible until something raises it.
		b.GetComponent<UISprite>().alpha = 0;
		b.AddComponent<T>();
		return b;
	}
}
