/*
 * Tutorial dialog logic: on show it localizes its labels and hides the guide, the start button and
 * the continue label, then a one-second coroutine enables the button and shows the label. Tapping
 * start closes the dialog, and on the player's first battle it also enters tutorial mode, swaps
 * the intro widgets for the top guide and switches the game state machine to battle.
 * RefreshTopGuidContent, CloseTopGuidContent and StartTutorialBattle let the guide text be shown,
 * hidden or closed after a delay. Widgets are reached through uiBehaviour, a DlgTutorialBehaviour,
 * and coroutines run on the GameBehaviour singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility.Export;
using UILib.Export;
using Common;
using Client.Data.User;
using Client.GameMain;
using Client.Skill;
using Client.Item;
using Client.Player;
using Client.Scene;
using Client.Tutorial;
using Client.Common;
using norleTia.Platform;
namespace Client.UI
{
    public class DlgTutorial : UICommon.DlgBase<DlgTutorial, DlgTutorialBehaviour>
    {
        private Utility.Export.IXLog m_log = XLog.GetLog<DlgTutorial>();
        public override System.String fileName
        {
            get { return "DlgTutorial"; }
        }

        /// <summary>
        /// The dialog reports the login bit of EnumDlgType as its type.
        /// </summary>
        public override System.UInt32 Type
        {
            get { return (uint)UICommon.EnumDlgType.eDlgType_Login; }
        }

        public override void Init()
        {
         }

        public override void Reset()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();
            SetMutilLanguage();
            // The start button stays disabled until the delayed coroutine enables it, so a tap
            // during the first second does nothing.
            uiBehaviour.m_Label_continue.SetVisible(false);
            uiBehaviour.m_Button_StartTutorial.SetEnable(false);
            uiBehaviour.m_Sprite_GuideBG.SetVisible(false);
            uiBehaviour.m_Label_GuideContent.SetVisible(false);
           
            PluginToolWrapper.singleton.ToggleUMEvent("t_method_open");
            // The flag is set once and never reset in this class, so only the first show of this
            // instance schedules the delayed reveal.
            if (!m_bIsShowTapCotinueLabele)
            {
                GameBehaviour.Instance.StartCoroutine(DealyShowTapCotinueLabel());
            }
        }

        private bool m_bIsShowTapCotinueLabele = false;
        private IEnumerator DealyShowTapCotinueLabel()
        {
            // Set before the wait so a second show during the one-second delay does not start a
            // second coroutine.
            m_bIsShowTapCotinueLabele = true;
            yield return new WaitForSeconds(1.0f);
            uiBehaviour.m_Button_StartTutorial.SetEnable(true);
            uiBehaviour.m_Label_continue.SetVisible(true);
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_StartTutorial.RegisterClickEventHandler(StartTutorial);
         }
        /// <summary>
        /// Always returns true; when it is not the first battle the dialog is only hidden and no
        /// tutorial or battle is started.
        /// </summary>
        private bool StartTutorial(UICommon.IXUIObject uiObject)
        {
            SetVisible(false);
            if (UserDataCenter.singleton.BattleData.isFristBattle == true)
            {
                // Tutorial mode is turned on before the state change below, so the battle state
                // already sees it set.
                TutorialManager.singleton.IsTutorialState = true;
                uiBehaviour.m_Label_gesture.SetVisible(false);
                uiBehaviour.m_Label_left.SetVisible(false);
                uiBehaviour.m_Label_right.SetVisible(false);
                uiBehaviour.m_Sprite_left.SetVisible(false);
                uiBehaviour.m_Sprite_Right.SetVisible(false);
                uiBehaviour.m_Sprite_StartBg.SetVisible(false);
                uiBehaviour.m_Label_continue.SetVisible(false);
                uiBehaviour.m_Button_StartTutorial.SetVisible(false);
                uiBehaviour.m_Button_StartTutorial.SetEnable(false);
                uiBehaviour.m_Sprite_GuideBG.SetVisible(true);
                uiBehaviour.m_Label_GuideContent.SetVisible(true);
                PluginToolWrapper.singleton.ToggleUMEvent("tTouchBG");
                StartPlayGame();
                return true;
            }
            else
                
                return true;
        }
        /// <summary>
        /// Moves the tutorial to its top-guide state, logs the event, and hides the whole dialog
        /// three seconds later.
        /// </summary>
        public bool StartTutorialBattle()
        {
            TutorialManager.singleton.ChangeTutorialState(EnumTutorialState.eTutorialTopGuidState);
            PluginToolWrapper.singleton.ToggleUMEvent("tOkButton");
            GameBehaviour.Instance.StartCoroutine(DealyCloseTutorialPanel());
            return true;
        }
        IEnumerator DealyCloseTutorialPanel()
        {
            yield return new WaitForSeconds(3f);
            SetVisible(false);
        }
        public void CloseTopGuidContent()
        {
            uiBehaviour.m_Sprite_GuideBG.SetVisible(false);
            uiBehaviour.m_Label_GuideContent.SetVisible(false);
        }
        /// <summary>
        /// The dialog is made visible first, because the guide widgets sit inside it and would stay
        /// hidden if it was closed.
        /// </summary>
        public void RefreshTopGuidContent(string guidContent)
        {
            SetVisible(true);
            uiBehaviour.m_Sprite_GuideBG.SetVisible(true);
            uiBehaviour.m_Label_GuideContent.SetVisible(true);
            uiBehaviour.m_Label_GuideContent.SetText(guidContent);
        }
        /// <summary>
        /// Label text comes from LanguageManager by id; id 43 fills all three continue labels, so
        /// they always read the same.
        /// </summary>
        private void SetMutilLanguage()
        {
             uiBehaviour.m_Label_continue.SetText(LanguageManager.singleton.GetLabelById(43));

             uiBehaviour.m_Label_modeContinue.SetText(LanguageManager.singleton.GetLabelById(43));
             uiBehaviour.m_Label_popContinue.SetText(LanguageManager.singleton.GetLabelById(43));
             uiBehaviour.m_Label_gesture.SetText(LanguageManager.singleton.GetLabelById(44));

             uiBehaviour.m_Label_left.SetText(LanguageManager.singleton.GetLabelById(45));
             uiBehaviour.m_Label_right.SetText(LanguageManager.singleton.GetLabelById(46));
             uiBehaviour.m_Label_popDesc.SetText(LanguageManager.singleton.GetLabelById(61));
             uiBehaviour.m_Label_modeDesc.SetText(LanguageManager.singleton.GetLabelById(62));

             uiBehaviour.m_Label_popEnemy.SetText(LanguageManager.singleton.GetLabelById(63));
        }
     
        /// <summary>
        /// 新手指引过程中开始游戏
        /// </summary>
        private void StartPlayGame()
        {
            // Changing to GameStateBattle hands control to the state machine; this dialog does not
            // wait for the change.
            GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateBattle);
        }
    }
}
