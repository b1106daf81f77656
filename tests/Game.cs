// Test helpers: load a scene through the example's own scene code and run the engine's frames.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static Game()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "wof-test-prefs.txt");
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("WOF_PREFS", prefs);
		Scenes.Register();
	}

	/// <summary>Loads a scene as the start does; the PlayerPrefs file starts empty once per run.</summary>
	public static void Load(string scene, bool touch = false)
	{
		Input.touchSupported = touch;
		Time.timeScale = 1;
		Application.LoadLevel(scene);
		Run(0.1f);
	}

	public static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 30) EngineHost.Frame(1f / 30);
	}

	public static GameObject Find(string name)
	{
		GameObject go = Build.Find(name);
		Assert.True(go != null, "no object " + name);
		return go;
	}

	public static T Get<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	public static GameObject[] Shown(string name)
	{
		return EngineHost.SceneObjects.Where(o => o.name == name && o.activeInHierarchy).ToArray();
	}

	/// <summary>The texts the combo manager floats up: TextManager's pooled labels now shown.</summary>
	public static string[] FloatingTexts()
	{
		return Shown("UILabel").Select(o => o.GetComponent<UILabel>().text).ToArray();
	}

	public static string Label(string name)
	{
		return Get<UILabel>(name).text;
	}

	public static object Field(object target, string field)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target);
		}
		throw new MissingFieldException(field);
	}

	/// <summary>Runs code while capturing what it prints.</summary>
	public static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { action(); } finally { Console.SetOut(old); }
		return w.ToString();
	}
}
