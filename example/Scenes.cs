// The game's scenes, built in code: 0 "MainMenu", 1 "Underwater0" (world and HUD), 2 "Splash".
using UnityEngine;
using static Build;

public static class Scenes
{
	public static void Register()
	{
		// These indices and names are what Program.Main's numeric or named argument selects, with
		// 0 as its default.
		EngineHost.RegisterScene(0, "MainMenu", MainMenu);
		EngineHost.RegisterScene(1, "Underwater0", Underwater0);
		EngineHost.RegisterScene(2, "Splash", Splash);
	}

	public static void Underwater0()
	{
		// The world is built first because the HUD is bound to the hero it returns.
		Hero hero = LevelWorld.Build();
		LevelHud.Build(hero);
	}

	static Camera MainCamera()
	{
		GameObject go = Obj("MainCamera", null, 0, 0, -10, "MainCamera");
		return Cam(go);
	}

	public static void Splash()
	{
		MainCamera();
		GameObject logo = Obj("Logo");
		// The logo's three sprites start at alpha 0, fully transparent, before the SplashScreen
		// component and its fade times are set up.
		Sprite(logo, "SplashLogoFish", 400, 300).color = new Color(1, 1, 1, 0);
		Sprite(Obj("LogoTitle", logo, 0, -220), "SplashLogoTitle", 700, 120).color = new Color(1, 1, 1, 0);
		Sprite(Obj("LogoStudio", logo, 0, -320), "SplashLogoStudio", 300, 60).color = new Color(1, 1, 1, 0);
		SplashScreen splash = Obj("SplashScreen").AddComponent<SplashScreen>();
		splash._fadeInTime = 1f;
		splash._fadeWaitTime = 1.5f;
		splash._fadeOutTime = 1f;
	}

	public static void MainMenu()
	{
		Camera cam = MainCamera();
		// "MenuCameraShowControls" is the same name given to MenuControls below, so a rename has
		// to change both.
		Legacy(cam.gameObject, "MenuCameraIntro:2", "MenuCameraSlowMovement:20:loop", "MenuCameraShowControls:1").playAutomatically = true;

		GameObject logo = Obj("BigLogoWof", null, 0, 200, 0);
		Sprite(logo, "BigLogoWof", 900, 400);
		Legacy(logo, "LogoAppear:1.5");

		GameObject ui = UIRoot();
		GameObject menu = Obj("MainMenu");
		MainMenu m = menu.AddComponent<MainMenu>();

		GameObject start = Button("ButtonStart", UIObj("StartAnchor", ui, 960, 300), 0, 0, "ButtonStartGame", 360, 100);
		start.AddComponent<MenuStartGame>();
		Label("LabelStart", start, 0, 0, "Start Game", 40);
		// The start button begins inactive, so "click ButtonStart" reports it inactive until
		// MainMenu, which holds it, turns it on.
		start.SetActive(false);
		m.startButton = start;

		GameObject controls = Button("ButtonControls", UIObj("ControlsAnchor", ui, 160, 200), 0, 0, "ButtonControls", 240, 80);
		controls.AddComponent<MenuControls>().showControlsAnimName = "MenuCameraShowControls";
		Label("LabelControls", controls, 0, 0, "Controls", 32);
		m.controlsButton = controls;

		GameObject quit = Button("ButtonQuit", UIObj("QuitAnchor", ui, 160, 100), 0, 0, "ButtonQuit", 240, 80);
		quit.AddComponent<QuitButton>();
		Label("LabelQuit", quit, 0, 0, "Quit", 32);

		GameObject indiegogo = Button("ButtonIndiegogo", UIObj("IndiegogoAnchor", ui, 1770, 700), 0, 0, "ButtonIndiegogo", 300, 120);
		indiegogo.AddComponent<ButtonURL>().url = "http://example.com/indiegogo";
		indiegogo.AddComponent<WidgetHide>().hideDirection = WidgetHide.HideDirection.RIGHT;
		m.indiegogoButton = indiegogo;

		GameObject bar = UIObj("SocialButtonBar", ui, 1620, 60);
		bar.AddComponent<WidgetHide>().hideDirection = WidgetHide.HideDirection.DOWN;
		// Entries come in name and link pairs, so the array length must stay even for links[i +
		// 1].
		string[] links = { "Facebook", "http://example.com/facebook", "Twitter", "http://example.com/twitter", "Youtube", "http://example.com/youtube" };
		for (int i = 0; i < links.Length; i += 2) {
			// The offset (i / 2 - 1) * 110 places the three buttons at x -110, 0 and 110, centred
			// on the bar.
			GameObject b = Button("Button" + links[i], bar, (i / 2 - 1) * 110, 0, "Button" + links[i], 100, 100);
			b.AddComponent<ButtonURL>().url = links[i + 1];
		}
		m.socialButtonBar = bar;

		UISprite glow = UISpr("LogoGlow", UIObj("GlowAnchor", ui, 960, 540), 0, 0, "LogoGlow", 1000, 500);
		NGUIAlphaFlicker flicker = glow.gameObject.AddComponent<NGUIAlphaFlicker>();
		flicker.target = glow;
		// The glow's alpha flickers between 0.3 and 1 with a period of 2, starting on its own.
		flicker.flickerPeriod = 2;
		flicker.minValue = 0.3f;
		flicker.maxValue = 1;
		flicker.flashValue = 1;
		flicker.startAutomatically = true;

		// Both music sources are children of the menu object and are handed to MainMenu, the loop
		// source with the extra true argument.
		m._mainIntro = Audio(Obj("MusicIntro", menu), Clip("MainIntro", 8));
		m._mainLoop = Audio(Obj("MusicLoop", menu), Clip("MainLoop", 30), true);
	}
}
