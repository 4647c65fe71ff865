namespace Client.Common
{
    /// <summary>
    /// Tutorial steps. The steps are entered under their eState_ names and requested under the
    /// older names, which carry the same numbers.
    /// </summary>
    public enum EnumTutorialState
    {
        eState_None = 0,
        eState_Born = 1,
        eState_MoveTutorial = 2,
        eState_AddSpeedSkillTutorial = 3,
        eState_FireSkillTutorial = 4,
        eState_ChangeModelType = 5,
        eState_Tip = 6,
        eState_Finish = 7,

        Start = eState_Born,
        MoveStart = eState_MoveTutorial,
        GotCoin = eState_MoveTutorial,
        ShowMove = eState_AddSpeedSkillTutorial,
        EnterMode3 = eState_FireSkillTutorial,
        Action3 = eState_ChangeModelType,
        Action4 = eState_Tip,
        eTutorialTopGuidState = eState_None,
    }
}
