using UnityEngine;

/// <summary>
/// Extension methods for UISprites
/// </summary>
public static class UISpriteExtensions {
    /// <summary>
    /// Sets the color
    /// </summary>
    /// <param name="uiTexture">uiTexture to change</param>
    /// <param name="color">New color</param>
    /// <param name="duration">Reach color by the end of duration</param>
    public static void FadeToColor(this UISprite uiTexture, Color color, float duration) {
        // The color tween also carries alpha, so a color with alpha 0 fades the sprite out.
        TweenColor.Begin(uiTexture.gameObject, duration, color);
    }
    
    /// <summary>
    /// Fades to black over a duration
    /// </summary>
    /// <param name="uiTexture">uiTexture to fade out</param>
    /// <param name="duration">Fade duration</param>
    public static void FadeToBlack(this UISprite uiTexture, float duration) {
        // The color tween and the alpha tween both end at an alpha of 1, so the two do not
        // conflict.
        TweenColor.Begin(uiTexture.gameObject, duration, Color.black);
        TweenAlpha.Begin(uiTexture.gameObject, duration, 1f);
    }
    
    /// <summary>
    /// Fades from black over a duration
    /// </summary>
    /// <param name="uiTexture">uiTexture to fade out</param>
    /// <param name="duration">Fade duration</param>
    public static void FadeIn(this UISprite uiTexture, float duration) {
        // The color stays black while alpha drops to 0, uncovering what is behind the sprite.
        TweenColor.Begin(uiTexture.gameObject, duration, new Color(0, 0, 0, 0));
        TweenAlpha.Begin(uiTexture.gameObject, duration, 0f);
    }
}
