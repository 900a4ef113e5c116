// Stand-in for Unity's MonoBehaviour (UnityEngine): the base of the game's scripts, with Invoke and
// coroutines; plain C#, no engine. The frame loop (Engine) calls its messages by name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableDone;

        // Calls the parameterless method of that name on this script after time seconds of game time.
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

        public void CancelInvoke() { Engine.CancelInvokes(this, null); }

        public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

        // Runs the routine up to its first yield now, the rest in later frames. Null when the object
        // is inactive, as in Unity (which logs an error).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!go.inScene || !go.activeInHierarchy || destroyed)
            {
                Engine.Error(new System.InvalidOperationException(
                    "Coroutine couldn't be started because the game object '" + name + "' is inactive!"));
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
                if (c.owner == this) c.Stop();
        }
    }
}
