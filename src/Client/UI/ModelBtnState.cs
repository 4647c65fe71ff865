namespace Client.UI
{
    /// <summary>
    /// State of the store model's action button.
    /// </summary>
    public enum ModelBtnState
    {
        Buy,
        Used,
        Shared,
    }
}
