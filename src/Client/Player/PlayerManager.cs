/*
 * Keeps every player in a dictionary keyed by an id from a counter that starts at 1, and drives
 * all of them from Update. Update spawns AI players at least two seconds apart until the table
 * reaches TotalCount. It then rebuilds a cached list when the table changed, updates each player,
 * revives non-role players that have been dead for more than five seconds, and tracks the living
 * top scorer, telling the old and new leader when it changes. Init must run before AI spawning,
 * because it loads the scene data that sets TotalCount and that GetAIData uses to choose an AI
 * level.
 */
using Client.UI;
using Client.UI.UICommon;
using Common;
using Config;
using Effect;
using Game;
using Client.Data;
using System.Collections.Generic;
using System;
using System.Linq;

using Client.Scene;
using UnityEngine;
namespace Client.Player
{
    /// <summary>
    /// 玩家管理类
    /// </summary>
    internal class PlayerManager : Singleton<PlayerManager>
    {
        /// <summary>
        /// 获取玩家列表
        /// </summary>
        public List<PlayerBase> ListAllPlayer
        {
            // A cached copy that is rebuilt only in Update after a change, so players added since
            // the last Update are missing. GetTopPointPlayer also reorders it in place.
            get
            {
                return m_listAllPlayer;
            }
        }

        /// <summary>
        /// 最高积分玩家id
        /// </summary>
        public uint TopPointPlayerId
        {
            // 0 when no living player has more than 0 points.
            get
            {
                return m_nTopPointPlayerId;
            }
        }

        /// <summary>
        /// 当前玩家总个数（body零时值，在场景创建后被修改）
        /// </summary>
        public uint TotalCount
        {
            get
            {
                return m_unTotalCount;
            }
            set
            {
                m_unTotalCount = value;
            }
        }

        /// <summary>
        /// Resets players but keeps them in the table.
        /// </summary>
        public void ResetALLPlayerData()
        {
            foreach(PlayerBase player in m_dicAllPlayers.Values){
                player.Reset();
            }
        }

        /// <summary>
        /// Ids are not reused afterwards, because the id counter is not reset.
        /// </summary>
        public void DeleteAll()
        {
            foreach(PlayerBase player in m_dicAllPlayers.Values){
                player.SetActive(false);
                player.Reset();
                player.KillCount = 0;
                player.Dispose();
            }
            m_dicAllPlayers.Clear();
            m_bHasChanged = true;
        }

        /// <summary>
        /// Only deactivates; the players stay in the table and Update still updates them.
        /// </summary>
        public void RemoveAllPlayerObj()
        {
            foreach (PlayerBase player in m_dicAllPlayers.Values)
            {
                player.SetActive(false);
            }
        }

        public bool IsAllowAIProtect
        {
            get
            {
                return m_bIsAllowAIProtect;
            }
            set
            {
                m_bIsAllowAIProtect = value;
            }
        }
        /// <summary>
        /// 目标AI
        /// </summary>
        public PlayerBase CreatePlayerAI(int nPlayerTypeId, int skinType){
            // Ids come from a post-incremented counter starting at 1, so 0 is never a real player
            // id. Protection is applied before the player joins the table, and position, direction
            // and name are set after it.
            PlayerAI player = new PlayerAI(m_unAllocEnmeyId++, nPlayerTypeId, skinType);
            Singleton<global::Effect.EffectManager>.singleton.PlayEffect(2, player, 0.0f);
            player.SetActive(true);

            if (IsAllowAIProtect)
            {
                player.EnterProtect(Singleton<ConfigManager>.singleton.GetProtectTime());
            }
            m_dicAllPlayers.Add(player.Id, player);
            m_bHasChanged = true;
            player.SetRandomPos();
            player.SetRandomDir();
            player.Name = Singleton<NameConfigMgr>.singleton.GetRandomName();
            DlgBase<DlgHeadInfo, DlgHeadInfoBehaviour>.singleton.Refresh();
            DlgBase<DlgMiniMap, DlgMiniMapBehaviour>.singleton.Refresh();

        
            return player;
        }

        public PlayerBase CreatePlayer(int nPlayerTypeId, int nSkinId){
            // Unlike CreatePlayerAI, this gives no protection, random placement or name.
            PlayerBase player = new PlayerBase(m_unAllocEnmeyId++, nPlayerTypeId, nSkinId);
            Singleton<global::Effect.EffectManager>.singleton.PlayEffect(2, player, 0.0f);
            player.SetActive(true);
            m_dicAllPlayers.Add(player.Id, player);
            m_bHasChanged = true;
            DlgBase<DlgHeadInfo, DlgHeadInfoBehaviour>.singleton.Refresh();
            DlgBase<DlgMiniMap, DlgMiniMapBehaviour>.singleton.Refresh();

            return player;
        }

        /// <summary>
        /// AI是否开启
        /// </summary>
        public bool IsAllowUpdateAI
        {
            get
            {
                return m_bIsAllowCreateAI;
            }
            set
            {
                m_bIsAllowCreateAI = value;
            }
        }




        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // Once the game is over, nothing is spawned, updated or ranked.
            if (Singleton<PlayerRole>.singleton.IsGameOver)
            {
                return;
            }
            try
            {
                // Random playerType,skinType
                if (m_dicAllPlayers.Count < m_unTotalCount && (Time.time - m_fLastBornTime) > 2.0f && m_bUpdateEnemy)
                {
                    // Random.Range with int arguments excludes the upper bound, so player type is
                    // 1 to 3 and skin is 0 to 2.
                    if (m_bIsAllowCreateAI)
                    {
                        int nPlayerTypeId = UnityEngine.Random.Range(1, 4);
                        int skinType = UnityEngine.Random.Range(0, 3);
                        AdjustPlayerAILevel(CreatePlayerAI(nPlayerTypeId, skinType) as PlayerAI);
                    }
                    // The spawn timer advances even when AI creation is off.
                    m_fLastBornTime = Time.time;
                }

              
                if (m_bHasChanged)
                {
                    m_bHasChanged = false;
                    // m_bHasChanged starts true, so the first Update builds the list.
                    m_listAllPlayer = m_dicAllPlayers.Values.ToList<PlayerBase>();
                }

                int nTopPoint = 0;
                uint nTopPointPlayerId = 0;
                for (int i = 0; i < m_listAllPlayer.Count; i++)
                {
                    PlayerBase player = m_listAllPlayer[i];
                    player.Update();

                    // Non-role players revive only while AI is enabled.
                    if (player.HasDeadTime > 5f && (!player.IsRole))
                    {
                        if (m_bIsAllowCreateAI)
                        {
                            player.Reborn();
                            m_log.Debug("重生后是否冲撞：" + (player as PlayerAI).IsAIUseFireSkill);
                        }
                    }

                    // Strict comparison: on a tie, the first player in list order stays leader.
                    // When every score is 0, the leader id becomes 0.
                    if(!player.IsDead && player.Point>nTopPoint){
                        nTopPoint = player.Point;
                        nTopPointPlayerId = player.Id;
                    }
                }

                // GetPlayer never returns null; for an unknown id, including 0, it returns the
                // shared placeholder, which then receives these calls.
                if (nTopPointPlayerId != m_nTopPointPlayerId)
                {
                    PlayerBase oldTopPointPlayer = GetPlayer(m_nTopPointPlayerId);
                    m_nTopPointPlayerId = nTopPointPlayerId;
                    if (null != oldTopPointPlayer)
                    {
                        oldTopPointPlayer.OnLostTopPoint();
                    }
                    PlayerBase curTopPointPlayer = GetPlayer(nTopPointPlayerId);
                    if (null != curTopPointPlayer)
                    {
                        curTopPointPlayer.OnGetTopPoint();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so a failure skips the rest of that frame's
                // loop.
                m_log.Fatal(e.ToString());
            }
        }

        /// <summary>
        /// 根据id玩家
        /// </summary>
        /// <param name="unId"></param>
        /// <returns></returns>
        public PlayerBase GetPlayer(uint unId)
        {
            // Returns the shared placeholder with id 0 instead of null.
            PlayerBase playerTmp = null;
            if (m_dicAllPlayers.TryGetValue(unId, out playerTmp))
            {
                return playerTmp;
            }
            return s_enemyError;
        }

        /// <summary>
        /// 获取队列的玩家ID
        /// </summary>
        /// <returns></returns>
        public List<uint> GetAllPlayerId()
        {
            // Returns a new list, so callers may change it freely.
            List<uint> ListPlayerId = new List<uint>();
            foreach (uint playerId in m_dicAllPlayers.Keys)
            {
                ListPlayerId.Add(playerId);
            }
            return ListPlayerId;
        }

        /// <summary>
        /// 获取前几名玩家
        /// </summary>
        /// <param name="nCount"></param>
        /// <returns></returns>
        public List<uint> GetTopPointPlayer(int nCount,ref int  nRoleRank)
        {
            // Sorts the shared cached list by descending points; List.Sort is unstable, so tied
            // players may swap.
            if (nCount < 0)
            {
                return new List<uint>();
            }
            m_listAllPlayer.Sort(delegate(PlayerBase left, PlayerBase right)
            {
                if (left.Point > right.Point)
                {
                    return -1;
                }
                else if (left.Point < right.Point)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            });
            List<uint> list = new List<uint>();
            for (int i = 0; i < m_listAllPlayer.Count && i < nCount; ++i)
            {
                list.Add(m_listAllPlayer[i].Id);
            }

            // nRoleRank is the role's 1-based place, such as 2 for scores 50, 30, 20 when the role
            // has 30. It is left unchanged when the role is not in the list.
            for (int i = 0; i < m_listAllPlayer.Count; ++i)
            {
                uint uId = m_listAllPlayer[i].Id;
                if (GetPlayer(uId).IsRole)
                {
                    nRoleRank = i+1;
                }
            }
            return list;
        }

        DataScene m_dataScene = null;
        public void Init()
        {
            // TotalCount is the four scene AI counts plus one; for example, 5+4+3+2 gives 15.
            m_dataScene = DataSceneManager.Instance.GetDataBySceneId(Singleton<GameSceneManager>.singleton.SceneIndex);
            TotalCount = (uint)(m_dataScene.LowAICount + m_dataScene.MiddleCount + m_dataScene.HeightAICount + m_dataScene.RichAICount + 1);
            m_log.Debug("TOTALCount"+TotalCount);
        }

        public void AdjustPlayerAILevel(PlayerAI playerAI)
        {
            if (null == playerAI)
            {
                return;
            }
            // Runs after the new AI is added, so the index is the number of other players. For
            // example, the fourth player in the table passes 3.
            DataAi data = GetAIData(m_dicAllPlayers.Count -1);
            playerAI.IsAIUseFireSkill = data.IsUseFireSkill;
            playerAI.IsAIUseAddSpeedSkill = data.IsUseAddSpeed;
            playerAI.SearchDuration = data.SearchDuration;
            playerAI.SearchRange = data.SearchRange;
            playerAI.WarningDuration = data.WarningDuration;
            playerAI.WarningRange = data.WarningRange;
            playerAI.IsUseItem = data.IsUseItem;
            playerAI.IsOnlyFindCoin = data.IsOnlyFindCoin;
        }
        /// <summary>
        /// With LowAICount 5, MiddleCount 4 and HeightAICount 3, index 3 gives level 1, 7 gives 2,
        /// 10 gives 3, and 13 gives 4; anything beyond those three counts gets level 4.
        /// </summary>
        public DataAi GetAIData(int playerId)
        {
            int _level = 1;
            for(int i = 0;i<=TotalCount;i++)
            {
                if (playerId > m_dataScene.LowAICount) _level = 2;
                if (playerId > m_dataScene.LowAICount + m_dataScene.MiddleCount) _level = 3;
                if (playerId > m_dataScene.LowAICount + m_dataScene.MiddleCount + m_dataScene.HeightAICount) _level = 4;
            }
            m_log.Debug("AI:"+_level);
            return DataAiManager.Instance.GetDataByLevel(_level);
        }

        /// <summary>
        /// AI是否开启
        /// </summary>
        public bool bUpdateEnemy
        {
            // Gates only spawning in Update, not updating or reviving.
            get
            {
                return m_bUpdateEnemy;
            }
            set
            {
                m_bUpdateEnemy = value;
            }
        }
        /// <summary>
        /// Shared placeholder returned by GetPlayer for unknown ids.
        /// </summary>
        private static PlayerBase s_enemyError = new PlayerBase(0, 0, 0);
        /// <summary>
        /// When true, each new AI starts protected for the configured protect time.
        /// </summary>
        private bool m_bIsAllowAIProtect = true;
        /// <summary>
        /// 是否AI
        /// </summary>
        private bool m_bIsAllowCreateAI = true;

        bool m_bHasChanged = true;
        List<PlayerBase> m_listAllPlayer = new List<PlayerBase>(); 

        /// <summary>
        /// 所有敌人
        /// </summary>
        private Dictionary<uint, PlayerBase> m_dicAllPlayers = new Dictionary<uint, PlayerBase>();
        /// <summary>
        /// 自动分配敌人id
        /// </summary>
        private uint m_unAllocEnmeyId = 1;

        /// <summary>
        /// 打印日志
        /// </summary>
        private Utility.Export.IXLog m_log = XLog.GetLog<PlayerManager>();

        /// <summary>
        /// 积分第一玩家的id，用于特效计算
        /// </summary>
        uint m_nTopPointPlayerId = 0;

        /// <summary>
        /// Default used until Init replaces it with the scene's count.
        /// </summary>
        uint m_unTotalCount = 15;

        /// <summary>
        /// Time of the last spawn check, used for the two-second spacing.
        /// </summary>
        float m_fLastBornTime = 0f;

        bool m_bUpdateEnemy = true;
    }
}
