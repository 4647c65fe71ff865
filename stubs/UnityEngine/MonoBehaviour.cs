// Stand-in for Unity's engine: MonoBehaviour, its messages found by name, and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of game scripts. Awake, OnEnable, Start, Update and the other messages are found by name,
    /// private ones too, and called by the engine as Unity does.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken = false;
        internal bool m_bStarted = false;
        internal bool m_bEnableSent = false;

        internal override void OnActivated()
        {
            if (!m_bAwoken)
            {
                m_bAwoken = true;
                World.AddBehaviour(this);
                Messages.Call(this, "Awake");
            }
            if (m_bEnabled && !m_bEnableSent && !m_bDestroyed && m_gameObject.activeInHierarchy)
            {
                m_bEnableSent = true;
                Messages.Call(this, "OnEnable");
            }
        }

        internal override void OnDeactivated()
        {
            Coroutines.StopAll(this);
            if (m_bEnableSent)
            {
                m_bEnableSent = false;
                Messages.Call(this, "OnDisable");
            }
        }

        internal override void OnDestroyed()
        {
            OnDeactivated();
            if (m_bAwoken)
            {
                Messages.Call(this, "OnDestroy");
            }
        }

        internal override void OnEnabledChanged()
        {
            if (null == (object)m_gameObject || !m_gameObject.activeInHierarchy || !m_bAwoken)
            {
                return;
            }
            if (m_bEnabled && !m_bEnableSent)
            {
                m_bEnableSent = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!m_bEnabled && m_bEnableSent)
            {
                m_bEnableSent = false;
                Messages.Call(this, "OnDisable");
            }
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; it then goes on each frame while the object is active.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (null == routine)
            {
                return null;
            }
            if (m_bDestroyed || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, routine, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, null, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }

    /// <summary>
    /// Finds and calls the message methods of MonoBehaviours by name. An exception in one is logged,
    /// and the engine goes on, as Unity does.
    /// </summary>
    internal static class Messages
    {
        // keyed without building a string, as Update and FixedUpdate are looked up for every script each frame
        private static Dictionary<(Type, string, bool), MethodInfo> s_cache = new Dictionary<(Type, string, bool), MethodInfo>();

        public static MethodInfo Find(Type type, string name, bool withArg)
        {
            (Type, string, bool) key = (type, name, withArg);
            MethodInfo found;
            if (s_cache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; null != t && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0) && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (null != found)
                {
                    break;
                }
            }
            s_cache[key] = found;
            return found;
        }

        public static void Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, false);
            if (null != m)
            {
                Invoke(b, m, null);
            }
        }

        /// <summary>
        /// Calls name(value) or, if the method takes no argument, name().
        /// </summary>
        public static void Call(MonoBehaviour b, string name, object value)
        {
            MethodInfo m = Find(b.GetType(), name, true);
            if (null != m)
            {
                Invoke(b, m, new object[] { value });
                return;
            }
            Call(b, name);
        }

        public static void Send(GameObject go, string name, object value, bool withArg)
        {
            if (null == go || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (null == (object)b || b.m_bDestroyed)
                {
                    continue;
                }
                if (withArg)
                {
                    Call(b, name, value);
                }
                else
                {
                    Call(b, name);
                }
            }
        }

        private static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
        }
    }
}
