using UnityEngine;

/// <summary>
/// Extension methods for renderers
/// </summary>
public static class RendererExtensions {
    /// <summary>
    /// Check if a renderer is visible from the main camera
    /// </summary>
    /// <example>
    /// renderer.IsVisibleFrom(camera);
    /// </example>
    /// <param name="renderer">The renderer in question</param>
    /// <param name="camera">Camera from which point of view to check visibility (the main camera's planes are used)</param>
    /// <returns>
    /// True if partially or fully visible
    /// </returns>
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera) 
    {
        // The camera argument is not used; visibility is always tested against the cached
        // WofGame.mainCamPlanes, so those planes must be current for the answer to hold.
        return GeometryUtility.TestPlanesAABB(WofGame.mainCamPlanes, renderer.bounds);
    }
}
