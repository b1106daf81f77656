// Stand-in for 2D Toolkit's sprite animation: tk2dSpriteAnimation (a library of clips),
// tk2dSpriteAnimationClip (frames at fps, looping or once) and tk2dSpriteAnimator, which advances
// the current clip's frames in Update on scaled time and sets each frame's sprite on the object's
// tk2dBaseSprite. A looping clip wraps; a once clip stops on its last frame and then calls
// AnimationCompleted. Playing the clip that is already playing leaves it running as it is.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}

[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name = "Default";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (clips != null)
			foreach (tk2dSpriteAnimationClip c in clips) if (c != null && c.name == name) return c;
		return null;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField] tk2dSpriteAnimation library;
	[SerializeField] int defaultClipId;
	public bool playAutomatically;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip currentClip;
	float clipTime;
	int currentFrame;
	bool playing;
	tk2dBaseSprite _sprite;

	public tk2dSpriteAnimation Library { get { return library; } set { library = value; } }
	public int DefaultClipId { get { return defaultClipId; } set { defaultClipId = value; } }
	public tk2dSpriteAnimationClip DefaultClip {
		get { return library != null && library.clips != null && defaultClipId >= 0 && defaultClipId < library.clips.Length ? library.clips[defaultClipId] : null; }
	}
	public tk2dBaseSprite Sprite { get { if (_sprite == null) _sprite = GetComponent<tk2dBaseSprite>(); return _sprite; } }
	public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }
	public int CurrentFrame { get { return currentFrame; } }
	public bool Playing { get { return playing; } }

	public bool IsPlaying(string name) { return playing && currentClip != null && currentClip.name == name; }

	public tk2dSpriteAnimationClip GetClipByName(string name) { return library != null ? library.GetClipByName(name) : null; }

	void Start() { if (playAutomatically && !playing) Play(DefaultClip); }

	// Plays the current clip, or the default one if none was played yet.
	public void Play() { Play(currentClip != null ? currentClip : DefaultClip); }

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null) Debug.LogError("tk2dSpriteAnimator " + this.name + ": no clip named " + name);
		else Play(clip);
	}

	// Starts the clip from its first frame, unless it is the one playing.
	public void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null || (clip == currentClip && playing)) return;
		currentClip = clip;
		clipTime = 0f;
		playing = clip.frames != null && clip.frames.Length > 0;
		ShowFrame(0);
	}

	public void Stop() { playing = false; }

	public void SetFrame(int frame)
	{
		if (currentClip == null || currentClip.frames == null || currentClip.frames.Length == 0) return;
		int n = currentClip.frames.Length;
		frame = ((frame % n) + n) % n;
		clipTime = frame;
		ShowFrame(frame);
	}

	void ShowFrame(int f)
	{
		currentFrame = f;
		if (currentClip.frames == null || f >= currentClip.frames.Length) return;
		tk2dSpriteAnimationFrame fr = currentClip.frames[f];
		tk2dBaseSprite s = Sprite;
		if (fr == null || s == null) return;
		s.SetSprite(fr.spriteCollection != null ? fr.spriteCollection : s.Collection, fr.spriteId);
	}

	void Update()
	{
		if (!playing || currentClip == null) return;
		int n = currentClip.frames.Length;
		clipTime += Time.deltaTime * currentClip.fps;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop) {
			clipTime -= n * Mathf.Floor(clipTime / n);
			int f = Mathf.Clamp((int)clipTime, 0, n - 1);
			if (f != currentFrame) ShowFrame(f);
		} else if (clipTime >= n) {
			if (currentFrame != n - 1) ShowFrame(n - 1);
			playing = false;
			if (AnimationCompleted != null) AnimationCompleted(this, currentClip);
		} else {
			int f = (int)clipTime;
			if (f != currentFrame) ShowFrame(f);
		}
	}
}
