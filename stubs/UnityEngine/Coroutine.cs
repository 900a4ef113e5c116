// Stand-in for Unity's Coroutine and WaitForSeconds (UnityEngine); plain C#, no engine.
// A coroutine resumes in the coroutine step of Engine.Frame: after one frame for null (or anything
// unknown), after the game time for WaitForSeconds, when a yielded Coroutine has finished, and at once
// into a yielded IEnumerator.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool finished;
        private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        private int lastStepFrame;
        private float resumeTime;
        private Coroutine waitingFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        internal void Stop() { finished = true; }

        // Due in this frame's coroutine step?
        internal bool Due
        {
            get
            {
                if (finished || lastStepFrame >= Engine.frameCount) return false;
                if (waitingFor != null) return waitingFor.finished;
                return Time.time + 1e-4f >= resumeTime;
            }
        }

        // Runs the routine on to its next yield.
        internal void Step()
        {
            lastStepFrame = Engine.frameCount;
            waitingFor = null;
            resumeTime = 0f;
            while (!finished)
            {
                if (owner.destroyed) { finished = true; return; }
                IEnumerator top = routines.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Error(e);
                    finished = true;
                    return;
                }
                if (!more)
                {
                    routines.Pop();
                    if (routines.Count == 0) finished = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    routines.Push((IEnumerator)current);
                    continue;
                }
                if (current is Coroutine)
                {
                    waitingFor = (Coroutine)current;
                    if (waitingFor.finished) { waitingFor = null; continue; }
                    return;
                }
                if (current is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
        }
    }
}
