/*
 * Identifiers for game states; DlgTutorial passes GameStateBattle to GameStateMachine.ChangeState.
 */
using Client.StateMachine;
using Common;
using Client.GameMain;
using UnityEngine;

public enum EnumStateType
{
    Default = 0,
    GameStateMain = 1,
    GameStateBattle =  2,
    GameStateTutorial = 3,
}
