namespace Client.Common
{
    /// <summary>
    /// Item kinds; the numbers are DataItem.TypeID.
    /// </summary>
    public enum EnumFightItemType
    {
        Coin = 0,
        Velocity = 1,
        ReverseCoordinate = 2,
        RestrictMovement = 3,
        ProtectionWithinSeconds = 4,
        Lightbule = 5,
        BreakWall = 6,
        PickupItem = 7,
        SteadyWonderLand = 8,
    }
}
