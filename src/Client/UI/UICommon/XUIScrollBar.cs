using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// A scroll bar; value is kept within 0..1.
    /// </summary>
    public class XUIScrollBar : XUIObjectBase, IXUIScrollBar
    {
        private float m_fValue = 0f;

        public float value
        {
            get { return m_fValue; }
            set { m_fValue = Mathf.Clamp01(value); }
        }
    }
}
