// What the game does in the splash and main menu, the pause menus, at level end, with the profile and
// saved stats, the audio manager and the small public calls, then the rules it rests on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives each scene through Game.Load and Game.Run, then checks sprite alphas, label text, screen
/// positions, Time.timeScale and PlayerPrefs values at set points in time. Tests that save totals
/// depend on Dispose clearing PlayerPrefs afterwards, so every test starts without stored totals.
/// </summary>
public class MenuAndManagerTests : IDisposable
{
	/// <summary>
	/// Used as the default scene for loading. It is also the scene name the splash and the start
	/// button must end up in.
	/// </summary>
	const string Level = "Underwater0";

	// Leaves no saved totals behind for the next test.
	public void Dispose() { PlayerPrefs.DeleteAll(); }

	/// <summary>
	/// Reads the alpha of a tk2d sprite, which is how the splash logos fade.
	/// </summary>
	static float SpriteAlpha(string name) { return Game.Get<tk2dSprite>(name).color.a; }
	static float WidgetAlpha(string name) { return Game.Get<UIWidget>(name).alpha; }
	/// <summary>
	/// Gives the object's pixel position as seen by the UI camera, so slide-in positions can be
	/// checked against screen edges.
	/// </summary>
	static Vector3 UIScreen(string name) { return UICamera.mainCamera.WorldToScreenPoint(Game.Find(name).transform.position); }

	/// <summary>
	/// Acts like a real press: press down, release, then click, which is the order the UI widgets
	/// expect.
	/// </summary>
	static void Click(string name)
	{
		GameObject go = Game.Find(name);
		// Fails at once if the widget is still hidden, such as the start button before the menu
		// intro ends, rather than sending to an inactive object.
		Assert.True(go.activeInHierarchy, name + " is inactive");
		// DontRequireReceiver lets a button that only handles OnClick take the press messages
		// without an error.
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	// Loads the level with empty PlayerPrefs, so the profile restores zero totals. The first load
	// points PlayerPrefs at the harness's file (Game.Load keeps whatever that file holds).
	static void LoadLevelWithEmptyPrefs(string scene = Level)
	{
		Game.Load(scene);
		PlayerPrefs.DeleteAll();
		// The second load is the one whose profile finds no stored totals, because the prefs were
		// cleared after the first load.
		Game.Load(scene);
	}

	/// <summary>
	/// Each clip is created with a length of 5 unless one is given. The pause test passes 60 so its
	/// music cannot end on its own before the check.
	/// </summary>
	static AudioClip Sound(string name, float length = 5) { return new AudioClip(name, length); }

	// ---------- what the game does ----------

	[Fact]
	public void SplashFadesTheLogoInWaitsFadesOutThenLoadsTheLevel()
	{
		// Times add up: at 0.4 s both logos are part-way in, at 1.7 s fully shown, at 2.9 s fading
		// out and still on Splash, and by 3.7 s the level has loaded.
		Game.Output(() => {
			Game.Load("Splash");
			Game.Run(0.4f);
			float fadingIn = SpriteAlpha("LogoTitle");
			Assert.InRange(fadingIn, 0.2f, 0.8f);
			// The title and studio logos fade in step, so both must have the same alpha.
			Assert.Equal(fadingIn, SpriteAlpha("LogoStudio"));
			Game.Run(1.3f);
			Assert.Equal(1f, SpriteAlpha("Logo"));
			Game.Run(1.2f);
			Assert.InRange(SpriteAlpha("Logo"), 0.1f, 0.9f);
			Assert.Equal("Splash", Application.loadedLevelName);
			Game.Run(0.8f);
		});
		// Checked after Output returns, once the whole splash timeline has run.
		Assert.Equal(Level, Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuIntroPlaysClipsInOrderShowsStartAndSlidesTheSideButtonsIn()
	{
		// Intro timeline: the camera clip plays first and the logo waits. At 2.1 s the logo
		// appears and the start button is still hidden. At 3.6 s the camera changes clip and the
		// start button begins fading in. By 4.6 s the side buttons are in place. By 8.6 s the
		// intro music has handed over to the loop.
		Game.Load("MainMenu");
		Animation camera = Camera.main.GetComponent<Animation>();
		Animation logo = Game.Get<Animation>("BigLogoWof");
		Assert.True(camera.IsPlaying("MenuCameraIntro"));
		Assert.False(logo.isPlaying);
		Assert.True(Game.Get<AudioSource>("MusicIntro").isPlaying);
		Assert.False(Game.Get<AudioSource>("MusicLoop").isPlaying);
		Vector3 indiegogo = UIScreen("ButtonIndiegogo"), social = UIScreen("SocialButtonBar");
		// The screen is 1920 pixels wide, so an x above that puts the button off the right edge.
		Assert.True(indiegogo.x > 1920, "indiegogo button starts off the right edge");
		Assert.True(social.y < 0, "social bar starts below the bottom edge");
		float glow = WidgetAlpha("LogoGlow");
		Game.Run(2.1f);
		Assert.True(logo.IsPlaying("LogoAppear"));
		Assert.False(Game.Find("ButtonStart").activeSelf);
		Assert.NotEqual(glow, WidgetAlpha("LogoGlow"));
		Assert.InRange(WidgetAlpha("LogoGlow"), 0.3f, 1f);
		Game.Run(1.5f);
		Assert.True(camera.IsPlaying("MenuCameraSlowMovement"));
		Assert.True(Game.Find("ButtonStart").activeSelf);
		Assert.True(WidgetAlpha("ButtonStart") < 1);
		Game.Run(1f);
		Assert.Equal(1f, WidgetAlpha("ButtonStart"));
		Assert.Equal(1f, WidgetAlpha("LabelStart"));
		// Final slide-in positions: 1770 is 150 pixels in from the right edge and 60 is above the
		// bottom edge, within one pixel.
		Assert.Equal(1770, UIScreen("ButtonIndiegogo").x, 1);
		Assert.Equal(60, UIScreen("SocialButtonBar").y, 1);
		Game.Run(4f);
		Assert.False(Game.Get<AudioSource>("MusicIntro").isPlaying);
		Assert.True(Game.Get<AudioSource>("MusicLoop").isPlaying);
	}

	[Fact]
	public void MainMenuButtonsShowControlsOpenLinksQuitAndStartTheLevel()
	{
		Game.Load("MainMenu");
		AnimationState controls = Camera.main.GetComponent<Animation>()["MenuCameraShowControls"];
		// The controls button toggles one camera clip: the first click plays it forward at speed
		// 1, and the second click after 1.2 s plays it back at speed -1.
		Click("ButtonControls");
		Assert.True(controls.enabled);
		Assert.Equal(1f, controls.speed);
		Game.Run(1.2f);
		Click("ButtonControls");
		Assert.True(controls.enabled);
		Assert.Equal(-1f, controls.speed);

		// The link buttons open pages through ExternalEval, which prints the call, so the printed
		// output holds both window.open calls.
		string printed = Game.Output(() => { Click("ButtonFacebook"); Click("ButtonIndiegogo"); });
		Assert.Contains("ExternalEval: window.open('http://example.com/facebook')", printed);
		Assert.Contains("ExternalEval: window.open('http://example.com/indiegogo')", printed);

		try {
			Click("ButtonQuit");
			Assert.True(EngineHost.quitRequested);
		} finally {
			// Quitting only sets a host flag. It is cleared in finally so later tests do not see a
			// quit request.
			EngineHost.quitRequested = false;
		}

		// The start button becomes active only once the 3.6 s intro has passed, and Click asserts
		// that it is active.
		Game.Run(3.6f);
		Click("ButtonStart");
		Game.Run(0.1f);
		Assert.Equal(Level, Application.loadedLevelName);
	}

	/// <summary>
	/// Holds Pause for 0.05 s, releases it, then waits 0.5 s so the pause fade and menu have
	/// settled before anything is checked.
	/// </summary>
	static void PressPause()
	{
		Input.SetButton("Pause", true);
		Game.Run(0.05f);
		Input.SetButton("Pause", false);
		Game.Run(0.5f);
	}

	[Fact]
	public void PauseStopsTimeAndSoundsShowsTheMenuResumeRetryAndMenuButtonsWork()
	{
		Game.Load(Level);
		AudioClip music = Sound("PauseTestMusic", 60);
		// A 60 s clip is used, so it can only stop playing because pausing stopped it.
		WofAudioManager.PlaySound(music);
		PressPause();
		Assert.Equal(0f, Time.timeScale);
		// Pausing dims the screen to alpha 0.2 and pauses all sounds as well as setting timeScale
		// to 0.
		Assert.Equal(0.2f, WidgetAlpha("FadeQuad"), 2);
		Assert.False(WofAudioManager.IsPlaying(music));
		Assert.True(Game.Find("PauseMenu").activeSelf);
		Assert.Equal(1f, WidgetAlpha("ButtonResume"));
		Assert.True(Screen.showCursor);

		Click("ButtonResume");
		// After Resume, 0.8 s is enough for the dimming to clear and the HUD score label to show
		// fully again.
		Game.Run(0.8f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0f, WidgetAlpha("FadeQuad"), 2);
		Assert.False(Game.Find("PauseMenu").activeSelf);
		Assert.False(Screen.showCursor);
		Assert.Equal(1f, WidgetAlpha("LabelScore"));

		// Score and hero distance are recorded first, so the Retry checks below can show that both
		// were reset.
		WofLevelData.AddScore(50);
		float travelled = Game.Find("HeroTraveller").transform.position.x;
		Click("ButtonPause");
		Game.Run(0.4f);
		Assert.Equal(0f, Time.timeScale);
		// The on-screen pause button and the Pause key toggle the same state, so the key unpauses
		// a game paused by the button.
		PressPause();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.Find("PauseMenu").activeSelf);
		Click("ButtonPause");
		Game.Run(0.4f);
		Click("ButtonRetry");
		Game.Run(0.1f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("0", Game.Label("LabelScore"));
		// Retry restarts the level, so the score reads 0 again and the hero is back behind where
		// it was.
		Assert.True(Game.Find("HeroTraveller").transform.position.x < travelled);

		Click("ButtonPause");
		Game.Run(0.4f);
		Click("ButtonMenu");
		Game.Run(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Leaving for the menu while paused still restores normal time.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TriggerEndLevelStopsTheHeroBringsTheBossAndShowsTheLevelCompleteMenu()
	{
		// Empty prefs make the total-cash and stored-kill checks equal to this level's values
		// alone.
		LoadLevelWithEmptyPrefs();
		WofLevelData.AddCash(7);
		Transform traveller = Game.Find("HeroTraveller").transform;
		// Puts the traveller 120 units before the point where the hero reaches LevelEnd, so the
		// end triggers soon after.
		traveller.position = new Vector3(LevelWorld.LevelEnd - LevelWorld.HeroX - 120, 0, 0);
		// End timeline: at 1 s there is no menu yet, by 2.5 s the hero has stopped, by 5 s the
		// boss is at x 1440, and by 7.5 s time is frozen with the menu over a 0.8 alpha fade.
		Game.Run(1f);
		Assert.False(Game.Find("LevelCompleteMenu").activeSelf);
		Game.Run(1.5f);
		Assert.Equal(Vector3.zero, Game.Get<HeroTraveller>("HeroTraveller").HeroSpeed);
		Game.Run(2.5f);
		Assert.Equal(1440, Camera.main.WorldToScreenPoint(Game.Find("MinikrakeTraveller").transform.position).x, 0);
		// The boss arrives with time still running. Only the level-complete menu sets timeScale to
		// 0.
		Assert.Equal(1f, Time.timeScale);
		Game.Run(2.5f);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Game.Find("LevelCompleteMenu").activeSelf);
		Assert.Equal(0.8f, WidgetAlpha("FadeQuad"), 2);
		Assert.StartsWith("Enemies Killed: ", Game.Label("LabelLevelStats"));
		Assert.Equal("7 *d*", Game.Label("LabelLevelCash"));
		// With no stored totals, total cash equals the 7 collected in this level.
		Assert.Equal("7 *d*", Game.Label("LabelTotalCash"));
		Assert.Equal("Noob", Game.Label("LabelRank"));
		Assert.Equal(WofLevelData.levelScore.ToString(), Game.Label("LabelLevelScore"));
		Assert.Equal(Level, Game.Label("LabelLevelName"));
		Assert.Equal("40/100xp", Game.Label("LabelCurrentXP"));
		Assert.Equal(WofProfile.heroLevel.ToString(), Game.Label("LabelHeroLevel"));
		// Reaching the menu has already written the totals to PlayerPrefs.
		Assert.Equal(7, PlayerPrefs.GetInt(WofProfile.TOTAL_CASH));
		Assert.Equal(WofLevelData.enemiesKilled, PlayerPrefs.GetInt(WofProfile.TOTAL_ENEMIES_KILLED));
	}

	[Fact]
	public void ProfileTotalsAreRestoredAfterAReloadAddedToAndReset()
	{
		LoadLevelWithEmptyPrefs();
		WofLevelData.AddCash(5);
		WofGame.LevelComplete();
		// First completion: 0 stored plus 5 collected gives a total of 5.
		Assert.Equal("5 *d*", Game.Label("LabelTotalCash"));
		Assert.Equal(5, PlayerPrefs.GetInt(WofProfile.TOTAL_CASH));
		// A new run starts with no totals in memory; the profile must take them from PlayerPrefs.
		WofProfile.ResetProfile();
		// Retry reloads the level, and the reload is what reads the stored 5 back into the cleared
		// profile.
		Click("ButtonCompleteRetry");
		Game.Run(0.1f);
		WofLevelData.AddCash(3);
		WofGame.LevelComplete();
		// 5 restored plus 3 collected gives 8.
		Assert.Equal("8 *d*", Game.Label("LabelTotalCash"));
		Assert.Equal(8, PlayerPrefs.GetInt(WofProfile.TOTAL_CASH));
		WofProfile.ResetProfile();
		// Completing without a reload after the reset shows what the reset leaves in memory.
		// Totals restart from 0, so the level's 3 becomes the total and overwrites the stored 8.
		WofGame.LevelComplete();
		Assert.Equal("3 *d*", Game.Label("LabelTotalCash"));
		Assert.Equal(3, PlayerPrefs.GetInt(WofProfile.TOTAL_CASH));
	}

	[Fact]
	public void SaveStatsWritesKillsLevelsBestScoreWillAndUnlocksToThePrefsFile()
	{
		// Registers an extra scene named Underwater_1 built from the Underwater0 scene, so level
		// names can be compared by save order.
		EngineHost.RegisterScene(9, "Underwater_1", Scenes.Underwater0);
		LoadLevelWithEmptyPrefs("Underwater_1");
		// A stored best of 1000 is higher than the 300 scored here, so it must be kept.
		PlayerPrefs.SetInt("MAX_LEVEL_SCOREUnderwater_1", 1000);
		Hero hero = Game.Get<Hero>("Hero");
		WofSaveManager save = Game.Get<WofSaveManager>("SaveManager");
		WofLevelData.KillEnemy();
		WofLevelData.KillEnemy();
		WofLevelData.AddScore(300);
		hero.AddWill(30);
		// First save from empty totals: 2 kills, will 30, hero level 1, and the current level
		// saved as both last played and last completed.
		save.SaveStats();
		Assert.Equal(2, PlayerPrefs.GetInt(WofSaveManager.Stats.TOTAL_KILLS));
		Assert.Equal("Underwater_1", PlayerPrefs.GetString(WofSaveManager.Stats.LAST_LEVEL_PLAYED));
		Assert.Equal("Underwater_1", PlayerPrefs.GetString(WofSaveManager.Stats.LAST_LEVEL_COMPLETED));
		Assert.Equal(1000, PlayerPrefs.GetInt("MAX_LEVEL_SCOREUnderwater_1"));
		Assert.Equal(30, PlayerPrefs.GetInt(WofSaveManager.Stats.WILL));
		Assert.Equal(1, PlayerPrefs.GetInt(WofSaveManager.Stats.HERO_LEVEL));
		// A default of true shows that false was actually written for the gravgun and rocket
		// launcher. The NEVER_SAVED key returns its default of true.
		Assert.False(PlayerPrefsX.GetBool(WofSaveManager.Stats.GRAVGUN_UNLOCKED, true));
		Assert.False(PlayerPrefsX.GetBool(WofSaveManager.Stats.SHIELD_UNLOCKED));
		Assert.False(PlayerPrefsX.GetBool(WofSaveManager.Stats.ROCKET_LAUNCHER_UNLOCKED, true));
		Assert.True(PlayerPrefsX.GetBool("NEVER_SAVED", true));

		// Second save against changed prefs. A lower best of 100 is replaced by 300. A stored
		// farther level, Underwater_3, stays as last completed. An unlock already set stays set.
		// Kills 2 + 2 = 4 and will 30 + 30 = 60 accumulate.
		PlayerPrefs.SetInt("MAX_LEVEL_SCOREUnderwater_1", 100);
		PlayerPrefs.SetString(WofSaveManager.Stats.LAST_LEVEL_COMPLETED, "Underwater_3");
		PlayerPrefsX.SetBool(WofSaveManager.Stats.GRAVGUN_UNLOCKED, true);
		save.SaveStats();
		Assert.True(PlayerPrefsX.GetBool(WofSaveManager.Stats.GRAVGUN_UNLOCKED));
		Assert.Equal("Underwater_3", PlayerPrefs.GetString(WofSaveManager.Stats.LAST_LEVEL_COMPLETED));
		Assert.Equal(300, PlayerPrefs.GetInt("MAX_LEVEL_SCOREUnderwater_1"));
		Assert.Equal(4, PlayerPrefs.GetInt(WofSaveManager.Stats.TOTAL_KILLS));
		Assert.Equal(60, PlayerPrefs.GetInt(WofSaveManager.Stats.WILL));

		string file = Environment.GetEnvironmentVariable("WOF_PREFS");
		try {
			// Quitting flushes PlayerPrefs to the file named by WOF_PREFS, one line per key with
			// key, a type letter and the value separated by tabs.
			Application.Quit();
		} finally {
			EngineHost.quitRequested = false;
		}
		Assert.Contains("TOTAL_KILLS\ti\t4", File.ReadAllLines(file));
		Assert.Contains("LAST_LEVEL_PLAYED\ts\tUnderwater_1", File.ReadAllLines(file));
		// A new run reads the file at first use.
		try {
			// Pointing WOF_PREFS at another file shows the values are read from a file and not
			// held only in memory. The variable is set back in finally.
			Environment.SetEnvironmentVariable("WOF_PREFS", file + ".other");
			Assert.False(PlayerPrefs.HasKey(WofSaveManager.Stats.TOTAL_KILLS));
		} finally {
			Environment.SetEnvironmentVariable("WOF_PREFS", file);
		}
		// With the original path restored, the totals and best score come back from the file
		// written at quit.
		Assert.Equal(4, PlayerPrefs.GetInt(WofSaveManager.Stats.TOTAL_KILLS));
		Assert.Equal(300, PlayerPrefs.GetInt("MAX_LEVEL_SCOREUnderwater_1"));

		// The game's own level, Underwater0, saves to the end and leaves the farther level stored.
		Game.Load(Level);
		Game.Get<Hero>("Hero").AddWill(20);
		Game.Get<WofSaveManager>("SaveManager").SaveStats();
		Assert.Equal("Underwater_3", PlayerPrefs.GetString(WofSaveManager.Stats.LAST_LEVEL_COMPLETED));
		// Will keeps adding across scenes: 60 + 20 = 80.
		Assert.Equal(80, PlayerPrefs.GetInt(WofSaveManager.Stats.WILL));
		// Clears the prefs and saves that, so the file holds no totals for later runs.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	[Fact]
	public void AudioManagerPlaysFromAFixedPoolStopsPausesAndFadesSounds()
	{
		Game.Load(Level);
		WofAudioManager audio = Game.Get<WofAudioManager>("AudioManager");
		// The pool is sized once at start with soundInitSize sources.
		Assert.Equal(audio.soundInitSize, audio.GetComponents<AudioSource>().Length);
		AudioClip[] clips = Enumerable.Range(0, audio.soundInitSize + 1).Select(i => Sound("Clip" + i)).ToArray();
		foreach (AudioClip c in clips) WofAudioManager.PlaySound(c);
		Assert.True(WofAudioManager.IsPlaying(clips[0]));
		Assert.True(WofAudioManager.IsPlaying(clips[audio.soundInitSize - 1]));
		// One clip more than the pool has sources, and the extra clip does not play, so the pool
		// does not grow.
		Assert.False(WofAudioManager.IsPlaying(clips[audio.soundInitSize]));

		WofAudioManager.StopAllSounds();
		// Stopping takes effect by 0.3 s for every clip in the pool.
		Game.Run(0.3f);
		Assert.DoesNotContain(clips, WofAudioManager.IsPlaying);

		AudioClip twice = Sound("Twice");
		WofAudioManager.PlaySound(twice);
		WofAudioManager.PlaySound(twice);
		// The clip was started twice. After one StopSound exactly one source is still playing it.
		WofAudioManager.StopSound(twice);
		Game.Run(0.1f);
		Assert.True(WofAudioManager.IsPlaying(twice));
		Assert.Single(audio.GetComponents<AudioSource>(), s => s.clip == twice && s.isPlaying);

		// Pausing prints a line for each clip it pauses, here the remaining one.
		string printed = Game.Output(() => WofAudioManager.PauseAllSounds());
		Assert.Contains("pausing Twice", printed);
		Game.Run(0.1f);
		Assert.False(WofAudioManager.IsPlaying(twice));

		AudioClip fading = Sound("Fading");
		WofAudioManager.PlaySound(fading, true);
		AudioSource source = audio.GetComponents<AudioSource>().Single(s => s.clip == fading && s.isPlaying);
		// A 1 s fade: at 0.5 s the volume is roughly half, and by 1.2 s it is at or below 0.
		WofAudioManager.FadeOutSound(fading, 1);
		Game.Run(0.5f);
		Assert.InRange(source.volume, 0.3f, 0.7f);
		Game.Run(0.7f);
		Assert.True(source.volume <= 0);
		// The faded looping source stops, and handed out again plays at the manager's volume.
		Game.Run(0.1f);
		Assert.False(WofAudioManager.IsPlaying(fading));
		AudioClip next = Sound("AfterFade");
		WofAudioManager.PlaySound(next);
		Assert.Same(next, source.clip);
		Assert.Equal(audio.volume, source.volume);
	}

	[Fact]
	public void SolveOrder2PolyGivesBothRootsInOrderAndNullWithoutRealRoots()
	{
		// The + root comes first: for 1, -3, 2 it is (3 + 1) / 2 = 2, and for -1, 3, -2 it is (-3
		// + 1) / -2 = 1. A zero discriminant gives the root twice, and a negative one gives null.
		Assert.Equal(new float[] { 2, 1 }, AuxMath.SolveOrder2Poly(1, -3, 2));
		Assert.Equal(new float[] { 1, 2 }, AuxMath.SolveOrder2Poly(-1, 3, -2));
		Assert.Equal(new float[] { 1, 1 }, AuxMath.SolveOrder2Poly(1, -2, 1));
		Assert.Null(AuxMath.SolveOrder2Poly(1, 0, 1));
	}

	[Fact]
	public void CameraExtensionsCarryPointsBetweenTheMainAndTheUICamera()
	{
		Game.Load(Level);
		Camera main = Camera.main, ui = UICamera.mainCamera;
		Vector3 hero = Game.Find("Hero").transform.position;
		Vector3 onMain = main.WorldToScreenPoint(hero);
		// WorldThroughCameras turns a world point seen by the main camera into a UI-camera world
		// point that lands on the same pixel, within 0.01.
		Vector3 onUI = ui.WorldToScreenPoint(ui.WorldThroughCameras(main, hero));
		Assert.Equal(onMain.x, onUI.x, 2);
		Assert.Equal(onMain.y, onUI.y, 2);
		// Camera1ToCamera2Point takes a main-camera screen point and returns the UI camera's
		// screen point for the same world position.
		Vector3 back = ui.Camera1ToCamera2Point(main, onMain);
		Assert.Equal(ui.WorldToScreenPoint(hero).x, back.x, 2);
		Assert.Equal(ui.WorldToScreenPoint(hero).y, back.y, 2);
	}

	[Fact]
	public void TrackingManagerCountsKillsAndShotsComputesAccuracyAsAPercentageAndResets()
	{
		Game.Load(Level);
		TrackingManager tracking = Game.Get<TrackingManager>("TrackingManager");
		// Reads the level tracker's counters by reflection from the private mLevelTracker object.
		Func<string, int> count = f => (int)Game.Field(Game.Field(tracking, "mLevelTracker"), f);
		TrackingManager.calculateLevelStats();
		// With no shots, accuracy stays 0 rather than dividing by zero.
		Assert.Equal(0, count("accuracy"));
		for (int i = 0; i < 3; i++) TrackingManager.enemyKilled();
		for (int i = 0; i < 10; i++) TrackingManager.fireShot();
		TrackingManager.calculateLevelStats();
		Assert.Equal(3, count("enemiesKilled"));
		Assert.Equal(10, count("shotsFired"));
		// 3 kills over 10 shots gives 30.
		Assert.Equal(30, count("accuracy"));
		TrackingManager.resetLevelTracking();
		Assert.Equal(0, count("enemiesKilled"));
		for (int i = 0; i < 4; i++) TrackingManager.enemyKilled();
		for (int i = 0; i < 2; i++) TrackingManager.fireShot();
		TrackingManager.calculateLevelStats();
		// Accuracy is not capped: 4 kills over 2 shots after the reset gives 200.
		Assert.Equal(200, count("accuracy"));
	}

	[Fact]
	public void ReloadControllerReloadsTheScene()
	{
		Game.Load(Level);
		Game.Run(1f);
		GameObject reloader = new GameObject("Reloader");
		reloader.AddComponent<tk2dDemoReloadController>();
		float travelled = Game.Find("HeroTraveller").transform.position.x;
		// Reload loads the scene again, so the added object is gone and the hero starts over
		// behind where it was.
		reloader.SendMessage("Reload");
		Game.Run(0.05f);
		Assert.Equal(Level, Application.loadedLevelName);
		Assert.DoesNotContain(EngineHost.SceneObjects, o => o.name == "Reloader");
		Assert.True(Game.Find("HeroTraveller").transform.position.x < travelled);
	}

	[Fact]
	public void DisabledInputIgnoresFiringUntilEnabledAgain()
	{
		Game.Load(Level);
		WofInputManager input = Game.Get<WofInputManager>("InputManager");
		string ammo = Game.Label("LabelAmmo");
		input.DisableInput();
		Assert.False(input.IsInputEnabled());
		// The mouse is placed inside the screen, so a fire press would aim somewhere real.
		Input.SetMousePosition(new Vector3(1200, 540, 0));
		try {
			Input.SetButton("Fire", true);
			Game.Run(0.3f);
			Input.SetButton("Fire", false);
			Game.Run(0.1f);
			// While input is disabled, the ammo label does not change.
			Assert.Equal(ammo, Game.Label("LabelAmmo"));
			input.EnableInput();
			Input.SetButton("Fire", true);
			Game.Run(0.3f);
		} finally {
			// Releases Fire even if an assertion fails, so the button is not held down in other
			// tests.
			Input.SetButton("Fire", false);
		}
		Game.Run(0.1f);
		Assert.NotEqual(ammo, Game.Label("LabelAmmo"));
	}

	[Fact]
	public void UISpriteExtensionsFadeToColorToBlackAndIn()
	{
		Game.Load(Level);
		UISprite quad = Game.Get<UISprite>("FadeQuad");
		quad.FadeToColor(new Color(1, 0, 0, 0.5f), 0.2f);
		Game.Run(0.3f);
		// Each fade lasts 0.2 s, so after 0.3 s the sprite holds the exact target color. FadeIn
		// ends at transparent black.
		Assert.Equal(new Color(1, 0, 0, 0.5f), quad.color);
		quad.FadeToBlack(0.2f);
		Game.Run(0.3f);
		Assert.Equal(Color.black, quad.color);
		quad.FadeIn(0.2f);
		Game.Run(0.3f);
		Assert.Equal(new Color(0, 0, 0, 0), quad.color);
		// On a sprite whose alpha tween came before its color tween.
		UISprite fresh = Build.UISpr("Fresh", quad.transform.parent.gameObject, 0, 0, "Fresh");
		// The alpha tween is started first, so FadeIn must still reach transparent black when it
		// meets an existing alpha tween.
		TweenAlpha.Begin(fresh.gameObject, 0.1f, 1f);
		Game.Run(0.2f);
		fresh.FadeIn(0.2f);
		Game.Run(0.3f);
		Assert.Equal(new Color(0, 0, 0, 0), fresh.color);
	}

	[Fact]
	public void UILabelExtensionsOutlineFadeBounceAndFloat()
	{
		Game.Load(Level);
		UILabel label = Game.Get<UILabel>("LabelLevelTitle");
		// SetOutline returns the same label so calls can be chained.
		Assert.Same(label, label.SetOutline(2, Color.red));
		Assert.Equal(UILabel.Effect.Outline, label.effectStyle);
		Assert.Equal(new Vector2(2, 2), label.effectDistance);
		Assert.Equal(Color.red, label.effectColor);

		label.FadeIn(0.2f);
		// FadeIn sets alpha to 0 at once and then tweens it to 1.
		Assert.Equal(0f, label.alpha);
		Game.Run(0.3f);
		Assert.Equal(1f, label.alpha);

		Vector3 scale = label.transform.localScale, start = label.transform.localPosition;
		label.Bounce(0.3f, 0.5f);
		// Bounce starts at half scale straight away and returns to the original scale within its
		// 0.3 s.
		Assert.Equal(scale * 0.5f, label.transform.localScale);
		Game.Run(0.4f);
		Assert.Equal(scale, label.transform.localScale);

		// Float moves the label by the offset over 1 s. The label is still shown halfway through
		// and is hidden at the end, 90 units higher.
		label.Float(1f, new Vector3(0, 90, 0));
		Game.Run(0.5f);
		Assert.True(label.gameObject.activeSelf);
		Game.Run(0.6f);
		Assert.Equal(start.y + 90, label.transform.localPosition.y, 1);
		Assert.False(label.gameObject.activeSelf);

		label.gameObject.SetActive(true);
		// FadeOut both clears the alpha and deactivates the label.
		label.FadeOut(0.2f);
		Game.Run(0.3f);
		Assert.Equal(0f, label.alpha);
		Assert.False(label.gameObject.activeSelf);
	}

	[Fact]
	public void TestCompSwitchesItselfOffAtStartAndNeverPrints()
	{
		Game.Load(Level);
		GameObject go = new GameObject("TestComp");
		go.AddComponent<TestComp>();
		// The component deactivates its object when it starts, so nothing it would print after
		// that appears in the output.
		string printed = Game.Output(() => Game.Run(0.2f));
		Assert.False(go.activeSelf);
		Assert.DoesNotContain("casey", printed);
	}

	// ---------- rules ----------

	[Fact]
	public void ComboSingleHitIsDroppedAfterTheWindowSoALaterHitPaysAgain()
	{
		Game.Load(Level);
		Interactive anemone = Game.Get<Anemone>("Anemone");
		Vector3 at = anemone.transform.position;
		// One name hit pays 15 and shows the name and +15. Once the window has passed, the texts
		// are gone and the combo is closed.
		WofComboManager.SubmitNameCombo(anemone, at);
		Game.Run(0.4f);
		Assert.Contains("Anemone!", Game.FloatingTexts());
		Assert.Contains("+15", Game.FloatingTexts());
		Assert.Equal("15", Game.Label("LabelScore"));
		Game.Run(2.5f);
		Assert.Empty(Game.FloatingTexts());
		// A hit after the window starts a new combo and pays 15 again, giving 30 and 2 combos in
		// all.
		WofComboManager.SubmitNameCombo(anemone, at);
		Game.Run(0.4f);
		Assert.Contains("Anemone!", Game.FloatingTexts());
		Assert.Equal("30", Game.Label("LabelScore"));
		Game.Run(2.5f);
		Assert.Equal("30", Game.Label("LabelScore"));
		Assert.Equal(2, WofLevelData.combos);
	}

	[Fact]
	public void ComboSecondHitWithinTheWindowPaysTheMultiHitBonusWithItsText()
	{
		Game.Load(Level);
		Interactive anemone = Game.Get<Anemone>("Anemone");
		Vector3 at = anemone.transform.position;
		WofComboManager.SubmitNameCombo(anemone, at);
		WofComboManager.SubmitNameCombo(anemone, at);
		// Only the first hit is paid at once. The bonus waits until the window closes.
		Assert.Equal("15", Game.Label("LabelScore"));
		Game.Run(0.6f);
		// The later hits' 15 times (1 + 0.25 * 2 hits).
		Assert.Equal("37", Game.Label("LabelScore"));
		Game.Run(0.4f);
		// The combo text appears about 1 s after the hits and shows the bonus of 22.
		Assert.Contains("Double Combo!", Game.FloatingTexts());
		Assert.Contains("+22", Game.FloatingTexts());
		Game.Run(2f);
		// No more is paid after the bonus.
		Assert.Equal("37", Game.Label("LabelScore"));
	}

	[Fact]
	public void LevelStatsAccuracyIsZeroWithoutShotsAndKillsOverShotsOtherwise()
	{
		Game.Load(Level);
		WofLevelData.KillEnemy();
		// With no shots, accuracy reads 0%.
		Assert.Contains("Accuracy: 0%", WofLevelData.GetBlockLevelStats());
		WofLevelData.KillEnemy();
		WofLevelData.KillEnemy();
		WofLevelData.AddShot();
		WofLevelData.AddShot();
		Assert.Contains("Enemies Killed: 3\n", WofLevelData.GetBlockLevelStats());
		// 3 kills over 2 shots gives 150%, so the stats block does not cap accuracy either.
		Assert.Contains("Shots fired: 2\nAccuracy: 150%", WofLevelData.GetBlockLevelStats());
	}

	[Fact]
	public void HeroLevelsUpOnlyWhenWillGoesOverOneHundredAndKeepsTheRemainder()
	{
		Game.Load(Level);
		Hero hero = Game.Get<Hero>("Hero");
		hero.AddWill(100);
		// Reaching exactly 100 will does not level up. The level changes only above 100.
		Assert.Equal("1", Game.Label("LabelLevel"));
		Assert.Equal(100, hero.will);
		hero.AddWill(30);
		Assert.Equal("2", Game.Label("LabelLevel"));
		// 100 + 30 = 130 levels up to 2 and keeps 30, and the will bar fill is 30 / 100 = 0.3.
		Assert.Equal(30, hero.will);
		Assert.Equal(0.3f, Game.Find("WillBarFill").transform.localScale.x, 3);
	}
}
