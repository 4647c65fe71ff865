/*
 * Single-button toggle that starts and stops recording through the ReplayKitManager singleton,
 * swapping between a record sprite and a stop sprite. OnShow resyncs the local state from the
 * manager's IsRecording, and each click flips it.
 */
using UnityEngine;
using Client.UI.UICommon;
using Client.Game.LogicMoudle.ReplayKit;
using Client.Common;
using Common;

namespace Client.UI
{
    public class DlgReplayKit : DlgBase<DlgReplayKit, DlgReplayKitBehaviour>
    {
        public override string fileName { get { return "DlgReplayKit"; } }

        /// <summary>
        /// Local toggle state. Every show takes it from the recorder.
        /// </summary>
        EnumReplayKitState m_buttonState = EnumReplayKitState.IDLE;

        public override void Init()
        {

        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Handler.RegisterClickEventHandler(OnButton_HandlerClick);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // A recording started before the dialog was hidden still shows the stop icon.
            m_buttonState = Singleton<ReplayKitManager>.singleton.IsRecording ? EnumReplayKitState.RECORDING : EnumReplayKitState.IDLE;
            uiBehaviour.m_Sprite_Record.SetVisible(m_buttonState == EnumReplayKitState.IDLE);
            uiBehaviour.m_Sprite_Stop.SetVisible(m_buttonState == EnumReplayKitState.RECORDING);
        }

        /// <summary>
        /// Decides from the cached m_buttonState rather than asking IsRecording again, so the
        /// button and the manager agree only as far as the last OnShow or click synced them. Each
        /// branch sets the state and both sprites together, so exactly one icon is visible.
        /// </summary>
        bool OnButton_HandlerClick(IXUIObject xuiobject)
        {
            switch (m_buttonState)
            {
                case EnumReplayKitState.IDLE:
                    Singleton<ReplayKitManager>.singleton.StartRecord();
                    m_buttonState = EnumReplayKitState.RECORDING;
                    uiBehaviour.m_Sprite_Record.SetVisible(false);
                    uiBehaviour.m_Sprite_Stop.SetVisible(true);
                    break;
                case EnumReplayKitState.RECORDING:
                    // Stopping goes through StopAndDelayShowRecord rather than a plain stop. The
                    // button returns to IDLE immediately after the call.
                    Singleton<ReplayKitManager>.singleton.StopAndDelayShowRecord();
                    m_buttonState = EnumReplayKitState.IDLE;
                    uiBehaviour.m_Sprite_Record.SetVisible(true);
                    uiBehaviour.m_Sprite_Stop.SetVisible(false);
                    break;
            }

            return true;
        }
    }
}
