// Stand-in for Unity's SceneManager, Scene and LoadSceneMode (UnityEngine.SceneManagement); plain C#,
// no engine. Scenes are not files: loading one clears the scene and tells the host (sceneLoaded), which
// builds the objects of the scene it names.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        private readonly string sceneName;

        internal Scene(string name) { sceneName = name; }

        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        private static Scene activeScene = new Scene("");
        private static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // As in Unity the load happens at the end of the current frame (at once when called between
        // frames): every scene object whose root is not kept by DontDestroyOnLoad is destroyed
        // (OnDisable/OnDestroy run), sceneName becomes the active scene and sceneLoaded is raised.
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            if (!Engine.inFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            List<GameObject> roots = Engine.sceneObjects.FindAll(go => !go.destroyed && go.transform.parent == null && !go.dontDestroyOnLoad);
            foreach (GameObject root in roots) Engine.DestroyNow(root);
            Engine.RemoveDestroyed();
            activeScene = new Scene(sceneName);
            if (sceneLoaded != null) sceneLoaded(activeScene, LoadSceneMode.Single);
        }

        // Also drops the host's sceneLoaded handlers.
        internal static void Reset()
        {
            activeScene = new Scene("");
            pending = null;
            sceneLoaded = null;
        }
    }
}
