/*
 * Revive prompt that counts down three seconds of unscaled time after it is shown, draining a
 * progress bar as it goes. It hides itself when time runs out or when the close button is pressed.
 * Pressing the play sprite shows a rewarded interstitial through PluginToolWrapper and then hides
 * the prompt.
 */
using Client.UI.UICommon;
using Common;
using Config;
using norleTia.Platform;
using UnityEngine;

namespace Client.UI
{
    public class DlgRevive : DlgBase<DlgRevive, DlgReviveBehaviour>
    {
        public override string fileName
        {
            get { return "DlgRevive"; }
        }

        public override int layer
        {
            get { return 0; }
        }

        public override void Init()
        {
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Sprite_Play.RegisterClickEventHandler(OnSpritePlayClick);
            uiBehaviour.m_Button_Close.RegisterClickEventHandler(OnButtonCloseClick);
        }

        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                // Unscaled time keeps the countdown running even when Time.timeScale is slowed or
                // set to zero.
                m_fTimeStart = Time.unscaledTime;
            }
        }

        private bool OnSpritePlayClick(IXUIObject uiObject)
        {
            PluginToolWrapper.singleton.ShowRewardedInterstitial();

            SetVisible(false);

            return true;
        }

        private bool OnButtonCloseClick(IXUIObject uiObject)
        {
            GameOver();
            return true;
        }

        public override void Update()
        {
            base.Update();
            const float total = 3f;

            //计算进度
            float time = Time.unscaledTime - m_fTimeStart;
            if (time > total)
            {
                GameOver();
            }
            else
            {
                // Gives the remaining share of the 3 s: 0.75 s after showing, the bar reads (3 -
                // 0.75) / 3 = 0.75.
                float progress = (total - time) / total;
                uiBehaviour.m_ProgressBar_Time.value = progress;
            }
        }

        private void GameOver()
        {
            SetVisible(false);
        }

        private float m_fTimeStart = 0;
    }
}
