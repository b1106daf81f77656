// Stand-in for NGUI's tweens: UITweener and TweenPosition (local position), TweenScale (local
// scale), TweenColor (widget color) and TweenAlpha (widget or panel alpha). They run on real frame
// time (Time.unscaledDeltaTime), so menus animate while timeScale is 0; the delay counts first.
// A finished Once tween sets its end value exactly, disables itself and runs onFinished; Loop
// restarts, PingPong goes back and forth.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mDelayLeft;
	float mFactor;
	float mDir = 1f;

	void Update()
	{
		float dt = Time.unscaledDeltaTime;
		if (!mStarted) { mStarted = true; mDelayLeft = delay; }
		if (mDelayLeft > 0f) {
			mDelayLeft -= dt;
			if (mDelayLeft > 0f) return;
			dt = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDir;
		if (style == Style.Loop) {
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		} else if (style == Style.PingPong) {
			if (mFactor > 1f) { mFactor = Mathf.Clamp01(2f - mFactor); mDir = -1f; }
			else if (mFactor < 0f) { mFactor = Mathf.Clamp01(-mFactor); mDir = 1f; }
		} else if (mFactor >= 1f) {
			mFactor = 1f;
			Sample(1f);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(mFactor);
	}

	public void Sample(float factor) { OnUpdate(Ease(method, Mathf.Clamp01(factor))); }

	protected abstract void OnUpdate(float v);

	static float Ease(Method m, float f)
	{
		switch (m) {
		case Method.EaseIn: return 1f - Mathf.Cos(f * Mathf.PI * 0.5f);
		case Method.EaseOut: return Mathf.Sin(f * Mathf.PI * 0.5f);
		case Method.EaseInOut: return 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI);
		case Method.BounceIn: return 1f - Mathf.BounceOut(1f - f);
		case Method.BounceOut: return Mathf.BounceOut(f);
		}
		return f;
	}

	// Adds or reuses T on go and restarts it from the beginning as a Once tween; method, delay and
	// onFinished are kept.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		UITweener t = comp;
		t.mStarted = false;
		t.mFactor = 0f;
		t.mDir = 1f;
		t.duration = duration;
		t.style = Style.Once;
		t.enabled = true;
		return comp;
	}

	// A zero duration sets the end value at once (the next Update still finishes it).
	protected void BeginDone() { if (duration <= 0f) Sample(1f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float v) { value = Vector3.Lerp(from, to, v); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition c = Begin<TweenPosition>(go, duration);
		c.from = c.value;
		c.to = pos;
		c.BeginDone();
		return c;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float v) { value = Vector3.Lerp(from, to, v); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale c = Begin<TweenScale>(go, duration);
		c.from = c.value;
		c.to = scale;
		c.BeginDone();
		return c;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	UIWidget mWidget;
	Color mColor = Color.white;

	public Color value {
		get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget != null ? mWidget.color : mColor; }
		set { if (mWidget == null) mWidget = GetComponent<UIWidget>(); if (mWidget != null) mWidget.color = value; else mColor = value; }
	}
	protected override void OnUpdate(float v) { value = Color.Lerp(from, to, v); }

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor c = Begin<TweenColor>(go, duration);
		c.from = c.value;
		c.to = color;
		c.BeginDone();
		return c;
	}
}

// Fades the UIWidget on its object, else its UIPanel, else the first widget below it.
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	UIWidget mWidget;
	UIPanel mPanel;
	float mAlpha = 1f;

	void Cache()
	{
		if (mWidget != null || mPanel != null) return;
		mWidget = GetComponent<UIWidget>();
		if (mWidget == null) mPanel = GetComponent<UIPanel>();
		if (mWidget == null && mPanel == null) mWidget = GetComponentInChildren<UIWidget>();
	}

	public float value {
		get { Cache(); return mWidget != null ? mWidget.alpha : mPanel != null ? mPanel.alpha : mAlpha; }
		set {
			Cache();
			if (mWidget != null) mWidget.alpha = value;
			else if (mPanel != null) mPanel.alpha = value;
			else mAlpha = value;
		}
	}
	protected override void OnUpdate(float v) { value = from + (to - from) * v; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha c = Begin<TweenAlpha>(go, duration);
		c.from = c.value;
		c.to = alpha;
		c.BeginDone();
		return c;
	}
}
