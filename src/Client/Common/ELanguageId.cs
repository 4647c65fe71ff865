namespace Client.Common
{
    /// <summary>
    /// DataString ids of the start screen's texts.
    /// </summary>
    public enum ELanguageId
    {
        BestKill = 1,
        BestScore = 2,
        CanNotSwich = 4,
        EasyPlay = 5,
        HighPlay = 6,
        KillTip = 7,
        FreeCoinCanGot = 10,
        FreeCoinNextIn = 11,
        FreeCoinTomorrow = 12,
    }
}
