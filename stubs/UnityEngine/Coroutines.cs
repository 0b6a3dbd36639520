// Stand-in of the Unity engine: the coroutine runner behind MonoBehaviour.StartCoroutine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal readonly Coroutine handle = new Coroutine();
            internal Coroutine waitFor;   // a nested coroutine to wait for
            internal float wakeTime;      // WaitForSeconds
            internal int frame;           // the frame of the last yield
        }

        static readonly List<Routine> running = new List<Routine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator body)
        {
            if (body == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.InWorld || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started: the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner, body = body };
            running.Add(r);
            Step(r);
            return r.handle;
        }

        /// <summary>Runs the routine up to its next yield, and notes what it waits for.</summary>
        static void Step(Routine r)
        {
            while (true)
            {
                bool more = false;
                try
                {
                    more = r.body.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                if (!more || r.handle.done)
                {
                    Finish(r);
                    return;
                }
                r.frame = Time.frameCount;
                r.waitFor = null;
                r.wakeTime = 0f;
                switch (r.body.Current)
                {
                    case Coroutine nested:
                        if (nested.done) continue;
                        r.waitFor = nested;
                        return;
                    case IEnumerator nestedBody:
                        Coroutine started = Start(r.owner, nestedBody);
                        if (started == null || started.done) continue;
                        r.waitFor = started;
                        return;
                    case WaitForSeconds wait:
                        r.wakeTime = Time.time + wait.seconds;
                        return;
                    // Every other yielded value, null included, just resumes in a later frame
                    // through Run; unlike Unity, no other yield instruction (such as one waiting
                    // for the end of the frame or for a fixed update) gets its own timing here.
                    default:
                        return;
                }
            }
        }

        /// <summary>The routine ends; those waiting for it go on at once.</summary>
        static void Finish(Routine r)
        {
            r.handle.done = true;
            running.Remove(r);
            foreach (Routine waiting in running.ToArray())
                if (waiting.waitFor == r.handle && !waiting.handle.done && Object.IsAlive(waiting.owner)) Step(waiting);
        }

        /// <summary>The coroutines' turn in a frame: those whose wait is over go on.</summary>
        internal static void Run()
        {
            foreach (Routine r in running.ToArray())
            {
                if (r.handle.done) continue;
                if (!Object.IsAlive(r.owner))
                {
                    Stop(r);
                    continue;
                }
                bool ready = r.waitFor != null ? r.waitFor.done : r.frame < Time.frameCount && Time.time + 1e-4f >= r.wakeTime;
                if (ready) Step(r);
            }
        }

        static void Stop(Routine r)
        {
            r.handle.done = true;
            running.Remove(r);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Routine r in running.ToArray())
                if (ReferenceEquals(r.owner, owner)) Stop(r);
        }

        internal static void Clear() => running.Clear();
    }
}
