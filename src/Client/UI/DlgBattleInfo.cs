/*
 * The in-match HUD. It shows the player's name, score, kill count and rank, a leaderboard of top
 * scorers and a countdown timer. Init takes the first two tween components on the timer label, as
 * the scale tween and the colour tween. OnShow slides the panel into place and then runs Update at
 * once. Update rebuilds the texts at most once per second and stops once the game is over.
 * FixedUpdate redraws the timer every physics step and pulses it with a sound during the last ten
 * seconds. The settings button opens DlgContinue.
 */
using Client.UI;
using Client.UI.UICommon;
using Common;
using norleTia.Audio;
using Client.Player;
using System;
using System.Collections.Generic;
using UnityEngine;
using Game;
using Utility.Export;
using Client.UI;


namespace Client.UI
{
    public class DlgBattleInfo : DlgBase<DlgBattleInfo, DlgBattleInfoBehaviour>
    {
        public override string fileName
        {
            get
            {
                return "DlgBattleInfo";
            }
        }
        private ITweenHelper m_gameTimeTweenScale;
        private ITweenHelper m_gameTimeTweenColor;
        public override void Init()
        {
            // Relies on the timer label carrying at least two ITweenHelper components; their order
            // decides which field gets scale and which gets colour.
            m_gameTimeTweenScale = uiBehaviour.m_Label_TimeCount.CachedGameObject.GetComponents<ITweenHelper>()[0];
            m_gameTimeTweenColor = uiBehaviour.m_Label_TimeCount.CachedGameObject.GetComponents<ITweenHelper>()[1];
       }

        public override void Reset()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Reached by child index three levels deep, so the prefab's hierarchy order must stay
            // as it is. The object is placed at y 141 and tweened toward y -108.
            GameObject tweenObj = uiBehaviour.gameObject.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
            if (tweenObj != null)
            {
                tweenObj.transform.localPosition = new Vector3(-71, 141, 0);
                UIManager.singleton.BeginTweenPosition(tweenObj, 1, new Vector3(-71, -108, 0));
            }

            // Fills the labels right away, though the one-second throttle in Update can still skip
            // this call.
            Update();
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Setting.RegisterClickEventHandler(OnButtonSettingClick);
        }

        private float m_fCountMusicTime = 0.0f;
        private float m_fLastUpdateTime = 0.0f;
        private Color colorOrange = new Color(1f, 0.43529412f, 0f);
        private Color colorWhite = new Color(1f,1f,1f);
        private int m_nCountTime = 5 * 60;
        private IXLog m_log = XLog.GetLog<DlgBattleInfo>();

        private Color colorDark = new Color(0.353f, 0.353f, 0.4f);
        private Color colorBlue = new Color(0.262f, 0.549f, 1f);
        public override void Update()
        {
			// Returns before base.Update, so the whole HUD freezes as soon as the game is over.
			if (PlayerRole.singleton.IsGameOver) return;
            
            base.Update();

            // Throttles the rebuild to at most once per second of Time.time.
            if (Time.time - m_fLastUpdateTime < 1.0f)
            {
                return;
            }
            m_fLastUpdateTime = Time.time;

            // Passed by ref to GetTopPointPlayer, and its value afterwards is shown as the
            // player's rank; 100 remains if the call leaves it unchanged.
            int rank = 100;
            uiBehaviour.m_Label_MyInfo.SetText(PlayerRole.singleton.Name);
            

            uiBehaviour.m_Label_MyScore.SetText(PlayerRole.singleton.Point.ToString());
            uiBehaviour.m_Label_KillCount.SetText(PlayerRole.singleton.KillCount.ToString());
            // Requests as many top players as there are rows, so each returned id fills one row in
            // order.
            List<uint> listPlayerId = PlayerManager.singleton.GetTopPointPlayer(uiBehaviour.m_List_Info.Count, ref rank);
            for (int i = 0; i < uiBehaviour.m_List_Info.Count; ++i)
            {
                IXUIListItem listItem = uiBehaviour.m_List_Info.GetItemByIndex(i);
                // Rows with no matching player are hidden.
                if (i < listPlayerId.Count)
                {
                    uint playerId = listPlayerId[i];
                    PlayerBase player = PlayerManager.singleton.GetPlayer(playerId);
                    listItem.SetText("Label", player.Name);
                    listItem.SetText("Label_Score", player.Point.ToString());
                    listItem.SetVisible(true);
                    IXUILabel rankLabel = listItem.GetUIObject("Label_Score_Rank")
                        as IXUILabel;
                    IXUISprite medalSprite = listItem.GetUIObject("Sprite_Medal") as IXUISprite;
                    if (medalSprite != null)
                    {
						// The first three rows show the medal sprites "jinpai", "yinpai" and
						// "tongpai" in that order, each pinned at x -95.
						if (i == 0)
						{
							medalSprite.SetVisible(true);
							medalSprite.SetSprite("jinpai");
							medalSprite.CachedTransform.localPosition = new Vector3(-95, medalSprite.CachedTransform.localPosition.y, 0);
						}
						else if (i == 1)
						{
							medalSprite.SetVisible(true);
							medalSprite.SetSprite("yinpai");
							medalSprite.CachedTransform.localPosition = new Vector3(-95, medalSprite.CachedTransform.localPosition.y, 0);
						}
						else if (i == 2)
						{
							medalSprite.SetVisible(true);
							medalSprite.SetSprite("tongpai");
							medalSprite.CachedTransform.localPosition = new Vector3(-95, medalSprite.CachedTransform.localPosition.y, 0);
						}

                        // A row whose player matches the role's EnemiesId shows the "enemy"
                        // sprite, even over a top-three medal. From the fourth row on, its rank
                        // label is hidden to make room.
                        if (player.Id == PlayerRole.singleton.PlayerBase.EnemiesId)
                        {
                            if (i >= 3)
                            {
                                rankLabel.SetVisible(false);
                            }
                            medalSprite.SetVisible(true);
                            medalSprite.SetSprite("enemy");
                        }
                        else
                        {
                            // Other rows from the fourth on hide the medal and show the rank label
                            // instead.
                            if (i >= 3)
                            {
                                medalSprite.SetVisible(false);
                                rankLabel.SetVisible(true);
                            }
                        }
                    }

                    // The local role's row is coloured blue and every other row dark. The rank
                    // label is recoloured only from the fourth row on, where it is shown.
                    if (player.IsRole)
                    {
                        IXUILabel infoLabel = listItem.GetUIObject("Label") as IXUILabel;
                        infoLabel.Color = colorBlue;
                        if (i >= 3)
                        {
                            rankLabel.Color = colorBlue;
                        }

                        IXUILabel scoreLabel = listItem.GetUIObject("Label_Score") as IXUILabel;
                        scoreLabel.Color = colorBlue;
                    }
                    else
                    {
                        IXUILabel infoLabel = listItem.GetUIObject("Label") as IXUILabel;
                        infoLabel.Color = colorDark;
                        if (i >= 3)
                        {
                            rankLabel.Color = colorDark;
                        }

                        IXUILabel scoreLabel = listItem.GetUIObject("Label_Score") as IXUILabel;
                        scoreLabel.Color = colorDark;
                    }
                }
                else
                {
                    listItem.SetVisible(false);
                }
            }
            uiBehaviour.m_Label_MyRank.SetText(rank.ToString());
        }

        /// <summary>
        /// Feeds the match time into the timer on every physics step, independent of the
        /// once-per-second throttle in Update.
        /// </summary>
        public override void FixedUpdate()
        {
            RefreshGameTimeTween(PlayerRole.singleton.MatchTime);
        }

        private void RefreshGameTimeTween(int gameTime)
        {
            if (m_gameTimeTweenScale != null && null != m_gameTimeTweenColor)
            {
                // In the last ten seconds (1 to 10), fixedDeltaTime accumulates. Each time it
                // reaches one second, both tweens restart and the "10second" sound plays. The
                // first pulse comes one second into that window, because the counter is reset
                // outside it.
                if (gameTime <= 10 && gameTime > 0)
                {
                    m_fCountMusicTime += Time.fixedDeltaTime;
                    if (m_fCountMusicTime >= 1)
                    {
                        m_gameTimeTweenScale.SetEnable(true);
                        m_gameTimeTweenColor.SetEnable(true);
                        m_gameTimeTweenScale.Play(true);
                        m_gameTimeTweenColor.Play(true);
                        AudioManager.singleton.Play("10second");
                        m_fCountMusicTime = 0;
                    }
                }
                else
                {
                    // Outside that window both tweens are disabled and the counter is cleared, so
                    // the pulse starts fresh the next time the window is entered.
                    m_gameTimeTweenScale.SetEnable(false);
                    m_gameTimeTweenColor.SetEnable(false);
                    m_fCountMusicTime = 0;

                }

				//---颜色转未选中
				if(!m_gameTimeTweenColor.IsEnable())
				{
					// Whenever the colour tween is off, the label is reset to the dark colour.
					uiBehaviour.m_Label_TimeCount.Color = colorDark;
				}
            }

            // Shows minutes and zero-padded seconds, e.g. 75 gives "1:15" and 65 gives "1:05".
            // TimeSpan.Minutes drops whole hours.
            TimeSpan ts = new TimeSpan(0, 0, gameTime);
            if (ts.Seconds < 10)
                uiBehaviour.m_Label_TimeCount.SetText(ts.Minutes + ":0" + ts.Seconds);
            else
                uiBehaviour.m_Label_TimeCount.SetText(ts.Minutes + ":" + ts.Seconds);
        }

        /// <summary>
        /// Writes into the timer label, so the next FixedUpdate overwrites this text.
        /// </summary>
        public void SetKillShowInfo(string killShowInfo)
        {
            uiBehaviour.m_Label_TimeCount.SetText(killShowInfo);
        }

        private bool OnButtonSettingClick(IXUIObject uiObject)
        {
            // Shows DlgContinue; returning true reports that the click was handled.
            DlgContinue.singleton.SetVisible(true);
            return true;
        }
    }
}
