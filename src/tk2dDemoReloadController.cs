/*
 * Restarts the current scene by reloading its level index whenever Reload runs.
 */
using UnityEngine;


[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]

public class tk2dDemoReloadController : MonoBehaviour 
{
	void Reload()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
