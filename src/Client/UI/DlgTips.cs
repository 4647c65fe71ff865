/*
 * Shows a tip prompt that offers a reward-ad option only when an ad is ready. OnShow checks
 * readiness: if an ad is ready, Gain is shown and OK moves to x = -140 beside it; otherwise an ad
 * load is requested, Gain is hidden and OK is centred. Quit and OK both just close the prompt,
 * while Gain opens DlgADTips and closes this one.
 */
using Client.GameMain;
using Client.UI.UICommon;
using Common;
using norleTia.Platform;
using UILib.Export;
using UnityEngine;

namespace Client.UI
{
    public class DlgTips : DlgBase<DlgTips, DlgTipsBehaviour>
    {
        public override string fileName
        {
            get { return "DlgTips"; }
        }
        public override void Init()
        {
        }

        protected override void OnShow()
        {
            if (PluginToolWrapper.singleton.HeyzapSDK_IsRewardVideoAdReady())
            {
                uiBehaviour.m_Button_Gain.SetVisible(true);
                // OK takes its y and z from the Gain button, so the two stay on one row.
                uiBehaviour.m_Button_OK.CachedTransform.localPosition = new Vector3(-140, uiBehaviour.m_Button_Gain.CachedTransform.localPosition.y, uiBehaviour.m_Button_Gain.CachedTransform.localPosition.z);
            }
            else
            {
                PluginToolWrapper.singleton.HeyzapSDK_LoadRewardVideoAd();
                uiBehaviour.m_Button_Gain.SetVisible(false);
                uiBehaviour.m_Button_OK.CachedTransform.localPosition = new Vector3(0, uiBehaviour.m_Button_Gain.CachedTransform.localPosition.y, uiBehaviour.m_Button_Gain.CachedTransform.localPosition.z);
            }

            uiBehaviour.m_Label_Tips.SetText(LanguageManager.singleton.GetLabelById(96));
            uiBehaviour.m_Label_Gain.SetText(LanguageManager.singleton.GetLabelById(97));
            uiBehaviour.m_Label_OK.SetText(LanguageManager.singleton.GetLabelById(78));
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Quit.RegisterClickEventHandler(OnButtonQuitClicked);
            uiBehaviour.m_Button_OK.RegisterClickEventHandler(OnButtonQuitClicked);
            uiBehaviour.m_Button_Gain.RegisterClickEventHandler(OnButtonGainClicked);
        }

        /// <summary>
        /// Shared by Quit and OK, so both close the dialog with no other effect.
        /// </summary>
        private bool OnButtonQuitClicked(IXUIObject uiObject)
        {
            SetVisible(false);
            return true;
        }

        private bool OnButtonGainClicked(IXUIObject uiObject)
        {
            DlgADTips.singleton.SetVisible(true);
            SetVisible(false);
            return true;
        }
    }
}
