// Plain helpers the scene builders use to make objects, sprites, clips, colliders and bodies and to
// set the fields the editor would have set.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	static tk2dSpriteCollectionData collection;

	// A new object, its world position relative to the parent's.
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.transform.position = parent.transform.position + new Vector3(x, y, z);
		} else {
			go.transform.position = new Vector3(x, y, z);
		}
		if (tag != null) go.tag = tag;
		return go;
	}

	// The first object of the scene being built with that name, active or not.
	public static GameObject Find(string name)
	{
		foreach (GameObject go in EngineHost.SceneObjects) if (go != null && go.name == name) return go;
		return null;
	}

	// Sets a field or property of any visibility, looked up through the base types.
	public static T Set<T>(T target, string field, object value)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, all);
			if (f != null) { f.SetValue(target, Convert(value, f.FieldType)); return target; }
			PropertyInfo p = t.GetProperty(field, all);
			if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType)); return target; }
		}
		throw new ArgumentException(target.GetType().Name + " has no field " + field);
	}

	static object Convert(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value)) return value;
		if (type.IsArray && value is Array a) {
			Array r = Array.CreateInstance(type.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) r.SetValue(Convert(a.GetValue(i), type.GetElementType()), i);
			return r;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is Array b) {
			System.Collections.IList l = (System.Collections.IList)Activator.CreateInstance(type);
			foreach (object o in b) l.Add(Convert(o, type.GetGenericArguments()[0]));
			return l;
		}
		if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
		if (value is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
		if (value is Component c && type == typeof(GameObject)) return c.gameObject;
		return System.Convert.ChangeType(value, type);
	}

	// The placeholder sprite collection: one blank definition per sprite name, with its size.
	public static tk2dSpriteCollectionData Collection {
		get {
			if (collection == null) {
				GameObject go = new GameObject("SpriteCollection");
				collection = go.AddComponent<tk2dSpriteCollectionData>();
				EngineHost.MakePrefab(go);
			}
			return collection;
		}
	}

	public static int SpriteId(string spriteName, float w = 64, float h = 64)
	{
		tk2dSpriteCollectionData c = Collection;
		int id = c.GetSpriteIdByName(spriteName, -1);
		if (id >= 0) return id;
		var defs = new List<tk2dSpriteDefinition>(c.spriteDefinitions ?? new tk2dSpriteDefinition[0]);
		var d = new tk2dSpriteDefinition();
		d.name = spriteName;
		d.boundsData = new Vector3[] { Vector3.zero, new Vector3(w, h, 0) };
		d.untrimmedBoundsData = new Vector3[] { Vector3.zero, new Vector3(w, h, 0) };
		defs.Add(d);
		c.spriteDefinitions = defs.ToArray();
		return defs.Count - 1;
	}

	public static tk2dSprite Sprite(GameObject go, string spriteName, float w = 64, float h = 64)
	{
		return Sprite<tk2dSprite>(go, spriteName, w, h);
	}

	public static T Sprite<T>(GameObject go, string spriteName, float w, float h) where T : tk2dBaseSprite
	{
		if (go.GetComponent<MeshRenderer>() == null) go.AddComponent<MeshRenderer>();
		T s = go.GetComponent<T>() ?? go.AddComponent<T>();
		SpriteId(spriteName, w, h);
		s.SetSprite(Collection, spriteName);
		return s;
	}

	public static AudioClip Clip(string name, float length = 0.5f)
	{
		return new AudioClip(name, length);
	}

	public static AudioSource Audio(GameObject go, AudioClip clip = null, bool loop = false, bool playOnAwake = false)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		a.clip = clip;
		a.loop = loop;
		a.playOnAwake = playOnAwake;
		return a;
	}

	// A legacy Animation holding clips "name[:length[:loop]]" (default 1 s, once); the first is the
	// default clip (not played automatically unless playAutomatically is set afterwards).
	public static Animation Legacy(GameObject go, params string[] clipSpecs)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string spec in clipSpecs) {
			string[] p = spec.Split(':');
			AnimationClip c = new AnimationClip(p[0], p.Length > 1 ? float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture) : 1);
			c.wrapMode = p.Length > 2 && p[2] == "loop" ? WrapMode.Loop : WrapMode.Once;
			a.AddClip(c, c.name);
		}
		a.playAutomatically = false;
		return a;
	}

	public static BoxCollider Box(GameObject go, float w, float h, bool trigger = false)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, 100);
		b.isTrigger = trigger;
		return b;
	}

	public static Rigidbody Body(GameObject go, bool kinematic = true, bool gravity = false)
	{
		Rigidbody r = go.AddComponent<Rigidbody>();
		r.isKinematic = kinematic;
		r.useGravity = gravity;
		return r;
	}

	public static UILabel Label(string name, GameObject parent, float x, float y, string text = "", int fontSize = 32)
	{
		UILabel l = Obj(name, parent, x, y).AddComponent<UILabel>();
		l.fontSize = fontSize;
		l.text = text;
		return l;
	}

	public static UISprite UISpr(string name, GameObject parent, float x, float y, string spriteName, int w = 64, int h = 64)
	{
		UISprite s = Obj(name, parent, x, y).AddComponent<UISprite>();
		s.spriteName = spriteName;
		s.width = w;
		s.height = h;
		return s;
	}

	// A UI button: a sprite with a box collider (NGUI's camera sends it the press/click messages).
	public static GameObject Button(string name, GameObject parent, float x, float y, string spriteName, int w = 200, int h = 80)
	{
		UISprite s = UISpr(name, parent, x, y, spriteName, w, h);
		Box(s.gameObject, w, h, true);
		s.gameObject.AddComponent<UIButton>();
		return s.gameObject;
	}

	// An orthographic camera where 1 unit is 1 screen pixel (orthographicSize 540).
	public static Camera Cam(GameObject go, float size = 540)
	{
		Camera c = go.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = size;
		return c;
	}

	// The NGUI root: an object "UICamera" (Camera + UICamera) looking at a panel "UIRoot" far above
	// the world, so widgets sit at screen pixels (x - 960, y - 540) from the root.
	public static GameObject UIRoot()
	{
		GameObject cam = Obj("UICamera", null, 0, UIY, -100);
		Cam(cam);
		cam.AddComponent<UICamera>();
		GameObject root = Obj("UIRoot", null, 0, UIY, 0);
		root.AddComponent<UIPanel>();
		return root;
	}

	public const float UIY = 20000;

	// A child of the UI root at screen pixel (x, y).
	public static GameObject UIObj(string name, GameObject parent, float x, float y)
	{
		GameObject go = Obj(name, parent);
		go.transform.position = new Vector3(x - 960, y - 540 + UIY, 0);
		return go;
	}

	public static GameObject Prefab(GameObject go)
	{
		EngineHost.MakePrefab(go);
		return go;
	}
}
