// The start: registers the scenes, loads the first one and runs the engine's frames on typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the game from standard input: each non-blank line is one command that feeds input, sends
/// NGUI messages, steps frames or prints what the scene shows.
/// </summary>
public static class Program
{
	/// <summary>
	/// Invariant culture makes script numbers like "0.5" parse, and printed values format, with a
	/// dot whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	public static void Main(string[] args)
	{
		// Scene "0" is the default; "--touch" turns on touch support, and any other argument
		// replaces the scene, so with several the last wins.
		string scene = "0";
		foreach (string a in args) {
			if (a == "--touch") Input.touchSupported = true;
			else scene = a;
		}
		Scenes.Register();
		int index;
		// A numeric argument loads by index, so "2" and "Splash" load the same scene.
		if (int.TryParse(scene, out index)) Application.LoadLevel(index);
		else Application.LoadLevel(scene);
		string line;
		// The loop stops on "quit", at end of input when ReadLine returns null, or once the engine
		// sets quitRequested.
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with '#' are skipped, which lets scripts hold
			// comments.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			// A missing argument, an unparsable number or an unknown enum name reports a bad
			// command and the script goes on; any other exception ends the program.
			try {
				// A null separator splits on any whitespace, and dropping empty entries keeps
				// "axis  Horizontal 1" at three tokens.
				Command(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException) {
				Console.WriteLine("bad command: " + line);
			}
		}
		// Application.Quit runs only when the engine has not already asked to quit.
		if (!EngineHost.quitRequested) Application.Quit();
	}

	/// <summary>
	/// When targetFrameRate is zero or negative, 30 is used, so each frame advances 1/30 s.
	/// </summary>
	static float Fps { get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 30; } }

	static void Frame()
	{
		EngineHost.Frame(1f / Fps);
	}

	static float F(string s) { return float.Parse(s, inv); }

	static GameObject Find(string name)
	{
		GameObject go = Build.Find(name);
		// Callers must handle the null returned for a missing name, after this message.
		if (go == null) Console.WriteLine("no object named " + name + " in the scene");
		return go;
	}

	// A UI object to send NGUI's events to; an inactive one gets none, as in NGUI.
	static GameObject Live(string name)
	{
		GameObject go = Find(name);
		if (go != null && !go.activeInHierarchy) { Console.WriteLine(name + " is inactive"); return null; }
		return go;
	}

	static void Command(string[] c)
	{
		GameObject go;
		// c[0] always exists, because trimmed empty lines never reach here.
		switch (c[0]) {
		case "wait":
			// Seconds become a frame count: "wait 1.5" at 30 fps steps 45 frames, while "wait
			// 0.01" rounds 0.3 down to none.
			for (int n = Mathf.RoundToInt(F(c[1]) * Fps); n > 0 && !EngineHost.quitRequested; n--) Frame();
			break;
		case "axis": Input.SetAxis(c[1], F(c[2])); break;
		case "press": Input.SetButton(c[1], true); break;
		case "release": Input.SetButton(c[1], false); break;
		// KeyCode names match case-insensitively, so "key escape" works.
		case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), c[1], true)); break;
		case "mouse":
			UICamera.hoveredObject = null;
			Input.SetMousePosition(new Vector3(F(c[1]), F(c[2]), 0));
			break;
		case "mouseup": Input.ReleaseMouse(); break;
		case "touch":
			Touch touch = new Touch();
			// The arguments are finger id, phase name (any case) and x y, as in "touch 0 began 100
			// 200".
			touch.fingerId = int.Parse(c[1]);
			touch.phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), c[2], true);
			touch.position = new Vector2(F(c[3]), F(c[4]));
			Input.AddTouch(touch);
			break;
		case "click":
			// A click sends press, release, then OnClick in that order; objects with no handler
			// are ignored, not errors.
			if ((go = Live(c[1])) == null) break;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			break;
		case "hold":
			if ((go = Live(c[1])) != null) go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			break;
		case "letgo":
			if ((go = Live(c[1])) == null) break;
			// With a second name, that object becomes the hovered one and gets OnDrop with the
			// held object before the release; if it is missing or inactive the whole letgo is
			// dropped and no release is sent.
			if (c.Length > 2) {
				GameObject onto = Live(c[2]);
				if (onto == null) break;
				UICamera.hoveredObject = onto;
				onto.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
			}
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			break;
		case "show": Show(); break;
		case "where":
			if ((go = Find(c[1])) != null) Where(go);
			break;
		default:
			Console.WriteLine("unknown command: " + string.Join(" ", c));
			break;
		}
	}

	/// <summary>
	/// One decimal at most, so (3.14, 0, -10) prints as "(3.1, 0, -10)".
	/// </summary>
	static string V(Vector3 v) { return string.Format(inv, "({0:0.#}, {1:0.#}, {2:0.#})", v.x, v.y, v.z); }

	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName + ", time scale " + Time.timeScale.ToString(inv)
			+ ", cursor " + (Screen.showCursor ? "shown" : "hidden"));
		// The active objects are taken once, so all passes below report the same set, grouped as
		// labels, then sprites, then sounds and animations.
		var live = EngineHost.SceneObjects.Where(o => o != null && o.activeInHierarchy).ToList();
		foreach (GameObject o in live)
			foreach (UILabel l in o.GetComponents<UILabel>())
				if (l.enabled) Console.WriteLine(string.Format(inv, "  label {0}: {1} (alpha {2:0.##})", o.name, l.text.Replace("\n", "\\n"), l.alpha));
		foreach (GameObject o in live)
			foreach (UISprite s in o.GetComponents<UISprite>())
				if (s.enabled) Console.WriteLine(string.Format(inv, "  sprite {0}: {1} (alpha {2:0.##})", o.name, s.spriteName, s.alpha));
		foreach (GameObject o in live) {
			foreach (AudioSource a in o.GetComponents<AudioSource>())
				if (a.isPlaying && a.clip != null) Console.WriteLine("  playing sound " + a.clip.name + " on " + o.name);
			foreach (Animation a in o.GetComponents<Animation>())
				foreach (AnimationState st in a)
					if (a.IsPlaying(st.name)) Console.WriteLine("  playing animation " + st.name + " on " + o.name);
			foreach (Animator a in o.GetComponents<Animator>())
				if (a.enabled) Console.WriteLine("  playing animator state " + StateName(a) + " on " + o.name);
			foreach (tk2dSpriteAnimator a in o.GetComponents<tk2dSpriteAnimator>())
				if (a.Playing && a.CurrentClip != null) Console.WriteLine("  playing clip " + a.CurrentClip.name + " on " + o.name);
		}
	}

	// The stand-in's AnimatorStateInfo keeps the state's name privately (Unity gives only hashes).
	static string StateName(Animator a)
	{
		object info = a.GetCurrentAnimatorStateInfo(0);
		var f = typeof(AnimatorStateInfo).GetField("stateName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		// "?" is printed when the field is absent.
		return f != null ? (string)f.GetValue(info) : "?";
	}

	static void Where(GameObject go)
	{
		bool inUI = false;
		// The walk covers the object and every ancestor, so any UIPanel above it makes it a UI
		// object.
		for (Transform t = go.transform; t != null; t = t.parent) inUI |= t.GetComponent<UIPanel>() != null;
		// UI objects use NGUI's camera when one is set, others the main camera; with no camera the
		// screen position is left out.
		Camera cam = inUI && UICamera.mainCamera != null ? UICamera.mainCamera : Camera.main;
		Vector3 p = go.transform.position;
		string s = go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", world " + V(p);
		if (cam != null) s += ", screen " + V(cam.WorldToScreenPoint(p));
		tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
		// An object with both a tk2d sprite and a UISprite gets both sprite parts.
		if (sprite != null && sprite.CurrentSprite != null) s += string.Format(inv, ", sprite {0} (alpha {1:0.##})", sprite.CurrentSprite.name, sprite.color.a);
		UISprite ui = go.GetComponent<UISprite>();
		if (ui != null) s += string.Format(inv, ", sprite {0} (alpha {1:0.##})", ui.spriteName, ui.alpha);
		tk2dSpriteAnimator anim = go.GetComponent<tk2dSpriteAnimator>();
		if (anim != null && anim.CurrentClip != null)
			s += ", clip " + anim.CurrentClip.name + " frame " + anim.CurrentFrame + (anim.Playing ? " (playing)" : " (stopped)");
		Console.WriteLine(s);
	}
}
