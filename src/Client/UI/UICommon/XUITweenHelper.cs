using System;
using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// A tween on a widget. It runs while enabled and active, once over duration seconds of frames,
    /// then turns itself off and calls the finished handler. Placeholder art has nothing to move, so
    /// both directions only take the time.
    /// </summary>
    public class XUITweenHelper : MonoBehaviour, ITweenHelper
    {
        public float duration = 0.5f;
        private float m_fElapsed = 0f;
        private Action m_onFinishedHandler = null;

        public void Play(bool isForward)
        {
            m_fElapsed = 0f;
            enabled = true;
        }

        public void RegisterFinishedEventHandler(Action onFinishedHandler)
        {
            m_onFinishedHandler = onFinishedHandler;
        }

        public void Reset()
        {
            m_fElapsed = 0f;
        }

        public void SetEnable(bool isEnable)
        {
            // Turning a stopped tween on plays it again from the start.
            if (isEnable && !enabled)
            {
                m_fElapsed = 0f;
            }
            enabled = isEnable;
        }

        public bool IsEnable()
        {
            return enabled;
        }

        public bool IsError()
        {
            return duration <= 0f;
        }

        private void Update()
        {
            m_fElapsed += Time.deltaTime;
            if (m_fElapsed < duration)
            {
                return;
            }
            enabled = false;
            if (null != m_onFinishedHandler)
            {
                m_onFinishedHandler();
            }
        }
    }
}
