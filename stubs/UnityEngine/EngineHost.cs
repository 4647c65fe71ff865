// Stand-in for Unity's engine: the frame loop and the registry of live objects, driven by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// What the host (and tests) use to run the engine: one call per frame, input, quit and scene state.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>
        /// Called when a scene load completes, after the old roots are gone and before OnLevelWasLoaded,
        /// so the host can add what the scene holds.
        /// </summary>
        public static event Action<int> SceneLoaded;

        /// <summary>
        /// An exception in a handler is logged, and the load goes on.
        /// </summary>
        internal static void RaiseSceneLoaded(int index)
        {
            if (null == SceneLoaded)
            {
                return;
            }
            try
            {
                SceneLoaded(index);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Runs one frame: time, FixedUpdate with physics contacts, Update, coroutines,
        /// end-of-frame coroutines, destroys.
        /// </summary>
        public static void Step()
        {
            World.Step();
        }

        public static void Steps(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++)
            {
                World.Step();
            }
        }

        /// <summary>
        /// Set once Application.Quit has run; the host then exits with code 0.
        /// </summary>
        public static bool QuitRequested { get { return Application.s_bQuit; } }

        /// <summary>
        /// The build index of the scene loaded last (0 at start).
        /// </summary>
        public static int SceneIndex { get { return SceneManagement.SceneManager.s_nLoadedIndex; } }

        public static GameObject[] RootObjects()
        {
            return World.Roots().ToArray();
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.s_axes[axisName] = value;
        }

        /// <summary>
        /// The key reads as down during the next frame only, and as held during it.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_keysDown.Add(key);
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.s_mousePosition = position;
        }

        /// <summary>
        /// Holds or releases a mouse button; its down edge lasts one frame.
        /// </summary>
        public static void SetMouseButton(int button, bool held)
        {
            if (held && !Input.s_mouseHeld.Contains(button))
            {
                Input.s_mouseHeld.Add(button);
                Input.s_mouseDown.Add(button);
            }
            else if (!held)
            {
                Input.s_mouseHeld.Remove(button);
            }
        }

        public static void SetTouches(Touch[] touches)
        {
            Input.s_touches = null == touches ? new Touch[0] : touches;
        }

        /// <summary>
        /// Application.Quit's path: OnApplicationQuit to every live script once, PlayerPrefs saved.
        /// </summary>
        public static void Quit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Destroys every object and clears time, input, coroutines and contacts, for a fresh start in the same process.
        /// </summary>
        public static void Reset()
        {
            World.Reset();
        }
    }

    /// <summary>
    /// The live scene objects, the scripts that have woken, pending destroys, and the frame step.
    /// </summary>
    internal static class World
    {
        public const float FrameTime = 0.02f;

        private static List<GameObject> s_objects = new List<GameObject>();
        private static HashSet<GameObject> s_objectSet = new HashSet<GameObject>();
        private static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static List<Object> s_destroys = new List<Object>();

        public static void Register(GameObject go)
        {
            if (!go.m_bAsset && s_objectSet.Add(go))
            {
                s_objects.Add(go);
            }
        }

        public static void AddBehaviour(MonoBehaviour b)
        {
            s_behaviours.Add(b);
        }

        public static GameObject[] AllObjects()
        {
            return s_objects.ToArray();
        }

        public static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_objects)
            {
                if (null == (object)go.m_transform.m_parent)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        public static MonoBehaviour[] LiveBehaviours()
        {
            return s_behaviours.ToArray();
        }

        public static void ScheduleDestroy(Object obj)
        {
            GameObject go = Object.GameObjectOf(obj);
            if (null != (object)go && go.IsAssetTree())
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            s_destroys.Add(obj);
        }

        public static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (null != (object)go)
            {
                if (go.activeInHierarchy)
                {
                    go.NotifyDeactivated();
                }
                if (go.m_bDestroyed)
                {
                    return;
                }
                go.m_transform.AttachTo(null);
                List<GameObject> tree = new List<GameObject>();
                go.Collect(tree);
                foreach (GameObject g in tree)
                {
                    g.m_bDestroyed = true;
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        DestroyComponent(c);
                    }
                    s_objectSet.Remove(g);
                    s_objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (null != (object)comp)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                DestroyComponent(comp);
                comp.m_gameObject.m_components.Remove(comp);
                return;
            }
            obj.m_bDestroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_bDestroyed)
            {
                return;
            }
            c.OnDestroyed();
            c.m_bDestroyed = true;
            MonoBehaviour b = c as MonoBehaviour;
            if (null != (object)b)
            {
                s_behaviours.Remove(b);
                Coroutines.StopAll(b);
            }
        }

        public static void Step()
        {
            Time.BeginFrame(FrameTime);
            SceneManagement.SceneManager.CompletePendingLoad();
            RunStarts();
            while (Time.NextFixedStep())
            {
                SendToStarted("FixedUpdate");
                Physics.Step();
            }
            Time.EndFixedSteps();
            RunStarts();
            SendToStarted("Update");
            Coroutines.RunFramePhase();
            Coroutines.RunEndOfFramePhase();
            RunDestroys();
            Input.EndFrame();
        }

        private static bool IsRunning(MonoBehaviour b)
        {
            return !b.m_bDestroyed && b.m_bEnabled && b.m_gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Sends the message to every running script that has had its Start.
        /// </summary>
        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (IsRunning(b) && b.m_bStarted)
                {
                    Messages.Call(b, message);
                }
            }
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (!b.m_bStarted && IsRunning(b))
                {
                    b.m_bStarted = true;
                    Messages.Call(b, "Start");
                }
            }
        }

        /// <summary>
        /// Destroys what was scheduled up to now; what their OnDestroy schedules goes next frame.
        /// </summary>
        private static void RunDestroys()
        {
            Object[] due = s_destroys.ToArray();
            s_destroys.Clear();
            foreach (Object obj in due)
            {
                if (!obj.m_bDestroyed)
                {
                    DestroyNow(obj);
                }
            }
        }

        /// <summary>
        /// Destroys the roots that are not kept through loads (a Single scene load).
        /// </summary>
        public static void DestroySceneRoots()
        {
            foreach (GameObject root in Roots())
            {
                if (!root.m_bDontDestroyOnLoad && !root.m_bDestroyed)
                {
                    DestroyNow(root);
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject root in Roots())
            {
                if (!root.m_bDestroyed)
                {
                    DestroyNow(root);
                }
            }
            s_objects.Clear();
            s_objectSet.Clear();
            s_behaviours.Clear();
            s_destroys.Clear();
            Coroutines.Clear();
            Physics.Reset();
            Input.Reset();
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Application.s_bQuit = false;
        }
    }
}
