/*
 * Gives a water creature up to three independent looping motions: a scale bulge on its sprite, a
 * relative vertical bob and a relative horizontal sway. The horizontal sway can optionally flip
 * the sprite to face its travel direction. Start builds a tween chain for each enabled motion and
 * starts a coroutine that restarts that chain periodically. OnDestroy removes every chain and
 * mirror tween from the tween system so none keep running on a destroyed object.
 */
using UnityEngine;
using System.Collections;

public class RandomWaterCreatureBehavior : MonoBehaviour {

    public bool isBulge = false;
    /// <summary>
    /// Bulge durations, both in seconds. The bulge coroutine waits bulgeInTime plus bulgeOutTime
    /// plus bulgeDelay between restarts.
    /// </summary>
    public float bulgeInTime;
    public float bulgeOutTime;
    public float bulgeDelay;
    public GoEaseType bulgeInEase;
    public GoEaseType bulgeOutEase;
    /// <summary>
    /// The scale targets are absolute, because the tweens are built with relative false. The
    /// default of one means no visible change until these values are set.
    /// </summary>
    public Vector3 bulgeInScale = Vector3.one;
    public Vector3 bulgeOutScale = Vector3.one;

    public bool isUpDown = false;
    public float upTime;
    public float downTime;
    public float upDownDelay;
    /// <summary>
    /// Offsets are relative to the position when a tween starts, because the tweens are built with
    /// relative true. A 10 up followed by a -10 down returns to the start.
    /// </summary>
    public float upPosition;
    public float downPosition;
    public GoEaseType upDownInEase;
    public GoEaseType upDownOutEase;

    public bool isLeftRight = false;
    public float leftTime;
    public float rightTime;
    public bool mirrorInvertDirection;
    /// <summary>
    /// The fixed duration of each sprite flip. It is counted twice in the LeftRight wait, once for
    /// each flip.
    /// </summary>
    private float mirrorTime = 0.3f;
    public float leftRightDelay;
    public float leftPosition;
    public float rightPosition;
    public GoEaseType leftRightInEase;
    public GoEaseType leftRightOutEase;
    

    GoTweenChain _bulgeChain;
    GoTweenChain _upDownChain;
    GoTweenChain _leftRightChain;
    GoTween _mirrorLeft;
    GoTween _mirrorRight;
    tk2dSprite mainSprite;

    void OnDestroy () {
        Go.removeTween(_bulgeChain);
        Go.removeTween(_upDownChain);
        Go.removeTween(_leftRightChain);
        Go.removeTween(_mirrorLeft);
        Go.removeTween(_mirrorRight);
    }

	void Start() {
        // Cleared so the object can be moved at runtime.
        gameObject.isStatic = false;
        mainSprite = GetComponent<tk2dSprite>();
        if(isBulge) {
            GoTween inTween = new GoTween(mainSprite, bulgeInTime, new GoTweenConfig().vector3Prop("scale", bulgeInScale, false).setEaseType(bulgeInEase));
            GoTween outTween = new GoTween(mainSprite, bulgeOutTime, new GoTweenConfig().vector3Prop("scale", bulgeOutScale, false).setEaseType(bulgeOutEase));
            _bulgeChain = new GoTweenChain().append(inTween)
                                                         .append(outTween);
            StartCoroutine(Bulge());
        }

        if(isUpDown) {
            GoTween upTween = new GoTween(gameObject.transform, upTime, new GoTweenConfig().position(new Vector3(0, upPosition, 0), true).setEaseType(upDownInEase));
            GoTween downTween = new GoTween(gameObject.transform, downTime, new GoTweenConfig().position(new Vector3(0, downPosition, 0), true).setEaseType(upDownOutEase));
            _upDownChain = new GoTweenChain().append(upTween).append(downTween);
            StartCoroutine(UpDown());
        }

        if(isLeftRight) {
            GoTween leftTween = new GoTween(gameObject.transform, leftTime, new GoTweenConfig().position(new Vector3(leftPosition, 0, 0), true).setEaseType(leftRightInEase));
            GoTween rightTween = new GoTween(gameObject.transform, rightTime, new GoTweenConfig().position(new Vector3(rightPosition, 0, 0), true).setEaseType(leftRightOutEase));
            // With mirroring, the chain is: move left, flip the scale x to -1, move right, flip
            // back to 1. Both flips reuse bulgeInEase.
            if(mirrorInvertDirection) {
                GoTween mirrorLeft = new GoTween(mainSprite, mirrorTime, new GoTweenConfig().vector3Prop("scale", new Vector3(-1,1,1), false).setEaseType(bulgeInEase));
                GoTween mirrorRight = new GoTween(mainSprite, mirrorTime, new GoTweenConfig().vector3Prop("scale", new Vector3(1,1,1), false).setEaseType(bulgeInEase));
                _leftRightChain = new GoTweenChain().append(leftTween).append(mirrorLeft).append(rightTween).append(mirrorRight);
            } else {
                _leftRightChain = new GoTweenChain().append(leftTween).append(rightTween);
            }
            StartCoroutine(LeftRight());
        }

	}

    IEnumerator Bulge() {
        while(gameObject.activeSelf) {
            _bulgeChain.restart(true);
            // Waits the full length of the chain plus the pause. For example, with an in time of
            // 0.4 s, an out time of 0.6 s and a delay of 1 s, the bulge restarts every 2 s.
            yield return new WaitForSeconds(bulgeInTime + bulgeOutTime + bulgeDelay);
        }
    }

    IEnumerator UpDown() {
        while(gameObject.activeSelf) {
            _upDownChain.restart(true);
            yield return new WaitForSeconds(upTime + downTime + upDownDelay);
        }
    }

    IEnumerator LeftRight() {
        while(gameObject.activeSelf) {
            _leftRightChain.restart(true);
            // For example, with a left time of 1, a right time of 1 and a delay of 0.5, this waits
            // 1 + 1 + 0.3 + 0.3 + 0.5 = 3.1 s.
            yield return new WaitForSeconds(leftTime + rightTime + mirrorTime + mirrorTime + leftRightDelay);
        }
    }
}
