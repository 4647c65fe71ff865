// Stand-in for Unity's engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of what a coroutine may yield.
    /// </summary>
    public class YieldInstruction
    {
    }

    /// <summary>
    /// Waits the given scaled seconds.
    /// </summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_fSeconds;

        public WaitForSeconds(float seconds)
        {
            m_fSeconds = seconds;
        }
    }

    /// <summary>
    /// Waits until the end of the current frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine; yielding it waits until it ends.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        // routine on the bottom, nested IEnumerators it yielded on top
        internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_bDone = false;
        internal object m_wait;
        internal float m_fWakeTime;
        internal int m_nFrame;
        internal List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    /// <summary>
    /// Runs every coroutine: after Update for null, WaitForSeconds and loads, at the end of the frame
    /// for WaitForEndOfFrame, at once when the coroutine they wait on ends.
    /// </summary>
    internal static class Coroutines
    {
        private static List<Coroutine> s_running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_routine = routine;
            co.m_stack.Push(routine);
            s_running.Add(co);
            // If the owner is destroyed or its object is inactive, Advance finishes the coroutine
            // before its first step without logging anything, and the finished coroutine is still
            // returned. Unity instead logs an error that the coroutine couldn't be started because
            // the game object is inactive.
            Advance(co);
            return co;
        }

        public static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (ReferenceEquals(c.m_owner, owner) && (ReferenceEquals(c, co) || (null != routine && ReferenceEquals(c.m_routine, routine))))
                {
                    Finish(c);
                }
            }
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_running.ToArray())
            {
                if (ReferenceEquals(c.m_owner, owner))
                {
                    Finish(c);
                }
            }
        }

        public static void Clear()
        {
            s_running.Clear();
        }

        /// <summary>
        /// Resumes what waits on a frame, on time or on a load (after Update).
        /// </summary>
        public static void RunFramePhase()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_bDone || co.m_nFrame >= Time.frameCount)
                {
                    continue;
                }
                object wait = co.m_wait;
                AsyncOperation op = wait as AsyncOperation;
                bool ready;
                if (wait is WaitForEndOfFrame || wait is Coroutine)
                {
                    ready = false;
                }
                else if (wait is WaitForSeconds)
                {
                    ready = Time.time + 1E-05f >= co.m_fWakeTime;
                }
                else if (null != op)
                {
                    ready = op.isDone;
                }
                else
                {
                    ready = true;
                }
                if (ready)
                {
                    Advance(co);
                }
            }
        }

        public static void RunEndOfFramePhase()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (!co.m_bDone && co.m_wait is WaitForEndOfFrame)
                {
                    Advance(co);
                }
            }
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_bDone)
            {
                if (co.m_owner.m_bDestroyed || !co.m_owner.m_gameObject.activeInHierarchy)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_bDone)
                {
                    // stopped from inside its own step
                    return;
                }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (null != nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                Coroutine other = current as Coroutine;
                if (null != other && other.m_bDone)
                {
                    continue;
                }
                co.m_wait = current;
                co.m_nFrame = Time.frameCount;
                WaitForSeconds seconds = current as WaitForSeconds;
                if (null != seconds)
                {
                    co.m_fWakeTime = Time.time + seconds.m_fSeconds;
                }
                if (null != other)
                {
                    other.m_waiters.Add(co);
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            if (co.m_bDone)
            {
                return;
            }
            co.m_bDone = true;
            s_running.Remove(co);
            foreach (Coroutine waiter in co.m_waiters.ToArray())
            {
                if (ReferenceEquals(waiter.m_wait, co))
                {
                    waiter.m_wait = null;
                    Advance(waiter);
                }
            }
        }
    }
}
