/*
 * Dialogs join through AddDlg and leave through RemoveDlg. Update and FixedUpdate forward only to
 * visible dialogs, and Update then advances the tweens. Each loop walks a copied array, so dialogs
 * or tweens may be added or removed while the loop runs. Tweens are TweenInfo records that
 * UpdateTween interpolates toward their target and removes when they finish or their transform is
 * destroyed. UIRoot and UICamera stay null until Init runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.UI.UICommon;

namespace Client.UI
{
    /// <summary>
    /// Keeps the loaded dialogs and updates the visible ones, closes dialogs by type, holds the UI
    /// root, its camera and the current touch, and runs the scale and position tweens over frames.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        /// <summary>
        /// One running tween of a transform's local position or scale.
        /// </summary>
        private class TweenInfo
        {
            public Transform target;
            public bool bScale;
            public Vector3 from;
            public Vector3 to;
            public float duration;
            /// <summary>
            /// Seconds since the tween began, summed from Time.deltaTime.
            /// </summary>
            public float elapsed;
        }

        private Transform m_uiRoot = null;
        private Camera m_uiCamera = null;
        private TouchInfo m_currentTouch = new TouchInfo();
        private List<IXUIDlg> m_listDlg = new List<IXUIDlg>();
        private List<TweenInfo> m_listTween = new List<TweenInfo>();

        public Transform UIRoot
        {
            get { return m_uiRoot; }
        }

        public Camera UICamera
        {
            get { return m_uiCamera; }
        }

        public TouchInfo CurrentTouch
        {
            get { return m_currentTouch; }
        }

        public bool IsEventProcessed { get; set; }

        public void Init(IXUITool uiTool, Transform uiRoot)
        {
            m_uiRoot = uiRoot;
            // The camera is the first one found on the root or its active children.
            m_uiCamera = uiRoot.GetComponentInChildren<Camera>();
        }

        public void AddDlg(IXUIDlg dlg)
        {
            // Adding a dialog twice keeps a single entry, so the dialog is updated only once per
            // frame.
            if (!m_listDlg.Contains(dlg))
            {
                m_listDlg.Add(dlg);
            }
        }

        public void RemoveDlg(IXUIDlg dlg)
        {
            m_listDlg.Remove(dlg);
        }

        public void Update()
        {
            foreach (IXUIDlg dlg in m_listDlg.ToArray())
            {
                if (dlg.IsVisible())
                {
                    dlg.Update();
                }
            }
            UpdateTween();
        }

        public void FixedUpdate()
        {
            foreach (IXUIDlg dlg in m_listDlg.ToArray())
            {
                if (dlg.IsVisible())
                {
                    dlg.FixedUpdate();
                }
            }
        }

        /// <summary>
        /// Unloads every dialog.
        /// </summary>
        public void Clear()
        {
            foreach (IXUIDlg dlg in m_listDlg.ToArray())
            {
                dlg.UnLoad();
            }
            // The list is cleared after the loop, so a dialog calling RemoveDlg from UnLoad
            // changes only the live list, not the copy being walked. Running tweens are dropped
            // without reaching their targets.
            m_listDlg.Clear();
            m_listTween.Clear();
        }

        /// <summary>
        /// Hides every visible dialog whose Type has a bit of the mask, persistent ones aside.
        /// </summary>
        public void CloseAllDlg(uint type)
        {
            foreach (IXUIDlg dlg in m_listDlg.ToArray())
            {
                // Type is a bit mask. With mask 3u, a dialog of type 2 matches (2 & 3 = 2) and one
                // of type 4 does not (4 & 3 = 0).
                if (!dlg.IsPersist && 0 != (dlg.Type & type) && dlg.IsVisible())
                {
                    dlg.SetVisible(false);
                }
            }
        }

        public void BeginTweenPosition(GameObject go, float duration, Vector3 pos)
        {
            // The tween starts from the current local position, so a tween that replaces a running
            // one continues from where the object stands.
            BeginTween(go.transform, false, go.transform.localPosition, pos, duration);
        }

        public void BeginTweenScale(GameObject go, float duration, Vector3 scale)
        {
            BeginTween(go.transform, true, go.transform.localScale, scale, duration);
        }

        /// <summary>
        /// A new tween of the same kind on the same transform replaces the running one.
        /// </summary>
        private void BeginTween(Transform target, bool bScale, Vector3 from, Vector3 to, float duration)
        {
            // A position tween and a scale tween on the same transform run side by side; only a
            // tween of the same kind is replaced.
            m_listTween.RemoveAll(tween => tween.target == target && tween.bScale == bScale);
            TweenInfo info = new TweenInfo();
            info.target = target;
            info.bScale = bScale;
            info.from = from;
            info.to = to;
            info.duration = duration;
            m_listTween.Add(info);
        }

        private void UpdateTween()
        {
            foreach (TweenInfo tween in m_listTween.ToArray())
            {
                // A destroyed target compares equal to null through Unity's overloaded operator,
                // so its tween is dropped.
                if (null == tween.target)
                {
                    m_listTween.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                // The factor is clamped to 1, so the last frame lands exactly on the target. For
                // example, a duration of 0.5 with 0.6 elapsed gives 1.2, which is clamped to 1. A
                // zero or negative duration snaps to the target at once.
                float factor = tween.duration > 0f ? Mathf.Clamp01(tween.elapsed / tween.duration) : 1f;
                Vector3 value = Vector3.Lerp(tween.from, tween.to, factor);
                if (tween.bScale)
                {
                    tween.target.localScale = value;
                }
                else
                {
                    tween.target.localPosition = value;
                }
                if (factor >= 1f)
                {
                    m_listTween.Remove(tween);
                }
            }
        }
    }
}
