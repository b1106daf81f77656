// The world half of the level scene "Underwater0", built in code: the main camera, the hero with its
// parts, shield, crosshair and weapon stash, the object pools, the enemies, level objects and
// pickups along the hero's path, the floor, the parallax layers, the text and end-of-level triggers
// with the boss, and the ambient creatures. One world unit is one screen pixel; the camera starts
// with world = screen coordinates and moves right with the hero traveller.
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Builds the world in one call. Build fills the static `pools` list and `heroGo`, and the helpers
/// below read them, so every other method depends on Build having reached the right step first.
/// </summary>
public static class LevelWorld
{
	/// <summary>
	/// At this speed, the 15300 pixels from HeroX to LevelEnd take 76.5 seconds.
	/// </summary>
	public const float TravelSpeed = 200;     // hero traveller speed, pixels per second
	public const float HeroX = 300, LaneY = 540;  // the hero's start, in screen = world pixels
	public const float LevelEnd = 15600;      // world x of TriggerEndLevel
	/// <summary>
	/// The floor sprite is centred at y = 60 with a height of 120, so it spans y 0 to 120 and its
	/// top is at FloorTop.
	/// </summary>
	const float FloorTop = 120;

	/// <summary>
	/// Filled by Pool each time a template is made, then handed to ObjectPoolManager in one piece.
	/// </summary>
	static List<ObjectPoolManager.PoolObject> pools;
	/// <summary>
	/// Set by MakeHero and read later by Trigger and Ambient, so those two only work after the hero
	/// exists.
	/// </summary>
	static GameObject heroGo;

	public static Hero Build()
	{
		// A fresh list for each Build, so templates from an earlier build are not pooled again.
		pools = new List<ObjectPoolManager.PoolObject>();
		// A drop of 300 pixels takes sqrt(2 × 300 / 600) = 1 second.
		Physics.gravity = new Vector3(0, -600, 0);   // pixels per second squared: falls take about a second
		MakeCamera();
		// MakePools must run before MakeHero. The rocket template reads the static `Boom` set
		// here, and the enemy shots made here are used later by MakeLevel.
		MakePools();
		Hero hero = MakeHero();
		// The manager is created only after MakeHero, so the list also holds the projectile,
		// casing and rocket pools that the weapons added. Set converts the array to whatever
		// collection type `_pooledObjects` declares.
		Add<ObjectPoolManager>(Obj("ObjectPoolManager"), "_pooledObjects", pools.ToArray());
		// Runs last because it needs `heroGo`, `Debris`, `GlassTemplate`, `HealthDrop` and the
		// enemy-shot templates.
		MakeLevel();
		return hero;
	}

	// ---------- small helpers ----------

	static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		// The field arguments are alternating name/value pairs and are applied with Build.Set once
		// the component exists.
		T c = go.AddComponent<T>();
		SetAll(c, fields);
		return c;
	}

	// An object with a sprite of its own.
	static GameObject Spr(string name, GameObject parent, float x, float y, string sprite, float w, float h, string tag = null)
	{
		// The sprite gets the object's own w×h. The z position stays 0, and the optional tag is
		// applied by Obj.
		GameObject go = Obj(name, parent, x, y, 0, tag);
		Sprite(go, sprite, w, h);
		return go;
	}

	// An animator with named clips, each "name[:frames[:fps[:once]]]" (defaults 1 frame, 12 fps, loop;
	// the first is the default); frame i shows sprite "look_clip/i", so each creature keeps its size.
	static tk2dSpriteAnimator Anim(GameObject go, string look, float w, float h, params string[] specs)
	{
		// A sprite is added only if the object has none, and it shows frame 0 of the first clip.
		// For example, look "crosshair" with "pulse:4:8" gives "crosshair_pulse/0". Objects made
		// by Spr keep their own sprite.
		if (go.GetComponent<tk2dSprite>() == null) Sprite(go, look + "_" + specs[0].Split(':')[0] + "/0", w, h);
		tk2dSpriteAnimation lib = go.AddComponent<tk2dSpriteAnimation>();
		var clips = new List<tk2dSpriteAnimationClip>();
		foreach (string spec in specs) {
			string[] p = spec.Split(':');
			var clip = new tk2dSpriteAnimationClip();
			clip.name = p[0];
			// The third part is the fps. Any fourth part at all, not only "once", makes the clip
			// play once; otherwise it loops.
			clip.fps = p.Length > 2 ? float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : 12;
			clip.wrapMode = p.Length > 3 ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop;
			// The second part is the frame count. For example, "main:10:12" gives 10 frames.
			clip.frames = new tk2dSpriteAnimationFrame[p.Length > 1 ? int.Parse(p[1]) : 1];
			for (int i = 0; i < clip.frames.Length; i++) {
				clip.frames[i] = new tk2dSpriteAnimationFrame();
				clip.frames[i].spriteCollection = Collection;
				// SpriteId returns an existing definition unchanged. A name already registered
				// keeps the size it was first given, and objects that use the same look and clip
				// share definitions.
				clip.frames[i].spriteId = SpriteId(look + "_" + p[0] + "/" + i, w, h);
			}
			clips.Add(clip);
		}
		lib.clips = clips.ToArray();
		tk2dSpriteAnimator a = go.AddComponent<tk2dSpriteAnimator>();
		// The library is assigned only after its clip array is complete.
		a.Library = lib;
		return a;
	}

	static AudioClip[] Snds(params string[] names)
	{
		AudioClip[] a = new AudioClip[names.Length];
		// Each clip gets Build.Clip's default length of 0.5 s.
		for (int i = 0; i < a.Length; i++) a[i] = Clip(names[i]);
		return a;
	}

	static Texture2D Tex(string name)
	{
		// A 2×2 texture stands in for a preview image; only its name carries information.
		Texture2D t = new Texture2D(2, 2);
		t.name = name;
		return t;
	}

	// Takes the template out of the scene and gives it a pool of the same name.
	static T Pool<T>(T script, int quantity) where T : MonoBehaviour
	{
		// Inside LevelWorld, the name Build refers to this class's own method, so global:: is
		// needed to reach the Build helper class.
		global::Build.Prefab(script.gameObject);
		var p = new ObjectPoolManager.PoolObject();
		p.script = script;
		p.quantity = quantity;
		pools.Add(p);
		return script;
	}

	// ---------- camera ----------

	static void MakeCamera()
	{
		// At (960, 540) with an orthographic size of 540, the camera's view covers world x 0 to
		// 1920 and y 0 to 1080. At z = -1000 with a far plane of 5000, it still reaches the
		// parallax layers up to z 700.
		GameObject go = Obj("MainCamera", null, 960, 540, -1000, "MainCamera");
		Cam(go).farClipPlane = 5000;
		go.AddComponent<tk2dCamera>().NativeResolution = new Vector2(1920, 1080);
		// The value stored is the camera's start position, (960, 540, -1000).
		Add<WofCamera>(go, "cameraStartReference", go.transform.position);
	}

	// ---------- hero ----------

	static Hero MakeHero()
	{
		GameObject traveller = Obj("HeroTraveller");
		// The speed is stored as a vector, along x only.
		Add<HeroTraveller>(traveller, "heroSpeed", new Vector3(TravelSpeed, 0, 0));
		GameObject bounce = Obj("HeroBounce", traveller);
		// Two states, each given as name:length, for the bounce and the death. MakeAnimator also
		// adds a transition from HeroDie to itself.
		MakeAnimator(bounce, "HeroBounce:0.8", "HeroDie:1.2");

		// The traveller and the bounce object sit at the origin, so the hero starts at world (300,
		// 540).
		heroGo = Obj("Hero", bounce, HeroX, LaneY, 0, "Hero");
		// A kinematic body without gravity (Body's defaults) carries the 110×170 box collider.
		Box(heroGo, 110, 170);
		Body(heroGo);
		Spr("HeroLegs", heroGo, -10, -55, "HeroLegs", 90, 70);
		Spr("HeroTorso", heroGo, 0, 5, "HeroTorso", 100, 100);
		GameObject head = Spr("Head", heroGo, 0, 75, "HeroHead", 70, 70);
		GameObject mount = Obj("Mount", heroGo, 0, -95);
		GameObject rotater = Obj("ArmRotater", heroGo, 20, 20);
		GameObject arm = Obj("ArmFront", rotater);
		Legacy(arm, "JacketArmIdle:1.2");
		// The front arm loops 4 frames at 8 fps; the swap clip plays 6 frames at 20 fps once.
		Anim(Obj("JacketArm", arm, 40, 0), "hero", 90, 30,
			"JacketArmFront:4:8", "JacketArmSwapWeapon:6:20:once");

		// The shield sits 2 units in front of the hero, and its 280×280 collider is larger than
		// the hero's.
		GameObject shieldGo = Obj("HeroShield", heroGo, 0, 0, -2, "HeroShield");
		Box(shieldGo, 280, 280);
		Body(shieldGo);
		Spr("ShieldBubble", shieldGo, 0, 0, "ShieldBubble", 280, 280);

		// The crosshair is a child of the traveller, not the hero, 450 pixels ahead of the hero
		// and 5 units in front. It starts at world (750, 540).
		GameObject cross = Obj("Crosshair", traveller, HeroX + 450, LaneY, -5);
		tk2dSprite crossSprite = Sprite(cross, "CrosshairRifle", 64, 64);
		// The crosshair keeps both its static sprite and a looping 4-frame pulse animator on the
		// same object.
		Crosshair crosshair = Add<Crosshair>(cross, "crossHairSprite", crossSprite,
			"crossHairSpriteAnim", Anim(cross, "crosshair", 64, 64, "pulse:4:8"), "speed", 900f);

		// Every weapon is created as a child of ArmFront.
		Weapon[] stash = MakeWeapons(arm);
		// `defaultWeapon` is stash[0], the AssaultRifle; LevelHud reads it to fill its first
		// previews.
		Hero hero = Add<Hero>(heroGo, "defaultWeapon", stash[0], "weaponStash", stash, "weaponSwapSound", Clip("WeaponSwap"),
			"heroArmFrontRotater", rotater, "heroArmFront", arm, "head", head.transform, "mount", mount.transform,
			"crosshair", crosshair, "dieSound", Clip("HeroDie", 1.5f), "_damageGlow", new Color(1, 0.2f, 0.2f),
			"_pickupGlow", new Color(1, 1, 0.4f), "_healthGlow", new Color(0.3f, 1, 0.3f));
		// Assigned directly on the hero as well as stored in the shield's `mHero`. maxEnergy 2 is
		// the value LevelHud reads to size the shield bar.
		hero.shield = Add<HeroShield>(shieldGo, "mHero", hero, "maxEnergy", 2, "impactGlow", new Color(0.4f, 0.8f, 1),
			"shieldPowerOn", Clip("ShieldOn"), "shieldPowerOff", Clip("ShieldOff"), "shieldHit", Clip("ShieldHit"));

		// HeroConfig and the parts it puts on the hero.
		GameObject config = Obj("HeroConfig");
		// Each Part is a separate prefab holding one sprite and its offset, meant for the hero's
		// mount, weapon, eyes, head or mouth slot.
		Add<HeroConfig>(config, "levelType", HeroConfig.LevelType.UNDERWATER,
			"mount", Part("SeaScooter", 0, -20, 160, 60), "weapon", Part("HarpoonHolster", 30, 0, 60, 20),
			"eyeWear", Part("DiveGoggles", 10, 5, 50, 20), "headWear", Part("DiveHelmet", 0, 15, 80, 60),
			"mouthWear", Part("Regulator", 20, -15, 30, 20));
		return hero;
	}

	static Prefab Part(string name, float x, float y, float w, float h)
	{
		Prefab p = new Prefab();
		// The sprite object has no parent, so x and y here are also its world position. The same x
		// and y are then stored as the part's local offset.
		p.transform = global::Build.Prefab(Spr(name, null, x, y, name, w, h)).transform;
		p.localPosition = new Vector3(x, y, 0);
		p.localRotation = Vector3.zero;
		p.enable = true;
		return p;
	}

	// ---------- weapons ----------

	static T Weapon<T>(GameObject arm, string name, int start, int max, bool continuous, params object[] fields) where T : Weapon
	{
		// Weapons sit 95 pixels out along the arm.
		GameObject go = Obj(name, arm, 95, 0);
		tk2dSprite sprite = Sprite(go, "Weapon" + name, 110, 36);
		GameObject cross = Spr(name + "Crosshair", go, 0, 0, "Crosshair" + name, 64, 64);
		cross.SetActive(false);
		// Only the GravityGun gets a free crosshair. A continuous weapon's shot clip lasts 1 s and
		// a single shot's 0.3 s.
		T w = Add<T>(go, "continuousFire", continuous, "infiniteAmmo", false, "freeCrosshair", typeof(T) == typeof(GravityWeapon),
			"crosshairRadius", 450f, "bigLightHudPreview", Tex(name + "Preview"), "smallDarkHudPreview", Tex(name + "PreviewSmall"),
			"warmupSound", Clip(name + "Warmup"), "weaponSound", Clip(name + "Shot", continuous ? 1f : 0.3f),
			"endFireSound", Clip(name + "End"), "shellSound", Clip("ShellDrop"), "swapSound", Clip(name + "Swap"),
			"_weaponSprite", sprite, "_crosshair", cross.GetComponent<tk2dSprite>(), "maxAmmo", max, "startAmmo", start);
		// The check is made on the runtime type, so it also matches any subclass of FiringWeapon.
		if (w is FiringWeapon) {
			GameObject uw = Obj("MuzzleFlashUW", go, 70, 0), air = Obj("MuzzleFlashAir", go, 70, 0);
			Set(w, "muzzleFlashUW", Anim(uw, "muzzleuw", 60, 40, "flash:3:30:once"));
			Set(w, "muzzleFlashAir", Anim(air, "muzzleair", 60, 40, "flash:3:30:once"));
			// Both muzzle flashes start inactive after their animators are made.
			uw.SetActive(false);
			air.SetActive(false);
			Set(w, "fireAnim", Anim(go, "weapon" + name, 110, 36, "fire:3:24:once"));
		}
		// The caller's extra fields are applied last, so they can override any field set above.
		SetAll(w, fields);
		return w;
	}

	static Weapon[] MakeWeapons(GameObject arm)
	{
		// One casing template and one pool each. The AssaultRifle and the BurstRifle share the
		// rifle casing.
		BulletCase rifleCase = Casing("RifleCasing", 12, 6), shell = Casing("ShotgunShell", 18, 8);
		var stash = new List<Weapon>();
		// Shot's default pool size of 30 applies here.
		stash.Add(Weapon<FiringWeapon>(arm, "AssaultRifle", 150, 200, false, "projectile", Shot<Projectile>("RifleBullet", "Bullet", 30, 8, 1400), "casing", rifleCase));
		stash.Add(Weapon<BurstWeapon>(arm, "BurstRifle", 90, 180, true, "projectile", Shot<Projectile>("BurstBullet", "Bullet", 24, 8, 1500), "casing", rifleCase,
			"burstQuantity", 3, "burstDelay", 0.06f, "bulletConeAngle", 6f, "dispersion", 1f, "throwCasingAfterShots", 1));
		Shotgun shotgun = Weapon<Shotgun>(arm, "Shotgun", 24, 48, false, "projectile", Shot<Projectile>("ShotgunPellet", "Bullet", 14, 14, 1200), "casing", shell,
			"burstQuantity", 5, "burstDelay", 0f, "bulletConeAngle", 24f, "dispersion", 2f, "throwCasingAfterShots", 2, "reloadAngle", 35f, "reloadTime", 0.6f);
		shotgun.reloadBarrel = Spr("ShotgunBarrel", shotgun.gameObject, 20, 0, "ShotgunBarrel", 70, 16).transform;
		stash.Add(shotgun);
		// The plasma ball's pool holds 20. Its glow clip loops at 12 fps, and its pop clip plays
		// once.
		Projectile plasma = Shot<Projectile>("PlasmaBall", "Bullet", 80, 80, 900, 20, "PlasmaBallGlow:4:12", "PlasmaBallPop:4:20:once");
		plasma.disappearAnim = "PlasmaBallPop";
		// The 80×80 plasma sprite is scaled to 0.2, which draws it at 16×16.
		plasma.GetComponent<tk2dSprite>().scale = new Vector3(0.2f, 0.2f, 1);
		stash.Add(Weapon<PlasmaRifle>(arm, "PlasmaRifle", 20, 40, true, "projectile", plasma, "inflateTime", 0.5f));
		stash.Add(Weapon<FiringWeapon>(arm, "RocketLauncher", 5, 10, false, "projectile", Rocket()));
		stash.Add(Weapon<FiringWeapon>(arm, "ShurikenLauncher", 30, 60, false, "projectile", Shuriken()));
		// Its start and maximum ammo are both 100. Its beam is built separately as a child of the
		// gun.
		GravityWeapon grav = Weapon<GravityWeapon>(arm, "GravityGun", 100, 100, true);
		grav.gravBeam = GravityBeam(grav.gameObject);
		stash.Add(grav);
		// Every weapon, the default included, starts inactive.
		foreach (Weapon w in stash) w.gameObject.SetActive(false);
		// The array order is the swap order that LevelHud uses to pick the next weapon.
		return stash.ToArray();
	}

	static GravityBeam GravityBeam(GameObject gun)
	{
		GameObject go = Obj("GravityBeam", gun);
		tk2dClippedSprite ray = Sprite<tk2dClippedSprite>(Obj("BeamRay", go, 0, 0, -1), "BeamRay", 420, 40);
		// The snaking ray is made without a parent and turned into a prefab, separate from the
		// beam.
		GameObject snake = Obj("BeamSnakingRay");
		Sprite<tk2dClippedSprite>(snake, "BeamSnakingRay", 420, 30);
		global::Build.Prefab(snake);
		GameObject end = Obj("BeamEnd", go, 0, 0, -2, "BeamEnd");
		Box(end, 90, 90);
		Body(end);
		Spr("BeamEndFlash", end, 0, 0, "BeamEndFlash", 90, 90);
		GameObject orb = Spr("GravityOrb", end, 0, 0, "GravityOrb", 60, 60);
		string[] rays = new string[8];
		// Builds eight clip specs, "RayBubble_a" through "RayBubble_h", each with 5 frames at 15
		// fps played once.
		for (int i = 0; i < 8; i++) rays[i] = "RayBubble_" + (char)('a' + i) + ":5:15:once";
		tk2dSpriteAnimator first = null;
		// All three orb rays use the same sprite names, so they share definitions. Only the first
		// animator is passed to BeamEnd.
		for (int i = 0; i < 3; i++) {
			tk2dSpriteAnimator a = Anim(Obj("OrbRay" + i, orb), "orbray", 60, 60, rays);
			if (first == null) first = a;
		}
		Add<BeamEnd>(end, "gravityOrb", orb, "bubbleRay", first);
		GravityBeam beam = Add<GravityBeam>(go, "beamEnd", end, "beamRaySprite", ray, "beamSnakingRay", snake.GetComponent<tk2dClippedSprite>(),
			"snakingRayOffset", new Vector3(0, 0, -1));
		// The whole beam, end and orb included, starts inactive.
		go.SetActive(false);
		return beam;
	}

	// ---------- projectiles, casings, particles (pool templates) ----------

	static T Shot<T>(string name, string tag, float w, float h, float speed, int quantity = 30, params string[] clips) where T : Projectile
	{
		// A pool template at the origin with a sprite, a collider and a kinematic body the same
		// size.
		GameObject go = Obj(name, null, 0, 0, 0, tag);
		Sprite(go, name, w, h);
		if (clips.Length > 0) Anim(go, name, w, h, clips);
		Box(go, w, h);
		Body(go);
		// The projectile flies along +x with damage 1, and its only impact sound is
		// "<name>Impact". The caller's clips, if any, only add an animator.
		T p = Add<T>(go, "damage", 1, "speed", new Vector2(speed, 0), "impactSounds", Snds(name + "Impact"), "disappearAnim", "");
		return Pool(p, quantity);
	}

	static EnemyProjectile EnemyShot(string name, float w, float h, float speed, Projectile.Trajectory path, Vector2 accel, int quantity = 10, bool vanishOnShield = true)
	{
		// Enemy shots are all tagged "EnemyBullet".
		GameObject go = Obj(name, null, 0, 0, 0, "EnemyBullet");
		Sprite(go, name, w, h);
		Box(go, w, h);
		Body(go);
		// The speed is negated, so enemy shots move along -x. The pool holds 10 unless the caller
		// asks for more, as OctopusSpike does with 20 and shield impact turned off.
		return Pool(Add<EnemyProjectile>(go, "damage", 1, "speed", new Vector2(-speed, 0), "acceleration", accel, "trajectory", path,
			"impactSounds", Snds(name + "Bounce"), "disappearAnim", "", "disappearOnShieldImpact", vanishOnShield), quantity);
	}

	static BulletCase Casing(string name, float w, float h)
	{
		GameObject go = Obj(name);
		Sprite(go, name, w, h);
		// Unlike the other templates, a casing's body is not kinematic and uses gravity, so it
		// falls under the -600 gravity set in Build.
		Body(go, false, true);
		return Pool(go.AddComponent<BulletCase>(), 30);
	}

	static T Particle<T>(string name, string tag, float size, int quantity, Vector3 min, Vector3 max, bool random, params string[] clips) where T : SimpleParticle
	{
		GameObject go = Obj(name, null, 0, 0, 0, tag);
		Anim(go, name, size, size, clips);
		// Only tagged particles get a collider of size×size. For example, the "Blowup" explosion
		// and the "Freezer" gas get one; bubbles, ashes, shards and impacts do not.
		if (tag != null) Box(go, size, size);
		return Pool(Add<T>(go, "minSpeed", min, "maxSpeed", max, "selectRandomAnimation", random), quantity);
	}

	static ProjectileRocket Rocket()
	{
		GameObject go = Obj("Rocket", null, 0, 0, 0, "Rocket");
		// The body is on the root, while the collider is on the RocketBody child.
		Body(go);
		GameObject body = Spr("RocketBody", go, 0, 0, "RocketBody", 60, 22);
		Box(body, 60, 22);
		GameObject fire = Spr("RocketFire", go, -40, 0, "RocketFire", 24, 16);
		ParticleSystem smoke = Trail(go, "SmokeTrail"), uwSmoke = Trail(go, "BubbleTrail");
		// The explosion field takes `Boom`, so MakePools must have set it first. A rocket deals
		// damage 3 at speed 800, and its pool holds 10.
		return Pool(Add<ProjectileRocket>(go, "damage", 3, "speed", new Vector2(800, 0), "impactSounds", Snds("RocketHit"), "disappearAnim", "",
			"explosion", Boom, "_fireSprite", fire.GetComponent<tk2dSprite>(), "_rocketSprite", body.GetComponent<tk2dSprite>(),
			"_smokeTrail", smoke, "_uwSmokeTrail", uwSmoke, "explosionSound", Clip("RocketExplosion", 1)), 10);
	}

	static ParticleSystem Trail(GameObject parent, string name)
	{
		GameObject go = Obj(name, parent, -40, 0);
		ParticleSystem ps = go.AddComponent<ParticleSystem>();
		// A start lifetime of 0.6 s. The trail starts inactive.
		ps.startLifetime = 0.6f;
		go.SetActive(false);
		return ps;
	}

	static ProjectileShuriken Shuriken()
	{
		GameObject go = Obj("Shuriken", null, 0, 0, 0, "Slicer");
		Box(go, 70, 70);
		Body(go);
		GameObject core = Spr("ShurikenCore", go, 0, 0, "ShurikenCore", 24, 24);
		GameObject blades = Spr("ShurikenBlades", go, 0, 0, "ShurikenBlades", 70, 70);
		// Spins at a rotation value of 720 and flies at 1000. Its pool holds 20.
		return Pool(Add<ProjectileShuriken>(go, "damage", 1, "speed", new Vector2(1000, 0), "rotation", 720f, "impactSounds", Snds("ShurikenHit"),
			"disappearAnim", "", "core", core.GetComponent<tk2dSprite>(), "blades", blades.transform), 20);
	}

	/// <summary>
	/// Templates created by MakePools and read by later helpers.
	/// </summary>
	static Explosion Boom;
	static SimpleParticle Bubbles, NitrogenGas;
	static Pickup HealthDrop;
	static TransmutedObject Debris;
	static Glass GlassTemplate;
	static EnemyProjectile AbyssalShot, CrustaceanShot, OctopusSpike, VultureShot, WaspStinger, SlugSharkShot;

	static void MakePools()
	{
		// The explosion's pool comes before the rocket's: a rocket looks it up in its Awake.
		Boom = Particle<Explosion>("RocketExplosion", "Blowup", 220, 6, Vector3.zero, Vector3.zero, false, "uw_explosion:8:16:once", "explosion:8:16:once");
		// A pool of 60. Each bubble gets a random speed between the two vectors and, with
		// `selectRandomAnimation` on, one of its two clips.
		Bubbles = Particle<SimpleParticle>(WofS.RISING_BUBBLES, null, 40, 60, new Vector3(-10, 60, 0), new Vector3(10, 120, 0), true, "bubbles_a:6:8:once", "bubbles_b:6:8:once");
		// Bubbles switched on without a Reset (the chest's) play their first clip by themselves.
		Bubbles.GetComponent<tk2dSpriteAnimator>().playAutomatically = true;
		Particle<SimpleParticle>(WofS.RISING_ASHES, null, 30, 60, new Vector3(-20, 20, 0), new Vector3(20, 60, 0), true, "ashes_a:6:8:once", "ashes_b:6:8:once");
		Particle<SimpleParticle>(WofS.ICE_SHARDS, null, 120, 5, Vector3.zero, Vector3.zero, false, "shards:6:12:once");
		Particle<SimpleParticle>("BulletImpact", null, 40, 16, Vector3.zero, Vector3.zero, false, "impact:4:20:once");
		NitrogenGas = Particle<SimpleParticle>("NitrogenGas", "Freezer", 320, 2, Vector3.zero, Vector3.zero, false, "gas:6:10:once");
		// The coin pickup template is pooled under WofS.PICKUP, 12 deep. It is created at the
		// origin.
		Pool(MakePickup(WofS.PICKUP, PICKUP.COIN, null, 0, 0), 12);
		HealthDrop = Pool(MakePickup("HealthDrop", PICKUP.HEALTH, null, 0, 0), 2);

		// The template shows DebrisBone. The other two names are only registered so that every
		// entry in `spriteNames` exists in the collection.
		GameObject debris = Obj("EnemyDebris");
		Sprite(debris, "DebrisBone", 60, 40);
		SpriteId("DebrisShell", 60, 40);
		SpriteId("DebrisCan", 40, 50);
		Body(debris, false, true);
		// A pool of 4 falling debris objects, used as every NormalEnemy's `transmuteObject`.
		Debris = Pool(Add<TransmutedObject>(debris, "spriteNames", new[] { "DebrisBone", "DebrisShell", "DebrisCan" }), 4);

		GameObject glass = Obj("Glass");
		Body(glass);
		Box(glass, 50, 80);
		GameObject bottle = Obj("GlassBottle", glass);
		// The bottle animator is on a child object. The pool of 2 is used as a DropBox's drop.
		GlassTemplate = Pool(Add<Glass>(glass, "mainAnim", Anim(bottle, "glass", 50, 80, "glass_idle:1", "glass_break:6:15:once"),
			"comboString", "Bottled!", "comboScore", 20), 2);

		// Each shot's trajectory, acceleration and shield behaviour are given here and the pool
		// size is EnemyShot's default, except where noted.
		AbyssalShot = EnemyShot("AbyssalShot", 30, 12, 420, Projectile.Trajectory.LINEAR, Vector2.zero);
		// The only parabolic shot: it accelerates 150 pixels per second squared downwards.
		CrustaceanShot = EnemyShot("CrustaceanShot", 20, 20, 380, Projectile.Trajectory.PARABOLIC, new Vector2(0, -150));
		OctopusSpike = EnemyShot("OctopusSpike", 34, 10, 450, Projectile.Trajectory.LINEAR, Vector2.zero, 20, false);
		VultureShot = EnemyShot("VultureShot", 26, 12, 400, Projectile.Trajectory.LINEAR, Vector2.zero);
		WaspStinger = EnemyShot("WaspStinger", 28, 8, 380, Projectile.Trajectory.LINEAR, Vector2.zero);
		SlugSharkShot = EnemyShot("SlugSharkShot", 40, 20, 360, Projectile.Trajectory.LINEAR, Vector2.zero);
	}

	// ---------- pickups ----------

	static Pickup.PickupData Data(string sprite, string anim, string pickupAnim, bool glow, bool bounce, int value, string sound)
	{
		// One entry of a pickup's per-type table. The sound clip is named by the caller.
		Pickup.PickupData d = new Pickup.PickupData();
		d.spriteName = sprite;
		d.spriteAnimName = anim;
		d.pickupAnimName = pickupAnim;
		d.glowEnabled = glow;
		d.isBounceAnim = bounce;
		d.pickupValue = value;
		d.pickupSound = Clip(sound);
		return d;
	}

	static Pickup MakePickup(string name, PICKUP type, GameObject parent, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y, 0, "Pickup");
		Box(go, 70, 70, true);
		Body(go);
		// The glow animator sits on a child 1 unit further back than the item.
		tk2dSpriteAnimator glow = Anim(Obj(name + "Glow", go, 0, 0, 1), "pickupglow", 100, 100, "glow:4:8");
		tk2dSpriteAnimator item = Anim(Obj(name + "Item", go), "pickup", 64, 64, "coin_spin:6:12", "pickup_get:5:20:once", "coin_get:4:20:once");
		// The sprite names that the Data entries below refer to are registered, at 64×64, before
		// the pickup uses them.
		foreach (string s in new[] { "PickupAmmoRifle", "PickupAmmoRocket", "PickupHealth", "PickupShield" }) SpriteId(s, 64, 64);
		// Every pickup carries data for all five types, and `mType` says which one it is. The coin
		// entry has no sprite name and relies on its animations instead.
		return Add<Pickup>(go, "mainAnim", item, "glowAnim", glow, "glowShader", Shader.Find(WofS.LIT_ADDITIVE_SHADER), "mType", type,
			"assaultRifleData", Data("PickupAmmoRifle", "", "pickup_get", true, true, 30, "PickupAmmo"),
			"rocketLauncherData", Data("PickupAmmoRocket", "", "pickup_get", true, true, 3, "PickupAmmo"),
			"coinData", Data("", "coin_spin", "coin_get", false, false, 10, "PickupCoin"),
			"healthData", Data("PickupHealth", "", "pickup_get", true, true, 1, "PickupHealth"),
			"shieldData", Data("PickupShield", "", "pickup_get", true, true, 2, "PickupShield"));
	}

	// ---------- enemies ----------

	static T Enemy<T>(string name, string look, float x, float y, float w, float h, float speedX, EnemyProjectile shot,
		int fireFrame, float fireRate, int score, int dropChance = 0, PICKUP drop = PICKUP.ANY, int mainFps = 12) where T : Enemy
	{
		// The root holds a kinematic body and the enemy component. The sprite, animator and
		// collider are on the Body child.
		GameObject go = Obj(name, null, x, y, 0, "Enemy");
		Body(go);
		GameObject body = Obj(name + "Body", go);
		// Only the main clip's fps can be changed, and it has 10 frames. The nine death and action
		// clips have fixed frame counts and play once.
		tk2dSpriteAnimator a = Anim(body, look, w, h, "main:10:" + mainFps, "shooting:6:12:once", "death:6:15:once", "fried:6:15:once",
			"impaled:4:12:once", "crush:4:12:once", "split:4:15:once", "explosion:6:15:once", "freeze:3:12:once", "stuck:4:12:once");
		// The collider is 80% of the sprite size. For example, the Abyssal's 150×90 gives 120×72.
		Box(body, w * 0.8f, h * 0.8f);
		// The score and the will are the same number. The fire offset is 20 pixels past the left
		// edge: for the Abyssal, -150 / 2 - 20 = -95.
		T e = Add<T>(go, "speed", new Vector3(speedX, 0, 0), "mBaseScore", score, "mBaseWill", score,
			"bloodColor", new Color(0.7f, 0.05f, 0.05f), "ashColor", new Color(0.4f, 0.4f, 0.4f), "mainSprite", body.GetComponent<tk2dSprite>(),
			"mainAnim", a, "projectile", shot, "fireOffset", new Vector3(-w / 2 - 20, 0, 0), "fireRate", fireRate, "fireFrame", fireFrame,
			"pickupDropOnDeath", drop, "dropPickupProbability", dropChance);
		// Split halves, offsets, debris and sounds are only set for NormalEnemy or its subclasses.
		if (e is NormalEnemy) {
			// Each half is half the width and sits a quarter width off centre: ±37.5 for a width
			// of 150. Both start inactive.
			GameObject l = Obj(name + "HalfLeft", go, -w / 4, 0), r = Obj(name + "HalfRight", go, w / 4, 0);
			Set(e, "leftSplitAnim", Anim(l, look + "_halfleft", w / 2, h, "fall:4:8:once"));
			Set(e, "rightSplitAnim", Anim(r, look + "_halfright", w / 2, h, "fall:4:8:once"));
			l.SetActive(false);
			r.SetActive(false);
			Set(e, "impaleOffset", Vector3.zero);
			Set(e, "stuckerOffset", new Vector3(0, -30, 0));
			Set(e, "transmuteObject", Debris);
			// Each sound clip is named after the look and the field, for example
			// "abyssal_fireSound".
			foreach (string s in new[] { "fireSound", "bulletDieSound", "iceBreakDieSound", "sliceDieSound", "friedDieSound", "impaleDieSound", "abyssDragSound", "transmutationSound" })
				Set(e, s, Clip(look + "_" + s));
		}
		return e;
	}

	/// <summary>
	/// The speed is negated so the enemy moves along -x. It fires on frame 3 at a rate of 1.5 and
	/// scores 15.
	/// </summary>
	static Abyssal Abyssal(string name, float x, float y, float speed, int drop = 0) { return Enemy<Abyssal>(name, "abyssal", x, y, 150, 90, -speed, AbyssalShot, 3, 1.5f, 15, drop); }
	static Vulture Vulture(string name, float x, float y, float speed)
	{
		Vulture v = Enemy<Vulture>(name, "vulture", x, y, 130, 90, -speed, VultureShot, 3, 2f, 20);
		GameObject wing = Spr(name + "Wing", v.gameObject, 10, 40, "VultureWing", 80, 30);
		Add<WingFlutter>(wing, "axis", WingFlutter.FlutterAxis.Z, "rotationSpeed", 120f, "rotationLimits", new Vector2(-25, 25));
		return v;
	}
	static Octopus Octopus(string name, float x, float y, float speed)
	{
		// Fires on frame 5 with a fire rate of 0, and its main clip runs at 6 fps.
		Octopus o = Enemy<Octopus>(name, "octopus", x, y, 120, 120, -speed, OctopusSpike, 5, 0, 20, 0, PICKUP.ANY, 6);
		SetAll(o, "topShootingAngle", -6f, "middleShootingAngle", 0f, "bottomShootingAngle", 6f, "slowFactor", 0.4f, "bubbleOffset", new Vector3(0, 60, 0));
		return o;
	}
	/// <summary>
	/// A speed of 0 keeps wasps in place.
	/// </summary>
	static Wasp Wasp(string name, float x, float y) { return Enemy<Wasp>(name, "wasp", x, y, 90, 70, 0, WaspStinger, 3, 2.5f, 10); }
	static Crustacean Crustacean(string name, float x, float y, float speed)
	{
		Crustacean c = Enemy<Crustacean>(name, "crustacean", x, y, 130, 70, -speed, CrustaceanShot, 3, 2f, 20);
		GameObject legs = Spr(name + "Legs", c.gameObject, 0, -30, "CrustaceanLegs", 110, 30);
		legs.SetActive(false);
		c.crustaceanLegs = legs.GetComponent<tk2dSprite>();
		// These two fields are set directly on the component rather than through Set.
		c.shootingAngle = -25;
		c.slowFactor = 0.3f;
		return c;
	}

	// ---------- the level ----------

	static void MakeLevel()
	{
		Layers();
		// The floor is centred at x 7800 and is 21600 wide, so it runs from x -3000 to 18600,
		// beyond both ends of the level. Its collider has the same width.
		GameObject floor = Spr("Floor", null, LevelEnd / 2, FloorTop - 60, "Seabed", LevelEnd + 6000, 120, Tags.Floor);
		Box(floor, LevelEnd + 6000, 120);

		// The first trigger, at x 1000, shows three captions with their fade speeds.
		Trigger<TriggerText>("TriggerText", 1000, "strings", new[] { "The abyss awaits...", "Aim with the mouse, shoot with Fire", "Drag them around with the gravity gun" },
			"textFont", Font(), "textColor", new Color(0.8f, 0.95f, 1), "outlineColor", new Color(0, 0.1f, 0.3f), "fadeInSpeed", 0.5f, "fadeOutSpeed", 0.4f);

		// Target practice for the weapons (the Abyssal drops a coin, Wasps keep still).
		Abyssal("Abyssal", 2500, 720, 30, 100).pickupDropOnDeath = PICKUP.COIN;
		Wasp("Wasp", 2900, 880);
		Wasp("Wasp2", 3150, 800);
		Wasp("Wasp3", 3500, 700);
		// Swims at 60 along -x.
		Octopus("Octopus", 3700, 940, 60);

		// Pickups on the hero's lane: it collects them as it travels.
		MakePickup("PickupRifleAmmo", PICKUP.ASSAULT_RIFLE_AMMO, null, 3400, LaneY);
		// All pickups sit at lane height, y 540, the same height as the hero.
		MakePickup("PickupRocketAmmo", PICKUP.ROCKET_LAUNCHER_AMMO, null, 3600, LaneY);
		MakePickup("PickupCoin", PICKUP.COIN, null, 3800, LaneY);

		// Deaths by the level: each enemy swims into its hazard by itself.
		LightningBurst(4300, 900);
		// Swims at 90 from x 4600 towards the lightning burst at x 4300.
		Vulture("Vulture", 4600, 900, 90);

		// The anemone stands on the floor at x 4900, and a still wasp floats just to its right.
		Anemone(4900);
		Wasp("WaspZap", 4960, 350);

		// The moray lies on the floor. The crustacean at x 5900 walks at y 185 towards it.
		FloorMoray(5500);
		Crustacean("Crustacean", 5900, 185, 90);

		Impaler(6400);
		// The shark is placed 120 pixels left of the Impaler's x.
		ChaseShark(6400);
		Abyssal("AbyssalImpale", 6700, 860, 80);

		// The crusher hangs at y 380, the same height as the Abyssal swimming towards it from x
		// 7500.
		Crusher("Crusher", 7200, 380);
		Abyssal("AbyssalCrush", 7500, 380, 80);

		// The barrel and the Abyssal at x 8300 share the height y 300.
		Explosive("Explosive", null, 8000, 300);
		Abyssal("AbyssalBlast", 8300, 300, 80, 100);

		// Each hazard has a Vulture or Octopus swimming towards it at the hazard's own height.
		Hazard("AbyssVortex", Tags.Abyss, 8800, 900, 180);
		Octopus("OctopusAbyss", 9100, 900, 70);

		Hazard("TransmuterShrine", Tags.Transmuter, 9700, 800, 160);
		Vulture("VultureTransmute", 10000, 800, 80);

		// Health and shield refills come between the transmuter and the shooting section.
		MakePickup("PickupHealth", PICKUP.HEALTH, null, 9500, LaneY);
		MakePickup("PickupShield", PICKUP.SHIELD, null, 9800, LaneY);

		// Things to shoot.
		NitrogenCanister(10500);
		// The wasp hangs beside the nitrogen canister.
		Wasp("WaspFreeze", 10600, 940);
		// A second crusher, at y 850.
		Crusher("CrusherShot", 11000, 850);
		MineChain(11400);
		Propeller(11800, 820);
		Chest(12300);
		// Each drop box gets one pooled template to drop and its own label sprite.
		DropBox("DropBox", 12700, 800, GlassTemplate, "LabelGlass");
		DropBox("DropBoxHealth", 13000, 860, HealthDrop, "LabelHealth");
		Boat(12500);

		// Gravity gun playground: drag the two wasps into the Stucker.
		Stucker(13900, 760);
		// Two still wasps just left of the Stucker, at heights close to its y of 760.
		Wasp("WaspStuck1", 13400, 730);
		Wasp("WaspStuck2", 13440, 790);
		Crustacean("Crustacean2", 14200, 185, 60);
		// The armoured shark floats at y 330, near the end of the level.
		SlugShark(15000, 330);

		// Called after `heroGo` exists, because the name tag follows the hero.
		Ambient();

		// The end: the hero slows to a stop and the boss swims in.
		Trigger<TriggerEndLevel>("TriggerEndLevel", LevelEnd, "stopHeroMoveTime", 2f, "finalBossAppearDelay", 1f, "endLevelDelay", 2f);
		// The boss object sits at x 17900, 2300 pixels past the end trigger.
		Spr("MinikrakeTraveller", null, LevelEnd + 2300, 560, "Minikrake", 420, 320).AddComponent<MinikrakeTraveller>();
	}

	static void SetAll(Component c, params object[] fields)
	{
		// Reads pairs of a string name at an even index followed by its value.
		for (int i = 0; i < fields.Length; i += 2) Set(c, (string)fields[i], fields[i + 1]);
	}

	static UIFont Font()
	{
		// Each call makes a new prefab font.
		UIFont f = Obj("CaptionFont").AddComponent<UIFont>();
		global::Build.Prefab(f.gameObject);
		return f;
	}

	// A full-height trigger strip that the hero's collider crosses.
	static T Trigger<T>(string name, float x, params object[] fields) where T : WofTrigger
	{
		// The strip is centred at y 540 and its 40×1080 trigger box covers the full screen height.
		GameObject go = Obj(name, null, x, 540);
		Box(go, 40, 1080, true);
		T t = Add<T>(go, fields);
		// `trigger` refers to `heroGo`, so triggers can only be made after MakeHero.
		t.trigger = heroGo;
		return t;
	}

	static T Interactive<T>(GameObject go, string combo, int score, params object[] fields) where T : Interactive
	{
		T i = Add<T>(go, fields);
		// The combo text and score are applied after the caller's fields, so they win over any
		// field of the same name.
		SetAll(i, "comboString", combo, "comboScore", score);
		return i;
	}

	// A plain collider with a tag that kills enemies its own way (abyss, transmuter).
	static GameObject Hazard(string name, string tag, float x, float y, float size)
	{
		// The sprite has the same name as the object. The collider is 80% of the sprite's size.
		GameObject go = Spr(name, null, x, y, name, size, size, tag);
		Box(go, size * 0.8f, size * 0.8f);
		// Only the bulge motion is enabled: it scales to 1.1 with an elastic ease in and back to 1
		// with a linear ease.
		Add<RandomWaterCreatureBehavior>(go, "isBulge", true, "bulgeInTime", 0.6f, "bulgeOutTime", 0.6f, "bulgeDelay", 0.3f,
			"bulgeInScale", new Vector3(1.1f, 1.1f, 1), "bulgeOutScale", Vector3.one, "bulgeInEase", GoEaseType.ElasticOut, "bulgeOutEase", GoEaseType.Linear);
		return go;
	}

	static void LightningBurst(float x, float y)
	{
		// The burst is tagged Electric and has a 200×200 collider. Its single clip plays once.
		GameObject go = Spr("LightningBurst", null, x, y, "LightningBurst", 200, 200, Tags.Electric);
		Anim(go, "lightning", 200, 200, "lightning_burst:8:16:once");
		Box(go, 200, 200);
		Interactive<LightningBurst>(go, "Zapped!", 25);
	}

	static void Anemone(float x)
	{
		GameObject go = Obj("Anemone", null, x, 190);
		Body(go);
		GameObject body = Spr("AnemoneBody", go, 0, 0, "AnemoneBody", 120, 140);
		Box(body, 100, 120);
		// The burst sits 190 pixels above the anemone, tagged Electric. It has its own
		// LightningBurst component and starts inactive.
		GameObject burst = Spr("AnemoneBurst", go, 0, 190, "AnemoneBurst", 360, 300, Tags.Electric);
		Box(burst, 360, 300);
		Body(burst);
		tk2dSpriteAnimator burstAnim = Anim(burst, "anemoneburst", 360, 300, "burst:8:16:once");
		Interactive<LightningBurst>(burst, "Anemone Zap!", 25);
		burst.SetActive(false);
		Interactive<Anemone>(go, "Anemone!", 15, "anemoneBody", body.GetComponent<tk2dSprite>(), "lightningBurstAnim", burstAnim, "lightningSound", Clip("Lightning"));
	}

	static void FloorMoray(float x)
	{
		// The root is tagged Eater. Its collider is on the head child.
		GameObject go = Obj("FloorMoray", null, x, 175, 0, Tags.Eater);
		Body(go);
		GameObject head = Obj("MorayHead", go);
		tk2dSpriteAnimator headAnim = Anim(head, "moray", 150, 90, "idle:4:6", "bite:6:15:once");
		Box(head, 140, 80);
		tk2dSpriteAnimator tongue = Anim(Obj("MorayTongue", go, 60, 10, -1), "moraytongue", 60, 20, "wiggle:2:6");
		Interactive<FloorMoray>(go, "Moray Munch!", 30, "morayHead", headAnim, "morayTongue", tongue, "tongueDisappearOffset", new Vector3(0, -60, 0),
			"burpOffset", new Vector3(0, 90, 0), "burpDelay", 1f, "morayEatSound", Clip("MorayEat"));
	}

	static void Impaler(float x)
	{
		// The root is tagged Impale and carries a tall 60×260 collider.
		GameObject go = Obj("Impaler", null, x, 880, 0, Tags.Impale);
		Box(go, 60, 260);
		GameObject stalactite = Spr("StalactiteBase", go, 0, 0, "StalactiteBase", 80, 300);
		GameObject top = Spr("StalactiteTop", go, 0, 80, "StalactiteTop", 80, 140), bottom = Spr("StalactiteBottom", go, 0, -80, "StalactiteBottom", 70, 160);
		// The broken halves start inactive.
		top.SetActive(false);
		bottom.SetActive(false);
		Interactive<Impaler>(go, "Skewered!", 25, "stalactiteBase", stalactite, "stalactiteBrokenTop", top, "stalactiteBrokenBottom", bottom);
	}

	// A shark whose tongue bobs up into the Impaler's tip and flashes there.
	static void ChaseShark(float x)
	{
		// The shark itself has no collider. Only its tongue has a collider and a body.
		GameObject shark = Spr("ChaseShark", null, x - 120, 690, "ChaseShark", 260, 90);
		GameObject tongue = Spr("ChaseSharkTongue", shark, 120, 20, "ChaseSharkTongue", 30, 80);
		Box(tongue, 30, 80);
		Body(tongue);
		Add<ChaseSharkTongue>(tongue, "_damageGlow", new Color(1, 0.3f, 0.3f));
		// The tongue bobs from +50 to -50, 0.8 s each way.
		Add<RandomWaterCreatureBehavior>(tongue, "isUpDown", true, "upTime", 0.8f, "downTime", 0.8f, "upDownDelay", 0.4f, "upPosition", 50f,
			"downPosition", -50f, "upDownInEase", GoEaseType.Linear, "upDownOutEase", GoEaseType.Linear);
	}

	static void Crusher(string name, float x, float y)
	{
		// The chain runs from the crusher's top to the screen top. For y = 380 it is centred at
		// (380 + 60 + 1080) / 2 = 760 and is 640 tall, spanning 440 to 1080.
		GameObject anchor = Spr(name + "Chain", null, x, (y + 60 + 1080) / 2, name + "Chain", 20, 1080 - y - 60);
		// The offset is the target y minus the chain's y, so the crusher's world y comes out at
		// exactly y. For example, 380 - 760 = -380.
		GameObject go = Spr(name, anchor, 0, y - anchor.transform.position.y, "Crusher", 160, 120, Tags.Crusher);
		Box(go, 150, 110);
		// A non-kinematic body with no gravity.
		Body(go, false, false);
		Interactive<Crusher>(go, "Crushed!", 40, "detachSound", Clip("CrusherDetach"), "impactSound", Clip("CrusherImpact"));
	}

	static Explosive Explosive(string name, GameObject parent, float x, float y)
	{
		// Tagged Blowup. The barrel uses `Boom` as its underwater explosion, with a force of 500
		// and a radius of 300.
		GameObject go = Spr(name, parent, x, y, "ExplosiveBarrel", 90, 90, Tags.Blowup);
		Box(go, 80, 80);
		return Interactive<Explosive>(go, "Kaboom!", 30, "uwExplosion", Boom, "explosionForce", 500f, "explosionRadius", 300f,
			"floatSpeed", new Vector3(0, 3, 0), "explosionSound", Clip("Explosion", 1));
	}

	static void MineChain(float x)
	{
		// The chain sits at y 230, above the floor top at 120.
		GameObject go = Obj("UWMineChain", null, x, FloorTop + 110);
		// Sets the default to clip index 1, which is "chain_break".
		Anim(go, "minechain", 24, 200, "chain_idle:1", "chain_break:5:15:once").DefaultClipId = 1;
		Box(go, 60, 200);
		// The mine is an Explosive child placed 150 above the chain. Explosive returns the
		// component that `mineOrb` takes.
		Add<UWMineChain>(go, "mineOrb", Explosive("UWMine", go, 0, 150));
	}

	static void Propeller(float x, float y)
	{
		// The wreck is scenery only, with no collider.
		GameObject wreck = Spr("Wreck", null, x + 120, y + 20, "Wreck", 260, 160);
		GameObject go = Spr("Propeller", null, x, y, "PropellerHub", 60, 60);
		Box(go, 140, 140);
		Body(go);
		GameObject blades = Spr("PropellerBlades", go, 0, 0, "PropellerBlades", 140, 140);
		// A rotation limit of ±3600 lets the blades turn through ten full turns each way.
		Add<WingFlutter>(blades, "axis", WingFlutter.FlutterAxis.Z, "rotationSpeed", 400f, "rotationLimits", new Vector2(-3600, 3600));
		Interactive<Propeller>(go, "Chopped!", 20, "detachSounds", Snds("PropellerDetach1", "PropellerDetach2"));
	}

	static void Stucker(float x, float y)
	{
		// The root is tagged Stucker. The anchor sits 20 pixels up and one unit in front.
		GameObject go = Spr("Stucker", null, x, y, "Stucker", 160, 160, Tags.Stucker);
		Box(go, 150, 150);
		GameObject anchor = Obj("StuckerAnchor", go, 0, 20, -1);
		Interactive<Stucker>(go, "Stuck!", 25, "anchor", anchor, "stuckSounds", Snds("Stuck1", "Stuck2"));
	}

	static void NitrogenCanister(float x)
	{
		// The tether sprite is a child 140 pixels above the canister.
		GameObject go = Obj("NitrogenCanister", null, x, 820);
		Spr("CanisterTether", go, 0, 140, "CanisterTether", 10, 160);
		tk2dSpriteAnimator a = Anim(go, "canister", 60, 120, "canister_idle:1", "break:5:15:once");
		Box(go, 60, 120);
		// The gas template `NitrogenGas` must already exist from MakePools.
		Add<NitrogenCanister>(go, "nitrogenExplosion", NitrogenGas, "mainAnim", a, "gasSound", Clip("NitrogenGas", 1));
	}

	static void Chest(float x)
	{
		// The chest stands on the floor at y 180.
		GameObject go = Obj("Chest", null, x, FloorTop + 60);
		Anim(go, "chest", 140, 100, "chest_idle:1", "chest_break:6:15:once");
		Box(go, 130, 90);
		// The chest takes the pooled bubble template, which was set to play its first clip by
		// itself.
		Add<Chest>(go, "bubble", Bubbles, "_coinAppearOffset", new Vector3(0, 150, 0), "_coinDispersion", new Vector2(60, 30), "breakSound", Clip("ChestBreak"));
	}

	static void DropBox(string name, float x, float y, MonoBehaviour drop, string label)
	{
		GameObject go = Obj(name, null, x, y);
		Box(go, 110, 110);
		// Both box frames are registered, along with the label and its broken form and both buoy
		// frames.
		tk2dSprite box = Spr(name + "Box", go, 0, 0, "box_01", 110, 110).GetComponent<tk2dSprite>();
		SpriteId("box_02", 110, 110);
		tk2dSprite labelSprite = Spr(name + "Label", go, 0, 0, label, 60, 30).GetComponent<tk2dSprite>();
		SpriteId(label + "Broken", 60, 30);
		tk2dSprite buoy = Spr(name + "Buoy", go, 0, 110, "box_float_01", 50, 60).GetComponent<tk2dSprite>();
		SpriteId("box_float_02", 50, 60);
		// `_labels` holds the intact label name first and then the broken one.
		Add<DropBox>(go, "boxSprite", box, "labelSprite", labelSprite, "buoySprite", buoy, "_dropObjects", new[] { drop },
			"_labels", new[] { label, label + "Broken" }, "boxBreakSound", Clip("BoxBreak"));
	}

	static void Boat(float x)
	{
		// The boat floats near the top of the screen at y 1040.
		GameObject go = Spr("Boat", null, x, 1040, "Boat", 420, 120);
		Add<Boat>(go, "mainSprite", go.GetComponent<tk2dSprite>(), "boatSound", Clip("BoatEngine", 3));
	}

	static void SlugShark(float x, float y)
	{
		// Moves at -50 with a fire rate of 0 and a main clip at 6 fps.
		SlugShark s = Enemy<SlugShark>("SlugShark", "slugshark", x, y, 220, 90, -50, SlugSharkShot, 0, 0, 40, 0, PICKUP.ANY, 6);
		s.fireOffset = new Vector3(-190, -5, 0);
		var pieces = new List<Transform>();
		// x/y pairs for four armour plates: (-60, 62), (40, 62), (-20, -62) and (70, -62).
		float[] at = { -60, 62, 40, 62, -20, -62, 70, -62 };
		for (int i = 0; i < at.Length; i += 2) {
			GameObject p = Spr("SlugSharkArmor" + (i / 2), s.gameObject, at[i], at[i + 1], "SlugSharkArmor" + (i / 2), 60, 40);
			// Each plate's collider starts disabled, under a non-kinematic body without gravity.
			Box(p, 50, 34).enabled = false;
			Body(p, false, false);
			pieces.Add(p.transform);
		}
		s.armorPieces = pieces.ToArray();
		s.topMouthArmor = Spr("SlugSharkJawTop", s.gameObject, -130, 15, "SlugSharkJawTop", 70, 24).transform;
		s.bottomMouthArmor = Spr("SlugSharkJawBottom", s.gameObject, -130, -20, "SlugSharkJawBottom", 70, 24).transform;
		// The HP equals the number of plates, 4.
		s.startHP = pieces.Count;
	}

	// ---------- scenery ----------

	static void Layers()
	{
		// Five values per layer: name, distance (also its z), tint, rock spacing and rock height.
		// The f suffixes matter because the casts below unbox to float, and a boxed double would
		// throw InvalidCastException.
		object[] layers = { "LayerFar", 700f, new Color(0.35f, 0.45f, 0.7f), 1400f, 300f,
			"LayerMid", 350f, new Color(0.55f, 0.65f, 0.85f), 900f, 220f,
			"LayerFront", -150f, new Color(0.8f, 0.9f, 1f), 1100f, 90f };
		for (int i = 0; i < layers.Length; i += 5) {
			string name = (string)layers[i];
			float distance = (float)layers[i + 1], step = (float)layers[i + 3], y = (float)layers[i + 4];
			GameObject layer = Obj(name, null, 0, 0, distance);
			// Rocks are placed up to x 17600. LayerFar's step of 1400 gives 13 rocks; LayerMid's
			// 900 gives 20; LayerFront's 1100 gives 16. Odd rocks sit 60 higher, and heights cycle
			// through 200, 260 and 320.
			for (float x = 0, n = 0; x < LevelEnd + 2000; x += step, n++)
				Spr(name + "Rock" + n, layer, x, y + (n % 2) * 60, name + "Rock", 300, 200 + (n % 3) * 60);
			// `distance` goes to the component, while the z position was already set from the same
			// value.
			WofScenarioLayer l = Add<WofScenarioLayer>(layer, "distance", distance);
			l.tint = (Color)layers[i + 2];
		}
	}

	static void Ambient()
	{
		GameObject jelly = Spr("Jellyfish", null, 2200, 960, "Jellyfish", 70, 90);
		// The jellyfish gets only UpDownWaterFloat, with no fields set.
		jelly.AddComponent<UpDownWaterFloat>();
		GameObject fish = Spr("Fish", null, 2700, 300, "Fish", 80, 40);
		fish.AddComponent<SimpleVisibility>();
		// The fish swims 200 pixels left and right, 2 s each way, and its image is flipped when it
		// changes direction.
		Add<RandomWaterCreatureBehavior>(fish, "isLeftRight", true, "leftTime", 2f, "rightTime", 2f, "mirrorInvertDirection", true, "leftRightDelay", 0.2f,
			"leftPosition", -200f, "rightPosition", 200f, "leftRightInEase", GoEaseType.Linear, "leftRightOutEase", GoEaseType.Linear,
			"bulgeInEase", GoEaseType.Linear);
		// A caption over the hero's head on the UI plane, kept there by NGUIFollowTarget.
		UILabel tag = Label("HeroNameTag", null, HeroX - 960, LaneY + 130 - 540 + UIY, "P1", 24);
		// The label starts over the hero's start on the UI plane, 130 pixels above its y.
		Add<NGUIFollowTarget>(tag.gameObject, "targetObject", heroGo);
		// The starfish on the floor both bulges to 1.2 and bobs ±15.
		GameObject star = Spr("Starfish", null, 1400, FloorTop + 30, "Starfish", 60, 60);
		Add<RandomWaterCreatureBehavior>(star, "isBulge", true, "bulgeInTime", 0.5f, "bulgeOutTime", 0.5f, "bulgeDelay", 1f,
			"bulgeInScale", new Vector3(1.2f, 1.2f, 1), "bulgeOutScale", Vector3.one, "bulgeInEase", GoEaseType.Linear, "bulgeOutEase", GoEaseType.Linear,
			"isUpDown", true, "upTime", 1f, "downTime", 1f, "upDownDelay", 0.5f, "upPosition", 15f, "downPosition", -15f,
			"upDownInEase", GoEaseType.Linear, "upDownOutEase", GoEaseType.Linear);
	}

	// ---------- the hero's bounce animator ----------

	static Animator MakeAnimator(GameObject go, params string[] states)
	{
		Animator a = go.AddComponent<Animator>();
		foreach (string spec in states) {
			string[] p = spec.Split(':');
			a.AddState(p[0], float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
		}
		// Adds one transition, from HeroDie to itself; HeroBounce has none of its own.
		a.AddTransition("HeroDie", "HeroDie");
		return a;
	}
}
