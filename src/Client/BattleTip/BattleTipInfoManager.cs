/*
 * Builds one kill notification per kill and queues it on the kill-show dialog. TriggerKillHitInfo
 * first stores colour-formatted copies of both names in fields. It then tries a revenge tip, then
 * a shutdown tip, and otherwise a normal kill tip. The first path that queues a tip ends the
 * chain, so a kill queues at most one tip and sometimes none. Every queued tip adds one to a
 * shared counter, and GetKillTypeTitle supplies the localized title on all three paths.
 */
using Common;
using Client.Common;
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using Client.Player;
using UnityEngine;
using Utility.Export;

namespace Client.BattleTip
{
    class BattleTipInfoManager : Singleton<BattleTipInfoManager>
    {
        /// <summary>
        /// Counts the tips this manager has queued; each enqueue path adds one, and the public
        /// property lets other code read or reset it.
        /// </summary>
        private int m_nSendMessageCount = 0;                                  //信息条数
        /// <summary>
        /// Holds the formatted winner name from the latest TriggerKillHitInfo call; IsRevenge and
        /// IsTerminator read it, so it must be set before they run.
        /// </summary>
        private string winPlayerName = string.Empty;                          //胜利者的姓名
        /// <summary>
        /// Holds the formatted victim name, set together with winPlayerName before any tip is
        /// built.
        /// </summary>
        private string deathPlayerName = string.Empty;                        //死亡者的姓名
        private IXLog m_log = XLog.GetLog<BattleTipInfoManager>();

        public int SendMessageCount
        {
            get
            {
                return m_nSendMessageCount;
            }
            set
            {
                m_nSendMessageCount = value;
            }
        }
        
        //触发击杀类型的信息
        public void TriggerKillHitInfo(PlayerBase winPlayer, PlayerBase deathPlayer)
        {
            // Replaces the "%Name" placeholder in the configured template with the player's name,
            // so any text around the placeholder stays around the name.
            winPlayerName = Singleton<Config.ConfigManager>.singleton.GetWinNameColor().Replace("%Name", winPlayer.Name);

            deathPlayerName = Singleton<Config.ConfigManager>.singleton.GetDeathNameColor().Replace("%Name", deathPlayer.Name);

            // Order matters: revenge is checked before shutdown, so killing one's recorded enemy
            // who is also on a streak shows only the revenge tip.
            if (IsRevenge(winPlayer, deathPlayer))
            {
                //do nothings
            }
            else
            {
                if (IsTerminator(winPlayer, deathPlayer))
                {
                    //do nothings
                }
                else
                {
                    NormalKill(winPlayer, deathPlayer);
                }
            }
        }

        /// <summary>
        /// 复仇：玩家击杀了自己的仇人时提示
        /// </summary>
        private bool IsRevenge(PlayerBase winPlayer, PlayerBase deathPlayer)
        {
            // Revenge applies only to the role player, and an enemy id of 0 means no enemy is
            // recorded.
            if(winPlayer.IsRole)
            {
                if (winPlayer.EnemiesId != 0)
                {
                    if (winPlayer.EnemiesId == deathPlayer.Id)
                    {
                        // Clearing the enemy id means a second kill of the same player falls
                        // through to the shutdown or normal tip.
                        winPlayer.EnemiesId = 0;
                        m_nSendMessageCount++;
                        DlgBase<DlgKillShow, DlgKillShowBehaviour>.singleton.EnqueueShowInfo(new KillTipInfo(GetKillTypeTitle(EnumKillShowType.KILL_HIT_END_ENEMY), winPlayerName + Singleton<LanguageManager>.singleton.GetLabelById(34) + deathPlayerName, Time.time));
                        return true;
                    }
                }
            }

            return false;
        }

        //终结
        private bool IsTerminator(PlayerBase winPlayer, PlayerBase deathPlayer)
        {
            // A shutdown fires when the victim had a streak type of 5 or more, had DIE_HARD, or
            // holds the top point score.
            if (deathPlayer.KillShowType == EnumKillShowType.KILL_HIT_5 ||
                deathPlayer.KillShowType == EnumKillShowType.KILL_HIT_10 ||
                deathPlayer.KillShowType == EnumKillShowType.KILL_HIT_15 ||
                deathPlayer.KillShowType == EnumKillShowType.KILL_HIT_20 ||
                deathPlayer.KillShowType == EnumKillShowType.KILL_HIT_25 ||
                deathPlayer.KillShowType == EnumKillShowType.KILL_HIT_DIE_HARD ||
                deathPlayer.Id == Singleton<PlayerManager>.singleton.TopPointPlayerId)
            {
                // Default content is winner, the "shutdown" label, victim, label 48, then the
                // victim's own streak title.
                KillTipInfo infoToShow = new KillTipInfo(GetKillTypeTitle(EnumKillShowType.KILL_HIT_TERMINAL), winPlayerName + Singleton<LanguageManager>.singleton.GetLabelByDesc("shutdown") + deathPlayerName + Singleton<LanguageManager>.singleton.GetLabelById(48) + GetKillTypeTitle(deathPlayer.KillShowType), Time.time);
                // For the top-point player the content is replaced and the streak title is
                // dropped, even if the victim was also on a streak.
                if (deathPlayer.Id == Singleton<PlayerManager>.singleton.TopPointPlayerId)
                {
                    infoToShow.tipContent = winPlayerName + Singleton<LanguageManager>.singleton.GetLabelById(47) + deathPlayerName;
                }
                m_nSendMessageCount++;
                DlgBase<DlgKillShow, DlgKillShowBehaviour>.singleton.EnqueueShowInfo(infoToShow);
                return true;
            }

            return false;
        }

        //正常击杀
        private void NormalKill(PlayerBase winPlayer, PlayerBase deathPlayer)
        {           
            // Starts with raw, unformatted names, but both queuing branches overwrite the title
            // and the content before the tip is queued.
            KillTipInfo infoToShow = new KillTipInfo(winPlayer.Name, deathPlayer.Name, Time.time);
            // 如果是连杀事件需要单独提示
            if (winPlayer.KillShowType != EnumKillShowType.KILL_HIT_0 &&
                winPlayer.KillShowType != EnumKillShowType.KILL_HIT_1 &&
                winPlayer.KillShowType != EnumKillShowType.KILL_HIT_2)
            {
                // Streaks beyond KILL_HIT_2 are announced for any killer, not only for the role
                // player.
                infoToShow.titleContent = GetKillTypeTitle(winPlayer.KillShowType);

                if (winPlayer.KillShowType != EnumKillShowType.KILL_HIT_MANHUNT && winPlayer.KillShowType != EnumKillShowType.KILL_HIT_DIE_HARD)
                {
                    // The "beatdown" label has "%n" replaced by the killer's LastKillCount; with a
                    // count of 7 it reads the label with "7" in place of "%n".
                    string words = (Singleton<LanguageManager>.singleton.GetLabelByDesc("beatdown")).Replace("%n", ((winPlayer.LastKillCount)).ToString());
                    infoToShow.tipContent = winPlayerName + words;
                }
                else  //如果是连续捕手或者嗜血战士 那么就单独提示
                {
                    // MANHUNT and DIE_HARD name the victim instead of showing a kill count.
                    infoToShow.tipContent = winPlayerName + Singleton<LanguageManager>.singleton.GetLabelByDesc("defeated") + deathPlayerName;
                }

                m_nSendMessageCount++;
                DlgBase<DlgKillShow, DlgKillShowBehaviour>.singleton.EnqueueShowInfo(infoToShow);

            }
            else
            {
                // Kills at streak types 0 to 2 are shown only when the role player made them;
                // other players' ordinary kills queue nothing.
                if (winPlayer.IsRole)
                {
                    infoToShow.tipContent = winPlayerName + Singleton<LanguageManager>.singleton.GetLabelByDesc("defeated") + deathPlayerName;

                    // For KILL_HIT_0 this title is the empty string.
                    infoToShow.titleContent = GetKillTypeTitle(winPlayer.KillShowType);
                   
                    m_nSendMessageCount++;
                    DlgBase<DlgKillShow, DlgKillShowBehaviour>.singleton.EnqueueShowInfo(infoToShow);
                }
            }
        }

        //根据杀死类型获取标题
        public static string GetKillTypeTitle(EnumKillShowType eKillShowType)
        {
            string killTypeTitle = string.Empty;
            // KILL_HIT_0 returns empty text and listed types return a localized label; any type
            // without a case, KILL_HIT_4 for example, returns the fixed literal in default rather
            // than a label.
            switch (eKillShowType)
            {
                case EnumKillShowType.KILL_HIT_0:
                    {
                        return string.Empty;
                    }
                case EnumKillShowType.KILL_HIT_1:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(19);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_2:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(20);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_3:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(21);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_5:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(22);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_10:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(23);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_15:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(24);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_20:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(25);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_25:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(26);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_MANHUNT:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(27);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_DIE_HARD:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(28);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_TERMINAL:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(29);
                        break;
                    }
                case EnumKillShowType.KILL_HIT_END_ENEMY:
                    {
                        killTypeTitle = Singleton<LanguageManager>.singleton.GetLabelById(30);
                        break;
                    }
                default:
                    {
                        return "复仇";
                    }
            }
            return killTypeTitle;
        }
        
    }
}
