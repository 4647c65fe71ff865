/*
 * Drives the battle phase of the client state machine. Enter registers SceneLoadedEvent with the
 * scene manager and starts the scene music. A tutorial run is handed to the tutorial manager.
 * Otherwise Enter shows the loading dialog, sets up players and spawns the local role. When the
 * scene manager reports a loaded scene, SceneLoadedEvent sets up items, starts the match timer,
 * swaps the loading dialog for the battle HUD, and lets Run tick the managers each frame. Exit
 * undoes this and returns to the start scene.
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
using Client.Game;



namespace Client.GameMain
{
    class GameStateBattle : IState
    {
        public virtual void Enter()
        {
            XLog.Log.Debug("GameStateGameMain:OnEnter_Start");
            // Registered on entry and removed first in Exit, so the callback is live only while
            // this state is active.
            Singleton<GameSceneManager>.singleton.RegisterSceneLoadedEvent(SceneLoadedEvent);
            Singleton<AudioManager>.singleton.PlayMusic("music_scene");

            if (Singleton<TutorialManager>.singleton.IsTutorialState)
            {
                Singleton<TutorialManager>.singleton.ChangeTutorialState(EnumTutorialState.Start);
            }
            else
            {
                DlgLoading.singleton.SetVisible(true);


                Singleton<PlayerManager>.singleton.Init();
                // The integer overload of Random.Range excludes its upper bound, so the type is 1,
                // 2 or 3.
                int type = UnityEngine.Random.Range(1, 4);
                Singleton<PlayerRole>.singleton.Born(type);
                Singleton<BattleTipInfoManager>.singleton.SendMessageCount = 0;
                XLog.Log.Debug("GameStateGameMain:OnEnter_End");
            }
        }

        public virtual void Exit()
        {
            // Unregistering before LoadScene below keeps the start-scene load from running
            // SceneLoadedEvent and rebuilding the battle HUD.
            Singleton<GameSceneManager>.singleton.UnRegisterSceneLoadedEvent(SceneLoadedEvent);
            Singleton<PlayerManager>.singleton.DeleteAll();
            Singleton<ItemManager>.singleton.DeleteAll();
            UIManager.singleton.CloseAllDlg(2u);
            Singleton<GameSceneManager>.singleton.LoadScene(EnumScene.StartScene, UnityEngine.SceneManagement.LoadSceneMode.Single);
            DlgHeadInfo.singleton.UnLoad();
            Singleton<PlayerRole>.singleton.StopGameTimeProgress();
        }

        public virtual void Run()
        {
            Singleton<ItemManager>.singleton.Update();
            Singleton<PlayerManager>.singleton.Update();
            Singleton<PlayerRole>.singleton.Update();
            Singleton<TutorialManager>.singleton.Update();
        }

        /// <summary>
        /// The scene id is ignored; any scene reported while registered triggers the battle setup.
        /// </summary>
        void SceneLoadedEvent(int sceneId)
        {
            Singleton<ItemManager>.singleton.Init();



            // The match length comes from config, so timing changes need no code edit here.
            Singleton<PlayerRole>.singleton.GameStart(Singleton<ConfigManager>.singleton.MyConfigData.GameTime);

            DlgLoading.singleton.SetVisible(false);
            DlgBattleInfo.singleton.Load();
            DlgBattleInfo.singleton.SetVisible(true);
            DlgKillShow.singleton.SetVisible(true);
            DlgControl.singleton.SetVisible(true);
            DlgJoyStick.singleton.SetVisible(true); //摇杆开启
            DlgHeadInfo.singleton.SetVisible(true);
            DlgMiniMap.singleton.SetVisible(true);


            // The ReplayKit dialog appears only when the manager reports support.
            if (Singleton<ReplayKitManager>.singleton.IsSupportReplayKit)
                DlgReplayKit.singleton.SetVisible(true);
        }

    }
}
