using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// A progress bar; value is kept within 0..1.
    /// </summary>
    public class XUIProgress : XUIObjectBase, IXUIProgress
    {
        private float m_fValue = 1f;

        public float value
        {
            get { return m_fValue; }
            set { m_fValue = Mathf.Clamp01(value); }
        }
    }
}
