// Stand-in for Unity's Object (UnityEngine): the base of everything the engine owns; plain C#, no engine.
// As in Unity, a destroyed object compares equal to null and converts to false.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        private string objectName = "";
        internal readonly int id = ++lastId;
        internal bool destroyed;

        public string name { get { return GetName(); } set { SetName(value); } }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !(exists == null); }

        // A copy of original placed at position/rotation; a copy of a component copies its whole
        // GameObject and gives back the copy's component (see Instantiate.cs).
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Copier.Instantiate(original, position, rotation, true);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Copier.Instantiate(original, Vector3.zero, Quaternion.identity, false);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Copier.Instantiate(original, position, rotation, true);
        }

        // Destroyed after the current frame's updates (or t seconds of game time later).
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }

        // The object survives SceneManager.LoadScene.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            go.dontDestroyOnLoad = true;
        }

        // The components of type T on active scene objects.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            System.Collections.Generic.List<T> found = new System.Collections.Generic.List<T>();
            foreach (GameObject go in Engine.sceneObjects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (!c.destroyed && c is T) found.Add((T)(Object)c);
            }
            return found.ToArray();
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }
}
