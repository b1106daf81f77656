using UnityEngine;

public class NGUIAlphaFlicker : MonoBehaviour {

    public float flickerPeriod;
    public float minValue;
    public float maxValue;
    public float flashValue;
    public bool randomFlash;
    public bool startAutomatically; //start in the inspector

    public UIWidget target; 	// Widget to flicker.
    
	// Use this for initialization
	void Start () {
        if (startAutomatically)
            StartFlicker();
    }
    
    public void StartFlicker() {
        // A period-long cycle takes half the period each way; a 1 second period fades for 0.5
        // seconds in each direction.
        TweenAlpha tween = TweenAlpha.Begin(target.gameObject, flickerPeriod/2, maxValue);
        // from and to are set after Begin so each swing runs between minValue and maxValue, not
        // from the current alpha.
        tween.from = minValue;
        tween.to = maxValue;
        tween.style = UITweener.Style.PingPong;
    }
    
	// Update is called once per frame
	void Update () {
	
	}
}
