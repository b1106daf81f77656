/*
 * Hides and reveals the hero HUD: a swap button that slides sideways, health and shield bars built
 * from child blocks, a will bar scaled to zero and back, and three labels. HideNoAnim puts
 * everything into the hidden state at once. HideAnimated and ShowAnimated tween the same elements
 * with bounce easing, and the blocks of each bar move one after another. Shown and hidden
 * positions are absolute local values: the swap button's x is +xDisappear when shown and
 * -xDisappear when hidden, and block y is 0 when shown and yDisappear when hidden.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System;

public class WofHeroUI : MonoBehaviour {
    public float weaponSwapDisappear;
    public HeroUIElement buttonTapToSwap;
    public HeroUIElement healthBar;
    public HeroUIElement shieldBar;
    public HeroUIElement willBar;

    public UILabel labelCash;
    public UILabel labelCurrency;
    public UILabel labelScore;
    
    /// <summary>
    /// Pairs a HUD object with its hidden offsets: xDisappear for the swap button and yDisappear
    /// for the local y of each child block.
    /// </summary>
    [Serializable()]
    public class HeroUIElement : ISerializable {
        public GameObject uiObject;
        public float xDisappear;
        public float yDisappear;

        public HeroUIElement(SerializationInfo info, StreamingContext context) {
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
        } 
    }

    /// <summary>
    /// Extra tween delay added per block, so the blocks of a bar bounce in one after another.
    /// </summary>
    private float blocksDelayOffset = 0.05f;

    /// <summary>
    /// Moves the swap button left by twice xDisappear, which lands it at -xDisappear when it starts
    /// from the shown +xDisappear; blocks jump to yDisappear and labels become transparent.
    /// </summary>
    public void HideNoAnim() {
        //horizontal stuff
        buttonTapToSwap.uiObject.transform.localPosition += new Vector3(-buttonTapToSwap.xDisappear*2, 0, 0);

        //vertical stuff
        MoveBlocksNoAnim(healthBar.uiObject, healthBar.yDisappear);
        MoveBlocksNoAnim(shieldBar.uiObject, shieldBar.yDisappear);
        // Collapses x and y to zero; ShowAnimated grows the bar back to Vector3.one.
        willBar.uiObject.transform.localScale = new Vector3(0, 0, 1);

        labelCash.alpha = 0;
        labelCurrency.alpha = 0;
        labelScore.alpha = 0;
    }

    public void HideAnimated() {
        //horizontal stuff
        Vector3 originalTapToSwapPos = buttonTapToSwap.uiObject.transform.localPosition;
        // Hidden x is -xDisappear; y and z keep their current values.
        MoveTapToSwap( new Vector3(-buttonTapToSwap.xDisappear,
                                   originalTapToSwapPos.y, 
                                   originalTapToSwapPos.z));
        //vertical stuff
        MoveBlocks(healthBar.uiObject, healthBar.yDisappear, 0);
        // Both bars start with no initial delay, so their blocks cascade side by side.
        MoveBlocks(shieldBar.uiObject, shieldBar.yDisappear, 0);
        TweenScale tween = TweenScale.Begin(willBar.uiObject, 0.3f, new Vector3(0,0,1));
        tween.method = UITweener.Method.BounceIn;
        
        // FadeOut also deactivates each label's GameObject when its tween ends.
        labelCash.FadeOut(0.3f);
        labelCurrency.FadeOut(0.3f);
        labelScore.FadeOut(0.3f);
    }
    
    public void ShowAnimated() {
        //horizontal stuff
        Vector3 originalTapToSwapPos = buttonTapToSwap.uiObject.transform.localPosition;
        // Shown x is +xDisappear, the counterpart of the hidden -xDisappear.
        MoveTapToSwap( new Vector3(buttonTapToSwap.xDisappear,
                                   originalTapToSwapPos.y, 
                                   originalTapToSwapPos.z));
        //vertical stuff
        float initialDelay = 0.3f;
        // Shield blocks continue where health blocks end: five health blocks at 0.05 s apiece push
        // the shield's first delay from 0.3 to 0.55.
        initialDelay = MoveBlocks(healthBar.uiObject, 0, initialDelay);
        MoveBlocks(shieldBar.uiObject, 0, initialDelay);
        // The will bar grows over 0.7 s with no delay, alongside the block cascade.
        TweenScale tween = TweenScale.Begin(willBar.uiObject, 0.7f, Vector3.one);
        tween.method = UITweener.Method.BounceIn;
        
        labelCash.FadeIn(0.7f);
        labelCurrency.FadeIn(0.7f);
        labelScore.FadeIn(0.7f);
    }

    /// <summary>
    /// Sets only the local y of each direct child; grandchildren move with their parents.
    /// </summary>
    private void MoveBlocksNoAnim(GameObject blocksObject, float yDisappear) {
        Transform blocks = blocksObject.transform; //the health blocks parent
        //for each block go to initial position
        for (int i = 0; i < blocks.childCount; i++) {
            Transform child = blocks.GetChild(i);
            Vector3 localChildPos = child.localPosition;
            localChildPos.y = yDisappear;
            child.localPosition = localChildPos;
        }
    }

    /// <summary>
    /// Tweens each child block to local y = yDisappear over 0.3 s, delaying each block 0.05 s more
    /// than the one before. It returns the delay the next block would have had, so a following call
    /// can continue the cascade; with no children it returns initialDelay unchanged.
    /// </summary>
    private float MoveBlocks(GameObject blocksObject, float yDisappear, float initialDelay) {
        float delay = initialDelay;
        Transform blocks = blocksObject.transform; //the health blocks parent

        //for each block animate to initial position
        for (int i = 0; i < blocks.childCount; i++) {
            Transform child = blocks.GetChild(i);
            Vector3 localChildPos = child.localPosition;
            localChildPos.y = yDisappear;
            TweenPosition tween = TweenPosition.Begin(child.gameObject, 0.3f, localChildPos);
            tween.method = UITweener.Method.BounceIn;
            tween.delay = delay;

            delay += blocksDelayOffset;
        }

        return delay;
    }

    private void MoveTapToSwap(Vector3 posWeaponSwap) {
        // A one-second bounce-in, longer than the 0.3 s block tweens.
        TweenPosition tween = TweenPosition.Begin(buttonTapToSwap.uiObject, 1.0f, posWeaponSwap);
        tween.method = UITweener.Method.BounceIn;
    }
}
