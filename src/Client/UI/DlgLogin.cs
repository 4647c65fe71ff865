/*
 * Login screen that prefills a random player name and shows the saved mute option in a checkbox.
 * On Play it stores the name and switches the game state machine to battle. Init fills the
 * widgets, and RegisterEvent wires the play, appraise, sound and name-input handlers. Several
 * handlers report to PluginToolWrapper.LogBehaviour, each with its own numeric code, and the
 * appraise button forwards to the store rating call.
 */
using Client;
using Client.Data;
using Client.GameMain;
using Client.Player;
using Client.UI;
using Client.UI.UICommon;
using Common;
using Config;
using norleTia;
using norleTia.Audio;
using norleTia.Platform;
using System;

namespace Client.UI
{
    public class DlgLogin : DlgBase<DlgLogin, DlgLoginBehaviour>
    {
        public override string fileName
        {
            get { return "DlgLogin"; }
        }

        public override uint Type
        {
            get
            {
                return (uint)EnumDlgType.eDlgType_Login;
            }
        }

        public override void Init()
        {
            uiBehaviour.m_Input_Name.SetText(NameConfigMgr.singleton.GetRandomName());
            uiBehaviour.m_Checkbox_Sound.bChecked = UserOptions.Singleton.MuteSound;
            PluginToolWrapper.singleton.LogBehaviour(2);
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Play.RegisterClickEventHandler(OnButtonPlayClick);
            uiBehaviour.m_Button_Appraise.RegisterClickEventHandler(OnButtonAppraiseClick);
            uiBehaviour.m_Checkbox_Sound.RegisterOnCheckEventHandler(OnCheckboxSoundCheck);
            uiBehaviour.m_Input_Name.RegisterClickEventHandler(OnInputClick);
        }

        private bool OnButtonPlayClick(IXUIObject uiObject)
        {
            string name = uiBehaviour.m_Input_Name.GetText();
            // An empty input falls back to a fixed name, so PlayerRole is never given an empty
            // name.
            if (string.IsNullOrEmpty(name))
            {
                name = "It's me";
            }
            // The same name becomes both the display name and UserId. PlayerId is always 3, and
            // the config is saved before the state changes to battle.
            PlayerRole.singleton.Name = name;
            UserOptions.Singleton.PlayerId = 3;
            UserOptions.Singleton.UserId = name;
            UserOptions.Singleton.SaveUserConfig();
            GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateBattle);
            PluginToolWrapper.singleton.LogBehaviour(4);
            return true;
        }

        private bool OnButtonAppraiseClick(IXUIObject uiObject)
        {
            PluginToolWrapper.singleton.AppraiseInStore();
            return true;
        }

        private bool OnCheckboxSoundCheck(IXUICheckBox uiCheckbox)
        {
            // Checked means muted. The value goes both to the live audio manager and to
            // UserOptions, which Init reads back to set the checkbox.
            AudioManager.singleton.IsMuted = uiCheckbox.bChecked;
            UserOptions.Singleton.MuteSound = uiCheckbox.bChecked;
            return true;
        }

        private bool OnInputClick(IXUIObject uiObject)
        {
            PluginToolWrapper.singleton.LogBehaviour(3);
            return true;
        }
    }
}
