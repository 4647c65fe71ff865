/*
 * Keeps the local player's character and its match lifecycle in one singleton that wraps a
 * PlayerBase. Born creates that PlayerBase through PlayerManager, and most members read or forward
 * to it, so Born must run before the members that dereference PlayerBase without a null check.
 * GameStart starts a one-second countdown coroutine on GameBehaviour. When it reaches zero,
 * GameOver stops the timer and any pending continue dialog and sends analytics events. It then
 * starts DelayGameOver, which swaps the battle UI for the settlement dialog and folds this match's
 * kills and score into the saved battle data. OnDead and Reborn handle deaths and respawns between
 * those two points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;
using Client.Common;
using Client.Data.User;
using Client.UI;
using Client.GameMain;
using Client.Scene;
using norleTia.Audio;
using norleTia.Platform;

namespace Client.Player
{
    /// <summary>
    /// 玩家角色
    /// </summary>
    public class PlayerRole : Singleton<PlayerRole>
    {
        /// <summary>
        /// Counts deaths where PlayerBase.LastDeadByOtherAttack was false, as recorded in OnDead;
        /// neither Born nor Reborn resets it.
        /// </summary>
        private uint m_uFallDownCount = 0;

        /// <summary>
        /// The last normalized direction passed to ChangeDirection; Born points the player up but
        /// does not write this field.
        /// </summary>
        public Vector2 Direction { get { return m_vec2TargetDirection; } }

        /// <summary>
        /// Reports true while no PlayerBase exists yet, so callers treat a player that has not been
        /// born as dead.
        /// </summary>
        public bool IsDead { get { if (null != m_playerBase) { return m_playerBase.IsDead; } return true; } }

        // 下一次位置更改时间
        private Vector2 m_vec2TargetDirection = Vector2.up;
        private float m_fChangeDirectionTime = 0f;

        // 玩家角色
        private PlayerBase m_playerBase = null;

        // 玩家角色的名字
        private string m_strName = string.Empty;

        /// <summary>
        /// Set true only by GameOver and cleared by Born and by a non-perfect Reborn; OnDead reads
        /// it to decide whether to start the continue dialog.
        /// </summary>
        public bool IsGameOver { get { return m_bGameOver; } private set { m_bGameOver = value; } }

        //时长
        private int m_matchTime;

        /// <summary>
        /// Handle to the running TimePass coroutine, kept so StopGameTimeProgress can stop that
        /// exact instance.
        /// </summary>
        private System.Collections.IEnumerator m_currentGameProcess;

        /// <summary>
        /// Handle to a pending DelayGameContinue; the coroutine clears it when it finishes, so
        /// GameOver only stops one that is still waiting.
        /// </summary>
        private System.Collections.IEnumerator m_currentGameContinue;

        /// <summary>
        /// Remaining match seconds; TimePass decrements it once per second and ends the match when
        /// it is no longer positive.
        /// </summary>
        public int MatchTime { get { return m_matchTime; } set { m_matchTime = value; } }

        public uint Id { get { if (null != m_playerBase) { return m_playerBase.Id; } return 0; } }

        /// <summary>
        /// The setter caches the value so a name set before Born is applied when Born creates the
        /// player, but the getter returns an empty string until then rather than the cached name.
        /// </summary>
        public string Name
        {
            get
            {
                if (null != m_playerBase)
                {
                    return m_playerBase.Name;
                }
                return string.Empty;
            }
            set
            {
                m_strName = value;
                if (null != m_playerBase)
                {
                    m_playerBase.Name = m_strName;
                }
            }
        }

        /// <summary>
        /// Forwards straight to PlayerBase with no null check, so it needs Born to have run first.
        /// </summary>
        public uint KillCount
        {
            get { return PlayerBase.KillCount; }
            set { PlayerBase.KillCount = value; }
        }

        /// <summary>
        /// The getter also records a new best: with Point 120 and HighestPoint 100 it stores 120
        /// and returns 120, and with Point 80 it returns 100 unchanged.
        /// </summary>
        public int HighestPoint
        {
            get
            {
                if (PlayerBase.Point > PlayerBase.HighestPoint)
                {
                    PlayerBase.HighestPoint = PlayerBase.Point;
                }
                return PlayerBase.HighestPoint;
            }
            set { PlayerBase.HighestPoint = value; }
        }
        public uint LastKillCount
        {
            get { return PlayerBase.LastKillCount; }
            set { PlayerBase.LastKillCount = value; }
        }

        /// <summary>
        /// Incremented once per OnDead call and not reset by Born or Reborn, so it accumulates
        /// across respawns.
        /// </summary>
        public uint DeathCount { get { return deathCount; } }
        private uint deathCount = 0;

        public uint Point { get { if (null != m_playerBase) { return (uint)m_playerBase.Point; } return 0; } }

        /// <summary>
        /// Assigned from outside this class and reported as a rank event in GameOver.
        /// </summary>
        public int Rank { get; set; }

        public uint FallDownCount { get { return m_uFallDownCount; } }

        public bool IsInProtect { get { if (null != m_playerBase) { return m_playerBase.IsInProtect; } return false; } }

        private float m_fLastKillEnemyTime = 0f;

        /// <summary>
        /// Time.time of the last Born or of the last Reborn that had a player to revive.
        /// </summary>
        private float m_fBornTime = 0f;

        public float BornTime { get { return m_fBornTime; } }

        public PlayerBase PlayerBase { get { return m_playerBase; } }

        /// <summary>
        /// Raised by each perfect Reborn and set back to 0 by a normal Reborn.
        /// </summary>
        private int m_nHasRevivedCount = 0;

        private bool m_bGameOver = false;

        /// <summary>
        /// Creates the local player, resets its per-match counters, places it at a random spot
        /// facing up and applies the cached name. If a nation is stored in PlayerPrefs, it applies
        /// that nation's banner sprite name. It then refreshes the head info UI, points the camera
        /// at the body and sets Time.timeScale back to 1.
        /// </summary>
        public void Born(int nPlayerTypeId)
        {
            IsGameOver = false;
            // The second argument is (equipped skin id - 1) / 3 in integer division: skins 1 to 3
            // give 0, skins 4 to 6 give 1, and skin 7 gives 2.
            m_playerBase = PlayerManager.singleton.CreatePlayer(nPlayerTypeId, (UserDataCenter.singleton.StoreData.GetEquipedSkinId(nPlayerTypeId) - 1) / 3);
            m_playerBase.IsRole = true;
            KillCount = 0;
            LastKillCount = 0;
            m_playerBase.SetRandomPos();
            m_playerBase.SetDirection(Vector2.up);
            m_playerBase.Name = m_strName;
            m_playerBase.LastRebornTime = Time.time;
            if (PlayerPrefs.HasKey("nation"))
            {
                Debug.Log(PlayerPrefs.GetString("nation"));
                global::Game.DataNational nation = global::Game.DataNationalManager.Instance.GetDataByNationName(PlayerPrefs.GetString("nation"));
                m_playerBase.NationalName = nation.BannerSpriteName;
            }
            m_fBornTime = Time.time;
            DlgHeadInfo.singleton.Refresh(m_playerBase);
            CameraManager.singleton.SetTarget(m_playerBase.Body);
            Time.timeScale = 1;
        }

        /// <summary>
        /// Same as a non-perfect Reborn.
        /// </summary>
        public void Reborn()
        {
            Reborn(false);
        }

        /// <summary>
        /// A non-perfect Reborn clears the per-life kill data and the revive count. If the match
        /// had ended, it also clears EnemiesId and respawns every non-role player so a fresh round
        /// starts, then clears the game-over flag. A perfect Reborn only counts the revive and
        /// leaves the game-over flag and counters as they are. In both cases the flag is forwarded
        /// to PlayerBase.Reborn, and Time.timeScale is reset to 1.
        /// </summary>
        public void Reborn(bool bPerfect)
        {
            if (!bPerfect)
            {
                m_fLastKillEnemyTime = 0;
                LastKillCount = 0;
                m_nHasRevivedCount = 0;

                if (IsGameOver)
                {
                    m_playerBase.EnemiesId = 0;
                    var enemys = PlayerManager.singleton.ListAllPlayer;
                    foreach (var enemy in enemys)
                    {
                        if (enemy.IsRole) { continue; }
                        enemy.Reborn();
                    }
                }

                IsGameOver = false;
            }
            else
            {
                ++m_nHasRevivedCount;
            }
            if (null != m_playerBase)
            {
                m_playerBase.Reborn(bPerfect);
                AudioManager.singleton.Play("player_born");
                m_fBornTime = Time.time;
            }
            Time.timeScale = 1;
        }

        public void ChangePlayerType(int nPlayerTypeId)
        {
            if (null != m_playerBase)
            {
                m_playerBase.ChangePlayerType(nPlayerTypeId);
            }
        }

        /// <summary>
        /// Normalizes before storing, so a zero vector stays zero; like KillCount it dereferences
        /// PlayerBase directly.
        /// </summary>
        public void ChangeDirection(Vector2 direction)
        {
            m_vec2TargetDirection = direction.normalized;
            m_playerBase.SetDirection(m_vec2TargetDirection);
        }

        /// <summary>
        /// Tints every other living player's name tag by how the local player would fare against
        /// them, re-evaluated each call: a fight result of -1 gives red, 0 gives white and 1 gives
        /// green. Any other value leaves the tag color unchanged.
        /// </summary>
        public void Update()
        {
            // 角色描述跟随角色刷新
            if (null != m_playerBase)
            {
                List<PlayerBase> listPlayer = PlayerManager.singleton.ListAllPlayer;
                List<uint> listTarget = new List<uint>();
                foreach (var playerBase in listPlayer)
                {
                    // 自己不参与计算、角色死亡则不进行计算
                    if (playerBase == m_playerBase || playerBase.IsDead) { continue; }

                    // 计算角色对应的对战结果
                    int nResult = m_playerBase.GetFightResult(playerBase);

                    // 通过对战结果来决定角色的文本颜色
                    if (nResult == -1)
                    {
                        playerBase.SetTagColor(Color.red);
                    }
                    else if (nResult == 0)
                    {
                        playerBase.SetTagColor(Color.white);
                    }
                    else if (nResult == 1)
                    {
                        playerBase.SetTagColor(Color.green);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the speed skill and counts the death, also counting it as a fall when no other
        /// player's attack caused it. Unless the match is already over, it starts the delayed
        /// continue dialog and keeps its handle so GameOver can cancel it.
        /// </summary>
        public void OnDead()
        {
            if (null != PlayerBase) PlayerBase.StopAddedSpeedSkill();
            deathCount++;
            if (!PlayerBase.LastDeadByOtherAttack)
            {
                ++m_uFallDownCount;
            }

            if (IsGameOver) return;
            m_currentGameContinue = DelayGameContinue();
            GameBehaviour.Instance.StartCoroutine(m_currentGameContinue);
        }

        /// <summary>
        /// Hides the joystick at once. It waits 1.3 s after a death by attack or 0.3 s otherwise,
        /// then shows the continue dialog and drops its own handle.
        /// </summary>
        private System.Collections.IEnumerator DelayGameContinue()
        {
            DlgJoyStick.singleton.SetVisible(false);
            yield return new WaitForSeconds(PlayerBase.LastDeadByOtherAttack ? 1.3f : 0.3f);
            DlgContinue.singleton.SetVisible(true);
            m_currentGameContinue = null;
        }

        public void OnBeKill(PlayerBase player)
        {
        }

        public void OnKillEnemy(PlayerBase player)
        {
            if (null == player || player.IsError || player == m_playerBase) { return; }
        }

        /// <summary>
        /// Returns false only when the current item is ReverseCoordinate or SteadyWonderLand and no
        /// player lies within that item's Range; with no item or any other item it returns true.
        /// </summary>
        public bool IsHaveNearestPlayer()
        {
            if (PlayerBase.CurrentItem != null)
            {
                if (PlayerBase.CurrentItem.TypeID == (int)EnumFightItemType.ReverseCoordinate || PlayerBase.CurrentItem.TypeID == (int)EnumFightItemType.SteadyWonderLand)
                {
                    var tempPlayer = PlayerBase.GetNearestPlayer(PlayerBase.CurrentItem.Range);
                    if (tempPlayer == null)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Sets the match length in seconds and restarts the countdown from it.
        /// </summary>
        public void GameStart(int gameTime)
        {
            MatchTime = gameTime;
            LaunchGameTimeProgress();
        }

        private void LaunchGameTimeProgress()
        {
            // Stopping the previous countdown first keeps a single TimePass running; two running
            // together would take two seconds off every second.
            StopGameTimeProgress();
            m_currentGameProcess = TimePass();
            GameBehaviour.Instance.StartCoroutine(m_currentGameProcess);
        }

        //一秒一秒时间往前走
        IEnumerator TimePass()
        {
            // With MatchTime 3, it ticks to 2, 1 and 0 at one-second intervals and then calls
            // GameOver. A value of 0 or less at start ends the match on the first step without
            // waiting.
            while (MatchTime > 0)
            {
                yield return new WaitForSeconds(1);
                --MatchTime;
            }

            GameOver();
        }

        public void StopGameTimeProgress()
        {
            if (m_currentGameProcess != null) GameBehaviour.Instance.StopCoroutine(m_currentGameProcess);
        }

        /// <summary>
        /// Stops the countdown and marks the match over. It idles the player, clears its item and
        /// cancels a pending continue dialog so it cannot appear over the settlement screen. It
        /// then schedules DelayGameOver and sends analytics.
        /// </summary>
        public void GameOver()
        {
            StopGameTimeProgress();
            IsGameOver = true;
            AudioManager.singleton.Play("gameover");
            m_playerBase.ChangeState(EnumState.eState_Idle);
            m_playerBase.CurrentItem = null;
            if (null != m_currentGameContinue)
            {
                GameBehaviour.Instance.StopCoroutine(m_currentGameContinue);
            }
            GameBehaviour.Instance.StartCoroutine(DelayGameOver());

            // Runs only on the first battle: it hides the rule tip, reports this match's stats and
            // clears the flag so these events are sent once.
            if (UserDataCenter.singleton.BattleData.isFristBattle)
            {
                DlgRuleTip.singleton.SetVisible(false);
                PluginToolWrapper.singleton.ToggleUMEvent("tDeathCount", (int)PlayerRole.singleton.DeathCount);
                PluginToolWrapper.singleton.ToggleUMEvent("tKillCount", (int)PlayerRole.singleton.KillCount);
                PluginToolWrapper.singleton.ToggleUMEvent("tScore", (int)PlayerRole.singleton.Point);
                PluginToolWrapper.singleton.ToggleUMEvent("tMessageCount", BattleTip.BattleTipInfoManager.singleton.SendMessageCount);
                PluginToolWrapper.singleton.ToggleUMEvent("event_firstfight");
                PluginToolWrapper.singleton.ToggleUMEvent("SHOW_rank", PlayerRole.singleton.Rank);
                UserDataCenter.singleton.BattleData.isFristBattle = false;
            }

            // The lake scene sends NL_ events, the valley scene sends HL_ and event_H events, and
            // other scenes send none. They read FireSkillCount and TotalAddedSpeedSkillTime here,
            // before DelayGameOver resets both half a second later.
            if (GameSceneManager.singleton.SceneIndex == (int)eSCENE_SERVER_ID.SCENE_ID_NELAKE)
            {
                PluginToolWrapper.singleton.ToggleUMEvent("event_finishgame");
                PluginToolWrapper.singleton.ToggleUMEvent("NL_kill", (int)PlayerRole.singleton.KillCount);
                PluginToolWrapper.singleton.ToggleUMEvent("NL_death", (int)PlayerRole.singleton.DeathCount);
                PluginToolWrapper.singleton.ToggleUMEvent("NL_score", (int)PlayerRole.singleton.Point);
                PluginToolWrapper.singleton.ToggleUMEvent("NL_rank", PlayerRole.singleton.Rank);
                PluginToolWrapper.singleton.ToggleUMEvent("event_fallDown", (int)PlayerRole.singleton.FallDownCount);
                PluginToolWrapper.singleton.ToggleUMEvent("event_fireSkillCount", Client.UI.UICommon.DlgBase<Client.UI.DlgControl, DlgControlBehaviour>.singleton.FireSkillCount);
                PluginToolWrapper.singleton.ToggleUMEvent("event_addSpeedSkillCount", (int)PlayerRole.singleton.PlayerBase.TotalAddedSpeedSkillTime);
                PluginToolWrapper.singleton.ToggleUMEvent("NL_end");
            }
            else if (GameSceneManager.singleton.SceneIndex == (int)eSCENE_SERVER_ID.SCENE_ID_VALLEY)
            {
                PluginToolWrapper.singleton.ToggleUMEvent("event_Hfinishgame");
                PluginToolWrapper.singleton.ToggleUMEvent("HL_kill", (int)PlayerRole.singleton.KillCount);
                PluginToolWrapper.singleton.ToggleUMEvent("HL_death", (int)PlayerRole.singleton.DeathCount);
                PluginToolWrapper.singleton.ToggleUMEvent("HL_score", (int)PlayerRole.singleton.Point);
                PluginToolWrapper.singleton.ToggleUMEvent("HL_rank", PlayerRole.singleton.Rank);
                PluginToolWrapper.singleton.ToggleUMEvent("event_HfallDown", (int)PlayerRole.singleton.FallDownCount);
                PluginToolWrapper.singleton.ToggleUMEvent("event_HfireSkillCount", Client.UI.UICommon.DlgBase<Client.UI.DlgControl, DlgControlBehaviour>.singleton.FireSkillCount);
                PluginToolWrapper.singleton.ToggleUMEvent("event_HaddSpeedSkillCount", (int)PlayerRole.singleton.PlayerBase.TotalAddedSpeedSkillTime);
                PluginToolWrapper.singleton.ToggleUMEvent("HL_end");
            }
        }

        /// <summary>
        /// After 0.5 s it shows the settlement dialog and hides the battle UI. It reports a match
        /// with no fire or no speed skill use, then zeroes those counters. Kills are added to the
        /// running total, and maxKill and topScore are updated. Example: totalKill 40, maxKill 4
        /// and 5 kills give totalKill 45 and maxKill 5. PlayerPrefs.Save then writes preferences to
        /// disk.
        /// </summary>
        IEnumerator DelayGameOver()
        {
            yield return new WaitForSeconds(0.5f);
            DlgSettlement.singleton.SetVisible(true);
            DlgContinue.singleton.SetVisible(false);
            DlgBattleInfo.singleton.SetVisible(false);
            DlgControl.singleton.SetVisible(false);
            DlgJoyStick.singleton.SetVisible(false);
            DlgMiniMap.singleton.SetVisible(false);
            if (DlgControl.singleton.FireSkillCount == 0)
            {
                PluginToolWrapper.singleton.ToggleUMEvent("event_zeroFire");
            }
            if (PlayerRole.singleton.PlayerBase.TotalAddedSpeedSkillTime == 0)
            {
                PluginToolWrapper.singleton.ToggleUMEvent("event_zeroAddSpeed");
            }
            DlgControl.singleton.FireSkillCount = 0;
            PlayerRole.singleton.PlayerBase.TotalAddedSpeedSkillTime = 0;
            UserDataCenter.singleton.BattleData.totalKill += (int)PlayerRole.singleton.KillCount;
            if (PlayerRole.singleton.KillCount > UserDataCenter.singleton.BattleData.maxKill) UserDataCenter.singleton.BattleData.maxKill = (int)PlayerRole.singleton.KillCount;
            if (PlayerRole.singleton.Point > UserDataCenter.singleton.BattleData.topScore) UserDataCenter.singleton.BattleData.topScore = (int)PlayerRole.singleton.Point;
            PlayerPrefs.Save();
        }
    }
}
