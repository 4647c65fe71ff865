using System;
using System.IO;
using System.Reflection;
using Client.Common;
using Client.GameMain;
using Client.Item;
using Client.Player;
using Client.UI;
using Client.UI.UICommon;
using Game;
using Host;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// The game inside the test process, on the host's start scene: a new game on a save of its own, a
    /// battle entered from the menu and left as the game leaves it, and what the game prints meanwhile.
    /// </summary>
    internal static class InProcess
    {
        private static readonly string s_strDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");

        /// <summary>
        /// The start scene built anew on a fresh save, with new PlayerPrefs: a new game in the menu. A battle
        /// an earlier test left is ended first, while its scene is still there. Returns the save folder.
        /// </summary>
        public static string StartGame()
        {
            Leave();
            string save = HostRun.NewSave();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", save);
            PlayerPrefs.DeleteAll();
            EngineHost.Reset();
            // a new game's item pools and top list clock: an earlier battle's pooled items and its time
            // went with the reset
            typeof(Common.Singleton<ItemManager>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(DlgBattleInfo).GetField("m_fLastUpdateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(DlgBattleInfo.singleton, 0f);
            GameScene.Build();
            EngineHost.Steps(5);
            return save;
        }

        /// <summary>
        /// A new game whose player has done the tutorial (and, for scene 2, made the 50 kills that open it)
        /// picks the scene with the menu's arrows (the left one stops at 1) and starts; returns the role once
        /// the scene is loaded, on an arena cleared of items and their spawning stopped, so none lies in a
        /// run's way.
        /// </summary>
        public static PlayerBase StartBattle(int scene = 1)
        {
            StartGame();
            PlayerPrefs.SetString("isTutorialFinish", "true");
            PlayerPrefs.SetInt("killtotal", 2 == scene ? 50 : 0);
            DlgGameStart.singleton.SetVisible(true);
            DlgGameStartBehaviour start = DlgGameStart.singleton.uiBehaviour;
            Click(1 == scene ? start.m_Button_LeftSwitch : start.m_Button_RightSwitch);
            Click(start.m_Button_StartPlay);
            EngineHost.Steps(5);
            ItemManager.singleton.IsAllowUpdateItem = false;
            ItemManager.singleton.DeleteAll();
            return PlayerRole.singleton.PlayerBase;
        }

        /// <summary>
        /// Ends a battle as the game does, while its scene is still there, and puts the save folder back.
        /// </summary>
        public static void Leave()
        {
            if (GameStateMachine.GetInstance().IsCurrentStateEquals(EnumStateType.GameStateBattle))
            {
                GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateMain);
            }
            // players made outside a battle (by a scene step) go too
            PlayerManager.singleton.DeleteAll();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", s_strDataDir);
        }

        /// <summary>
        /// An opponent made as the spawner makes them, put there and held still, neither dashing nor boosting.
        /// </summary>
        public static PlayerAI Opponent(int type, Vector3 pos)
        {
            PlayerAI ai = (PlayerAI)PlayerManager.singleton.CreatePlayerAI(type, 0);
            ai.IsAIUseFireSkill = ai.IsAIUseAddSpeedSkill = false;
            ai.SetPosition(pos);
            ai.SetSpeed(0);
            return ai;
        }

        public static void Eat(PlayerBase player, int coins)
        {
            DataItem coin = DataItemManager.Instance.GetDataById(CommonDefine.COIN_ITEM_ID);
            for (int i = 0; i < coins; ++i)
            {
                ItemManager.singleton.ProcessPlayerItem(coin, player);
            }
        }

        public static void Click(IXUIObject widget)
        {
            widget.CachedGameObject.SendMessage("OnClick");
            EngineHost.Step();
        }

        /// <summary>
        /// What the action writes to standard output, where XLog and the host's views write.
        /// </summary>
        public static string Printed(Action action)
        {
            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(stdout);
            }
            return output.ToString();
        }
    }
}
