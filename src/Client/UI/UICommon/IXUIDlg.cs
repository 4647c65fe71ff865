namespace Client.UI.UICommon
{
    /// <summary>
    /// What UIManager needs of a loaded dialog, whatever its class.
    /// </summary>
    public interface IXUIDlg
    {
        bool IsPersist { get; }
        uint Type { get; }
        bool IsVisible();
        void SetVisible(bool bIsVisible);
        void Update();
        void FixedUpdate();
        void UnLoad();
    }
}
