namespace Client.Common
{
    /// <summary>
    /// State of the screen recording button.
    /// </summary>
    public enum EnumReplayKitState
    {
        IDLE,
        RECORDING,
    }
}
