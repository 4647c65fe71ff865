namespace Client.Common
{
    /// <summary>
    /// Free coin state. FreeCoinManager sets the lower-case names and DlgGameStart reads the others,
    /// which carry the same numbers.
    /// </summary>
    public enum FreeCoinState
    {
        CantReceive = 0,
        CanReceive = 1,
        ReceiveEnough = 2,

        free = CantReceive,
        canReceive = CanReceive,
        Defective = ReceiveEnough,
    }
}
