/*
 * Shows a rewarded-ad offer. OnShow fills in the coins per ad, a description and how many ads
 * remain. The watch button starts an ad only while the remaining count is above zero, with
 * GetADreward as the success callback. GetADreward then spends one ad, adds the coins, saves user
 * data and refreshes the labels. It also plays the gain animation and tells any visible start or
 * store dialog to refresh its coin display one second later. Closing the dialog refreshes the
 * start dialog's free-coin and add-coin state.
 */
using UnityEngine;
using Client.UI.UICommon;
using Common;
using norleTia.Platform;
using Client.GameMain;
using Client.Data.User;
using Client.Player;
using Config;
using LitJson;

namespace Client.UI
{
	public class DlgADTips : DlgBase<DlgADTips, DlgADTipsBehaviour>
	{
		public override string  fileName
		{
			get
			{
				return "DlgADTips";
			}
		}

		public override void Init()
		{
		}

		public override void Reset()
		{

		}

		protected override void OnShow()
		{
			base.OnShow ();
			uiBehaviour.m_Label_GainValue.SetText ("x "+Singleton<ConfigManager> .singleton.GetADCoin());	

			uiBehaviour.m_Label_Des.SetText (Singleton<LanguageManager>.singleton.GetLabelById(79));	
			// Label 80 is used as a format string whose placeholder gets the remaining ad count,
			// and GetADreward reuses it after a reward.
			uiBehaviour.m_Label_Remain.SetText (string.Format(Singleton<LanguageManager>.singleton.GetLabelById(80),Singleton<UserDataCenter>.singleton.BaseData.GetRemainADTime().ToString()));

		}

		public override void RegisterEvent()
		{
			uiBehaviour.m_Button_WatchAD.RegisterClickEventHandler(OnADButtonClicked);
			uiBehaviour.m_Button_Close.RegisterClickEventHandler(OnCloseButtonClicked);
		}
			

		bool OnADButtonClicked(IXUIObject uiObject)
		{
			// With no ads left the click does nothing, so no callback is registered and no ad
			// plays.
			if (Singleton<UserDataCenter> .singleton.BaseData.GetRemainADTime () > 0) {

				PluginToolWrapper.singleton.RegisterHeyzapSDKWatchRewardVideoAdSuccessCallBack (GetADreward);
				PluginToolWrapper.singleton.HeyzapSDK_ShowRewardVideoAd ();
			}

            return true;
		}

		bool OnCloseButtonClicked(IXUIObject uiObject)
		{
			SetVisible (false);
            if (DlgGameStart.singleton.IsVisible())
            {
                DlgGameStart.singleton.RefreshFreeCoinButtonVisible();
                DlgGameStart.singleton.RefreshAddCoinState();
            }


            return true;
		}



        /// <summary>
        /// Time.time of the last granted reward; 0 means none has been granted since this dialog
        /// object was created.
        /// </summary>
        float lastADTime = 0;

		void GetADreward()
		{
			// Callbacks within 5 seconds of a reward are dropped: a reward at 100.0 makes one at
			// 102.3 ignored and one at 106.0 accepted.
			if (lastADTime != 0) {
				if (Time.time - lastADTime < 5) {
					//防止瞬间访问原生插件的多个Add2User（）事件
					return;
				}
			}
				
			// Both the before and after coin totals go to the delayed refresh below.
			int coinBefore=Singleton<UserDataCenter> .singleton.BaseData.coin;

				
			Singleton<UserDataCenter> .singleton.BaseData.MinusRemainADTime ();	
			Singleton<UserDataCenter> .singleton.BaseData.coin += Singleton<ConfigManager>.singleton.GetADCoin();
			int coinAfter=Singleton<UserDataCenter> .singleton.BaseData.coin;

			// Saving right after the change stores the spent ad and the added coins together.
			Singleton<UserDataCenter> .singleton.Save ();

			lastADTime=Time.time;

			uiBehaviour.m_Label_Remain.SetText (string.Format(Singleton<LanguageManager>.singleton.GetLabelById(80),Singleton<UserDataCenter>.singleton.BaseData.GetRemainADTime().ToString()));
			uiBehaviour.m_Label_CoinGain.SetVisible(true);
			uiBehaviour.m_Label_CoinGain.SetText(("+" + Singleton<ConfigManager>.singleton.GetADCoin().ToString()));
			uiBehaviour.m_Label_CoinGain.CachedGameObject.GetComponent<Animation>().Play();

			// Each refresh is delayed by 1 second and runs only for a dialog that is visible now.
			if(DlgGameStart.singleton.IsVisible())
				GameBehaviour.Instance.StartCoroutine (DlgGameStart.singleton.DelayRefreshCoins (1f,coinBefore,coinAfter));		

			if (DlgStore.singleton.IsVisible ())
				GameBehaviour.Instance. StartCoroutine (DlgStore.singleton.DelayRefreshCoins(1f,coinBefore,coinAfter));
		}
	
	}
}
