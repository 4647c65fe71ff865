/*
 * Drives the start screen: it shows the player's name, best kill and score, coin balance and a
 * two-entry level picker, and it launches the chosen battle scene. Level choice is a clamped
 * 1-based index shared by the switch buttons, the start button and LoadBattleScene, which casts it
 * straight to EnumScene. The free-coin button follows FreeCoinManager's state. A coroutine counts
 * m_countDownFreeCoinTime down once a second while FixedUpdate formats it as HH:MM and refreshes
 * the button when it reaches zero. Init must run before the level setter is used, because the
 * setter clamps against m_maxLevelCount.
 */
using System.Collections;
using Client;
using Common;
using norleTia.Audio;
using norleTia.Platform;
using Client.Data;
using Client.Game.LogicMoudle.PeripheralSystem.FreeCoin;
using Client.Game.LogicMoudle.ReplayKit;
using Client.GameMain;
using Client.Scene;
using Client.UI.UICommon;
using UnityEngine;
using Client.Data.User;
using Client.Item;
using Client.Common;
using Config;

namespace Client.UI
{
    public class DlgGameStart : DlgBase<DlgGameStart, DlgGameStartBehaviour>
    {
        /// <summary>
        /// 1-based index of the selected level; LoadBattleScene casts it directly to EnumScene.
        /// </summary>
        private uint m_currentLevelChoose = 1;

        /// <summary>
        /// Scroll-bar step per level: the bar spans 0..1 across the levels, so with 2 levels each
        /// switch moves it by 1.
        /// </summary>
        private float m_levelProcess;

        /// <summary>
        /// Number of entries in the level list, set in Init; upper bound for CurrentLevelChoose.
        /// </summary>
        private uint m_maxLevelCount;

        /// <summary>
        /// Seconds left until the next free coin can be claimed; TimePass decrements it and
        /// FixedUpdate displays it.
        /// </summary>
        private int m_countDownFreeCoinTime = 0;

        /// <summary>
        /// The running TimePass enumerator, kept so a new countdown can stop the old one first.
        /// </summary>
        private IEnumerator m_currentFreeCoinProcess;

        public override string fileName
        {
            get { return "DlgGameStart"; }
        }

        public uint CurrentLevelChoose
        {
            // Clamps into 1..m_maxLevelCount. A decrement from 1 yields 0, which becomes 1, and an
            // increment past the last level stays on the last level.
            set
            {
                if (value > m_maxLevelCount)
                    m_currentLevelChoose = m_maxLevelCount;
                else if (value < 1)
                    m_currentLevelChoose = 1;
                else
                    m_currentLevelChoose = value;
            }
            get { return m_currentLevelChoose; }
        }

        public override uint Type
        {
            get { return (uint)EnumDialog.dialog_top; }
        }

        public override void Init()
        {
            // With one level the step is 1.0 to avoid dividing by zero. Otherwise it is 1/(n-1),
            // for example 3 levels give 0.5 per switch.
            m_maxLevelCount = (uint)uiBehaviour.m_List_Level.Count;
            if (m_maxLevelCount == 1)
            {
                m_levelProcess = 1.0f;
            }
            else
                m_levelProcess = 1f / (m_maxLevelCount - 1u);
        }

        public override void Reset()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Hides the replay dialog and ends any running screen recording before the start
            // screen is filled in.
            DlgReplayKit.singleton.SetVisible(false);

            if (Singleton<ReplayKitManager>.singleton.IsRecording)
            {
                Singleton<ReplayKitManager>.singleton.StopAndDelayShowRecord();
            }
            string userName = Singleton<UserDataCenter>.singleton.BaseData.name;
            if (!string.IsNullOrEmpty(userName))
            {
                // A stored name replaces the input's text; an empty stored name leaves the input
                // as it is.
                uiBehaviour.m_Input_Name.SetText(userName);
            }
            uiBehaviour.m_Sprite_LockTips.SetVisible(false);
            uiBehaviour.m_Label_BestKill.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.BestKill));
            uiBehaviour.m_Label_BestScore.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.BestScore));
            // Sends the analytics event on every visit, and the first-time variant on the first
            // visit only.
            Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("ComeHome");
            Singleton<PluginToolWrapper>.singleton.ToggleUMEventInFirst("f_ComeHome", "f_ComeHome");
            SetInputNameWindowVisible(true);
            uiBehaviour.m_Label_BestKillValue.SetText(Singleton<UserDataCenter>.singleton.BattleData.maxKill.ToString());
            uiBehaviour.m_Label_BestScoreValue.SetText(Singleton<UserDataCenter>.singleton.BattleData.topScore.ToString());
            // The refresh calls at the end re-read level lock, nation, coin and ad state each time
            // the dialog is shown.
            SetLevelStatus();
            RequestNationalName();
            RefreshCoins();
            RefreshAddCoinState();
            RefreshFreeCoinState();
        }
        /// <summary>
        /// Shows the add-coin button only when a reward video is ready; otherwise it starts loading
        /// one and hides the button, so a later call can show it.
        /// </summary>
        public void RefreshAddCoinState()
        {
            if (Singleton<PluginToolWrapper>.singleton.HeyzapSDK_IsRewardVideoAdReady())
            {
                uiBehaviour.m_Button_AddCoin.SetVisible(true);
            }
            else
            {
                Singleton<PluginToolWrapper>.singleton.HeyzapSDK_LoadRewardVideoAd();
                uiBehaviour.m_Button_AddCoin.SetVisible(false);
            }
        }
        /// <summary>
        /// Same ad-ready check as RefreshAddCoinState, but when ready it also fills the free-coin
        /// labels and sets the button to the current FreeCoinManager state.
        /// </summary>
        public void RefreshFreeCoinState()
        {
            if (Singleton<PluginToolWrapper>.singleton.HeyzapSDK_IsRewardVideoAdReady())
            {
                uiBehaviour.m_Button_FreeCoin.SetVisible(true);
                InitFreeCoinButtonLabel();
                RefreshFreeCoinButton();
            }
            else
            {
                Singleton<PluginToolWrapper>.singleton.HeyzapSDK_LoadRewardVideoAd();
                uiBehaviour.m_Button_FreeCoin.SetVisible(false);
            }
        }
        /// <summary>
        /// Only toggles the free-coin button's visibility by ad readiness, without touching its
        /// labels or countdown.
        /// </summary>
        public void RefreshFreeCoinButtonVisible()
        {
            if (Singleton<PluginToolWrapper>.singleton.HeyzapSDK_IsRewardVideoAdReady())
            {
                uiBehaviour.m_Button_FreeCoin.SetVisible(true);
            }
            else
            {
                Singleton<PluginToolWrapper>.singleton.HeyzapSDK_LoadRewardVideoAd();
                uiBehaviour.m_Button_FreeCoin.SetVisible(false);
            }
        }
        /// <summary>
        /// Expects at least two list items: index 0 is the easy level and index 1 the hard level,
        /// which unlocks at a lifetime total of 50 kills read from PlayerPrefs "killtotal".
        /// </summary>
        void SetLevelStatus()
        {
            IXUIListItem EasyItem = uiBehaviour.m_List_Level.GetItemByIndex(0);
            IXUILabel s_easylabel = EasyItem.GetUIObject("Label_EasyPlay") as IXUILabel;
            s_easylabel.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.EasyPlay));

            IXUIListItem HardItem = uiBehaviour.m_List_Level.GetItemByIndex(1);
            IXUILabel s_hardlabel = HardItem.GetUIObject("Label_HighPlay") as IXUILabel;
            s_hardlabel.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.HighPlay));
            IXUILabel label_killTip = HardItem.GetUIObject("Label_KillTip") as IXUILabel;
            label_killTip.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.KillTip));
            IXUISprite sprite_Hard_lock = HardItem.GetUIObject("Sprite_lock")as IXUISprite;
            IXUISprite lbl_hard =  HardItem.GetUIObject("Sprite_HighPlay")  as IXUISprite;
            IXUILabel label_killNum = HardItem.GetUIObject("Label_KillNum") as IXUILabel;
            IXUISprite s_killTip = HardItem.GetUIObject("Sprite_Tip") as IXUISprite;
            int killtimes = PlayerPrefs.GetInt("killtotal");
            // Unlocked: all lock hints are hidden and the hard title is drawn white.
            if (killtimes  >= 50)
            {
                label_killNum.SetVisible(false);
                label_killTip.SetVisible(false);
                sprite_Hard_lock.SetVisible(false);
                s_killTip.SetVisible(false);
                lbl_hard.Color = Color.white;
            }
            else
            {
                label_killTip.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.KillTip));
                label_killNum.SetVisible(true);
                // Shows the kills still needed, for example 30 stored kills display 20.
                label_killNum.SetText((50 - PlayerPrefs.GetInt("killtotal")).ToString());
                sprite_Hard_lock.SetVisible(true);
                s_killTip.SetVisible(true);
                lbl_hard.Color = Color.grey;
            }
            
        }
        /// <summary>
        /// Besides wiring click handlers, this sets the arrow visibility for the current choice. It
        /// assumes two levels: the left arrow is hidden on level 1 and the right arrow on any other
        /// level.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_RandomName.RegisterClickEventHandler(OnButton_RandomNameClick);
            uiBehaviour.m_Button_StartPlay.RegisterClickEventHandler(OnButtonStartPlay);
            uiBehaviour.m_Button_LeftSwitch.RegisterClickEventHandler(OnSwitchLevelButtonClick);
            uiBehaviour.m_Button_RightSwitch.RegisterClickEventHandler(OnSwitchLevelButtonClick);
            uiBehaviour.m_Button_GoShop.RegisterClickEventHandler(OnButtonGoShop);
            uiBehaviour.m_Button_AddCoin.RegisterClickEventHandler(OnAddCoinButtonClicked);

            uiBehaviour.m_Button_fankui.RegisterClickEventHandler(OnButtonFankuiClick);
            uiBehaviour.m_Button_fblike.RegisterClickEventHandler(OnButtonFBLiskClick);

            if (CurrentLevelChoose == 1)
            {
                uiBehaviour.m_Button_LeftSwitch.SetVisible(false);
                uiBehaviour.m_Button_RightSwitch.SetVisible(true);
            }
            else
            {
                uiBehaviour.m_Button_LeftSwitch.SetVisible(true);
                uiBehaviour.m_Button_RightSwitch.SetVisible(false);
            }
            uiBehaviour.m_Button_FreeCoin.RegisterClickEventHandler(OnButtonFreeCoinClick);
        }
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // The countdown is shown only while the time label is visible, which
            // RefreshFreeCoinButton enables just in the CantReceive state.
            if (uiBehaviour.m_Label_FreeCoinTime.IsVisible())
            {
                string hourValue = "";
                string minuteValue = "";
                // Seconds are dropped from the display. For example, 3725 seconds is 1 h 2 min 5 s
                // and shows "01:02".
                System.TimeSpan remainTime = new System.TimeSpan(0, 0, m_countDownFreeCoinTime);
                if (remainTime.Minutes < 10)
                {
                    minuteValue = "0" + System.Convert.ToString(remainTime.Minutes);
                }
                else
                {
                    minuteValue = System.Convert.ToString(remainTime.Minutes);
                }
                if (remainTime.Hours < 10)
                {
                    hourValue = "0" + System.Convert.ToString(remainTime.Hours);
                }
                else
                {
                    hourValue = System.Convert.ToString(remainTime.Hours);
                }
                // Once the countdown has run out, the button state is re-evaluated from
                // FreeCoinManager instead of updating the label.
                if (m_countDownFreeCoinTime <= 0)
                {
                    RefreshFreeCoinButton();
                }
                else uiBehaviour.m_Label_FreeCoinTime.SetText(hourValue + ":" + minuteValue);

            }
        }
        /// <summary>
        /// Both arrows share this handler and are told apart by GameObject name. The scroll bar
        /// moves by one step even when the setter clamps the index.
        /// </summary>
        public bool OnSwitchLevelButtonClick(IXUIObject uiObject)
        {
            //切换当前选择的关卡
            if (uiObject.CachedGameObject.name == "Button_LeftSwitch")
            {
                CurrentLevelChoose--;
                uiBehaviour.m_Scroll_Bar_Level.value -= m_levelProcess;
            }
            else
            {
                CurrentLevelChoose++;
                uiBehaviour.m_Scroll_Bar_Level.value += m_levelProcess;
            }

            // Mirrors the two-level arrow rule from RegisterEvent.
            if (CurrentLevelChoose == 1)
            {
                uiBehaviour.m_Button_LeftSwitch.SetVisible(false);
                uiBehaviour.m_Button_RightSwitch.SetVisible(true);
            }
            else
            {
                uiBehaviour.m_Button_LeftSwitch.SetVisible(true);
                uiBehaviour.m_Button_RightSwitch.SetVisible(false);
            }
            return true;
        }
        bool OnAddCoinButtonClicked(IXUIObject uiObject)
        {
            DlgADTips.singleton.SetVisible(true);
            // Opens the ad tips dialog and hides the free-coin button while it is shown.
            uiBehaviour.m_Button_FreeCoin.SetVisible(false);
            return true;
        }
        bool OnButtonGoShop(IXUIObject uiObject)
        {
            // Swaps this dialog for the store.
            DlgStore.singleton.SetVisible(true);
            SetVisible(false);
            return true;
        }

        private bool OnButtonStartPlay(IXUIObject uiObject)
        {
            // The hard level is locked until 50 total kills. While locked, the lock sprite
            // animation plays and a tip shows for 2 seconds instead of loading the scene.
            if (CurrentLevelChoose==(uint)Scene.EnumScene.BattleLevel2&&PlayerPrefs.GetInt("killtotal")<50)
            {
                uiBehaviour.m_Label_Locked.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.CanNotSwich));
                GameObject.Find("Sprite_lock").GetComponent<UnityEngine.Animation>().Play();
                // The close coroutine starts only when the tip is not already up, so repeated taps
                // do not queue several hide calls.
                if (!uiBehaviour.m_Sprite_LockTips.IsVisible())
                {
                    GameBehaviour.Instance.StartCoroutine(CloseTip());
                    uiBehaviour.m_Sprite_LockTips.SetVisible(true);
                    uiBehaviour.m_Label_Locked.SetVisible(true);
                }
                return true;
            }
            //点击开始游戏
            else
            {
                // Records the first-play analytics event once, then loads the selected scene.
                Singleton<PluginToolWrapper>.singleton.ToggleUMEventInFirst("event_firstPlayClick", "event_firstPlayClick");
                LoadBattleScene();
                return true;
            }
            
        }
        /// <summary>
        /// Hides the lock tip and its label 2 seconds after they were shown.
        /// </summary>
        IEnumerator CloseTip()
        {
            yield return new WaitForSeconds(2.0f);
            uiBehaviour.m_Sprite_LockTips.SetVisible(false);
            uiBehaviour.m_Label_Locked.SetVisible(false);
        }
        private bool OnButton_RandomNameClick(IXUIObject uiObject)
        {
            //点击随机姓名
            uiBehaviour.m_Label_UserName.SetText(Singleton<NameConfigMgr>.singleton.GetRandomName());
            return true;
        }
        private bool OnButtonAppraiseClick(IXUIObject uiObject)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("http://www.apple.com/cn/itunes/charts/");
            }
            else
            {
                Application.OpenURL("https://www.baidu.com/");
            }
            return true;
        }
        /// <summary>
        /// Opens an external feedback page in the system browser.
        /// </summary>
        private bool OnButtonFankuiClick(IXUIObject uiObject)
        {
            Application.OpenURL("https://feedback.example/form");
            return true;
        }
        /// <summary>
        /// Opens the game's external social page in the system browser.
        /// </summary>
        private bool OnButtonFBLiskClick(IXUIObject uiObject)
        {
            Application.OpenURL("https://social.example/game-page");
            return true;
        }
        bool OnButtonFreeCoinClick(IXUIObject uiObject)
        {
            // The reward callback GetADreward is registered after the ad is requested.
            Singleton<PluginToolWrapper>.singleton.HeyzapSDK_ShowRewardVideoAd();
            Singleton<PluginToolWrapper>.singleton.RegisterHeyzapSDKWatchRewardVideoAdSuccessCallBack(GetADreward);
            return true;
        }
        IEnumerator DelayRefreshFreeCoinButton(float delaytime)
        {
            yield return new WaitForSeconds(delaytime);
            RefreshFreeCoinButton();
        }
        /// <summary>
        /// Runs after a reward video is watched. It records the claim first so that
        /// RefreshFreeCoinButton reads the updated state, then adds the configured
        /// CountdownFreeCoin amount to the balance and shows the new total.
        /// </summary>
        void GetADreward()
        {
            Singleton<FreeCoinManager>.singleton.RecordReceive();
            RefreshFreeCoinButton();
            Singleton<UserDataCenter>.singleton.BaseData.coin += Singleton<ConfigManager>.singleton.MyConfigData.CountdownFreeCoin;
            uiBehaviour.m_Label_Coin.SetText(Singleton<UserDataCenter>.singleton.BaseData.coin.ToString());
        }
        void LaunchFreeCoinTimeProgress()
        {
            // FreeCoinManager gives minutes, converted here to seconds: for example 5 minutes
            // become 300.
            m_countDownFreeCoinTime = Singleton<FreeCoinManager>.singleton.GetNextReceiveMin()*60;
            // The enumerator is kept in m_currentFreeCoinProcess so the running countdown is
            // stopped before a new one starts.
            if (m_currentFreeCoinProcess != null) GameBehaviour.Instance.StopCoroutine(m_currentFreeCoinProcess);
            m_currentFreeCoinProcess = TimePass();
            GameBehaviour.Instance.StartCoroutine(m_currentFreeCoinProcess);
        }
        /// <summary>
        /// Decrements the shared countdown once per real second and ends when it reaches zero. The
        /// display update is left to FixedUpdate.
        /// </summary>
        IEnumerator TimePass()
        {
            while (m_countDownFreeCoinTime > 0)
            {
                yield return new WaitForSeconds(1.0f);
                
                m_countDownFreeCoinTime--;
            }
            
        }
        /// <summary>
        /// Looks up the country only once: it skips when "nation" is already stored or when there
        /// is no network.
        /// </summary>
        private void RequestNationalName()
        {
            if (PlayerPrefs.HasKey("nation"))
                return;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return;
            }
            GameBehaviour.Instance.StartCoroutine(IGetNationData());
        }

        /// <summary>
        /// Toggles the logo, random-name button, name input and start button together.
        /// </summary>
        private void SetInputNameWindowVisible(bool visible)
        {
            uiBehaviour.m_Sprite_logo.SetVisible(visible);
            uiBehaviour.m_Button_RandomName.SetVisible(visible);
            uiBehaviour.m_Input_Name.SetVisible(visible);
            uiBehaviour.m_Button_StartPlay.SetVisible(visible);
        }
        /// <summary>
        /// Fetches a JavaScript-style response and keeps the text between the last '=' and the last
        /// ';'. For example, "var r = {...};" yields "{...}", which is parsed as JSON and its
        /// "country" value stored under "nation". On a request error nothing is stored, so the next
        /// visit tries again.
        /// </summary>
        IEnumerator IGetNationData()
        {
            WWW www = new WWW("http://int.dpool.sina.com.cn/iplookup/iplookup.php?format=js");
            yield return www;
            if(www.error != null)
            {
                yield break;
            }
            string jsonString = www.text;
            int startPos = jsonString.LastIndexOf("=") + 1;
            string json = jsonString.Substring(startPos, jsonString.LastIndexOf(";") - startPos);
            LitJson.JsonData data = LitJson.JsonMapper.ToObject(json);
            PlayerPrefs.SetString("nation", (string)data["country"]);
        }
        /// <summary>
        /// Shows the stored coin balance as is.
        /// </summary>
        public void RefreshCoins()
        {
            uiBehaviour.m_Label_Coin.SetText(Singleton<UserDataCenter>.singleton.BaseData.coin.ToString());
        }
        /// <summary>
        /// After the delay, counts the label up in steps of 10 every 0.05 seconds. For example, 0
        /// to 25 shows 10, 20 and 30.
        /// </summary>
        public IEnumerator DelayRefreshCoins(float delayTime,int current,int target)
        {
            yield return new WaitForSeconds(delayTime);
            while (current<target)
            {
                current += 10;
                uiBehaviour.m_Label_Coin.SetText(current.ToString());
                yield return new WaitForSeconds(0.05f);
            }
        }

        /// <summary>
        /// 加载战斗场景
        /// </summary>
        private void LoadBattleScene()
        {
            // Loads the scene whose enum value equals the 1-based level index, replacing the
            // current scene, then resets items before starting play.
            Singleton<GameSceneManager>.singleton.LoadScene((EnumScene)m_currentLevelChoose, UnityEngine.SceneManagement.LoadSceneMode.Single);
            Singleton<ItemManager>.singleton.Init();
            StartPlayGame();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private bool StartPlayGame()
        {
            Singleton<AudioManager>.singleton.Play("but_play");
            // An empty name or the "NickName" placeholder is replaced by a random name put in the
            // input. In that case BaseData.name is not assigned; only a name the player typed is
            // saved.
            string userName = uiBehaviour.m_Label_UserName.GetText();
            if (string.IsNullOrEmpty(userName) || "NickName".Equals(userName))
            {
                userName = Singleton<NameConfigMgr>.singleton.GetRandomName();
                uiBehaviour.m_Input_Name.SetText(userName);
            }
            else
            {
                Singleton<UserDataCenter>.singleton.BaseData.name = userName;
            }

            // Until the tutorial is finished, the battle state is skipped. This dialog hides, a
            // loading dialog shows, and SceneLoadedEvent opens the tutorial once the scene has
            // loaded.
            if (!Singleton<UserDataCenter>.singleton.BaseData.isTutorialFinish)
            {
                Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("event_tutorial");
                Singleton<GameSceneManager>.singleton.RegisterSceneLoadedEvent(SceneLoadedEvent);
                DlgLoading.singleton.SetVisible(true);
                SetVisible(false);
                return true;
            }
            GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateBattle);

            return true;
        }

        /// <summary>
        /// 刷新免费金币相关信息
        /// </summary>
        private void InitFreeCoinButtonLabel()
        {
            uiBehaviour.m_Label_CanReceive.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.FreeCoinCanGot));
            uiBehaviour.m_Label_NextInFreeCoin.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.FreeCoinNextIn));
            uiBehaviour.m_Label_Tomorrow.SetText(Singleton<LanguageManager>.singleton.GetLabelById((uint)ELanguageId.FreeCoinTomorrow));
        }
        /// <summary>
        /// 根据当前免费金币状态，刷新按钮状态
        /// </summary>
        private void RefreshFreeCoinButton()
        {
            // Three states: CantReceive disables the button and starts the countdown, CanReceive
            // enables it, and ReceiveEnough disables it and shows the come-back-tomorrow label
            // without a timer.
            switch (Singleton<FreeCoinManager>.singleton.GetState())
            {
                case FreeCoinState.CantReceive:
                    {
                        uiBehaviour.m_Button_FreeCoin.SetEnable(false);
                        uiBehaviour.m_Sprite_NoReceive.SetVisible(true);
                        uiBehaviour.m_Label_CanReceive.SetVisible(false);
                        uiBehaviour.m_Sprite_CanReceive.SetVisible(false);
                        uiBehaviour.m_Label_NextInFreeCoin.SetVisible(true);
                        uiBehaviour.m_Label_FreeCoinTime.SetVisible(true);
                        uiBehaviour.m_Label_Tomorrow.SetVisible(false);
                        // Restarts the countdown from FreeCoinManager's remaining time each time
                        // this state is applied, including when FixedUpdate sees the countdown
                        // reach zero.
                        LaunchFreeCoinTimeProgress();
                    }
                    break;
                case FreeCoinState.CanReceive:
                    {
                        uiBehaviour.m_Button_FreeCoin.SetEnable(true);
                        uiBehaviour.m_Sprite_NoReceive.SetVisible(false);
                        uiBehaviour.m_Label_CanReceive.SetVisible(true);
                        uiBehaviour.m_Sprite_CanReceive.SetVisible(true);
                        uiBehaviour.m_Label_NextInFreeCoin.SetVisible(false);
                        uiBehaviour.m_Label_FreeCoinTime.SetVisible(false);
                        uiBehaviour.m_Label_Tomorrow.SetVisible(false);
                    }
                    break;
                case FreeCoinState.ReceiveEnough:
                    {
                        uiBehaviour.m_Button_FreeCoin.SetEnable(false);
                        uiBehaviour.m_Label_Tomorrow.SetVisible(true);
                        uiBehaviour.m_Sprite_NoReceive.SetVisible(true);
                        uiBehaviour.m_Label_CanReceive.SetVisible(false);
                        uiBehaviour.m_Sprite_CanReceive.SetVisible(false);
                        uiBehaviour.m_Label_NextInFreeCoin.SetVisible(true);
                        uiBehaviour.m_Label_FreeCoinTime.SetVisible(false);
                    }
                    break;
            }

        }
        /// <summary>
        /// 场景加载成功，打开新手选角界面
        /// </summary>
        /// <param name="level"></param>
        private void SceneLoadedEvent(int level)
        {
            // Unregisters itself after the first load so the tutorial opens only once per start.
            DlgLoading.singleton.SetVisible(false);
            DlgTutorial.singleton.SetVisible(true);
            Singleton<GameSceneManager>.singleton.UnRegisterSceneLoadedEvent(SceneLoadedEvent);
        }
    }
}
