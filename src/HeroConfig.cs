/*
 * Inspector settings: the level type, read by Hero and Explosion, and prefab slots Hero spawns as
 * mount and wearables; enable false skips a slot.
 */
using UnityEngine;

[System.Serializable]
public class Prefab {
	public Transform transform;
	public Vector3 localPosition;
	public Vector3 localRotation;
	public bool enable = true;
}

public class HeroConfig : MonoBehaviour {
	public enum LevelType {
		UNDERWATER,
		OPEN_AIR,
		SPACE
	}

	public LevelType levelType;

	public Prefab mount;
	public Prefab weapon;
	public Prefab eyeWear;
	public Prefab headWear;
	public Prefab mouthWear;
}
