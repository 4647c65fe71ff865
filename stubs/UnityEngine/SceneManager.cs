// Stand-in for Unity's engine: scene loading. Scenes hold no content; the host adds what a scene must hold.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A load in progress; yielding it waits until it is done.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_bDone = false;

        public bool isDone { get { return m_bDone; } }
        public float progress { get { return m_bDone ? 1f : 0f; } }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Whether a load replaces the scene or adds to it.
    /// </summary>
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    /// <summary>
    /// Loads scenes by build index. A load completes at the start of the next frame: the roots not kept by
    /// DontDestroyOnLoad go (Single), the host adds the scene's content, then OnLevelWasLoaded(index) is sent.
    /// </summary>
    public static class SceneManager
    {
        internal static int s_nLoadedIndex = 0;

        /// <summary>
        /// A load asked for in frame m_nFrame.
        /// </summary>
        private class PendingLoad
        {
            public int m_nIndex;
            public LoadSceneMode m_mode;
            public AsyncOperation m_op;
            public int m_nFrame;
        }

        private static List<PendingLoad> s_pending = new List<PendingLoad>();

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            PendingLoad load = new PendingLoad();
            load.m_nIndex = sceneBuildIndex;
            load.m_mode = mode;
            load.m_op = new AsyncOperation();
            load.m_nFrame = Time.frameCount;
            s_pending.Add(load);
            return load.m_op;
        }

        internal static void CompletePendingLoad()
        {
            while (s_pending.Count > 0 && s_pending[0].m_nFrame < Time.frameCount)
            {
                PendingLoad load = s_pending[0];
                s_pending.RemoveAt(0);
                if (load.m_mode == LoadSceneMode.Single)
                {
                    World.DestroySceneRoots();
                }
                s_nLoadedIndex = load.m_nIndex;
                load.m_op.m_bDone = true;
                EngineHost.RaiseSceneLoaded(load.m_nIndex);
                foreach (MonoBehaviour b in World.LiveBehaviours())
                {
                    if (!b.m_bDestroyed && b.m_gameObject.activeInHierarchy)
                    {
                        Messages.Call(b, "OnLevelWasLoaded", load.m_nIndex);
                    }
                }
            }
        }

        internal static void Reset()
        {
            s_nLoadedIndex = 0;
            s_pending.Clear();
        }
    }
}
