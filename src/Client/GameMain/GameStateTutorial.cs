/*
 * Overrides every entry point of the battle state with an empty body. Entering, running or leaving
 * this state therefore does none of the battle setup, per-frame updates or teardown.
 */
using UnityEngine;
using UILib.Export;
using Client.Common;
using Client.UI;
using Client.Player;
using Client.Scene;
using Client.Item;
using Client.GameMain;
using Config;
using Common;
using norleTia.Audio;
using LitJson;
using Client.StateMachine;
using Client.Data.User;
using Client.Game.LogicMoudle.ReplayKit;
using Client.Tutorial;
using Client.BattleTip;

namespace Client.GameMain
{
    class GameStateTutorial : GameStateBattle
    {
        public override void Enter()
        {
        }

        public override void Exit()
        {
        }

        public override void Run()
        {
        }
    }
}
