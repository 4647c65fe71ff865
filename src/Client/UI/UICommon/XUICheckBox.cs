/*
 * A click on an enabled box flips m_bChecked before calling the check handler, so the handler
 * reads the new state. The base click runs afterwards in either case and makes its own enable
 * check.
 */
namespace Client.UI.UICommon
{
    /// <summary>
    /// A check box: a click toggles it and calls the check handler.
    /// </summary>
    public class XUICheckBox : XUIObjectBase, IXUICheckBox
    {
        private bool m_bChecked = false;
        private CheckEventHandler m_checkEventHandler = null;

        /// <summary>
        /// Setting bChecked from code calls no handler.
        /// </summary>
        public bool bChecked
        {
            get { return m_bChecked; }
            set { m_bChecked = value; }
        }

        public void RegisterOnCheckEventHandler(CheckEventHandler handler)
        {
            m_checkEventHandler = handler;
        }

        protected override void OnClick()
        {
            if (IsEnable)
            {
                m_bChecked = !m_bChecked;
                if (null != m_checkEventHandler)
                {
                    m_checkEventHandler(this);
                }
            }
            base.OnClick();
        }
    }
}
