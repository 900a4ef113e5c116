// Stand-in for Unity's RectTransformUtility (UnityEngine); plain C#, no engine.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Screen point of a world point; with no camera (overlay canvas) the world point is the screen point.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            return cam.WorldToScreenPoint(worldPoint);
        }
    }
}
