// What the game does in the level "Underwater0" (start and HUD, moving and aiming, the weapons and
// switching, enemies and their deaths, level objects, pickups, hero damage, combos, text triggers,
// touch controls, ambient motion), then the rules it rests on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each fact loads Level afresh and then drives the engine itself, one 1/30 s frame at a time,
/// through Game and EngineHost. Times in the helpers below are therefore counted in frames. For
/// example, Game.Run(0.05f) runs two frames, at t = 0 and t = 0.033, and then stops at t = 0.067.
/// Screen figures assume the 1920 by 1080 screen that the asserts use.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// The scene every fact passes to Game.Load.
	/// </summary>
	const string Level = "Underwater0";

	// Each test starts with the fire button up, the mouse in the corner, nothing hovered and the axes
	// at rest, whatever the last test left.
	public LevelTests()
	{
		Input.SetButton("Fire", false);
		Input.SetMousePosition(Vector3.zero);
		UICamera.hoveredObject = null;
		// The joystick crosshair axes are cleared here along with the movement axes. A fact that
		// fails an assert throws before it reaches its own reset lines, and whatever it had set
		// would otherwise still be held when the next fact starts.
		foreach (string axis in new[] { "Horizontal", "Vertical", "VerticalJoy", "JoyCrosshairX", "JoyCrosshairY" }) Input.SetAxis(axis, 0);
	}

	/// <summary>
	/// Game.Find asserts the object exists, so a misspelt name fails with "no object" rather than a
	/// null reference.
	/// </summary>
	static Transform TransformOf(string name) { return Game.Find(name).transform; }
	/// <summary>
	/// Gives screen pixels from the main camera, with (0, 0) at the bottom left, which is the space
	/// Aim and the 1920 by 1080 asserts use.
	/// </summary>
	static Vector3 OnScreen(string name) { return Camera.main.WorldToScreenPoint(TransformOf(name).position); }
	/// <summary>
	/// Returns null when no clip has been played yet, so Assert.Equal can compare the result with a
	/// clip name without a null check.
	/// </summary>
	static string Clip(string name) { tk2dSpriteAnimator animator = Game.Get<tk2dSpriteAnimator>(name); return animator.CurrentClip == null ? null : animator.CurrentClip.name; }
	/// <summary>
	/// Uses activeInHierarchy, so this is also false when only a parent is switched off.
	/// </summary>
	static bool Active(string name) { return Game.Find(name).activeInHierarchy; }

	/// <summary>
	/// The button is held for two frames and then released for two frames. The release frames let
	/// code that reacts to a button going up see that change before the next step.
	/// </summary>
	static void Press(string button)
	{
		Input.SetButton(button, true);
		Game.Run(0.05f);
		Input.SetButton(button, false);
		Game.Run(0.05f);
	}

	// A weapon key, then the arm's swap clip (0.3 s) until the new weapon is in hand.
	static void Take(string button) { Press(button); Game.Run(0.4f); }

	/// <summary>
	/// Clears any widget left hovered, for example by the drop-down test, before the mouse moves.
	/// Coordinates are screen pixels.
	/// </summary>
	static void Aim(float x, float y)
	{
		UICamera.hoveredObject = null;
		Input.SetMousePosition(new Vector3(x, y, 0));
	}

	// Fire down for one frame (the shot goes off in it); Release lets go in a later frame.
	static void Trigger(float x, float y)
	{
		Aim(x, y);
		Input.SetButton("Fire", true);
		EngineHost.Frame(1f / 30);
	}

	/// <summary>
	/// Also lets go of the mouse, then runs two frames so the release is seen.
	/// </summary>
	static void Release()
	{
		Input.SetButton("Fire", false);
		Input.ReleaseMouse();
		Game.Run(0.05f);
	}

	/// <summary>
	/// Three frames in all: one with Fire down, then two with it up.
	/// </summary>
	static void Shoot(float x, float y) { Trigger(x, y); Release(); }

	/// <summary>
	/// Aims at the object's pivot as it is on screen now. A target that moves before the shot
	/// arrives may be missed; ShootFalling handles that case.
	/// </summary>
	static void ShootAt(string name) { Vector3 screen = OnScreen(name); Shoot(screen.x, screen.y); }

	// Skips travel: the hero traveller (and with it the hero and the camera) is put where it is at
	// that second of the level.
	static void SkipTo(float second)
	{
		// At the 200 px/s that the first fact measures, SkipTo(13) sets x to 2600. y and z are
		// reset to 0. The two frames after the move let the hero and the camera catch up.
		TransformOf("HeroTraveller").position = new Vector3(LevelWorld.TravelSpeed * second, 0, 0);
		Game.Run(0.05f);
	}

	/// <summary>
	/// Both ends are inclusive: Near(60, v, 2) passes for any v from 58 to 62.
	/// </summary>
	static void Near(float expected, float actual, float slack) { Assert.InRange(actual, expected - slack, expected + slack); }

	/// <summary>
	/// done is checked before each frame, so nothing runs if it already holds. At most about
	/// seconds × 30 frames run. The final done() call lets a condition met on the last frame still
	/// count.
	/// </summary>
	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 1f / 30) EngineHost.Frame(1f / 30);
		return done();
	}

	// ---------- what the game does ----------

	[Fact]
	public void LevelStartSlidesTheHudInAndTheHeroTravelsWithCameraAndParallaxLayers()
	{
		// Load has already run 0.1 s, which is three frames.
		Game.Load(Level);
		// Checked before the HUD slide-in has time to finish.
		Assert.True(TransformOf("ButtonSwapWeapon").localPosition.x < 0, "swap button starts hidden off the left edge");
		Assert.True(Game.Get<UILabel>("LabelScore").alpha < 0.5f);
		Assert.Equal("1", Game.Label("LabelLevel"));
		Assert.Equal("0", Game.Label("LabelScore"));
		Assert.Equal("0", Game.Label("LabelCash"));
		Assert.Equal("Mount", TransformOf("SeaScooter(Clone)").parent.name);
		Assert.Equal("Head", TransformOf("DiveHelmet(Clone)").parent.name);
		Assert.Equal("Head", TransformOf("DiveGoggles(Clone)").parent.name);
		Assert.Equal("Head", TransformOf("Regulator(Clone)").parent.name);
		Assert.True(Active("AssaultRifle"));
		Assert.False(Active("BurstRifle"));
		// The camera's lead over the hero is measured here and has to be the same, within 1, after
		// 1.5 s of travel.
		float heroX = TransformOf("Hero").position.x, lead = Camera.main.transform.position.x - heroX;
		Game.Run(1.5f);
		Assert.Equal(160, TransformOf("ButtonSwapWeapon").localPosition.x, 1);
		Assert.Equal(0, TransformOf("HealthBlock1").localPosition.y, 1);
		Assert.Equal(1f, Game.Get<UILabel>("LabelScore").alpha);
		Assert.Equal("150", Game.Label("LabelAmmo"));
		Assert.Equal("AssaultRiflePreview", Game.Get<UISprite>("CurrentWeaponPreview").spriteName);
		// 1.5 s at about 200 px/s is 300 px, so 290 to 310 allows a frame's slack.
		Assert.InRange(TransformOf("Hero").position.x - heroX, 290, 310);
		Assert.Equal(lead, Camera.main.transform.position.x - TransformOf("Hero").position.x, 1);
		// Measured from x = 960, half of the 1920 width.
		float travelled = Camera.main.transform.position.x - 960;
		// The far layer moves 0.7 of the camera's travel and the front layer -0.15 of it. After
		// 300 px of travel that puts LayerFar at 210 and LayerFront at -45.
		Assert.Equal(travelled * 0.7f, TransformOf("LayerFar").position.x, 1);
		Assert.Equal(travelled * -0.15f, TransformOf("LayerFront").position.x, 1);
		Assert.Equal(700, TransformOf("LayerFar").position.z);
		Assert.Equal(new Color(0.35f, 0.45f, 0.7f), Game.Get<tk2dSprite>("LayerFarRock3").color);
		// No frame runs between these two lines, so setting tint on the layer has to recolour its
		// child sprites straight away.
		Game.Get<WofScenarioLayer>("LayerMid").tint = Color.red;
		Assert.Equal(Color.red, Game.Get<tk2dSprite>("LayerMidRock5").color);
	}

	[Fact]
	public void AxesMoveTheHeroInTheBandMouseAimsJoystickOrbitsAndKeyGProtects()
	{
		Game.Load(Level);
		Aim(1200, 540);
		Game.Run(0.1f);
		Transform shield = TransformOf("HeroShield"), crosshair = TransformOf("Crosshair");
		// height is where the crosshair sits above the shield before the joystick moves it. radius
		// is the orbit length it is expected to keep.
		float radius = Game.Get<Crosshair>("Crosshair").radius, height = crosshair.position.y - shield.position.y;
		// A negative JoyCrosshairY moves the crosshair up.
		Input.SetAxis("JoyCrosshairY", -1);
		Game.Run(0.2f);
		Assert.True(crosshair.position.y - shield.position.y > height + 20, "the crosshair orbits up");
		Near(radius, Vector2.Distance(crosshair.position, shield.position), 3);
		Game.Run(1.5f);
		// After 1.7 s held up, the arm points between 70 and 81 degrees.
		Assert.InRange(TransformOf("ArmRotater").eulerAngles.z, 70, 81);
		Input.SetAxis("JoyCrosshairY", 0);

		// Weapon7 is the gravity gun. With it in hand, the crosshair should leave the orbit.
		Take("Weapon7");
		Input.SetAxis("JoyCrosshairX", 1);
		Game.Run(0.1f);
		Input.SetAxis("JoyCrosshairX", 0);
		Assert.True(Vector2.Distance(crosshair.position, shield.position) > radius + 100, "the gravity gun's crosshair moves freely");

		Vector3 hero = OnScreen("Hero");
		// A negative Vertical moves the hero up. 80 to 100 px in 0.3 s is roughly 300 px/s on each
		// axis.
		Input.SetAxis("Vertical", -1);
		Input.SetAxis("Horizontal", 1);
		Game.Run(0.3f);
		Assert.InRange(OnScreen("Hero").y - hero.y, 80, 100);
		Assert.InRange(OnScreen("Hero").x - hero.x, 80, 100);
		Input.SetAxis("Horizontal", -1);
		// Three seconds is long enough to reach the band's limits. The hero should then stop at
		// 90% of the height (972) and 5% of the width (96).
		Game.Run(3);
		Input.SetAxis("Vertical", 0);
		Input.SetAxis("Horizontal", 0);
		Assert.Equal(1080 * 0.9f, OnScreen("Hero").y, 1);
		Assert.Equal(1920 * 0.05f, OnScreen("Hero").x, 1);

		Aim(1500, 800);
		Game.Run(0.1f);
		Vector3 cross = OnScreen("Crosshair");
		Assert.Equal(1500, cross.x, 1);
		Assert.Equal(800, cross.y, 1);
		Vector3 pivot = OnScreen("ArmRotater");
		// The arm is expected to point straight from its pivot to the mouse, within half a degree.
		float angle = Mathf.Atan2(800 - pivot.y, 1500 - pivot.x) * Mathf.Rad2Deg;
		Near(0, Mathf.DeltaAngle(angle, TransformOf("ArmRotater").eulerAngles.z), 0.5f);

		BoxCollider body = Game.Get<BoxCollider>("Hero");
		// G toggles the hero's box collider, so pressing it twice has to restore the collider.
		Input.PressKey(KeyCode.G);
		Game.Run(0.05f);
		Assert.False(body.enabled);
		Input.PressKey(KeyCode.G);
		Game.Run(0.05f);
		Assert.True(body.enabled);

		hero = OnScreen("Hero");
		// VerticalJoy has the opposite sign to Vertical: +1 moves the hero down on the screen.
		Input.SetAxis("VerticalJoy", 1);
		Game.Run(0.3f);
		Input.SetAxis("VerticalJoy", 0);
		Assert.InRange(hero.y - OnScreen("Hero").y, 80, 100);
	}

	[Fact]
	public void DefaultGunFiresAPooledBulletAlongTheArmWithCasingFlashAndAmmoCount()
	{
		Game.Load(Level);
		// Half a second after load, so the HUD slide-in and other level-start motion have settled
		// before the shot.
		Game.Run(0.5f);
		// Count is the number of objects handed out, as the pool fact at the end shows. It starts
		// at 0 here.
		ObjectPool<MonoBehaviour> bullets = ObjectPoolManager.GetPool("RifleBullet");
		Trigger(1500, 700);
		GameObject bullet = Game.Shown("RifleBullet").Single();
		// One casing is ejected per rifle shot.
		Assert.Single(Game.Shown("RifleCasing"));
		Assert.Equal(1, bullets.Count);
		Near(0, Mathf.DeltaAngle(TransformOf("ArmRotater").eulerAngles.z, bullet.transform.eulerAngles.z), 0.5f);
		Assert.True(Game.Get<MeshRenderer>("MuzzleFlashUW").enabled);
		Assert.Equal("flash", Clip("MuzzleFlashUW"));
		Assert.Equal("149", Game.Label("LabelAmmo"));
		// shotsFired goes up in the same frame as the trigger.
		Assert.Equal(1, WofLevelData.shotsFired);
		Release();
		Vector3 from = bullet.transform.position;
		Game.Run(0.2f);
		Vector3 step = bullet.transform.position - from;
		// Six frames (0.2 s) at about 1400 px/s is 280 px. The range allows for frame timing.
		Assert.InRange(step.magnitude, 250, 310);
		// The bullet has to face the way it moves.
		Near(0, Mathf.DeltaAngle(bullet.transform.eulerAngles.z, Mathf.Atan2(step.y, step.x) * Mathf.Rad2Deg), 0.5f);
		Assert.False(Game.Get<MeshRenderer>("MuzzleFlashUW").enabled);
		Game.Run(1.5f);
		// Within 1.5 s more the bullet has gone back, and Count is 0 again.
		Assert.False(bullet.activeSelf);
		Assert.Equal(0, bullets.Count);
	}

	/// <summary>
	/// DeltaAngle(0, z) maps 0 to 360 onto -180 to 180. A heading of 354 then reads as -6, so Max
	/// minus Min measures the spread around 0 and not across the wrap.
	/// </summary>
	static float[] Headings(string shot) { return Game.Shown(shot).Select(o => Mathf.DeltaAngle(0, o.transform.eulerAngles.z)).ToArray(); }

	[Fact]
	public void BurstRifleFiresAConeAndTheShotgunAWiderConeThenTiltsItsBarrelAndDropsShells()
	{
		Game.Load(Level);
		Take("Weapon2");
		Shoot(1500, 540);
		Game.Run(0.2f);
		float[] burst = Headings("BurstBullet");
		// A burst is three bullets, and it costs three rounds: 90 becomes 87.
		Assert.Equal(3, burst.Length);
		Assert.InRange(burst.Max() - burst.Min(), 4, 8);
		Assert.Equal(3, Game.Shown("RifleCasing").Length);
		Assert.Equal("87", Game.Label("LabelAmmo"));
		Take("Weapon3");
		Shoot(1500, 540);
		float[] cone = Headings("ShotgunPellet");
		Assert.Equal(5, cone.Length);
		// Five pellets fanned over 20 to 28 degrees. Each pellet costs a round: 24 becomes 19.
		Assert.InRange(cone.Max() - cone.Min(), 20, 28);
		Assert.Equal("19", Game.Label("LabelAmmo"));
		// No shells come out at the moment of firing. The barrel tilts during the next 0.3 s, and
		// two shells appear by 0.5 s.
		Assert.Empty(Game.Shown("ShotgunShell"));
		Game.Run(0.3f);
		Assert.InRange(TransformOf("ShotgunBarrel").localEulerAngles.z, 25, 40);
		Game.Run(0.2f);
		Assert.Equal(2, Game.Shown("ShotgunShell").Length);
		Game.Run(0.5f);
		// A second after firing, the barrel is level again.
		Near(0, Mathf.DeltaAngle(0, TransformOf("ShotgunBarrel").localEulerAngles.z), 1);
		// A burst of one shot.
		Take("Weapon2");
		// burstQuantity is set to 1. The single bullet then has to get a real position and not
		// NaN.
		Build.Set(Game.Get<BurstWeapon>("BurstRifle"), "burstQuantity", 1);
		Shoot(1500, 540);
		Assert.False(float.IsNaN(Game.Shown("BurstBullet").Single().transform.position.x));
	}

	// Until the weapon is empty: the burst rifle held, then the shuriken weapon clicked about seven
	// times a second.
	[Fact]
	public void SteadyFireNeverRunsTheShotAndCasingPoolsDry()
	{
		Game.Load(Level);
		// This fact checks printed text: any exception raised inside these frames is expected to
		// show up in the captured console output.
		string printed = Game.Output(() => {
			Take("Weapon2");
			// Fire stays held for 6.5 s.
			Trigger(1800, 900);
			Game.Run(6.5f);
			Release();
			Take("Weapon6");
			for (int i = 0; i < 32; i++) { Shoot(1800, 900); Game.Run(0.04f); }
		});
		// Besides printing no exception, the shot count is expected to total 150 across both
		// weapons.
		Assert.DoesNotContain("Exception", printed);
		Assert.Equal(150, WofLevelData.shotsFired);
	}

	[Fact]
	public void PlasmaRifleChargeGrowsAtTheMuzzleWhileHeldAndFliesOnRelease()
	{
		Game.Load(Level);
		Take("Weapon4");
		// Fire is held and not released, so the plasma rifle keeps charging.
		Trigger(1500, 640);
		Game.Run(0.6f);
		GameObject ball = Game.Shown("PlasmaBall").Single();
		// After 0.6 s held, the charge is between half and full size and sits at the rifle.
		Assert.InRange(ball.GetComponent<tk2dSprite>().scale.x, 0.5f, 1f);
		Near(0, Vector3.Distance(ball.transform.position, TransformOf("PlasmaRifle").position), 1);
		// The round is not spent while charging: 20 stays 20 until release, then becomes 19.
		Assert.Equal("20", Game.Label("LabelAmmo"));
		Release();
		Vector3 from = ball.transform.position;
		Game.Run(0.3f);
		Assert.True(ball.transform.position.x - from.x > 200, "the charge flies");
		Assert.Equal("19", Game.Label("LabelAmmo"));
	}

	[Fact]
	public void APlasmaBallThatLeavesTheScreenPopsAndGoesBackToItsPool()
	{
		Game.Load(Level);
		Take("Weapon4");
		// y = 1075 is just under the top of the 1080 screen, so the released ball soon leaves the
		// screen.
		Trigger(1100, 1075);
		Game.Run(0.6f);
		GameObject ball = Game.Shown("PlasmaBall").Single();
		Release();
		Game.Run(3f);
		Assert.False(ball.activeSelf);
	}

	[Fact]
	public void ShurikenSpinsAndSlicesAWaspAndARocketTrailsBubblesAndBlowsOneUp()
	{
		Game.Load(Level);
		// Wasp2 and Wasp3 are expected on screen by this point.
		SkipTo(10.5f);
		Take("Weapon6");
		ShootAt("Wasp2");
		Transform blades = TransformOf("ShurikenBlades");
		float turn = blades.eulerAngles.z;
		Game.Run(0.2f);
		// The blades must have turned during 0.2 s of flight.
		Assert.NotEqual(turn, blades.eulerAngles.z);
		Assert.True(RunUntil(() => Active("Wasp2HalfLeft"), 2));
		Assert.Equal("fall", Clip("Wasp2HalfLeft"));
		// Only the right half is expected to carry the Passthrough tag.
		Assert.Equal("Passthrough", Game.Find("Wasp2HalfRight").tag);
		Take("Weapon5");
		ShootAt("Wasp3");
		// Underwater the rocket's trail is bubbles. SmokeTrail stays off.
		Assert.True(Active("BubbleTrail"));
		Assert.False(Active("SmokeTrail"));
		Assert.True(Game.Get<ParticleSystem>("BubbleTrail").enableEmission);
		// The launcher starts at 5 rockets, so one shot leaves 4.
		Assert.Equal("4", Game.Label("LabelAmmo"));
		Assert.True(RunUntil(() => Clip("Wasp3Body") == "explosion", 2));
		Assert.Equal("uw_explosion", Clip("RocketExplosion"));
		Assert.False(Game.Get<MeshRenderer>("RocketBody").enabled);
		// Both the sliced wasp and the blown-up wasp count as kills.
		Assert.Equal(2, WofLevelData.enemiesKilled);
	}

	// Sweeps the beam's end over the three wasps and on to the octopus, a frame per step.
	[Fact]
	public void GravityGunBeamGrabsAtMostThreeEnemiesInAScaledOrbAndLetsGoOnRelease()
	{
		Game.Load(Level);
		// The wasps and the octopus are expected to be on screen at this point.
		SkipTo(9);
		Take("Weapon7");
		// The gravity gun's ammo label is a percentage.
		Assert.Equal("100%", Game.Label("LabelAmmo"));
		string[] enemies = { "Wasp", "Wasp2", "Wasp3", "Octopus" };
		Vector3 at = OnScreen("Wasp");
		// The beam is grabbed on the first wasp. Each later target is reached in eight steps of
		// one frame.
		Trigger(at.x, at.y);
		Assert.True(Active("GravityBeam"));
		foreach (string e in enemies.Skip(1)) {
			Vector3 to = OnScreen(e);
			for (int i = 1; i <= 8; i++) {
				Aim(Mathf.Lerp(at.x, to.x, i / 8f), Mathf.Lerp(at.y, to.y, i / 8f));
				EngineHost.Frame(1f / 30);
			}
			at = to;
		}
		Game.Run(0.1f);
		// The beam's end is expected to follow the crosshair within 2 px.
		Near(0, Vector2.Distance(OnScreen("BeamEnd"), OnScreen("Crosshair")), 2);
		foreach (string e in enemies.Take(3)) Assert.Equal("BeamEnd", TransformOf(e).parent.name);
		// The octopus is the fourth enemy swept over, and it stays free because three are already
		// held.
		Assert.Null(TransformOf("Octopus").parent);
		Assert.True(Active("GravityOrb"));
		// The orb grows past twice its size while holding three enemies.
		Assert.True(Game.Get<tk2dSprite>("GravityOrb").scale.x > 2);
		// A beam longer than its five snaking sprites reach.
		Game.Get<GravityBeam>("GravityBeam").PointBeam(TransformOf("GravityBeam").position, new Vector3(5000, 540, 0), 0);
		// Releasing Fire switches the beam off.
		Release();
		Assert.False(Active("GravityBeam"));
		// Every enemy is detached again. The three that were held get physics back, and they
		// return to NORMAL.
		foreach (string e in enemies) Assert.Null(TransformOf(e).parent);
		foreach (string e in enemies.Take(3)) Assert.False(Game.Get<Rigidbody>(e).isKinematic);
		Assert.True(Game.Get<Wasp>("Wasp2").IsInState(GameEntity.EntityState.NORMAL));
	}

	/// <summary>
	/// Reads the ammo labels WeaponDropDown1Ammo up to WeaponDropDownNAmmo, in button order.
	/// </summary>
	static string[] DropDownAmmo(int buttons) { return Enumerable.Range(1, buttons).Select(i => Game.Label("WeaponDropDown" + i + "Ammo")).ToArray(); }

	[Fact]
	public void WeaponKeysTheSwapButtonTapAndItsLongPressDropDownSwitchWeaponsAndTheHudFollows()
	{
		Game.Load(Level);
		// Going back from the first weapon wraps round to the gravity gun. The next-weapon label
		// then shows the rifle's 150.
		Take("PreviousWeapon");
		Assert.True(Active("GravityGun"));
		Assert.False(Active("AssaultRifle"));
		Assert.Equal("100%", Game.Label("LabelAmmo"));
		Assert.Equal("150", Game.Label("LabelNextAmmo"));
		Assert.Equal("GravityGunPreview", Game.Get<UISprite>("CurrentWeaponPreview").spriteName);
		Take("NextWeapon");
		Assert.True(Active("AssaultRifle"));
		// Back to the held weapon while the swap to another is under way.
		Press("Weapon2");
		Take("Weapon1");
		Assert.True(Active("AssaultRifle"));
		// Once the swap is cancelled, the arm is back on its front clip with the rifle in hand.
		Assert.Equal("JacketArmFront", Clip("JacketArm"));
		// A key above the gun count, here 8, leaves the held weapon in hand.
		Take("Weapon8");
		Assert.True(Active("AssaultRifle"));
		Take("Weapon3");
		Assert.True(Active("Shotgun"));
		Assert.Equal("24", Game.Label("LabelAmmo"));
		// The next weapon after the shotgun is the plasma rifle, with 20 rounds.
		Assert.Equal("20", Game.Label("LabelNextAmmo"));
		Assert.Equal("PlasmaRiflePreviewSmall", Game.Get<UISprite>("NextWeaponPreview").spriteName);

		GameObject swap = Game.Find("ButtonSwapWeapon");
		// A short tap: press, release and click with no frame between them. This moves to the next
		// weapon.
		swap.SendMessage("OnPress", true);
		swap.SendMessage("OnPress", false);
		swap.SendMessage("OnClick");
		Game.Run(0.4f);
		Assert.True(Active("PlasmaRifle"));

		swap.SendMessage("OnPress", true);
		// After 0.4 s of holding, the drop-down's first button is still parked at x = -270. By 0.7
		// s it has come out to 0.
		Game.Run(0.4f);
		Assert.Equal(-270, TransformOf("WeaponDropDown1").localPosition.x, 1);
		Game.Run(0.3f);
		// The drop-down lists every weapon except the one held, in key order. The plasma rifle is
		// in hand, so six buttons show and it is left out.
		Assert.Equal(new[] { "150", "90", "24", "5", "30", "100%" }, DropDownAmmo(6));
		Assert.Equal("RocketLauncherPreview", Game.Get<UISprite>("WeaponDropDown4Preview").spriteName);
		Assert.Equal(Vector3.zero, TransformOf("WeaponDropDown1").localPosition);
		Assert.True(TransformOf("WeaponDropDown2").localPosition.y < -50, "the buttons drop one below the other");
		// The buttons are evenly spaced: button k sits at (k - 1) times the step of button 2.
		// Button 4 is therefore at three times button 2's y.
		Assert.Equal(3 * TransformOf("WeaponDropDown2").localPosition.y, TransformOf("WeaponDropDown4").localPosition.y, 1);
		GameObject rocket = Game.Find("WeaponDropDown4");
		// Hovering, OnDrop and then releasing the swap button picks the weapon under the finger.
		UICamera.hoveredObject = rocket;
		rocket.SendMessage("OnDrop", swap);
		swap.SendMessage("OnPress", false);
		Game.Run(0.4f);
		Assert.True(Active("RocketLauncher"));
		Assert.Equal("5", Game.Label("LabelAmmo"));
		Assert.Equal("RocketLauncherPreview", Game.Get<UISprite>("CurrentWeaponPreview").spriteName);
		// When the choice is made, the drop-down goes back off screen.
		Assert.Equal(-270, TransformOf("WeaponDropDown4").localPosition.x, 1);
	}

	[Fact]
	public void EnemyStaysInactiveUntilOnScreenThenSwimsFiresOnItsCycleAndIsSwitchedOffOffScreen()
	{
		Game.Load(Level);
		Abyssal abyssal = Game.Get<Abyssal>("Abyssal");
		Transform at = abyssal.transform;
		// At 2 s plus 0.2 s the Abyssal is still inactive and has not moved from x = 2500.
		SkipTo(2);
		Game.Run(0.2f);
		Assert.True(abyssal.IsInState(GameEntity.EntityState.INACTIVE));
		Assert.False(Active("AbyssalBody"));
		Assert.Equal(2500, at.position.x);
		Assert.True(RunUntil(() => Active("AbyssalBody"), 1));
		Assert.True(abyssal.IsInState(GameEntity.EntityState.NORMAL));
		Assert.Equal("main", Clip("AbyssalBody"));
		float x = at.position.x;
		Game.Run(1);
		// Swimming left at 30 px/s, give or take 2 px over a second.
		Near(x - 30, at.position.x, 2);
		Assert.True(RunUntil(() => Game.Shown("AbyssalShot").Length == 1, 2));
		Assert.Equal("shooting", Clip("AbyssalBody"));
		Transform shot = Game.Shown("AbyssalShot")[0].transform;
		// The shot starts about 95 px to the left of the Abyssal, at y = 720.
		Near(at.position.x - 95, shot.position.x, 15);
		Assert.Equal(720, shot.position.y, 1);
		x = shot.position.x;
		Game.Run(0.2f);
		// 84 px in 0.2 s is about 420 px/s.
		Near(x - 84, shot.position.x, 3);
		Assert.True(Game.Get<Octopus>("Octopus").IsInState(GameEntity.EntityState.INACTIVE));
		// The octopus, further along the level, is inactive but not switched off.
		Assert.True(Active("Octopus"), "an enemy ahead of the camera is kept");
		SkipTo(13);
		// By 13 s the Abyssal is far behind the camera and is switched off.
		Assert.False(Active("Abyssal"));
	}

	// The speeds (pixels a second) an enemy swims at, by the animation frame shown as each frame
	// begins.
	static System.Collections.Generic.Dictionary<int, int[]> Speeds(Enemy enemy, float seconds)
	{
		var seen = new System.Collections.Generic.List<(int frame, int speed)>();
		for (float t = 0; t < seconds; t += 1f / 30) {
			float x = enemy.transform.position.x;
			int frame = enemy.mainAnim.CurrentFrame;
			EngineHost.Frame(1f / 30);
			seen.Add((frame, Mathf.RoundToInt((x - enemy.transform.position.x) * 30)));
		}
		return seen.GroupBy(s => s.frame).ToDictionary(g => g.Key, g => g.Select(s => s.speed).Distinct().ToArray());
	}

	[Fact]
	public void CrustaceanAndOctopusSlowDownOnTheirAnimationFramesAndTheOctopusFiresThreeSpikesAndBubbles()
	{
		Game.Load(Level);
		SkipTo(8.5f);
		Octopus octopus = Game.Get<Octopus>("Octopus");
		// The three spikes fan out at -6, 0 and +6 degrees. Bubbles rise within 40 px of a point
		// 60 px above the octopus.
		Assert.True(RunUntil(() => Game.Shown("OctopusSpike").Length == 3, 2));
		Assert.Equal(new[] { -6f, 0f, 6f }, Headings("OctopusSpike").Select(Mathf.Round).OrderBy(a => a));
		Vector3 mouth = octopus.transform.position + new Vector3(0, 60, 0);
		Assert.Contains(Game.Shown("UWRisingBubbles"), b => Vector2.Distance(b.transform.position, mouth) < 40);
		var speeds = Speeds(octopus, 3.5f);
		Assert.Equal(new[] { 60 }, speeds[2]);
		// On frame 4 the octopus slows to 24 from its 60, which is 0.4 of its speed.
		Assert.Equal(new[] { 24 }, speeds[4]);
		Assert.Equal(new[] { 60 }, speeds[7]);
		// With no spike or bubble left in the pools the octopus fires nothing, and fires again later.
		object spikes = Game.Field(octopus, "_projectilePool"), bubbles = Game.Field(octopus, "_bubblesObjPool");
		// Build.Set's result is used as the target of a second Build.Set, so both fields are set
		// on the octopus.
		Build.Set(Build.Set(octopus, "_projectilePool", new ObjectPool<MonoBehaviour>("None")), "_bubblesObjPool", new ObjectPool<MonoBehaviour>("None"));
		Assert.DoesNotContain("Exception", Game.Output(() => Game.Run(3)));
		Build.Set(Build.Set(octopus, "_projectilePool", spikes), "_bubblesObjPool", bubbles);
		// With the pools restored, spikes appear again within 3 s.
		Assert.True(RunUntil(() => Game.Shown("OctopusSpike").Length > 0, 3));
		SkipTo(19.5f);
		Crustacean crab = Game.Get<Crustacean>("Crustacean");
		speeds = Speeds(crab, 2);
		Assert.Equal(new[] { 90 }, speeds[2]);
		Assert.Equal(new[] { 90 }, speeds[3]);
		// The crab swims at 90 on frames 2 and 3 and at 27, 0.3 of that, on frame 5.
		Assert.Equal(new[] { 27 }, speeds[5]);
	}

	[Fact]
	public void SlugSharkFiresOncePerMouthOpeningAndLosesAnArmourPiecePerHit()
	{
		Game.Load(Level);
		// A fixed seed keeps the random parts of the shark's timing the same on every run.
		UnityEngine.Random.seed = 11;
		SkipTo(64.5f);
		Transform jaw = TransformOf("SlugSharkJawTop");
		Assert.True(RunUntil(() => jaw.eulerAngles.z != 0, 3));
		// The top jaw opens to -10.3 degrees.
		Near(-10.3f, Mathf.DeltaAngle(0, jaw.eulerAngles.z), 0.1f);
		Assert.Single(Game.Shown("SlugSharkShot"));
		Assert.True(RunUntil(() => jaw.eulerAngles.z == 0, 2));
		// The shark fires once while the mouth is open, and once the jaw is back at 0 there is
		// still only one shot.
		Assert.Single(Game.Shown("SlugSharkShot"));
		BoxCollider first = Game.Get<BoxCollider>("SlugSharkArmor0"), second = Game.Get<BoxCollider>("SlugSharkArmor1");
		ShootAt("SlugSharkBody");
		// The first hit enables the first armour piece's collider only and gives it gravity. It is
		// then thrown more than 80 px in 0.5 s.
		Assert.True(RunUntil(() => first.enabled, 1.5f));
		Assert.False(second.enabled);
		Assert.True(first.GetComponent<Rigidbody>().useGravity);
		Vector3 piece = first.transform.position;
		Game.Run(0.5f);
		Assert.True(Vector2.Distance(first.transform.position, piece) > 80, "the piece is knocked away");
		ShootAt("SlugSharkBody");
		// The second hit frees the second piece.
		Assert.True(RunUntil(() => second.enabled, 1.5f));
	}

	static bool Dead(string enemy) { return Game.Get<NormalEnemy>(enemy).IsDead(); }
	static int Score() { return int.Parse(Game.Label("LabelScore")); }

	// Runs until the enemy dies; its death adds one to the level's kill count in that frame.
	// Gives the score paid in that frame.
	static int RunUntilKilled(string enemy, float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 30) {
			int kills = WofLevelData.enemiesKilled, score = Score();
			EngineHost.Frame(1f / 30);
			if (Dead(enemy)) {
				Assert.Equal(kills + 1, WofLevelData.enemiesKilled);
				return Score() - score;
			}
		}
		Assert.Fail(enemy + " does not die");
		return 0;
	}

	[Fact]
	public void VultureSwimsIntoTheLightningBurstAndIsFriedForItsZappedCombo()
	{
		Game.Load(Level);
		SkipTo(13);
		// The lightning kill pays 20 points.
		Assert.Equal(20, RunUntilKilled("Vulture", 4));
		Assert.Equal("fried", Clip("VultureBody"));
		Game.Run(0.4f);
		// The combo texts float up within 0.4 s of the kill.
		Assert.Contains("Zapped!", Game.FloatingTexts());
		Assert.Contains("+20", Game.FloatingTexts());
		Assert.False(Active("Vulture"));
	}

	[Fact]
	public void CrustaceanIsEatenByTheMorayThatBurpsBubblesAndAnAbyssalIsSkeweredOnTheImpaler()
	{
		Game.Load(Level);
		SkipTo(19.5f);
		Transform crab = TransformOf("Crustacean"), tongue = TransformOf("MorayTongue");
		float tongueY = tongue.position.y;
		RunUntilKilled("Crustacean", 7);
		// The moray's head plays its bite clip.
		Assert.Equal("bite", Clip("MorayHead"));
		Game.Run(0.4f);
		// The crab is shrunk to 0.1 of its scale and then switched off.
		Near(0.1f, crab.localScale.x, 0.01f);
		Assert.False(crab.gameObject.activeSelf);
		Assert.True(tongue.position.y < tongueY - 30, "the tongue slides away");
		Vector3 burp = TransformOf("FloorMoray").position + new Vector3(0, 90, 0);
		// The moray's burp is looked for within 30 px of a point 90 px above FloorMoray.
		Assert.True(RunUntil(() => Game.Shown("UWRisingBubbles").Any(b => Vector2.Distance(b.transform.position, burp) < 30), 1));
		// A skewering pays 25 points, and the body ends up parented to the Impaler.
		Assert.Equal(25, RunUntilKilled("AbyssalImpale", 4));
		Assert.Equal("impaled", Clip("AbyssalImpaleBody"));
		Assert.Equal("Impaler", TransformOf("AbyssalImpale").parent.name);
		Game.Run(0.4f);
		Assert.Contains("Skewered!", Game.FloatingTexts());
		Assert.Contains("+25", Game.FloatingTexts());
	}

	[Fact]
	public void CrusherCarriesAnAbyssalDownAndCrushesItOnTheFloorThenAnExplosiveBlowsUpTheNextAndTheHeroLevelsUp()
	{
		Game.Load(Level);
		// A fixed seed so the crush happens the same way on every run.
		UnityEngine.Random.seed = 3;
		SkipTo(27.5f);
		NormalEnemy crushed = Game.Get<NormalEnemy>("AbyssalCrush");
		// The Abyssal is first carried: while ATTACHED it is a child of the Crusher, which falls
		// under gravity.
		Assert.True(RunUntil(() => crushed.IsInState(GameEntity.EntityState.ATTACHED), 4));
		Assert.Equal("Crusher", crushed.transform.parent.name);
		Assert.True(Game.Get<Rigidbody>("Crusher").useGravity);
		// A crush pays 82 points.
		Assert.Equal(82, RunUntilKilled("AbyssalCrush", 3));
		// The camera's rest height is y = 540. Any other height means it is shaking.
		Assert.True(RunUntil(() => Camera.main.transform.position.y != 540, 0.3f), "the camera quakes");
		Assert.Equal("crush", Clip("AbyssalCrushBody"));
		// The Crusher comes to rest between 120 and 200, on the floor.
		Assert.InRange(TransformOf("Crusher").position.y, 120, 200);
		Game.Run(0.4f);
		Assert.Contains("Crushed!", Game.FloatingTexts());
		Assert.Contains("+82", Game.FloatingTexts());
		Assert.Equal(15, RunUntilKilled("AbyssalBlast", 5));
		Assert.Equal("explosion", Clip("AbyssalBlastBody"));
		Assert.False(Active("Explosive"));
		// The explosion plays where the Explosive was, and a pickup is dropped where the Abyssal
		// died.
		Assert.Contains(Game.Shown("RocketExplosion"), e => Vector2.Distance(e.transform.position, TransformOf("Explosive").position) < 1);
		Assert.Contains(Game.Shown("Pickup"), p => Vector2.Distance(p.transform.position, TransformOf("AbyssalBlast").position) < 1);
		Game.Run(0.1f);
		Assert.Contains("+15", Game.FloatingTexts());
		// Skewered 25, crushed 82 and blown up 15: past 100 will the hero levels up and keeps 22.
		Assert.Equal("122", Game.Label("LabelScore"));
		Assert.Equal("2", Game.Label("LabelLevel"));
		// The will bar shows the score past the last hundred: 122 at level 2 fills it to 0.22.
		Assert.Equal(0.22f, TransformOf("WillBarFill").localScale.x, 3);
	}

	[Fact]
	public void OctopusIsDraggedIntoTheAbyssAndAVultureTransmutedIntoDebris()
	{
		Game.Load(Level);
		SkipTo(35.5f);
		Transform octopus = TransformOf("OctopusAbyss");
		RunUntilKilled("OctopusAbyss", 5);
		// Dragged below y = -50 and stretched to a scale of 0.2 by 4.
		Assert.True(RunUntil(() => octopus.position.y < -50, 3));
		Assert.Equal(new Vector3(0.2f, 4, 1), octopus.localScale);
		RunUntilKilled("VultureTransmute", 8);
		// The transmuted vulture is replaced by one debris sprite, one of three kinds, within 10
		// px of where it was.
		Assert.Single(Game.Shown("EnemyDebris"));
		Assert.False(Active("VultureTransmuteBody"));
		GameObject debris = Game.Shown("EnemyDebris").Single();
		Assert.Contains(debris.GetComponent<tk2dSprite>().CurrentSprite.name, new[] { "DebrisBone", "DebrisShell", "DebrisCan" });
		Assert.True(Vector2.Distance(debris.transform.position, TransformOf("VultureTransmute").position) < 10);
	}

	// Aims where a falling body will be when a rifle bullet gets there (1400 px/s, less the
	// camera's 200 px/s on screen).
	static void ShootFalling(string name)
	{
		Vector3 from = OnScreen("AssaultRifle"), at = OnScreen(name);
		Vector3 velocity = Game.Get<Rigidbody>(name).velocity - new Vector3(LevelWorld.TravelSpeed, 0, 0);
		for (int i = 0; i < 5; i++) {
			float t = Vector2.Distance(at, from) / 1200;
			at = OnScreen(name) + velocity * t + Physics.gravity * (t * t / 2);
		}
		Shoot(at.x, at.y);
	}

	[Fact]
	public void NitrogenGasFreezesAWaspForChillThenAShotShattersIt()
	{
		Game.Load(Level);
		SkipTo(44.5f);
		// Shooting the canister releases the gas that kills the wasp.
		ShootAt("NitrogenCanister");
		Assert.Equal(20, RunUntilKilled("WaspFreeze", 1.5f));
		// A frozen kill drops no pickup.
		Assert.Empty(Game.Shown("Pickup"));
		Assert.Equal("freeze", Clip("WaspFreezeBody"));
		Assert.Equal("break", Clip("NitrogenCanister"));
		Assert.Single(Game.Shown("NitrogenGas"));
		Assert.Contains("Chill!", Game.FloatingTexts());
		Game.Run(0.3f);
		Assert.True(TransformOf("WaspFreeze").position.y < 930, "the frozen wasp sinks");
		ShootFalling("WaspFreeze");
		int kills = WofLevelData.enemiesKilled;
		// The frozen wasp is already dead, so shattering it pays +10 but does not add another
		// kill.
		Assert.True(RunUntil(() => !Active("WaspFreeze"), 1.5f));
		Assert.True(TransformOf("WaspFreeze").position.y > 200, "shattered before it sank away");
		Assert.Single(Game.Shown("IceShards"));
		Assert.Contains("+10", Game.FloatingTexts());
		Assert.Equal(kills, WofLevelData.enemiesKilled);
	}

	[Fact]
	public void BulletKillsAnAbyssalForPlusScoreWillAndItDropsItsCoin()
	{
		Game.Load(Level);
		SkipTo(2.5f);
		Assert.True(RunUntil(() => Active("AbyssalBody"), 1));
		// The Abyssal's body is expected to be on screen within 1 s of the skip, and it is shot as
		// soon as it is.
		ShootAt("AbyssalBody");
		Assert.Equal(15, RunUntilKilled("Abyssal", 1.5f));
		Assert.Equal("death", Clip("AbyssalBody"));
		Pickup coin = Game.Shown("Pickup").Single().GetComponent<Pickup>();
		Assert.Equal(PICKUP.COIN, coin.type);
		// The coin is dropped exactly at the Abyssal's position.
		Assert.Equal(TransformOf("Abyssal").position, coin.transform.position);
		Assert.Equal("coin_spin", Clip("PickupItem"));
		Assert.Contains("+15", Game.FloatingTexts());
		// 15 points fill the will bar to 0.15.
		Assert.Equal(0.15f, TransformOf("WillBarFill").localScale.x, 3);
		Game.Run(0.5f);
		Assert.False(Active("Abyssal"));
	}

	[Fact]
	public void ShotCrusherFallsAndQuakesTheCameraTheMineFloatsOffItsChainAndThePropellerFallsOff()
	{
		Game.Load(Level);
		// A fixed seed so the Crusher falls and lands the same way on every run.
		UnityEngine.Random.seed = 5;
		SkipTo(47.5f);
		Transform crusher = TransformOf("CrusherShot");
		ShootAt("CrusherShot");
		// Shooting it detaches the Crusher, and its Rigidbody turns kinematic once it is resting
		// on the floor.
		Assert.True(RunUntil(() => crusher.parent == null, 1.5f));
		Assert.True(RunUntil(() => Game.Get<Rigidbody>("CrusherShot").isKinematic, 3), "it lands on the floor");
		Assert.InRange(crusher.position.y, 120, 200);
		Assert.True(RunUntil(() => Camera.main.transform.position.y != 540, 0.3f), "the camera quakes");
		Game.Run(0.5f);
		// Half a second later the quake is over and the camera is back at y = 540.
		Assert.Equal(540, Camera.main.transform.position.y);
		Transform mine = TransformOf("UWMine");
		ShootAt("UWMineChain");
		Assert.True(RunUntil(() => Clip("UWMineChain") == "chain_break", 1.5f));
		float y = mine.position.y;
		Game.Run(0.5f);
		// Freed from its chain, the mine rises about 45 px in 0.5 s.
		Near(y + 45, mine.position.y, 4);
		Transform propeller = TransformOf("Propeller");
		ShootAt("Propeller");
		// Once hit, the propeller gets gravity and falls more than 50 px in 0.5 s.
		Assert.True(RunUntil(() => Game.Get<Rigidbody>("Propeller").useGravity, 1.5f));
		y = propeller.position.y;
		Game.Run(0.5f);
		Assert.True(propeller.position.y < y - 50, "the propeller falls off");
	}

	[Fact]
	public void ShotChestBreaksIntoThreeCoinsTheBoatIsHeardAndAShotDropBoxDropsAGlassThatBreaksOnTheFloor()
	{
		Game.Load(Level);
		SkipTo(53.5f);
		ShootAt("Chest");
		Assert.True(RunUntil(() => Clip("Chest") == "chest_break", 1.5f));
		Pickup[] coins = Game.Shown("Pickup").Select(o => o.GetComponent<Pickup>()).ToArray();
		Assert.Equal(3, coins.Length);
		Assert.All(coins, c => Assert.Equal(PICKUP.COIN, c.type));
		// The three coins land between 300 and 360 in height.
		Assert.All(coins, c => Assert.InRange(c.transform.position.y, 300, 360));
		float chestX = TransformOf("Chest").position.x;
		Game.Run(0.1f);
		// Two rising bubbles are expected within 100 px of the chest in x.
		Assert.Equal(2, Game.Shown(WofS.RISING_BUBBLES).Count(b => Mathf.Abs(b.transform.position.x - chestX) < 100));
		Assert.True(RunUntil(() => WofAudioManager.IsPlaying(Game.Get<Boat>("Boat").boatSound), 2), "the boat's engine is heard");
		ShootAt("DropBox");
		Assert.True(RunUntil(() => Game.Shown("Glass").Length == 1, 1.5f));
		ShootAt("DropBox");
		// A box that is already broken drops no second glass. Its box, label and buoy sprites are
		// swapped for their broken versions.
		Assert.False(RunUntil(() => Game.Shown("Glass").Length > 1, 1.5f), "a broken box drops nothing more");
		Assert.Equal("box_02", Game.Get<tk2dSprite>("DropBoxBox").CurrentSprite.name);
		Assert.Equal("LabelGlassBroken", Game.Get<tk2dSprite>("DropBoxLabel").CurrentSprite.name);
		Assert.Equal("box_float_02", Game.Get<tk2dSprite>("DropBoxBuoy").CurrentSprite.name);
		Assert.True(RunUntil(() => Clip("GlassBottle") == "glass_break", 3), "the glass breaks on the floor");
		// The glass breaks when it reaches the floor, between 100 and 200 in height.
		Assert.InRange(TransformOf("GlassBottle").position.y, 100, 200);
	}

	[Fact]
	public void ShotAnemoneBurstsLightningThatFriesTheWaspAboveItAndAShotImpalerBreaks()
	{
		Game.Load(Level);
		// At load time the far impaler's base is hidden.
		Assert.False(Active("StalactiteBase"), "the far impaler is hidden");
		SkipTo(15.5f);
		Assert.True(RunUntil(() => Active("AnemoneBody") && Active("WaspZapBody"), 1));
		ShootAt("AnemoneBody");
		// Shooting the anemone kills the wasp above it and pays 10.
		Assert.Equal(10, RunUntilKilled("WaspZap", 1.5f));
		Assert.Equal("fried", Clip("WaspZapBody"));
		Assert.True(Active("AnemoneBurst"));
		Assert.Equal("burst", Clip("AnemoneBurst"));
		// The anemone's collider is off during the burst and turns back on within a second.
		Assert.False(Game.Get<BoxCollider>("AnemoneBody").enabled);
		Game.Run(0.3f);
		Assert.Contains("Anemone Zap!", Game.FloatingTexts());
		Assert.True(RunUntil(() => Game.Get<BoxCollider>("AnemoneBody").enabled, 1));
		SkipTo(25);
		Assert.True(Game.Get<Impaler>("Impaler").IsInState(GameEntity.EntityState.NORMAL));
		ShootAt("Impaler");
		// A shot impaler loses its base and shows its top and bottom pieces instead.
		Assert.True(RunUntil(() => !Active("StalactiteBase"), 1.5f));
		Assert.True(Active("StalactiteTop"));
		Assert.True(Active("StalactiteBottom"));
	}

	[Fact]
	public void AmmoPickupsBounceAndFillTheirWeaponsAndACoinFillsTheCashLabelEachWithItsPickupClip()
	{
		Game.Load(Level);
		// Fired first so the rifle is at 149. The ammo pickup then takes it to 179, which is 30
		// more.
		Shoot(1500, 700);
		SkipTo(14);
		Transform rifleAmmo = TransformOf("PickupRifleAmmo");
		// The pickup's bounce is checked as its scale passing 1.05.
		Assert.True(RunUntil(() => rifleAmmo.localScale.x > 1.05f, 1.1f), "the pickup bounces");
		Assert.True(RunUntil(() => Clip("PickupRifleAmmoItem") == "pickup_get", 1.5f));
		Assert.Equal("179", Game.Label("LabelAmmo"));
		Assert.True(RunUntil(() => !rifleAmmo.gameObject.activeSelf, 0.5f));
		Assert.True(RunUntil(() => Clip("PickupCoinItem") == "coin_get", 2.5f));
		// The coin adds 10 to the cash.
		Assert.Equal("10", Game.Label("LabelCash"));
		// Reused with a clip that plays once, it stays when that clip ends.
		Pickup coin = Game.Get<Pickup>("PickupCoin");
		// pickup_get plays once. A coin reset with that clip must still be active 0.5 s later.
		coin.coinData.spriteAnimName = "pickup_get";
		coin.Reset(TransformOf("Hero").position + new Vector3(600, 300, 0), Quaternion.identity, PICKUP.COIN);
		Game.Run(0.5f);
		Assert.True(coin.gameObject.activeSelf);
		Assert.False(Active("PickupRocketAmmo"));
		Take("Weapon5");
		// The rocket ammo pickup was collected on the way, so the launcher holds 8, which is 3
		// more than its 5.
		Assert.Equal("8", Game.Label("LabelAmmo"));
	}

	// Takes the Abyssal's shots on the way up to it: the first two empty the shield.
	static void MoveIntoTheAbyssalsLine()
	{
		// Waits 1.9 s, then holds up for 0.6 s, about 180 px at the 300 px/s measured above.
		Game.Run(1.9f);
		Input.SetAxis("Vertical", -1);
		Game.Run(0.6f);
		Input.SetAxis("Vertical", 0);
	}

	/// <summary>
	/// One character per block, "1" if it is active and "0" if not. For example, "110" means blocks
	/// 1 and 2 are shown and block 3 is hidden.
	/// </summary>
	static string Blocks(string bar, int count) { return string.Concat(Enumerable.Range(1, count).Select(i => Active(bar + i) ? "1" : "0")); }

	[Fact]
	public void HealthPickupRefillsAHealthBlockAndAShieldPickupPowersTheEmptyShieldOn()
	{
		Game.Load(Level);
		Hero hero = Game.Get<Hero>("Hero");
		MoveIntoTheAbyssalsLine();
		// The shield is emptied first, and only then is a health block lost.
		Assert.True(RunUntil(() => hero.health == 2, 8));
		// The hero moves back down out of the Abyssal's line so no more hits come in.
		Input.SetAxis("Vertical", 1);
		Game.Run(0.6f);
		Input.SetAxis("Vertical", 0);
		Assert.Equal("110", Blocks("HealthBlock", 3));
		Assert.False(Active("HeroShield"));
		SkipTo(45);
		// The health pickup near 45 s brings health back up to 3.
		Assert.True(RunUntil(() => hero.health == 3, 2));
		Assert.Equal("111", Blocks("HealthBlock", 3));
		Game.Run(0.1f);
		// A lower red channel is taken as the green glow.
		Assert.True(Game.Get<tk2dSprite>("HeroTorso").color.r < 0.8f, "the hero glows green");
		Assert.True(RunUntil(() => Active("HeroShield"), 2));
		Assert.Equal(2, Game.Get<HeroShield>("HeroShield").GetEnergy());
		Assert.Equal("11", Blocks("ShieldBlock", 2));
		// While the shield is up, the hero's box collider is off.
		Assert.False(Game.Get<BoxCollider>("Hero").enabled);
	}

	[Fact]
	public void EnemyShotsEmptyTheShieldThenCostHealthBlocksWithAGlowAndAtNoHealthTheHeroDiesToTheRetryMenu()
	{
		Game.Load(Level);
		Hero hero = Game.Get<Hero>("Hero");
		HeroShield shield = Game.Get<HeroShield>("HeroShield");
		MoveIntoTheAbyssalsLine();
		// Each hit takes one unit of shield energy. Health stays at 3 until the shield is gone.
		Assert.True(RunUntil(() => shield.GetEnergy() == 1, 6));
		Assert.Equal("10", Blocks("ShieldBlock", 2));
		Assert.True(Active("HeroShield"));
		Assert.Equal(3, hero.health);
		Assert.True(RunUntil(() => !Active("HeroShield"), 3));
		Assert.Equal("00", Blocks("ShieldBlock", 2));
		Assert.Equal(3, hero.health);
		Assert.True(RunUntil(() => hero.health == 2, 3));
		Assert.Equal("110", Blocks("HealthBlock", 3));
		Game.Run(0.1f);
		// A lower green channel is taken as the red glow.
		Assert.True(Game.Get<tk2dSprite>("HeroTorso").color.g < 0.5f, "the hero glows red");
		Assert.True(RunUntil(() => hero.health <= 0, 5));
		Assert.True(Game.Get<Animator>("HeroBounce").GetCurrentAnimatorStateInfo(0).IsName("HeroDie"));
		// Time still runs at the moment of death. The scale drops to 0 within 2 s, and then the
		// retry menu and the cursor are shown.
		Assert.Equal(1, Time.timeScale);
		Assert.True(RunUntil(() => Time.timeScale == 0, 2));
		Assert.True(Active("RetryMenu"));
		Assert.True(Screen.showCursor);
	}

	[Fact]
	public void WaspsDraggedIntoTheStuckerGetStuckForItsComboTextThenTheMultiHitBonusAndFillTheWillBar()
	{
		Game.Load(Level);
		SkipTo(57.5f);
		Take("Weapon7");
		Vector3 anchor = TransformOf("StuckerAnchor").position;
		// The Stucker's bubbles are checked to rise from within 1 px of its anchor.
		Assert.True(RunUntil(() => Game.Shown("UWRisingBubbles").Any(b => Vector2.Distance(b.transform.position, anchor) < 1), 4), "the stucker bubbles");
		Vector3 first = OnScreen("WaspStuck1"), second = OnScreen("WaspStuck2"), stucker = OnScreen("Stucker");
		// The beam is aimed between the two wasps, so the beam's end can pull in both.
		Trigger((first.x + second.x) / 2, (first.y + second.y) / 2);
		Game.Run(0.2f);
		Assert.Equal("BeamEnd", TransformOf("WaspStuck2").parent.name);
		// Aiming at the Stucker drags the held wasps into it.
		Aim(stucker.x, stucker.y);
		Assert.True(RunUntil(() => Dead("WaspStuck1") && Dead("WaspStuck2"), 1));
		Assert.Equal(2, WofLevelData.enemiesKilled);
		Assert.Equal("stuck", Clip("WaspStuck1Body"));
		Assert.True(Vector2.Distance(TransformOf("WaspStuck2").position, anchor) < 40, "held at the stucker's anchor");
		Game.Run(0.3f);
		Assert.Contains("Stuck!", Game.FloatingTexts());
		Assert.Contains("+25", Game.FloatingTexts());
		// "Stuck!" pays +25.
		Assert.Equal("25", Game.Label("LabelScore"));
		Game.Run(0.6f);
		Assert.Contains("Double Combo!", Game.FloatingTexts());
		Assert.Contains("+37", Game.FloatingTexts());
		// The double combo then adds +37, making 62. The will bar fills to 0.62.
		Assert.Equal("62", Game.Label("LabelScore"));
		Assert.Equal(0.62f, TransformOf("WillBarFill").localScale.x, 3);
		Release();
	}

	/// <summary>
	/// Returns the first shown label with exactly this text, or null if none is showing.
	/// </summary>
	static UILabel Caption(string text) { return Game.Shown("UILabel").Select(o => o.GetComponent<UILabel>()).FirstOrDefault(l => l.text == text); }

	[Fact]
	public void TextTriggerShowsItsCaptionsOneAfterAnotherWhenTheHeroReachesItThenFadesThem()
	{
		Game.Load(Level);
		string[] captions = Game.Get<TriggerText>("TriggerText").strings;
		// The first caption appears between 2.8 and 3.4 s after load, when the hero reaches the
		// trigger, and it starts faint.
		Assert.True(RunUntil(() => Caption(captions[0]) != null, 4));
		Assert.InRange(Time.timeSinceLevelLoad, 2.8f, 3.4f);
		Assert.Null(Caption(captions[1]));
		Assert.True(Caption(captions[0]).alpha < 0.5f, "it fades in");
		Game.Run(1.3f);
		// By 1.3 s later it is fully shown, and only the second caption has joined it.
		Assert.Equal(1f, Caption(captions[0]).alpha);
		Assert.NotNull(Caption(captions[1]));
		Assert.Null(Caption(captions[2]));
		Game.Run(1.2f);
		float[] heights = captions.Select(c => Caption(c).transform.position.y).ToArray();
		Assert.True(heights[0] > heights[1] && heights[1] > heights[2], "each caption sits below the one before");
		Game.Run(1.7f);
		// The first caption is taken down while the third is still up. About a second later none
		// is left.
		Assert.Null(Caption(captions[0]));
		Assert.NotNull(Caption(captions[2]));
		Game.Run(1);
		Assert.All(captions, c => Assert.Null(Caption(c)));
	}

	/// <summary>
	/// Adds one touch for this finger in the given phase and runs a single frame.
	/// </summary>
	static void TouchScreen(int finger, TouchPhase phase, float x, float y)
	{
		Touch touch = new Touch();
		touch.fingerId = finger;
		touch.phase = phase;
		touch.position = new Vector2(x, y);
		Input.AddTouch(touch);
		EngineHost.Frame(1f / 30);
	}

	[Fact]
	public void TouchAheadOfTheWeaponFiresKeepsContinuousWeaponsFiringAndATouchBehindDragsTheHeroInTheBand()
	{
		Game.Load(Level, touch: true);
		Game.Run(0.5f);
		// A touch ahead of the weapon fires one bullet in the frame it begins.
		TouchScreen(0, TouchPhase.Began, 1500, 700);
		Assert.Single(Game.Shown("RifleBullet"));
		Assert.Equal("149", Game.Label("LabelAmmo"));
		TouchScreen(0, TouchPhase.Ended, 1500, 700);
		Game.Find("ButtonSwapWeapon").SendMessage("OnPress", true);
		Game.Find("ButtonSwapWeapon").SendMessage("OnPress", false);
		Game.Run(0.4f);
		Assert.True(Active("BurstRifle"));
		TouchScreen(0, TouchPhase.Began, 1500, 700);
		// The touch is moved for 20 frames with the burst rifle, and it keeps firing: 90 has to
		// drop to 81 or fewer, which is at least three bursts.
		for (int i = 0; i < 20; i++) TouchScreen(0, TouchPhase.Moved, 1500, 700 - 5 * i);
		TouchScreen(0, TouchPhase.Ended, 1400, 600);
		Assert.True(int.Parse(Game.Label("LabelAmmo")) <= 90 - 9, "three bursts or more");

		Vector3 hero = OnScreen("Hero");
		// A touch at x = 150, behind the weapon, drags the hero instead of firing. A 100 px move
		// of the finger moves the hero 100 px.
		TouchScreen(1, TouchPhase.Began, 150, 500);
		TouchScreen(1, TouchPhase.Moved, 150, 600);
		Near(hero.y + 100, OnScreen("Hero").y, 1);
		TouchScreen(1, TouchPhase.Moved, 200, 1000);
		// The drag stops at the band's top, 90% of the height.
		Assert.Equal(1080 * 0.9f, OnScreen("Hero").y, 1);
		TouchScreen(1, TouchPhase.Ended, 200, 1000);
		hero = OnScreen("Hero");
		// Once finger 1 has ended, a later move event for it no longer moves the hero.
		TouchScreen(1, TouchPhase.Moved, 200, 500);
		Assert.Equal(hero, OnScreen("Hero"));
	}

	[Fact]
	public void CreaturesBulgeBobAndFlutterTheSharkTongueFlashesOnTheImpalerAndTheNameTagFollowsTheHero()
	{
		Game.Load(Level);
		tk2dSprite star = Game.Get<tk2dSprite>("Starfish"), tongue = Game.Get<tk2dSprite>("ChaseSharkTongue");
		Transform jelly = TransformOf("Jellyfish"), wing = TransformOf("VultureWing");
		// These track the extreme values over 1.6 s: the starfish's largest scale and rise, the
		// tongue's lowest green, the jellyfish's top height and every wing angle.
		float starY = star.transform.position.y, bulge = 0, rise = 0, flash = 1, jellyTop = 0;
		var wingAngles = new System.Collections.Generic.List<float>();
		for (float t = 0; t < 1.6f; t += 1f / 30) {
			EngineHost.Frame(1f / 30);
			bulge = Mathf.Max(bulge, star.scale.x);
			rise = Mathf.Max(rise, star.transform.position.y - starY);
			flash = Mathf.Min(flash, tongue.color.g);
			jellyTop = Mathf.Max(jellyTop, jelly.position.y);
			wingAngles.Add(Mathf.DeltaAngle(0, wing.eulerAngles.z));
		}
		// The starfish bulges to 1.2 and rises 15 px. The wing flaps between -25 and +25 degrees.
		// The jellyfish reaches 980 and then sinks below 961.
		Near(1.2f, bulge, 0.02f);
		Near(15, rise, 2);
		Assert.True(flash < 0.5f, "the tongue flashes");
		Near(25, wingAngles.Max(), 0.5f);
		Near(-25, wingAngles.Min(), 0.5f);
		Near(980, jellyTop, 1);
		Assert.True(RunUntil(() => jelly.position.y < 961, 2), "the jellyfish floats back down");

		Transform tag = TransformOf("HeroNameTag");
		float tagY = tag.position.y, heroY = OnScreen("Hero").y;
		Input.SetAxis("Vertical", -1);
		Game.Run(0.3f);
		Input.SetAxis("Vertical", 0);
		Game.Run(0.05f);
		// The name tag moves up by the same amount as the hero, within 0.5 px.
		Near(OnScreen("Hero").y - heroY, tag.position.y - tagY, 0.5f);
		Assert.True(tag.position.y > tagY + 50);
	}

	[Fact]
	public void FishScriptsWakeNearTheCameraThenItSwimsLeftAndRightMirroredAndIsSwitchedOffFarAway()
	{
		Game.Load(Level);
		GameObject fish = Game.Find("Fish");
		RandomWaterCreatureBehavior swim = fish.GetComponent<RandomWaterCreatureBehavior>();
		// Before the camera is near, both the fish's script and its renderer are off.
		Assert.False(swim.enabled);
		Assert.False(fish.GetComponent<MeshRenderer>().enabled);
		SkipTo(2.5f);
		// At 2.5 s the fish is still off. By 3.2 s it has woken.
		Assert.False(swim.enabled);
		SkipTo(3.2f);
		Assert.True(swim.enabled);
		Assert.True(fish.GetComponent<MeshRenderer>().enabled);
		float x = fish.transform.position.x;
		Game.Run(2);
		// It swims left at about 100 px/s, which is 200 px in 2 s.
		Near(x - 200, fish.transform.position.x, 5);
		Game.Run(0.35f);
		// After turning, it faces the other way by mirroring scale.x to -1.
		Assert.Equal(-1, fish.GetComponent<tk2dSprite>().scale.x, 2);
		SkipTo(15);
		// By 15 s it is far away and switched off.
		Assert.False(fish.activeSelf);
	}

	// ---------- rules ----------

	[Fact]
	public void EmptyWeaponFallsBackToTheDefaultOnTheTriggerPullAndLeavesTheDropDown()
	{
		Game.Load(Level);
		Take("Weapon5");
		// The five rockets are fired 0.6 s and more apart. (500, 1000) is up and to the left on
		// screen.
		for (int i = 0; i < 5; i++) {
			Shoot(500, 1000);
			Game.Run(0.6f);
		}
		Assert.Equal("0", Game.Label("LabelAmmo"));
		int rockets = Game.Shown("Rocket").Length;
		// A trigger pull with the launcher empty fires no rocket. It brings the rifle back at 150.
		Shoot(500, 1000);
		Game.Run(0.4f);
		Assert.True(Active("AssaultRifle"));
		Assert.Equal("150", Game.Label("LabelAmmo"));
		Assert.True(Game.Shown("Rocket").Length <= rockets, "no rocket fired");
		Game.Find("ButtonSwapWeapon").SendMessage("OnPress", true);
		Game.Run(0.7f);
		// The drop-down now lists five weapons: it leaves out the held rifle and the empty
		// launcher. The sixth button stays parked at -270.
		Assert.Equal(new[] { "90", "24", "20", "30", "100%" }, DropDownAmmo(5));
		Assert.Equal(-270, TransformOf("WeaponDropDown6").localPosition.x, 1);
	}

	[Fact]
	public void HeroDiesWhenDamageTakesHealthToZeroOrBelowAndHealthAndShieldEnergyAreCapped()
	{
		Game.Load(Level);
		Hero hero = Game.Get<Hero>("Hero");
		HeroShield shield = Game.Get<HeroShield>("HeroShield");
		// Energy is capped at 2, so adding 5 gives 2.
		shield.AddEnergy(5);
		Assert.Equal(2, shield.GetEnergy());
		Assert.Equal("11", Blocks("ShieldBlock", 2));
		// Health is capped at 3, so adding 9 gives 3.
		hero.AddHealth(9);
		Assert.Equal(3, hero.health);
		Assert.Equal("111", Blocks("HealthBlock", 3));
		// Damage of 4 on a health of 3 leaves 0, not -1, and all blocks are hidden.
		hero.Damage(4);
		Assert.Equal(0, hero.health);
		Assert.Equal("000", Blocks("HealthBlock", 3));
		Assert.True(RunUntil(() => Time.timeScale == 0, 2));
		Assert.True(Active("RetryMenu"));
	}

	[Fact]
	public void AddAmmoClampsAtTheWeaponsMaximumAndAnInfiniteWeaponNeverRunsDry()
	{
		Game.Load(Level);
		Weapon rifle = Game.Get<Weapon>("AssaultRifle");
		// 150 plus 49 gives 199. Adding 5 more stops at the 200 maximum.
		rifle.AddAmmo(49);
		Assert.Equal("199", Game.Label("LabelAmmo"));
		rifle.AddAmmo(5);
		Assert.Equal(200, rifle.GetAmmo());
		Assert.Equal("200", Game.Label("LabelAmmo"));

		Take("Weapon5");
		// The launcher is set to infinite ammo with zero rounds. It still fires, and its label
		// shows INFINITY_STRING.
		Weapon launcher = Build.Set(Build.Set(Game.Get<Weapon>("RocketLauncher"), "infiniteAmmo", true), "_ammo", 0);
		Shoot(500, 1000);
		Game.Run(0.4f);
		Assert.True(Active("RocketLauncher"));
		Assert.Single(Game.Shown("Rocket"));
		Assert.Equal(Weapon.INFINITY_STRING, Game.Label("LabelAmmo"));
	}

	[Fact]
	public void RandomPickupIsNeverTheFirstOrLastKind()
	{
		Game.Load(Level);
		// With a fixed seed, 200 draws with ANY give a set of kinds that is the same on every run.
		UnityEngine.Random.seed = 7;
		Pickup pickup = EngineHost.SceneObjects.First(o => o.name == "Pickup").GetComponent<Pickup>();
		var kinds = new System.Collections.Generic.HashSet<PICKUP>();
		for (int i = 0; i < 200; i++) {
			pickup.Reset(Vector3.zero, Quaternion.identity, PICKUP.ANY);
			kinds.Add(pickup.type);
		}
		// OrderBy on an enum sorts by its underlying value, so the expected array is in
		// declaration order.
		Assert.Equal(new[] { PICKUP.ASSAULT_RIFLE_AMMO, PICKUP.ROCKET_LAUNCHER_AMMO, PICKUP.HEALTH, PICKUP.SHIELD }, kinds.OrderBy(k => k));
	}

	// A projectile with the fields an editor would set before it wakes.
	static Projectile MakeShot(string name, Projectile.Trajectory path, float speedX, Vector3 at, float angle, bool bounce)
	{
		GameObject go = Build.Obj(name, null, at.x, at.y);
		// The object is built inactive. Components added to an inactive GameObject do not wake
		// until it is activated, so the fields set below are in place before Awake and Start run.
		go.SetActive(false);
		go.transform.rotation = Quaternion.Euler(0, 0, angle);
		// The sprite and the box are both 20 by 10.
		Build.Sprite(go, name, 20, 10);
		Build.Box(go, 20, 10);
		Build.Body(go);
		Projectile shot = go.AddComponent<Projectile>();
		shot.trajectory = path;
		shot.speed = new Vector2(speedX, 0);
		shot.bounceOnImpact = bounce;
		shot.disappearOnImpact = false;
		shot.impactSounds = new AudioClip[0];
		go.SetActive(true);
		return shot;
	}

	[Fact]
	public void ShotsBounceMirroredOffTheFloorAndHomingShotsReachTheHerosPlaceEachTimeTheyAreReset()
	{
		Game.Load(Level);
		Vector3 floor = Camera.main.ScreenToWorldPoint(new Vector3(1200, 0, 0));
		// The shot starts at y = 140 above the floor point under screen x = 1200, heading -30
		// degrees at 300. After it bounces, its heading has to mirror to +30.
		Projectile bouncer = MakeShot("Bouncer", Projectile.Trajectory.LINEAR, 300, new Vector3(floor.x, 140, 0), -30, true);
		Assert.True(RunUntil(() => Mathf.DeltaAngle(0, bouncer.transform.eulerAngles.z) > 0, 1));
		Near(30, Mathf.DeltaAngle(0, bouncer.transform.eulerAngles.z), 1);

		Transform hero = TransformOf("Hero");
		// Moving left at 300. Each flight starts 300 px to the right of the hero's position and
		// 100 px above or below it.
		Projectile homing = MakeShot("Homing", Projectile.Trajectory.HOMING, -300, hero.position, 0, false);
		// The first flight is aimed in Start, the second, from the reused shot, in Reset.
		foreach (float height in new[] { 100f, -100f }) {
			Vector3 target = hero.position;
			homing.Reset(target + new Vector3(300, height, 0), Quaternion.identity);
			Assert.True(RunUntil(() => homing.transform.position.x <= target.x, 3));
			// The shot has to pass the hero's x within 12 px of the hero's y.
			Near(target.y, homing.transform.position.y, 12);
		}
	}

	/// <summary>
	/// An empty component used only as something to pool.
	/// </summary>
	class Token : MonoBehaviour { }

	[Fact]
	public void ObjectPoolHandsOutObjectsInTheOrderTheyCameBackAndNullWhenEmpty()
	{
		Game.Load(Level);
		Token[] tokens = Enumerable.Range(0, 3).Select(i => new GameObject("Token" + i).AddComponent<Token>()).ToArray();
		var pool = new ObjectPool<MonoBehaviour>("Tokens");
		foreach (Token t in tokens) pool.Add(t);
		// Objects are handed out in the order they were added.
		Assert.Same(tokens[0], pool.Get());
		Assert.Same(tokens[1], pool.Get());
		Assert.Equal(2, pool.Count);
		tokens[0].gameObject.SetActive(false);
		pool.Update();
		// Deactivating a handed-out object and calling Update returns it to the back of the pool.
		// Count drops to 1.
		Assert.Equal(1, pool.Count);
		Assert.Same(tokens[2], pool.Get());
		// Token2 comes out before the returned token0. With all three out, Get gives null.
		Assert.Same(tokens[0], pool.Get());
		Assert.Null(pool.Get());
	}

	/// <summary>
	/// Counts each call to OnStateSwitch and exposes SwitchToState to the fact.
	/// </summary>
	class Entity : GameEntity
	{
		public int switches;
		public override void OnStateSwitch() { switches++; }
		public void Switch(EntityState state) { SwitchToState(state); }
	}

	[Fact]
	public void DeadIsTheLastStateAnEntityTakes()
	{
		Game.Load(Level);
		Entity entity = new GameObject("Entity").AddComponent<Entity>();
		entity.Switch(GameEntity.EntityState.DRAGGED);
		entity.Switch(GameEntity.EntityState.DEAD);
		entity.Switch(GameEntity.EntityState.NORMAL);
		entity.Switch(GameEntity.EntityState.DRAGGED);
		Assert.True(entity.IsDead());
		// Two switches take place: DRAGGED and then DEAD. NORMAL and DRAGGED requested after DEAD
		// change nothing, and mLastState holds DRAGGED.
		Assert.Equal(2, entity.switches);
		Assert.Equal(GameEntity.EntityState.DRAGGED, Game.Field(entity, "mLastState"));
	}

}
