namespace Client.UI.UICommon
{
    /// <summary>
    /// A picture (model render target or texture); placeholder art has nothing to hold.
    /// </summary>
    public class XUIPicture : XUIObjectBase, IXUIPicture
    {
    }
}
