using UnityEngine;

/// <summary>
/// Extension methods for UILabels
/// </summary>
public static class UILabelExtensions {
    /// <summary>
    /// Set the outline of a UILabel
    /// </summary>
    /// <example>
    /// uilabel.SetOutline(2, macBlue); // Blue outline of 2px
    /// </example>
    /// <param name="uiLabel">The label in question</param>
    /// <param name="thickness">Outline thickness in pixels</param>
    /// <param name="color">Outline color</param>
    /// <returns>
    /// The same UILabel
    /// </returns>
    public static UILabel SetOutline(this UILabel uiLabel, int thickness, Color color) {
        // Thickness sets both x and y effect distance, so the outline is uniform; a thickness of 2
        // gives an offset of (2, 2).
        uiLabel.effectStyle = UILabel.Effect.Outline;
        uiLabel.effectDistance = new Vector2(thickness, thickness);
        uiLabel.effectColor = color;
        return uiLabel;
    }
    
    /// <summary>
    /// Fades out the UILabel over a duration
    /// </summary>
    /// <param name="uiLabel">uiLabel to fade out</param>
    /// <param name="duration">Fade duration</param>
    public static UILabel FadeOut(this UILabel uiLabel, float duration) {
        TweenAlpha tween = TweenAlpha.Begin(uiLabel.gameObject, duration, 0f);
        // Set replaces any earlier onFinished callbacks on this tween, and the label is disabled
        // once fully transparent so a pool can reuse it.
        EventDelegate.Set(tween.onFinished, delegate() {
            uiLabel.gameObject.SetActive(false);
        });
        
        return uiLabel;
    }
    
    public static UILabel FadeIn(this UILabel uiLabel, float duration) {
        // Starting from zero alpha makes the fade visible even if the label was already opaque.
        uiLabel.alpha = 0f;
        TweenAlpha.Begin(uiLabel.gameObject, duration, 1f);
        
        return uiLabel;
    }
    
    public static UILabel Bounce(this UILabel uiLabel, float duration, float magnitude) {
        Vector3 originalScale = uiLabel.transform.localScale;
        // The label starts shrunk by magnitude and bounces back to its current scale; with
        // magnitude 0.3 and scale 1 it starts at 0.7.
        Vector3 originalScaleTransition = uiLabel.transform.localScale * (1 - magnitude);
        uiLabel.transform.localScale = originalScaleTransition;
        TweenScale tween = TweenScale.Begin(uiLabel.gameObject, duration, originalScale);
        tween.method = UITweener.Method.BounceOut;
        
        return uiLabel;
    }
    
    public static UILabel Float(this UILabel uiLabel, float duration, Vector3 speed) {
        // The target is duration times speed away, so speed is in local units per second; with
        // speed (0, 50, 0) over 2 seconds it rises 100 units.
        TweenPosition tween = TweenPosition.Begin(uiLabel.gameObject, duration, uiLabel.transform.localPosition + duration*speed);
        // The label is disabled on arrival so a pool can hand it out again.
        EventDelegate.Set(tween.onFinished, delegate() {
            uiLabel.gameObject.SetActive(false);
        });
        
        return uiLabel;
    }
}
