// Stand-in for 2D Toolkit's sprites: tk2dSpriteCollectionData (sprite definitions: a name and the
// box of a blank placeholder for the art), tk2dBaseSprite/tk2dSprite/tk2dClippedSprite and
// tk2dCamera. Nothing is drawn; a sprite knows its collection, sprite id, color and scale, gives
// its local bounds (the definition's box times scale) and keeps its Renderer.localBounds in step.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteDefinition
{
	public string name;
	// [0] centre, [1] size, in pixels (one world unit each).
	public Vector3[] boundsData = { Vector3.zero, Vector3.zero };
	public Vector3[] untrimmedBoundsData = { Vector3.zero, Vector3.zero };
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int Count { get { return spriteDefinitions == null ? 0 : spriteDefinitions.Length; } }

	public bool IsValidSpriteId(int id) { return id >= 0 && id < Count && spriteDefinitions[id] != null; }

	public int GetSpriteIdByName(string name, int defaultValue)
	{
		for (int i = 0; i < Count; i++)
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
		return defaultValue;
	}
}

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] protected tk2dSpriteCollectionData collection;
	[SerializeField] protected int _spriteId;
	[SerializeField] protected Color _color = Color.white;
	[SerializeField] protected Vector3 _scale = Vector3.one;

	public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; Build(); } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; Build(); } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; Build(); } }

	public tk2dSpriteDefinition CurrentSprite {
		get { return collection != null && collection.IsValidSpriteId(_spriteId) ? collection.spriteDefinitions[_spriteId] : null; }
	}

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }

	public bool SetSprite(string spriteName) { return SetSprite(collection, spriteName); }

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		int id = newCollection != null ? newCollection.GetSpriteIdByName(spriteName, -1) : -1;
		if (id < 0) {
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		SetSprite(newCollection, id);
		return true;
	}

	// Local-space box of what is shown (clipped for a tk2dClippedSprite), times scale.
	public Bounds GetBounds()
	{
		Vector3 c, s;
		Data(false, out c, out s);
		Clip(ref c, ref s);
		return Scaled(c, s);
	}

	// Local-space box of the whole sprite, times scale.
	public Bounds GetUntrimmedBounds()
	{
		Vector3 c, s;
		Data(true, out c, out s);
		return Scaled(c, s);
	}

	protected virtual void Clip(ref Vector3 center, ref Vector3 size) {}

	void Data(bool untrimmed, out Vector3 center, out Vector3 size)
	{
		center = size = Vector3.zero;
		tk2dSpriteDefinition d = CurrentSprite;
		if (d == null) return;
		Vector3[] b = untrimmed && d.untrimmedBoundsData != null && d.untrimmedBoundsData.Length > 1 ? d.untrimmedBoundsData : d.boundsData;
		if (b == null || b.Length < 2) return;
		center = b[0];
		size = b[1];
	}

	Bounds Scaled(Vector3 c, Vector3 s)
	{
		return new Bounds(new Vector3(c.x * _scale.x, c.y * _scale.y, c.z * _scale.z),
			new Vector3(Mathf.Abs(s.x * _scale.x), Mathf.Abs(s.y * _scale.y), Mathf.Abs(s.z * _scale.z)));
	}

	void Awake() { Build(); }

	protected void Build()
	{
		Renderer r = GetComponent<Renderer>();
		if (r != null) r.localBounds = GetBounds();
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

// Shows only ClipRect (0..1 of the sprite, from its bottom left); its bounds shrink with it.
public class tk2dClippedSprite : tk2dBaseSprite
{
	[SerializeField] Rect _clipRect = new Rect(0, 0, 1, 1);

	public Rect ClipRect { get { return _clipRect; } set { _clipRect = value; Build(); } }

	protected override void Clip(ref Vector3 center, ref Vector3 size)
	{
		float x0 = Mathf.Clamp01(_clipRect.x), x1 = Mathf.Clamp01(_clipRect.x + _clipRect.width);
		float y0 = Mathf.Clamp01(_clipRect.y), y1 = Mathf.Clamp01(_clipRect.y + _clipRect.height);
		if (x1 < x0) x1 = x0;
		if (y1 < y0) y1 = y0;
		Vector3 min = center - size * 0.5f;
		center = new Vector3(min.x + size.x * (x0 + x1) * 0.5f, min.y + size.y * (y0 + y1) * 0.5f, center.z);
		size = new Vector3(size.x * (x1 - x0), size.y * (y1 - y0), size.z);
	}
}

public class tk2dCamera : MonoBehaviour
{
	public Vector2 NativeResolution = new Vector2(1920, 1080);
}
