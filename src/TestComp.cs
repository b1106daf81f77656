using UnityEngine;

public class TestComp : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Deactivating here means Update runs only if something reactivates this object.
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		print ("casey");
	}
}
