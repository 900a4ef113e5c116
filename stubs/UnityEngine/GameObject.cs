// Stand-in for Unity's GameObject (UnityEngine): a named, tagged holder of components with a Transform;
// plain C#, no engine. Scene objects are known to the frame loop (Engine); prefab assets are not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool dontDestroyOnLoad;
        internal bool active = true;
        private readonly Transform ownTransform;

        public GameObject(string name) : this(name, true) { }

        // inScene false: a prefab asset or a copy being built, which gets no messages until it enters the scene.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.go = this;
            components.Add(ownTransform);
            if (inScene) Engine.EnterScene(this);
        }

        public Transform transform { get { return ownTransform; } }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal bool activeSelf { get { return active; } }

        internal bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t != null; t = t.parent)
                    if (!t.go.active) return false;
                return true;
            }
        }

        // OnEnable/OnDisable (and Awake the first time) run on the scripts of every object whose
        // activeInHierarchy changes.
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (inScene && !destroyed && was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        // Awake and OnEnable run at once when the object is active in the scene.
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (inScene && activeInHierarchy && c is MonoBehaviour) Engine.Awaken((MonoBehaviour)c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // For the other stand-ins (PhotonView): every component of type T on this object.
        internal T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) found.Add((T)(object)c);
            return found.ToArray();
        }

        // This object first, then its children depth first; active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in ownTransform.children)
            {
                found = child.go.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            CollectInChildren(found);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components)
                if (!c.destroyed && c is T) found.Add((T)(object)c);
            foreach (Transform child in ownTransform.children) child.go.CollectInChildren(found);
        }

        // The first active scene object of that name, or null.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.sceneObjects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.sceneObjects)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }
}
