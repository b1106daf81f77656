/*
 * Keeps idle objects in a FIFO queue and handed-out ones in a list: Get moves the next idle object
 * to the list and returns null once the queue is empty. An object comes back only after it has
 * been deactivated and Update next runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool<T> where T : MonoBehaviour
{
	private string _name;
	private List<T> _activeList;
	/// <summary>
	/// A FIFO queue, so the longest-idle object is reused first.
	/// </summary>
	private Queue<T> _inactiveQueue;
	
	public ObjectPool (string name) { 
		_name = name;
		_activeList = new List<T>();
		_inactiveQueue = new Queue<T>(); 
	}
	
	public ObjectPool (T poolObject) : this(poolObject.name) {}
	
	public string name { get { return _name; } }
	
	/// <summary>
	/// Counts only objects currently handed out.
	/// </summary>
	public int Count { get { return _activeList.Count; } }
	
	public void Update ()
	{
		// Walks backwards so RemoveAt does not skip the following element.
		for (int i = _activeList.Count-1; i >= 0 ; i--) {
			if (_activeList[i].gameObject.activeSelf == false) {
				T poolObject = _activeList[i];
				_activeList.RemoveAt(i);
				_inactiveQueue.Enqueue(poolObject);
			}
		}
	}
	
	public void Add (T gameObject) 
	{
		if (gameObject != null) {
			_inactiveQueue.Enqueue(gameObject);	
		} else {
			Debug.LogError("GameObject passed to ObjectPool is null!");
		}
	}
	
	/**
	 * Return a GameObject if enough resources stored elsewise it returns null
	 */
	public T Get ()
	{
		T poolObject = null;
		if (_inactiveQueue.Count > 0) {
			poolObject = _inactiveQueue.Dequeue();
			_activeList.Add(poolObject);
		}
		return poolObject;
	}
}
