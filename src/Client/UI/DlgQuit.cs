/*
 * Confirmation dialog for leaving the current game state. OnShow fills both button captions and
 * picks a prompt from the game state machine's current state. The Yes handler reads that state
 * again, then either quits the application or switches back to the main state. The widgets come
 * from DlgQuitBehaviour, whose Init substitutes factory-made widgets for any it cannot find, so
 * the calls here need no null checks.
 */
using UnityEngine;
using Client.UI.UICommon;
using Common;
using Client.GameMain;
using LitJson;
using Client.Game.LogicMoudle.ReplayKit;
using Client.Common;

namespace Client.UI
{
    public class DlgQuit : DlgBase<DlgQuit, DlgQuitBehaviour>
    {
        public override string fileName { get { return "DlgQuit"; } }
        public override void Init()
        {

        }
        public override void Reset()
        {

        }

        public override int layer { get { return -5; } }

        /// <summary>
        /// The No button only hides the dialog; Yes hides it and then acts on the state current at
        /// click time.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_No.RegisterClickEventHandler(OnButton_NoClickHandler);
            uiBehaviour.m_Button_Yes.RegisterClickEventHandler(OnButton_YesClickHandler);
        }

        protected override void OnShow()
        {
            base.OnShow();

            uiBehaviour.m_Label_Yes.SetText(Singleton<LanguageManager>.singleton.GetLabelById(109));
            uiBehaviour.m_Label_No.SetText(Singleton<LanguageManager>.singleton.GetLabelById(107));

            // Any state other than these three leaves m_Label_QuitTip holding whatever text it had
            // before.
            switch (GameStateMachine.GetInstance().CurrentState)
            {
                case EnumStateType.GameStateMain:

                    uiBehaviour.m_Label_QuitTip.SetText(
                        Singleton<LanguageManager>.singleton.GetLabelById(108));

                    break;

                case EnumStateType.GameStateBattle:

                    uiBehaviour.m_Label_QuitTip.SetText(
                        Singleton<LanguageManager>.singleton.GetLabelById(105));

                    break;
                // Tutorial uses label 105, the same as battle, so both states show the same
                // prompt.
                case EnumStateType.GameStateTutorial:

                    uiBehaviour.m_Label_QuitTip.SetText(
                        Singleton<LanguageManager>.singleton.GetLabelById(105));
                    break;

                default:
                    break;
            }
        }

        private bool OnButton_NoClickHandler(IXUIObject uiObject)
        {
            SetVisible(false);

            return true;
        }

        private bool OnButton_YesClickHandler(IXUIObject uiObject)
        {
            SetVisible(false);

            // Hiding happens first in every branch. From the main state the application quits, and
            // from battle or tutorial it changes to the main state. Any other state only closes
            // the dialog.
            switch (GameStateMachine.GetInstance().CurrentState)
            {
                case EnumStateType.GameStateMain:
                    Application.Quit();
                    break;
                case EnumStateType.GameStateBattle:
                    GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateMain);
                    break;
                case EnumStateType.GameStateTutorial:
                    GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateMain);
                    break;
                default:
                    break;
            }
            

            return true;
        }

    }
}
