/*
 * Drives the end-of-match result dialog. When shown, it shrinks two child panels of the dialog
 * root and tweens them back to full size, then fills localized titles and refreshes the
 * scoreboard. The scoreboard covers the local player's stats and badges, the top-ranked rows from
 * PlayerManager, and a medal for ranks 1 to 3. The kill and high-score maxima that badges depend
 * on are computed into two fields before any badge is decided. The buttons start a new round in
 * place, return to the main state, or open the share list.
 */
using System.Collections.Generic;
using Client.UI.UICommon;
using Client.GameMain;
using Config;
using UnityEngine;
using Client.Player;
using System;
using Client.Item;
using Client.Scene;
using Client.Game.LogicMoudle.ReplayKit;
using norleTia.Audio;
using norleTia.Platform;

namespace Client.UI
{
    // 游戏结束
    public class DlgGameEnd : DlgBase<DlgGameEnd, DlgGameEndBehaviour>
    {
        public override string fileName
        {
            get { return "DlgGameEnd"; }
        }

        public override uint Type
        {
            get { return (uint)DlgType.MESSAGEBOX; }
        }

        public override void Init()
        {
        }

        public override void Reset()
        {

        }

        /// <summary>
        /// Hides the replay-kit dialog and stops any running recording so the results screen is not
        /// captured. Everything after that runs inside a try block whose exceptions are only
        /// logged, so a failure partway through leaves the remaining labels and music unset.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            DlgReplayKit.singleton.SetVisible(false);
            //如果在录屏中，关闭回放插件录屏
            if (ReplayKitManager.singleton.IsRecording)
            {
                //结算界面不录制屏幕
                ReplayKitManager.singleton.StopAndDelayShowRecord();
            }
            try
            {
                // reduceUI must run before this loop because it rebuilds m_clearBgobj and scales
                // its entries down to 0.01; the tween then grows each one back to (1,1,1) over 0.3
                // seconds.
                reduceUI();
                foreach (GameObject go in m_clearBgobj)
                {
                    UIManager.singleton.BeginTweenScale(go, 0.3f, new Vector3(1, 1, 1));
                }

                // The game-over title is fetched by numeric id, the other titles by description
                // key.
                uiBehaviour.m_Label_GameOver.SetText(LanguageManager.singleton.GetLabelById(8));
                uiBehaviour.m_Label_Home.SetText(LanguageManager.singleton.GetLabelByDesc("Home"));
                uiBehaviour.m_Label_TitleHighScore.SetText(LanguageManager.singleton.GetLabelByDesc("HighScore"));
                uiBehaviour.m_Label_TitleKill.SetText(LanguageManager.singleton.GetLabelByDesc("Kill"));

                uiBehaviour.m_Label_TitleName.SetText(LanguageManager.singleton.GetLabelByDesc("Name"));
                uiBehaviour.m_Label_TitleRank.SetText(LanguageManager.singleton.GetLabelByDesc("Ranking"));
                uiBehaviour.m_Label_TitleScore.SetText(LanguageManager.singleton.GetLabelByDesc("SCORE"));


                uiBehaviour.m_Label_MyRank.SetVisible(true);
                uiBehaviour.m_Sprite_MyCrown.SetVisible(false);
                // Refresh swaps the rank number for the medal for ranks 1 to 3, so these defaults
                // have to come before it.
                Refresh();
                uiBehaviour.m_Progress_Rank.value = 0f;
                AudioManager.singleton.PlayMusic("music_scene");
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.Log(ex.ToString());
            }
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();

            // Starts at 100 and is passed by reference to GetTopPointPlayer, which can overwrite
            // it; whatever it holds afterwards is displayed and stored in PlayerRole.Rank.
            int rank = 100;
            uiBehaviour.m_Label_MyInfo.SetText(PlayerRole.singleton.Name);
            uiBehaviour.m_Label_MyScore.SetText(PlayerRole.singleton.Point.ToString());
            uiBehaviour.m_Label_Mykill.SetText(PlayerRole.singleton.KillCount.ToString());
            uiBehaviour.m_Label_MyHighScore.SetText(PlayerRole.singleton.HighestPoint.ToString());
            uiBehaviour.m_Sprite_nation.SetSprite(PlayerRole.singleton.PlayerBase.NationalName);
            // Asks for at most as many ids as m_List_Info has rows; rows beyond the returned count
            // are hidden in the loop below.
            List<UInt32> listPlayerId = PlayerManager.singleton.GetTopPointPlayer(uiBehaviour.m_List_Info.Count, ref rank);

            // Both calculations read listPlayerId[0], so the list must hold at least one id here.
            // They must also run before the badge checks, which compare against their results.
            CalculateKillMax(listPlayerId);
            CalculateMaxHighScore(listPlayerId);

            bool isDone = false;
            //标注连杀的玩家
            uiBehaviour.m_My5kill_a.SetVisible(false);
            uiBehaviour.m_My4kill_a.SetVisible(false);
            uiBehaviour.m_My3kill_a.SetVisible(false);
            if (PlayerRole.singleton.PlayerBase.IsPentakill)
            {
                uiBehaviour.m_My5kill_a.SetVisible(true);
                isDone = true;
            }
            else if (PlayerRole.singleton.PlayerBase.IsQuadrakill)
            {
                if (!isDone)
                {
                    uiBehaviour.m_My4kill_a.SetVisible(true);
                    isDone = true;
                }
            }
            else if (PlayerRole.singleton.PlayerBase.IsTriplekill)
            {
                if (!isDone)
                {
                    uiBehaviour.m_My3kill_a.SetVisible(true);
                }
            }
            //标注传说证章
            if (PlayerRole.singleton.PlayerBase.Islegend)
            {
                uiBehaviour.m_legendary_a.SetVisible(true);
            }
            else
                uiBehaviour.m_legendary_a.SetVisible(false);


            // Uses >= because the local player may be absent from the ranked list and exceed its
            // maximum. Example: listed players' maximum is 7 kills and the local player has 9, so
            // the badge shows here and the row test below hides it for every listed player.
            if (PlayerRole.singleton.KillCount >= m_maxkillcount)
            {
                uiBehaviour.m_Mykiller_a.SetVisible(true);
            }
            else
                uiBehaviour.m_Mykiller_a.SetVisible(false);
            // Unlike the kill badge, this needs an exact match with the listed maximum, so a local
            // high score above every listed one does not show the badge.
            if (PlayerRole.singleton.HighestPoint == m_maxHighScore)
            {
                uiBehaviour.m_Myrich_a.SetVisible(true);
            }
            else
                uiBehaviour.m_Myrich_a.SetVisible(false);

            for (int i = 0; i < uiBehaviour.m_List_Info.Count; ++i)
            {
                // Rows are reused across refreshes, so every badge on a row is explicitly shown or
                // hidden rather than left as it was.
                IXUIListItem item = uiBehaviour.m_List_Info.GetItemByIndex(i);
                if (i < listPlayerId.Count)
                {
                    UInt32 dwPlayerId = listPlayerId[i];
                    uint rank1 = (uint)i;
                    var player = PlayerManager.singleton.GetPlayer(dwPlayerId);
                    item.SetText("Label", player.Name);
                    item.SetText("Label_Score", player.Point.ToString());
                    item.SetText("kill", player.KillCount.ToString());
                    item.SetText("HighScore", player.HighestPoint.ToString());
                    item.SetSprite("Sprite_nation", player.NationalName);

                    IXUISprite _Mykiller_a = item.GetUIObject("killer_a") as IXUISprite;
                    // A listed player gets the top-killer badge only if they equal the maximum and
                    // the local player does not exceed it.
                    if (player.KillCount == m_maxkillcount && PlayerRole.singleton.KillCount <= m_maxkillcount)
                    {
                        _Mykiller_a.SetVisible(true);
                    }
                    else
                        _Mykiller_a.SetVisible(false);

                    IXUISprite _Myrich_a = item.GetUIObject("rich_a") as IXUISprite;
                    if (player.HighestPoint == m_maxHighScore)
                    {
                        _Myrich_a.SetVisible(true);
                    }
                    else
                        _Myrich_a.SetVisible(false);
                    //连杀
                    IXUISprite _3kill_a = item.GetUIObject("3kill_a") as IXUISprite;
                    IXUISprite _4kill_a = item.GetUIObject("4kill_a") as IXUISprite;
                    IXUISprite _5kill_a = item.GetUIObject("5kill_a") as IXUISprite;
                    _3kill_a.SetVisible(false);
                    _4kill_a.SetVisible(false);
                    _5kill_a.SetVisible(false);
                    // Reset for each row so every player's streak check starts fresh; the chain
                    // again shows only the highest streak.
                    isDone = false;

                    if (player.IsPentakill)
                    {
                        _5kill_a.SetVisible(true);
                        isDone = true;
                    }
                    else if (player.IsQuadrakill)
                    {
                        if (!isDone)
                        {
                            _4kill_a.SetVisible(true);
                            isDone = true;
                        }
                    }
                    else if (player.IsTriplekill)
                    {
                        if (!isDone)
                        {
                            _3kill_a.SetVisible(true);
                        }
                    }
                    //传说证章
                    IXUISprite _legendary_a = item.GetUIObject("legendary_a") as IXUISprite;
                    if (player.Islegend)
                    {
                        _legendary_a.SetVisible(true);
                    }
                    else
                        _legendary_a.SetVisible(false);
                    item.SetVisible(true);

                    IXUILabel name = item.GetUIObject("Label") as IXUILabel;
                    IXUILabel score = item.GetUIObject("Label_Score") as IXUILabel;
                    IXUILabel kill = item.GetUIObject("kill") as IXUILabel;
                    IXUILabel HighScore = item.GetUIObject("HighScore") as IXUILabel;

                    // The local player's own row gets a blue background, RGB 40, 200, 234 scaled
                    // to 0–1 floats.
                    if (player.IsRole)
                    {
                        IXUISprite spriteBG = item.GetUIObject("Sprite_Bg") as IXUISprite;
                        spriteBG.Color = new UnityEngine.Color(40 / 255.0f, 200 / 255.0f, 234 / 255.0f);
                    }

                }
                else
                {
                    item.SetVisible(false);
                }

            }
            uiBehaviour.m_Label_MyRank.SetText(rank.ToString());
            PlayerRole.singleton.Rank = rank;
            //根据排名显示奖章
            if (rank > 0 && rank <= 3)
            {
                uiBehaviour.m_Label_MyRank.SetVisible(false);
                uiBehaviour.m_Sprite_MyCrown.SetVisible(true);
                switch (rank)
                {
                    case 1:
                        uiBehaviour.m_Sprite_MyCrown.SetSprite("jinpai");
                        break;
                    case 2:
                        uiBehaviour.m_Sprite_MyCrown.SetSprite("yinpai");
                        break;
                    case 3:
                        uiBehaviour.m_Sprite_MyCrown.SetSprite("tongpai");
                        break;
                }
            }
            else
                uiBehaviour.m_Sprite_MyCrown.SetVisible(false);
 
        }


        /// <summary>
        /// The close button shares the quit handler, so both leave the results screen the same way.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Play.RegisterClickEventHandler(OnButtonRePlayClick);
            uiBehaviour.m_Button_Quit.RegisterClickEventHandler(OnButtonQuitClick);
            uiBehaviour.m_Button_Rate.RegisterClickEventHandler(OnButtonRateClick);
            uiBehaviour.m_Button_Close.RegisterClickEventHandler(OnButtonQuitClick);

        }

        /// <summary>
        /// Starts a new round without leaving the scene. The player is revived and the match HUD
        /// dialogs are shown again. All players and items are cleared before the player is born
        /// into a camp, and the timer then starts from the configured game time.
        /// </summary>
        private bool OnButtonRePlayClick(IXUIObject uiObject)
        {
            PlayerRole.singleton.Reborn();
            DlgContinue.singleton.SetVisible(false);
            DlgBattleInfo.singleton.SetVisible(true);
            DlgControl.singleton.SetVisible(true);
            DlgJoyStick.singleton.SetVisible(true);
            DlgMiniMap.singleton.SetVisible(true);
            DlgKillShow.singleton.SetVisible(true);
            PlayerManager.singleton.DeleteAll();
            ItemManager.singleton.DeleteAll();
            // Unity's integer Random.Range excludes its upper bound, so camp is 1, 2 or 3.
            int camp = UnityEngine.Random.Range(1, 4);
            PlayerRole.singleton.Born(camp);
            PlayerRole.singleton.GameStart(Config.ConfigManager.singleton.MyConfigData.GameTime);
            // This dialog is hidden and unloaded only after the new round has begun.
            SetVisible(false);
            UnLoad();
            #region 插件打点
			// One analytics event marks the button press, and a second is tagged by which of two
			// scenes is loaded; any other scene sends only the first event.
			PluginToolWrapper.singleton.ToggleUMEventInFirst("SHOW_again_btn", "SHOW_again_btn");
			if (GameSceneManager.singleton.SceneIndex == (int)eSCENE_SERVER_ID.SCENE_ID_NELAKE)
			{
				PluginToolWrapper.singleton.ToggleUMEvent("NL_again");
			}
			else if (GameSceneManager.singleton.SceneIndex == (int)eSCENE_SERVER_ID.SCENE_ID_VALLEY)
			{
				PluginToolWrapper.singleton.ToggleUMEvent("HL_again");
			}
			#endregion
            return true;
        }

        /// <summary>
        /// Hides and unloads the dialog before switching the game state machine to the main state.
        /// </summary>
        private bool OnButtonQuitClick(IXUIObject uiObject)
        {
            SetVisible(false);
            UnLoad();
            GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateMain);
            return true;
        }

        private bool OnButtonRateClick(IXUIObject uiObject)
        {
            PluginToolWrapper.singleton.ShowSharePlatformList();
            return true;
        }
        //去掉旁边东西
        void reduceUI()
        {
            if (m_clearBgobj == null)
            {
                m_clearBgobj = new List<GameObject>();
            }
            else
            {
                m_clearBgobj.Clear();
            }

            m_clearBgobj.Add(uiBehaviour.gameObject.transform.GetChild(1).gameObject);
            m_clearBgobj.Add(uiBehaviour.gameObject.transform.GetChild(2).gameObject);

            foreach (GameObject go in m_clearBgobj)
            {
                go.transform.localScale = new UnityEngine.Vector3(0.01f, 0.01f, 1);
            }

        }

        /// <summary>
        /// Linear scan for the largest KillCount among listed players, seeded with the first; for
        /// example, kills 3, 7 and 5 give 7.
        /// </summary>
        private void CalculateKillMax(List<UInt32> listPlayerId)
        {
            m_maxHighScore = 0;
            uint tempmax = PlayerManager.singleton.GetPlayer(listPlayerId[0]).KillCount;
            foreach (UInt32 dwPlayerId in listPlayerId)
            {
                if (PlayerManager.singleton.GetPlayer(dwPlayerId).KillCount > tempmax)
                {
                    tempmax = PlayerManager.singleton.GetPlayer(dwPlayerId).KillCount;
                }
            }
            m_maxkillcount = tempmax;
            Debug.Log("maxkillcount:" + m_maxkillcount);
        }


        /// <summary>
        /// The same scan over HighestPoint; for example, 120, 80 and 300 give 300, which OnRefresh
        /// compares against for the rich badge.
        /// </summary>
        private void CalculateMaxHighScore(List<UInt32> listPlayerId)
        {
            m_maxHighScore = 0;
            int maxHighscore = PlayerManager.singleton.GetPlayer(listPlayerId[0]).HighestPoint;
            foreach (UInt32 dwPlayerId in listPlayerId)
            {
                if (PlayerManager.singleton.GetPlayer(dwPlayerId).HighestPoint > maxHighscore)
                {
                    maxHighscore = PlayerManager.singleton.GetPlayer(dwPlayerId).HighestPoint;
                }
            }
            m_maxHighScore = maxHighscore;
            Debug.Log("maxHighScore" + m_maxHighScore);
        }

        /// <summary>
        /// Maxima refilled by the two Calculate methods on each refresh and read by the badge
        /// checks in OnRefresh.
        /// </summary>
        uint m_maxkillcount = 0;
        int m_maxHighScore = 0;
        private Color colorOrange = new Color(255 / 255.0f, 111 / 255.0f, 0 / 255.0f);// (255, 111, 0);
        private Color color = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f);// (255, 255, 255);
        private Color colorBrown = new Color(113 / 255.0f, 30 / 255.0f, 40 / 255.0f);// (113, 30, 40);
        /// <summary>
        /// Panels scaled in by OnShow; created once and refilled by reduceUI.
        /// </summary>
        private List<GameObject> m_clearBgobj = null;
    }
}
