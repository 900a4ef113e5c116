// Stand-in for Unity's Camera (UnityEngine); plain C#, no engine. An orthographic camera looking down z:
// it shows orthographicSize world units above and below its position, and Screen.width / Screen.height
// times as much across.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        // The first enabled camera on an active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.sceneObjects)
                {
                    if (go.destroyed || go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        // Screen pixels ((0, 0) bottom left) to world; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(
                ((position.x - camera.x) / HalfWidth + 1f) * 0.5f * Screen.width,
                ((position.y - camera.y) / orthographicSize + 1f) * 0.5f * Screen.height,
                position.z - camera.z);
        }

        // Viewport (0..1 across the screen) to world.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(
                camera.x + (position.x * 2f - 1f) * HalfWidth,
                camera.y + (position.y * 2f - 1f) * orthographicSize,
                camera.z + position.z);
        }
    }
}
