/*
 * Shows the defeat summary after the local player loses and offers two ways out: continue in the
 * same battle or leave it. OnShow hides the battle controls and stops the music, fills the
 * localized titles, and writes who caused the defeat, the kill count, the score and the survival
 * time. The remaining-time label is copied from DlgBattleInfo on show and again on every
 * FixedUpdate while visible. The continue button reverses what OnShow hid and revives the player.
 * The exit button saves the kill total and reports events before returning to the main game state.
 */
using UnityEngine;
using System.Text;
using Common;
using Client.UI.UICommon;
using Client.GameMain;
using Client;
using Client.Player;
using Client.Effect;
using Client.Scene;
using norleTia.Audio;
using norleTia.Platform;
using Client.Data.User;

namespace Client.UI
{
    public class DlgContinue : DlgBase<DlgContinue, DlgContinueBehaviour>
    {
        public override string fileName
        {
            get { return "DlgContinue"; }
        }

        public override void Init()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();

            Singleton<AudioManager>.singleton.Play("lose");

            DlgJoyStick.singleton.Init();
            DlgJoyStick.singleton.SetVisible(false);

            DlgControl.singleton.SetVisible(false);

            DlgMiniMap.singleton.SetVisible(false);

            Singleton<AudioManager>.singleton.StopMusic();

            uiBehaviour.m_Label_Score_Title.SetText(Singleton<LanguageManager>.singleton.GetLabelById(3));
            uiBehaviour.m_Label_Time_Title.SetText(Singleton<LanguageManager>.singleton.GetLabelByDesc("SURVIVALTIME"));
            uiBehaviour.m_Label_TimeRemain_Title.SetText(Singleton<LanguageManager>.singleton.GetLabelByDesc("TimeLeft"));
            uiBehaviour.m_Label_Kill_Title.SetText(Singleton<LanguageManager>.singleton.GetLabelByDesc("KILL"));
            uiBehaviour.m_Label_revive.SetText(Singleton<LanguageManager>.singleton.GetLabelByDesc("Revive"));
            uiBehaviour.m_Label_Defeated.SetText(Singleton<LanguageManager>.singleton.GetLabelById(104));
            string tempString = null;
            StringBuilder sb = new StringBuilder();
            PlayerBase sourcePlayer;
            // If the player can't be found by EnemiesId, the "%Name" placeholder is left in the
            // text unchanged; the self-defeat text has no replacement step at all.
            if (Singleton<PlayerRole>.singleton.PlayerBase.LastDeadByOtherAttack)
            {
                sourcePlayer = Singleton<PlayerManager>.singleton.GetPlayer(Singleton<PlayerRole>.singleton.PlayerBase.EnemiesId);
                tempString = Singleton<LanguageManager>.singleton.GetLabelByDesc("Defeated_By_Other");
                sb = sb.Append(tempString);
                if(sourcePlayer != null)
                    sb = sb.Replace("%Name",sourcePlayer.Name);
            }
            else
            {
                tempString = Singleton<LanguageManager>.singleton.GetLabelByDesc("Defeated_By_Self");
                sb = sb.Append(tempString);
            }
            uiBehaviour.m_Label_Desc.SetText(sb.ToString());
            

            uiBehaviour.m_Label_KillCount.SetText(Singleton<PlayerRole>.singleton.LastKillCount.ToString());
            uiBehaviour.m_Label_Score.SetText(Singleton<PlayerRole>.singleton.PlayerBase.LastPoint.ToString());
            // Seconds are rounded up, and minutes are neither capped nor padded: 125.2 s since
            // LastRebornTime becomes 126 and shows "2:06", while 3725 s shows "62:05".
            int time = Mathf.CeilToInt(Time.time - Singleton<PlayerRole>.singleton.PlayerBase.LastRebornTime);
            string realTimeString = (time/60) + ":" + (time%60).ToString("00");
            uiBehaviour.m_Label_Time.SetText(realTimeString);

            // The label's text is copied, not computed, so this label only matches whatever
            // DlgBattleInfo's countdown label shows at this moment.
            uiBehaviour.m_Label_TimeRemain.SetText(DlgBattleInfo.singleton.uiBehaviour.m_Label_TimeCount.GetText());
        }

        public override void Update()
        {
            base.Update();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (IsVisible())
            {
                // Re-copying here keeps the copied countdown moving while the dialog stays open,
                // because OnShow fills it only once.
                uiBehaviour.m_Label_TimeRemain.SetText(DlgBattleInfo.singleton.uiBehaviour.m_Label_TimeCount.GetText());
            }
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Reborn.RegisterClickEventHandler(OnButtonContinueClick);
            uiBehaviour.m_Button_Exit.RegisterClickEventHandler(OnButtonCloseClick);
        }

        private bool OnButtonCloseClick(IXUIObject uiObject)
        {
            Singleton<PlayerRole>.singleton.StopGameTimeProgress();

            // PlayerPrefs.GetInt returns 0 for a missing key, so the first exit stores this
            // battle's KillCount alone; later exits add to the running total, and Save writes it
            // out at once.
            PlayerPrefs.SetInt( "killtotal", PlayerPrefs.GetInt("killtotal")+ (int)Singleton<PlayerRole>.singleton.KillCount );
            PlayerPrefs.Save();
            // Only the two listed scenes send per-scene events; any other scene index sends none
            // of them.
            if(Singleton<GameSceneManager>.singleton.SceneIndex == (int)eSCENE_SERVER_ID.SCENE_ID_NELAKE)
            {
                Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("NL_disconnect");
                Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("NL_dis_kill",(int)Singleton<PlayerRole>.singleton.KillCount);
                Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("NL_dis_death",(int)Singleton<PlayerRole>.singleton.DeathCount);
            }
            else if(Singleton<GameSceneManager>.singleton.SceneIndex == (int)eSCENE_SERVER_ID.SCENE_ID_VALLEY)
            {
                Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("HL_disconnect");
                Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("HL_dis_kill",(int)Singleton<PlayerRole>.singleton.KillCount);
                Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("HL_dis_death",(int)Singleton<PlayerRole>.singleton.DeathCount);
            }
            // This check is independent of the scene, so in a first battle it adds one more event
            // to any per-scene ones.
            if (Singleton<UserDataCenter>.singleton.BattleData.isFristBattle) {
                Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("SHOW_disconnect");
            }
            GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateMain);
            return true;
        }

        private bool OnButtonContinueClick(IXUIObject uiObject)
        {
            Singleton<AudioManager>.singleton.Play("button_effect");
            // The dialog hides itself first, then shows the joystick, controls and minimap that
            // OnShow hid.
            SetVisible(false);

            DlgJoyStick.singleton.SetVisible(true);

            DlgControl.singleton.SetVisible(true);
            DlgMiniMap.singleton.SetVisible(true);
            Singleton<AudioManager>.singleton.PlayMusic("music_scene");
            // If the player is not dead when continuing, no revive happens and only the time scale
            // is set back to normal speed.
            if (Singleton<PlayerRole>.singleton.IsDead)
            {
                Singleton<PlayerRole>.singleton.Reborn(true);
            }
            else
            {
                Time.timeScale = 1.0f;
            }
            
            return true;
        }
    }
}
