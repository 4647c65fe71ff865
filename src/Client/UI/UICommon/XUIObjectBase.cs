/*
 * Each widget keeps one handler for each event kind; registering a handler replaces the previous
 * one, and registering null removes it. The enable flag gates only the handler calls. OnPress and
 * OnDrag update the shared touch record before checking that flag, so a disabled widget still
 * tracks the pointer.
 */
using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// Base of every widget. The engine delivers OnClick, OnPress and OnDrag as NGUI does; a widget
    /// turns them into its registered handlers unless SetEnable(false) turned it off. Presses and
    /// drags also feed UIManager's CurrentTouch.
    /// </summary>
    public class XUIObjectBase : MonoBehaviour, IXUIObject
    {
        private bool m_bEnable = true;
        private float m_fAlpha = 1f;
        private ClickEventHandler m_clickEventHandler = null;
        private PressEventHandler m_pressDownEventHandler = null;
        private PressEventHandler m_pressUpEventHandler = null;
        private DragEventHandler m_dragEventHandler = null;

        /// <summary>
        /// Returns gameObject on every call; nothing is stored.
        /// </summary>
        public GameObject CachedGameObject
        {
            get { return gameObject; }
        }

        public Transform CachedTransform
        {
            get { return transform; }
        }

        public float Alpha
        {
            get { return m_fAlpha; }
            set { m_fAlpha = value; }
        }

        public bool IsEnable
        {
            get { return m_bEnable; }
        }

        public IXUIObject GetUIObject(string strPath)
        {
            // The path is relative to this transform and may name nested children with slashes.
            // The result is null when no child matches or the child has no XUIObjectBase.
            Transform child = transform.Find(strPath);
            if (null == child)
            {
                return null;
            }
            return child.GetComponent<XUIObjectBase>();
        }

        public void SetVisible(bool bVisible)
        {
            gameObject.SetActive(bVisible);
        }

        public bool IsVisible()
        {
            // activeSelf ignores the parents, so a widget under a hidden dialog still reports
            // itself visible.
            return gameObject.activeSelf;
        }

        public void SetEnable(bool bEnable)
        {
            m_bEnable = bEnable;
        }

        public void RegisterClickEventHandler(ClickEventHandler handler)
        {
            m_clickEventHandler = handler;
        }

        public void RegisterPressDownEventHandler(PressEventHandler handler)
        {
            m_pressDownEventHandler = handler;
        }

        public void RegisterPressUpEventHandler(PressEventHandler handler)
        {
            m_pressUpEventHandler = handler;
        }

        public void RegisterDragEventHandler(DragEventHandler handler)
        {
            m_dragEventHandler = handler;
        }

        protected virtual void OnClick()
        {
            if (m_bEnable && null != m_clickEventHandler)
            {
                m_clickEventHandler(this);
            }
        }

        private void OnPress(bool bPressed)
        {
            TouchInfo touch = UIManager.singleton.CurrentTouch;
            if (bPressed)
            {
                // A press restarts the touch at the mouse position with no accumulated drag; a
                // release leaves both values as they were.
                touch.Pos = Input.mousePosition;
                touch.TotalDelta = Vector2.zero;
            }
            if (!m_bEnable)
            {
                return;
            }
            PressEventHandler handler = bPressed ? m_pressDownEventHandler : m_pressUpEventHandler;
            if (null != handler)
            {
                handler(this);
            }
        }

        private void OnDrag(Vector2 delta)
        {
            TouchInfo touch = UIManager.singleton.CurrentTouch;
            // Drag deltas add up into TotalDelta from the last press, and Pos moves with them. For
            // example, two drags of (3,0) after a press at (100,50) give a TotalDelta of (6,0) and
            // a Pos of (106,50).
            touch.TotalDelta += delta;
            touch.Pos += delta;
            if (m_bEnable && null != m_dragEventHandler)
            {
                m_dragEventHandler(this, delta);
            }
        }
    }
}
