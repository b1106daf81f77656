// Stand-in for GoKit (the tween kit). Here: Go.to / Go.removeTween, GoTween, GoTweenChain and
// GoTweenConfig tween Vector3, Color and Quaternion properties or fields (found by name on the
// target's runtime type) on scaled Time.deltaTime, driven by one hidden Go runner object that is
// created on first use (and again after a scene load destroyed it). Start values are read when a
// tween, or its place in a chain, starts; tweens on a destroyed target stop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// GoKit's GoEaseType has many more members, such as the sine, quad and back curves; only these
/// three exist in this stub, so code using any other ease type does not compile against it.
/// </summary>
public enum GoEaseType { Linear, ElasticOut, BounceOut }

public class GoTweenConfig
{
	internal class Prop { public string name; public object value; public bool relative; }
	internal List<Prop> props = new List<Prop>();
	internal GoEaseType easeType = GoEaseType.Linear;

	GoTweenConfig add(string name, object value, bool relative)
	{
		props.Add(new Prop { name = name, value = value, relative = relative });
		return this;
	}
	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false) { return add(propertyName, endValue, isRelative); }
	public GoTweenConfig vector3Prop(string propertyName, Vector3 endValue, bool isRelative = false) { return add(propertyName, endValue, isRelative); }
	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false) { return add("localScale", endValue, isRelative); }
	public GoTweenConfig scale(float endValue, bool isRelative = false) { return scale(new Vector3(endValue, endValue, endValue), isRelative); }
	public GoTweenConfig position(Vector3 endValue, bool isRelative = false) { return add("position", endValue, isRelative); }
	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return add("localPosition", endValue, isRelative); }
	public GoTweenConfig localRotation(Vector3 endValue, bool isRelative = false) { return add("localEulerAngles", endValue, isRelative); }
	public GoTweenConfig localRotation(Quaternion endValue, bool isRelative = false) { return add("localRotation", endValue, isRelative); }
	public GoTweenConfig setEaseType(GoEaseType easeType) { this.easeType = easeType; return this; }
}

public abstract class AbstractGoTween
{
	internal float elapsed;
	internal abstract bool Step(float dt); // false once finished
	public void restart() { restart(true); }
	/// <summary>
	/// Both overrides in this stub ignore skipDelay because nothing here has a delay. In GoKit the
	/// flag decides whether a restarted tween waits out its delay again.
	/// </summary>
	public abstract void restart(bool skipDelay);
}

public class GoTween : AbstractGoTween
{
	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	public object target;
	public float duration;
	GoTweenConfig config;
	object[] starts;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	internal bool Alive { get { UnityEngine.Object o = target as UnityEngine.Object; return target != null && (o is null || o != null); } }

	static MemberInfo Member(Type type, string name)
	{
		for (Type t = type; t != null; t = t.BaseType) {
			PropertyInfo p = t.GetProperty(name, Flags);
			if (p != null) return p;
			FieldInfo f = t.GetField(name, Flags);
			if (f != null) return f;
		}
		throw new MissingMemberException(type.Name, name);
	}

	object Get(string name)
	{
		MemberInfo m = Member(target.GetType(), name);
		return m is PropertyInfo ? ((PropertyInfo)m).GetValue(target) : ((FieldInfo)m).GetValue(target);
	}
	void Set(string name, object v)
	{
		MemberInfo m = Member(target.GetType(), name);
		if (m is PropertyInfo) ((PropertyInfo)m).SetValue(target, v); else ((FieldInfo)m).SetValue(target, v);
	}

	internal object[] Begin()
	{
		object[] s = new object[config.props.Count];
		for (int i = 0; i < s.Length; i++) s[i] = Get(config.props[i].name);
		return s;
	}

	internal void Apply(object[] s, float t)
	{
		float e = Ease(config.easeType, t);
		for (int i = 0; i < s.Length; i++) {
			GoTweenConfig.Prop p = config.props[i];
			object end = p.relative ? Sum(s[i], p.value) : p.value;
			Set(p.name, e >= 1 ? end : Mix(s[i], end, e));
		}
	}

	static object Sum(object a, object b)
	{
		if (a is Vector3) return (Vector3)a + (Vector3)b;
		if (a is Color) return (Color)a + (Color)b;
		return (Quaternion)a * (Quaternion)b;
	}
	static object Mix(object a, object b, float t)
	{
		if (a is Vector3) return Vector3.LerpUnclamped((Vector3)a, (Vector3)b, t);
		if (a is Color) return Color.LerpUnclamped((Color)a, (Color)b, t);
		return Quaternion.Slerp((Quaternion)a, (Quaternion)b, t);
	}

	static float Ease(GoEaseType type, float t)
	{
		if (t <= 0) return 0;
		if (t >= 1) return 1;
		switch (type) {
		case GoEaseType.ElasticOut:
			return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * (2 * Mathf.PI) / 0.3f) + 1;
		case GoEaseType.BounceOut:
			return Mathf.BounceOut(t);
		default:
			return t;
		}
	}

	public override void restart(bool skipDelay)
	{
		starts = Begin();
		elapsed = 0;
		Go.Add(this);
	}

	internal override bool Step(float dt)
	{
		if (!Alive) return false;
		elapsed += dt;
		float t = duration > 0 ? elapsed / duration : 1;
		Apply(starts, Mathf.Min(t, 1));
		return t < 1;
	}
}

public class GoTweenChain : AbstractGoTween
{
	List<GoTween> items = new List<GoTween>();
	int index;
	object[] starts;

	public GoTweenChain append(GoTween tween) { items.Add(tween); return this; }

	public override void restart(bool skipDelay)
	{
		index = 0;
		elapsed = 0;
		if (items.Count == 0 || !items[0].Alive) return;
		starts = items[0].Begin();
		Go.Add(this);
	}

	internal override bool Step(float dt)
	{
		elapsed += dt;
		while (index < items.Count) {
			GoTween t = items[index];
			if (!t.Alive) return false;
			if (elapsed < t.duration) { t.Apply(starts, elapsed / t.duration); return true; }
			t.Apply(starts, 1);
			elapsed -= t.duration;
			if (++index < items.Count && items[index].Alive) starts = items[index].Begin();
		}
		return false;
	}
}

public class Go : MonoBehaviour
{
	static Go runner;
	static List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween t = new GoTween(target, duration, config);
		t.restart();
		return t;
	}

	public static void removeTween(AbstractGoTween tween) { tweens.Remove(tween); }

	internal static void Add(AbstractGoTween tween)
	{
		if (!tweens.Contains(tween)) tweens.Add(tween);
		if (runner == null) runner = new GameObject("GoKit").AddComponent<Go>();
	}

	void Update()
	{
		if (this != runner) return;
		float dt = Time.deltaTime;
		for (int i = 0; i < tweens.Count; ) {
			AbstractGoTween t = tweens[i];
			if (t.Step(dt)) i++; else tweens.RemoveAt(i);
		}
	}
}
