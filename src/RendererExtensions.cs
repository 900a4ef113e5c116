using UnityEngine;

/// <summary>
/// Extension methods for renderers.
/// </summary>
public static class RendererExtensions
{
    /// <summary>
    /// True when the renderer's bounds lie at least partly inside the camera's view, so an enemy
    /// half on screen counts as visible. Made for the game's 2D camera, which looks straight down
    /// the z axis.
    /// </summary>
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera)
    {
        Bounds bounds = renderer.bounds;
        Vector3 min = camera.WorldToScreenPoint(bounds.min);
        Vector3 max = camera.WorldToScreenPoint(bounds.min + bounds.size);
        return max.x >= 0 && min.x <= Screen.width && max.y >= 0 && min.y <= Screen.height;
    }
}
