// Stand-in for LeanTween (the tween kit). Here: move (world position), scale, scaleX and rotateZ
// (local) tween a GameObject linearly on scaled Time.deltaTime, driven by one hidden runner object
// created on first use (and again after a scene load destroyed it). The end value is set exactly
// at the end, then the optional Hashtable's "onComplete" method name is sent to the object.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	enum Kind { Move, Scale, ScaleX, RotateZ }
	class Job { public GameObject go; public Kind kind; public Vector3 from, to, end; public float time, elapsed; public string onComplete; }

	static LeanTween runner;
	static List<Job> jobs = new List<Job>();

	public static void move(GameObject gameObject, Vector3 to, float time, Hashtable optional = null) { Add(gameObject, Kind.Move, to, time, optional); }
	public static void scale(GameObject gameObject, Vector3 to, float time, Hashtable optional = null) { Add(gameObject, Kind.Scale, to, time, optional); }
	public static void scaleX(GameObject gameObject, float to, float time, Hashtable optional = null) { Add(gameObject, Kind.ScaleX, new Vector3(to, 0, 0), time, optional); }
	public static void rotateZ(GameObject gameObject, float to, float time, Hashtable optional = null) { Add(gameObject, Kind.RotateZ, new Vector3(to, 0, 0), time, optional); }

	static void Add(GameObject go, Kind kind, Vector3 to, float time, Hashtable optional)
	{
		Job j = new Job { go = go, kind = kind, to = to, end = to, time = time };
		Transform t = go.transform;
		switch (kind) {
		case Kind.Move: j.from = t.position; break;
		case Kind.Scale: j.from = t.localScale; break;
		case Kind.ScaleX: j.from = new Vector3(t.localScale.x, 0, 0); break;
		case Kind.RotateZ: // the short way round, ending exactly on the given angle
			float z = t.localEulerAngles.z;
			j.from = new Vector3(z, 0, 0);
			j.to = new Vector3(z + Mathf.DeltaAngle(z, to.x), 0, 0);
			break;
		}
		if (optional != null) j.onComplete = optional["onComplete"] as string;
		jobs.Add(j);
		if (runner == null) runner = new GameObject("LeanTween").AddComponent<LeanTween>();
	}

	static void Set(Job j, Vector3 v)
	{
		Transform t = j.go.transform;
		switch (j.kind) {
		case Kind.Move: t.position = v; break;
		case Kind.Scale: t.localScale = v; break;
		case Kind.ScaleX: t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z); break;
		case Kind.RotateZ: Vector3 e = t.localEulerAngles; t.localEulerAngles = new Vector3(e.x, e.y, v.x); break;
		}
	}

	void Update()
	{
		if (this != runner) return;
		foreach (Job j in jobs.ToArray()) {
			if (j.go == null) { jobs.Remove(j); continue; }
			j.elapsed += Time.deltaTime;
			float f = j.time > 0 ? j.elapsed / j.time : 1;
			if (f < 1) { Set(j, j.from + (j.to - j.from) * f); continue; }
			Set(j, j.end);
			jobs.Remove(j);
			if (j.onComplete != null) j.go.SendMessage(j.onComplete);
		}
	}
}
