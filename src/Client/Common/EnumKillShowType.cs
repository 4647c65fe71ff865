namespace Client.Common
{
    /// <summary>
    /// Kill streak titles. PlayerBase sets the EKST_ names and the kill feed reads the KILL_HIT_
    /// names, which carry the same numbers; the titles are DataString 19–30.
    /// </summary>
    public enum EnumKillShowType
    {
        KILL_HIT_0 = 0,
        KILL_HIT_1 = 1,
        KILL_HIT_2 = 2,
        KILL_HIT_3 = 3,
        KILL_HIT_5 = 4,
        KILL_HIT_10 = 5,
        KILL_HIT_15 = 6,
        KILL_HIT_20 = 7,
        KILL_HIT_25 = 8,
        KILL_HIT_MANHUNT = 9,
        KILL_HIT_DIE_HARD = 10,
        KILL_HIT_TERMINAL = 11,
        KILL_HIT_END_ENEMY = 12,

        EKST_DUMMY = KILL_HIT_0,
        EKST_FIRSTKILL = KILL_HIT_1,
        EKST_DOUBLEKILL = KILL_HIT_2,
        EKST_TRIPLEKILL = KILL_HIT_3,
        EKST_QUADRAKILL = KILL_HIT_5,
        EKST_PENTAKILL = KILL_HIT_10,
        EKST_AXEKILL = KILL_HIT_15,
        EKST_MORNSTARKILL = KILL_HIT_20,
        EKST_HAMMERKILL = KILL_HIT_25,
        EKST_SPEARKILL = KILL_HIT_MANHUNT,
        EKST_LEGENDKILL = KILL_HIT_DIE_HARD,
    }
}
