namespace Client.UI.UICommon
{
    /// <summary>
    /// A button; its clicks and presses reach the handlers through XUIObjectBase.
    /// </summary>
    public class XUIButton : XUIObjectBase, IXUIButton
    {
    }
}
