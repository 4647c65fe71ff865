/*
 * Loads Unity scenes asynchronously by build index and notifies registered listeners when a level
 * has loaded. LoadScene records the requested scene and keeps the AsyncOperation so
 * GetLoadingProgress can report on it. OnLevelWasLoaded, given the loaded scene id, frees unused
 * assets and forces a garbage collection before invoking the listeners.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace Client.Scene
{
    internal class GameSceneManager : global::Common.Singleton<GameSceneManager>, IDisposable
    {
        private Action<int> m_loadEvent;
        private EnumScene m_currentSceneIndex;
        private bool m_bDisposed = false;

        public AsyncOperation async;
        public int SceneIndex
        {
            get
            {
                return (int)m_currentSceneIndex;
            }
        }

        public void Init()
        {

        }

        /// <summary>
        /// Returns 0 before any LoadScene call; after that it reports the AsyncOperation's
        /// progress.
        /// </summary>
        public float GetLoadingProgress()
        {
            if (async == null)
                return 0;
            return async.progress;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This only marks the instance disposed, and any second call returns at once.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (this.m_bDisposed)
            {
                return;
            }

            if (disposing)
            {

            }

            this.m_bDisposed = true;
        }

        /*********************此处才是显示区域的接口***********************/
        public void LoadScene(EnumScene sceneType, LoadSceneMode mode)
        {
            // The enum value is used directly as the build index, so the enum members must match
            // the build-settings order.
            m_currentSceneIndex = sceneType;
            async = SceneManager.LoadSceneAsync((int)m_currentSceneIndex, mode);
        }

        public void RegisterSceneLoadedEvent(Action<int> LoadEventHandler)
        {
            m_loadEvent += LoadEventHandler;
        }

        public void UnRegisterSceneLoadedEvent(Action<int> LoadEventHandler)
        {
            if (null != m_loadEvent)
            {
                m_loadEvent -= LoadEventHandler;
            }
        }

        /// <summary>
        /// Unloading and collection run before the listeners, so handlers start only after the
        /// previous scene's unused assets have been released.
        /// </summary>
        public void OnLevelWasLoaded(int sceneId)
        {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            if (null != m_loadEvent)
            {
                m_loadEvent(sceneId);
            }
        }
    }
}
