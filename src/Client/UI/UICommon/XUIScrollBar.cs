namespace Client.UI.UICommon
{
    /// <summary>
    /// A scroll bar: a bar as XUIProgress, starting at 0.
    /// </summary>
    public class XUIScrollBar : XUIProgress, IXUIScrollBar
    {
        public XUIScrollBar()
        {
            value = 0f;
        }
    }
}
