/*
 * Builds one pool per configured prefab in Awake and fills it with the given number of inactive
 * copies. Every pool's Update runs each frame so deactivated objects are recycled. Other scripts
 * find a pool by prefab name through the static instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
	public PoolObject[] _pooledObjects = null;
	
	private static ObjectPoolManager instance;
	private List<ObjectPool<MonoBehaviour>> mPoolList = new List<ObjectPool<MonoBehaviour>>();
	
	void Awake ()
	{
		instance = this;
		for (int i = 0; i < _pooledObjects.Length; i++) {
			if (_pooledObjects[i] != null) {
				ObjectPool<MonoBehaviour> pool = new ObjectPool<MonoBehaviour>(_pooledObjects[i].script);
				for (int j = 0; j < _pooledObjects[i].quantity; j++) {
					MonoBehaviour item = (MonoBehaviour)Instantiate(_pooledObjects[i].script, Vector3.zero, Quaternion.identity);
					// Naming each copy after the prefab drops the "(Clone)" suffix Unity adds.
					item.name = _pooledObjects[i].script.name;
					item.transform.parent = transform;
					// Each copy is activated once before it is deactivated and waits in the pool.
					item.gameObject.SetActive(true);
					pool.Add(item);
					item.gameObject.SetActive(false);
				}
				mPoolList.Add(pool);
			}
		}
	}
	
	void Update ()
	{
		List<ObjectPool<MonoBehaviour>> list = instance.mPoolList;
		for (int i = 0; i < list.Count; i++) {
			list[i].Update();
		}
	}
	
	public static ObjectPool<MonoBehaviour> GetPool (string name)
	{
		// Returns null when no manager exists yet or no pool has that name; the search is linear.
		if (instance) {
			List<ObjectPool<MonoBehaviour>> list = instance.mPoolList;
			for (int i = 0; i < list.Count; i++) {
				if (name.Equals(list[i].name)) {
					return list[i];
				}
			}
		}
		return null;
	}
	
	[Serializable] public class PoolObject
	{
		public MonoBehaviour script;
		public int quantity;
	}
}
