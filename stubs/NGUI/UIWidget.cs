// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UIFont, UIPanel, UIButton). Nothing is
// drawn here: widgets only hold what the game sets (color/alpha, size, text, sprite name, label
// style) so the code can read it back and the host can print it.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; mColor = c; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }

	// Sizes the widget to its content; a sprite keeps the size it was given.
	public virtual void MakePixelPerfect() {}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ResizeFreely }
	public enum Effect { None, Outline }

	[SerializeField] string mText = "";
	public UIFont bitmapFont;
	public int fontSize = 16;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public Effect effectStyle = Effect.None;
	public Vector2 effectDistance = new Vector2(1, 1);
	public Color effectColor = Color.black;

	public string text {
		get { return mText; }
		set { mText = value ?? ""; if (overflowMethod == Overflow.ResizeFreely) MakePixelPerfect(); }
	}

	public int defaultFontSize { get { return bitmapFont != null ? bitmapFont.defaultSize : 16; } }

	// Rough printed size: 0.6 of the font size per character of the longest line, one font size per line.
	public override void MakePixelPerfect()
	{
		string[] lines = mText.Split('\n');
		int longest = 0;
		foreach (string l in lines) if (l.Length > longest) longest = l.Length;
		mWidth = Mathf.Max(2, Mathf.CeilToInt(longest * fontSize * 0.6f));
		mHeight = Mathf.Max(2, lines.Length * fontSize);
	}
}

// A bitmap font asset: only its default size matters here.
public class UIFont : MonoBehaviour
{
	public int defaultSize = 16;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIButton : MonoBehaviour
{
}
