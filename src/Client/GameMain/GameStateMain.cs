/*
 * Runs the main-menu state. Enter shows the game-start dialog, plays the login music and loads the
 * control, joystick and kill dialogs that the battle state later makes visible. It also turns on
 * camera position updates. Exit closes dialogs, copies the stored user name onto the player role
 * and stops its game timer; Run does nothing.
 */
using UILib.Export;
using UnityEngine;
using Client.Common;
using Client.UI;
using Client.Scene;
using Client.Player;
using Client.Data.User;
using Client.Item;
using Client.GameMain;
using Common;
using norleTia.Audio;
using Client.StateMachine;

namespace Client.GameMain
{
    class GameStateMain : IState
    {
        public void Enter()
        {
            DlgGameStart.singleton.SetVisible(true);
            Singleton<AudioManager>.singleton.PlayMusic("music_login");
            DlgControl.singleton.Load();
            DlgJoyStick.singleton.Load();
            DlgKillShow.singleton.Load();

            Singleton<CameraManager>.singleton.SetUpdatePosition(true);
        }

        public void Exit()
        {
            UIManager.singleton.CloseAllDlg(1u);
            // The role's name is refreshed from saved user data on every exit, so a renamed user
            // shows the new name in battle.
            Singleton<PlayerRole>.singleton.Name = Singleton<UserDataCenter>.singleton.BaseData.name;
            Singleton<PlayerRole>.singleton.StopGameTimeProgress();
        }

        public void Run()
        {
        }
    }
}
