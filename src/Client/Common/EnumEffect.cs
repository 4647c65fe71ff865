namespace Client.Common
{
    /// <summary>
    /// Effects shown on a player; the numbers are DataEffect ids. Ids 1 to 3 are the attack, born
    /// and hit effects that the player code plays by number.
    /// </summary>
    public enum EnumPlayerEffect
    {
        eEffect_Player_Curse = 4,
        eEffect_Player_Protect = 5,
        eEffect_Player_SpeedAdd = 6,
        eEffect_Player_SpeedDown = 7,
        eEffect_Player_Stiff = 8,
        eEffect_Player_Stop = 9,
    }

    /// <summary>
    /// One-off effects of kills, level-ups and revivals; the numbers are DataEffect ids.
    /// </summary>
    public enum EnumNormalEffect
    {
        eEffect_Killed = 11,
        eEffect_LevelUp = 12,
        eEffect_Player_Revive = 13,
    }

    /// <summary>
    /// Tutorial hint effects; the numbers are DataEffect ids.
    /// </summary>
    public enum EnumUIEffect
    {
        eTips_Airwall = 21,
        eTips_Arrow = 22,
        eTips_ArrowRound = 23,
        eTips_Button = 24,
        eTips_Gesture = 25,
        eTips_Node = 26,
    }
}
