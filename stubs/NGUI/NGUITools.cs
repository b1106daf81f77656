// Stand-in for NGUI's helpers: UICamera (which camera draws the UI, what the pointer is over),
// NGUITools.AddChild, NGUIMath.CalculateRelativeWidgetBounds and EventDelegate callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> mList = new List<UICamera>();
	// The object under the pointer; the host sets it.
	public static GameObject hoveredObject;
	Camera mCam;

	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	// The camera of the first UICamera woken in the scene.
	public static Camera mainCamera {
		get {
			mList.RemoveAll(c => c == null);
			return mList.Count > 0 ? mList[0].cachedCamera : null;
		}
	}

	void Awake() { if (!mList.Contains(this)) mList.Add(this); }
	void OnDestroy() { mList.Remove(this); }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent) { return AddChild(parent, null); }

	// A new child (or a copy of prefab) under parent, with an identity local pose.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject("New Game Object");
		if (prefab != null) go.name = prefab.name;
		if (parent != null) {
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}
}

public static class NGUIMath
{
	// Box around the active widgets under trans (their centred width x height rects), in trans's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		foreach (UIWidget w in widgets) {
			float hw = w.width * 0.5f, hh = w.height * 0.5f;
			for (int i = 0; i < 4; i++) {
				Vector3 corner = new Vector3((i & 1) == 0 ? -hw : hw, (i & 2) == 0 ? -hh : hh, 0);
				Vector3 p = trans.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { b = new Bounds(p, Vector3.zero); any = true; } else b.Encapsulate(p);
			}
		}
		return b;
	}
}

public class EventDelegate
{
	public delegate void Callback();
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute() { if (mCallback != null) mCallback(); }

	// Replaces whatever the list held with this one callback.
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}
