/*
 * Bobs the object endlessly. It rises 20 units in local space over 1.5 s, then falls 20 units over
 * 1.5 s, returning to where it started.
 */
using UnityEngine;
using System.Collections;

public class UpDownWaterFloat : GameEntity {

    GoTweenChain _upDownChain;

	// Use this for initialization
	void Start () {
        GoTween upTween = new GoTween(gameObject.transform, 1.5f, new GoTweenConfig().localPosition(new Vector3(0,20,0), true));
        GoTween downTween = new GoTween(gameObject.transform,1.5f, new GoTweenConfig().localPosition(new Vector3(0,-20,0), true));
        _upDownChain = new GoTweenChain().append(upTween)
                                                            .append(downTween);

        StartCoroutine(Float());
	}

    IEnumerator Float() {
        while(gameObject.activeSelf) {
            _upDownChain.restart(true);
            // Matches the chain's total of 3 s, so each cycle restarts with no pause.
            yield return new WaitForSeconds(3);
        }
    }

    void OnDestroy() {
        Go.removeTween(_upDownChain);
    }
}
