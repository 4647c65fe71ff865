/*
 * Holds an id and a link back to its list. Index looks the item up in that list on every read, so
 * it is -1 when the item has no list or has been removed. A click runs the base click handler
 * first and then, if the item is enabled and attached, asks the list to select it.
 */
namespace Client.UI.UICommon
{
    /// <summary>
    /// One item of an XUIList; SetText, SetSprite and SetVisible reach its children by path.
    /// </summary>
    public class XUIListItem : XUIObjectBase, IXUIListItem
    {
        private uint m_uId = 0;
        private XUIList m_list = null;

        public uint id
        {
            get { return m_uId; }
            set { m_uId = value; }
        }

        public int Index
        {
            get { return null == m_list ? -1 : m_list.IndexOf(this); }
        }

        public XUIList List
        {
            get { return m_list; }
            set { m_list = value; }
        }

        public void SetText(string strId, string strText)
        {
            IXUILabel label = GetUIObject(strId) as IXUILabel;
            if (null != label)
            {
                label.SetText(strText);
            }
        }

        public bool SetSprite(string strId, string strSpriteName)
        {
            IXUISprite sprite = GetUIObject(strId) as IXUISprite;
            // Returns false, without setting anything, when no widget exists at the path or the
            // widget there is not a sprite.
            return null != sprite && sprite.SetSprite(strSpriteName);
        }

        public void SetVisible(string strId, bool bVisible)
        {
            IXUIObject uiObject = GetUIObject(strId);
            if (null != uiObject)
            {
                uiObject.SetVisible(bVisible);
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (IsEnable && null != m_list)
            {
                m_list.OnItemClick(this);
            }
        }
    }
}
