/*
 * A computer-controlled player that chases rivals it can beat, flees rivals that beat it, collects
 * coins when it has no rival, and turns away from ground on the "DangerArea" layer. Update runs
 * its logic at most every 0.1 s and drives three timers: AutoMove on a short random interval,
 * UpdateWarningAreaMove every warning duration, and AutoSelectTarget every search duration. The
 * rival id m_unTargetPlayerId is shared state, written by AutoSelectTarget and
 * UpdateWarningAreaMove and read by AutoMove. AutoMove falls back to the coin id m_unTargetCoinId
 * whenever that rival is missing, in error or dead. Fire skill, speed skill and item use fire on
 * random rolls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Config;
using Common;
using Client.Common;
using Client.Item;

namespace Client.Player
{
    class PlayerAI : PlayerBase
    {
        /// <summary>
        /// Reused by every downward probe in this class and read only right after the Raycast that
        /// filled it.
        /// </summary>
        private RaycastHit hit;
        /// <summary>
        /// These defaults are replaced in the constructor by ConfigManager values and can be
        /// changed later through the public properties below.
        /// </summary>
        private float m_searchDuration = 10f;
        private float m_searchRange = 10f;
        /// <summary>
        /// UpdateWarningAreaMove checks players within twice this range, so the default 5 covers 10
        /// units.
        /// </summary>
        private float m_aiWarningRange = 5f;
        private float m_aiWarningDuration = 5f;
        private float m_fUpdateWarningRangeTime = 0f;
        /// <summary>
        /// Starting at -100 makes the first Update run a target scan at once, unless the configured
        /// search duration exceeds Time.time plus 100.
        /// </summary>
        private float m_fScanTargetLastTime = -100f;
        private float m_fChangeDirLastTime = 0.0f;
        private float m_fUpdateLastTime = 0f;
        private float m_fUseSkillLastTime = 0f;
        /// <summary>
        /// Set when the ground probe ahead finds safe ground, so the probe is skipped for the next
        /// 0.5 s; while the ground stays dangerous it is not set and the probe repeats every tick.
        /// </summary>
        private float m_fForceDirectionTime = 0f;
        private float m_fAutoAddPtsTime = 0f;
        private float m_fRebornedTime = 0f;

        private bool m_bReborned = false;
        private bool m_bIsAIUseFireSkill = true;
        private bool m_bIsAIUseAddSpeedSkill = true;
        private bool m_bIsOnlyFindCoin = false; // 只拿金币

        /// <summary>
        /// Scratch list used only inside AutoSelectTarget, which clears it before returning, so it
        /// holds nothing between calls.
        /// </summary>
        private List<uint> m_listTargetPlayerId = new List<uint>(); // AutoSelectTarget中记录可以突破对手保护壳的玩家


        public PlayerAI(uint unPlayerId, int nPlayerTypeId, int nSkinId)
            : base(unPlayerId, nPlayerTypeId, nSkinId)
        {
            // A random value in [4, 8] seconds, drawn again on each Reborn.
            m_fAutoAddPtsTime = UnityEngine.Random.Range(4f, 8f);

            // PlayerAI设为跑动状态
            ChangeState(EnumState.eState_Run);

            // 初始化相关参数
            m_searchRange = Singleton<ConfigManager>.singleton.GetSearchRange();
            m_searchDuration = Singleton<ConfigManager>.singleton.GetSearchDuration();
            m_aiWarningRange = Singleton<ConfigManager>.singleton.GetAIWarningRange();
            m_aiWarningDuration = Singleton<ConfigManager>.singleton.GetAIWarningDuration();
        }

        public override void Reborn(bool bPerfect)
        {
            // The run state is set after base.Reborn, so it is the state the AI resumes with after
            // revival.
            base.Reborn(bPerfect);

            // 复活后PlayerAI设为跑动状态
            ChangeState(EnumState.eState_Run);

            m_fAutoAddPtsTime = UnityEngine.Random.Range(4f, 8f);
        }

        public override void Update()
        {
            base.Update();

            // A dead AI still runs base.Update but skips all decision making.
            if (IsDead)
                return;

            // 直接返回
            if (Time.time - m_fUpdateLastTime < 0.1f)
                return;
            // Every later timer is checked only on ticks that pass this gate, so no AI step runs
            // more often than every 0.1 s.
            m_fUpdateLastTime = Time.time;

            // 避免往相同一个方向跑
            float shwonKillCount = Singleton<PlayerRole>.singleton.KillCount + 1.0f;
            float fDuration = UnityEngine.Random.Range(
                Mathf.Max((1.0f / shwonKillCount), 0.3f),
                Mathf.Max((2.0f / shwonKillCount), 0.7f));
            if (Time.time - m_fChangeDirLastTime > fDuration)
            {
                AutoMove();
                m_fChangeDirLastTime = Time.time;
            }

            // 只拿金币的话，则AI只需要更新目标位置，不更新其他
            if (IsOnlyFindCoin)
                return;

            if (Time.time - m_fUpdateWarningRangeTime > m_aiWarningDuration)
            {
                UpdateWarningAreaMove(); 
                m_fUpdateWarningRangeTime = Time.time;
            }

            if (Time.time - m_fScanTargetLastTime > m_searchDuration)
            {
                // When the scan picks no rival, the nearest coin is chosen by squared distance.
                // The 10000 bound limits it to coins within 100 units, and the previous coin id
                // stays if none qualify.
                AutoSelectTarget();
                m_fScanTargetLastTime = Time.time;

                if (m_unTargetPlayerId == 0)
                {
                    float minDistanceByCoin = 10000;
                    float distPlayerByCoin;
                    foreach (Item.Item item in Singleton<ItemManager>.singleton.CoinItems.Values)
                    {
                        if (item == null || item.Behaviour == null)
                            continue;

                        distPlayerByCoin = (item.Behaviour.TransCached.position - Pos).sqrMagnitude;
                        if (distPlayerByCoin < minDistanceByCoin)
                        {
                            minDistanceByCoin = distPlayerByCoin;
                            m_unTargetCoinId = item.ID;
                        }
                    }
                }
            }

            // For 0.5 s after the probe last found safe ground, the rest of the tick is skipped.
            if (Time.time - m_fForceDirectionTime < 0.5f)
                return;

            // The ray starts 2 units ahead along the body's forward vector, scaled by the body
            // transform, and 1 unit up, and is cast straight down for 100 units. A DangerArea hit
            // reverses the heading and retargets.
            if (Physics.Raycast(Pos + Body.TransformVector(Vector3.forward) * 2.0f + Vector3.up, -Vector3.up, out hit, 100))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("DangerArea"))
                {
                    SetRandomReverseDir();
                    SetAITargetPosition(GetDirection() * 5.0f);
                    SetRandomAITargetPosition();
                }
                else
                    m_fForceDirectionTime = Time.time;
            }
        }

        #region Moveing

        /// <summary>
        /// 1、如果追击目标，则向追击目标靠近
        /// 2、如果没有目标，则向金币靠近
        /// </summary>
        private void AutoMove()
        {
            // The rival is used only if the lookup returns a player that is not in error, not
            // dead, and coin-only mode is off; otherwise the coin branch runs.
            PlayerBase player = Singleton<PlayerManager>.singleton.GetPlayer(m_unTargetPlayerId);
            if (null != player && !player.IsError && !player.IsDead && !IsOnlyFindCoin)
            {
                // 向目标所在位置靠近
                SetAITargetPosition(player.Pos);

                Vector3 offset = player.Pos - Pos;
                Vector2 dir = new Vector2(offset.x, offset.z);
                // Each axis is scaled by its own random factor in [0, 1], so the heading stays in
                // the rival's quadrant but wobbles. Offset (4, 2) with factors 0.5 and 1 gives (2,
                // 2), about (0.71, 0.71) after normalizing instead of (0.89, 0.45).
                dir.x = dir.x * UnityEngine.Random.Range(0f, 1f);
                dir.y = dir.y * UnityEngine.Random.Range(0f, 1f);
                SetDirection(dir.normalized);

                // ranValue is 0 unless the AI holds a ReverseCoordinate item with Param above 0,
                // and then each value 0 or 1 has a 50% chance. With 0, fire and item use happen
                // only within FlyDistance; with 1, the item is used at any distance.
                int ranValue = 0;
                if (CurrentItem != null && CurrentItem.TypeID == (int)EnumFightItemType.ReverseCoordinate
                    && CurrentItem.Param > 0)
                    ranValue = UnityEngine.Random.Range(0, 2);

                if ( ranValue < 1 ) 
                {
                    if (offset.magnitude < FlyDistance)
                    {
                        UseFireSkill(player);
                        UseItem();
                    }
                }
                else 
                {
                    UseItem(); 
                } 
                

                // The integer Random.Range(0, 11) gives 0 to 10, so "< 3" is a 3-in-11 chance,
                // about 27%.
                if (UnityEngine.Random.Range(0, 11) < 3)
                    if (!m_bIsChangeSpeedDown)
                    {
                        AIStartAddSpeedSkill();
                    }

            }
            else
            {
                Item.Item item;
                // The current coin is followed while it still exists; otherwise the nearest coin
                // within 100 units is found and followed.
                if (Singleton<ItemManager>.singleton.CoinItems.ContainsKey(m_unTargetCoinId))
                {
                    item = Singleton<ItemManager>.singleton.CoinItems[m_unTargetCoinId];
                    if (item != null && item.Behaviour != null)
                    {
                        Vector3 offset = item.Behaviour.TransCached.position - Pos;
                        Vector2 dir = new Vector2(offset.x, offset.z);
                        dir.x = dir.x * UnityEngine.Random.Range(0f, 1f);
                        dir.y = dir.y * UnityEngine.Random.Range(0f, 1f);
                        SetDirection(dir.normalized);
                    }
                }
                else
                {
                    // A plain distance under 100 here matches the squared bound of 10000 used in
                    // Update.
                    float minDistanceByCoin = 100;
                    float distPlayerByCoin;
                    foreach (Item.Item value in Singleton<ItemManager>.singleton.CoinItems.Values)
                    {
                        if (value == null || value.Behaviour == null)
                            continue;

                        distPlayerByCoin = (value.Behaviour.TransCached.position - Pos).magnitude;
                        if (distPlayerByCoin < minDistanceByCoin)
                        {
                            minDistanceByCoin = distPlayerByCoin;
                            m_unTargetCoinId = value.ID;
                        }
                    }

                    if (Singleton<ItemManager>.singleton.CoinItems.ContainsKey(m_unTargetCoinId))
                    {
                        item = Singleton<ItemManager>.singleton.CoinItems[m_unTargetCoinId];
                        if (item != null && item.Behaviour != null)
                        {
                            Vector3 offset = item.Behaviour.TransCached.position - Pos;
                            Vector2 dir = new Vector2(offset.x, offset.z);
                            dir.x = dir.x * UnityEngine.Random.Range(0f, 1f);
                            dir.y = dir.y * UnityEngine.Random.Range(0f, 1f);
                            SetDirection(dir.normalized);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks live players within twice the warning range and sorts them by GetFightResult:
        /// positive means beatable, negative means a threat, zero means a draw. A threat takes
        /// priority over a chase.
        /// </summary>
        private void UpdateWarningAreaMove()
        {
            List<PlayerBase> allplayer = Singleton<PlayerManager>.singleton.ListAllPlayer;

            PlayerBase friendPlayer = null;
            float friendDistance = 1000;

            PlayerBase enemyPlayer = null;
            float enemyDistance = 1000;

            foreach (PlayerBase player in allplayer)
            {
                if (object.ReferenceEquals(player, this) || player.IsDead)
                    continue;

                float distance = (player.Pos - Pos).magnitude;
                if (distance < m_aiWarningRange * 2f)
                {
                    // 自己能赢的敌人
                    if (GetFightResult(player) > 0 && distance < friendDistance)
                    {
                        friendPlayer = player;
                        friendDistance = distance;
                    }
                    // 能赢自己的敌人
                    else if (GetFightResult(player) < 0 && distance < enemyDistance)
                    {
                        enemyPlayer = player;
                        enemyDistance = distance;
                    }
                    // 双方不分胜负
                    else if (GetFightResult(player) == 0 && distance < friendDistance)
                    {
                        // A rival that ends in a draw and is closer than the current best beatable
                        // rival clears that pick. A later, farther beatable rival can still become
                        // the pick, because friendDistance is left unchanged.
                        friendPlayer = null;//如果为Friends则取消为Friend
                    }
                }
            }
            
            if (null != enemyPlayer && !enemyPlayer.IsError && !enemyPlayer.IsDead)
            {
                Vector3 offset = enemyPlayer.Pos - Pos;
                // Negating the offset points away from the threat. Each axis gets its own random
                // factor in [0, 10], so after normalizing only the ratio of the axes matters. The
                // turn happens on a 5-in-11 roll.
                Vector2 dir = -1f * new Vector2(offset.x, offset.z);
                dir.x = dir.x * UnityEngine.Random.Range(0f, 10f);
                dir.y = dir.y * UnityEngine.Random.Range(0f, 10f);
                // 采用随机方向跑
                // 50%的概率向着反方向移动，但不回宏观上混乱运动
                if (UnityEngine.Random.Range(0, 11) < 5)
                {
                    SetDirection(dir.normalized);
                    SetRandomAITargetPosition();
                }

                // A nearby threat always clears the chase target, so AutoMove goes for coins until
                // a rival is picked again.
                m_unTargetPlayerId = 0;

                if (Physics.Raycast(Pos + Body.TransformVector(Vector3.forward) * 2.0f + Vector3.up, -Vector3.up, out hit, 100))
                {
                    if (hit.collider.gameObject.layer == LayerMask.NameToLayer("DangerArea"))
                    {
                        // On dangerous ground the flee heading is redrawn with new random factors
                        // and then reversed at random. UseFireSkill is called without a target, so
                        // the protection check is skipped.
                        offset = enemyPlayer.Pos - Pos;
                        dir = -1f * new Vector2(offset.x, offset.z);
                        dir.x = dir.x * UnityEngine.Random.Range(0f, 10f);
                        dir.y = dir.y * UnityEngine.Random.Range(0f, 10f);
                        // 随机方向跑
                        SetDirection(dir.normalized);
                        SetRandomReverseDir();
                        SetRandomAITargetPosition();
                        UseFireSkill();
                    }
                }

                // These rolls are independent: 2/11 fire, 3/11 start the speed skill unless speed
                // is lowered, 5/11 stop it. Stop runs after start, so both can happen in one call.
                if (enemyPlayer.StateManager.CheckIsCurrentState(EnumState.eState_Attack))
                {
                    if (UnityEngine.Random.Range(0, 11) < 2)
                    {
                        UseFireSkill();
                    }

                    if (UnityEngine.Random.Range(0, 11) < 3)
                    {
                        if (!m_bIsChangeSpeedDown)
                        {
                            AIStartAddSpeedSkill();
                        }
                    }
                    if (UnityEngine.Random.Range(0, 11) < 5)
                    {
                        AIStopAddSpeedSkill();
                    }

                    UseItem();
                }
            }
            else if (null != friendPlayer && !friendPlayer.IsError && !friendPlayer.IsDead)
            {
                // The nearest beatable player becomes the chase target and overrides
                // AutoSelectTarget's random pick until the next scan.
                m_unTargetPlayerId = friendPlayer.Id;
            }
            else if (null == friendPlayer)
            {
                // Reached only when no beatable player is nearby. Fire on a 6-in-11 roll, and item
                // use plus speed-skill stop on 8-in-11, happen only when the ray hits ground on
                // any layer.
                if (Physics.Raycast(Pos + Body.TransformVector(Vector3.forward) * 2.0f + Vector3.up, -Vector3.up, out hit, 100))
                {
                    if (hit.collider.gameObject.layer == LayerMask.NameToLayer("DangerArea"))
                    {
                        SetRandomReverseDir();
                        SetRandomAITargetPosition();
                    }
                    if (UnityEngine.Random.Range(0, 11) < 6)
                    {
                        UseFireSkill();
                    }
                    if (UnityEngine.Random.Range(0, 11) < 8)
                    {
                        UseItem();
                        AIStopAddSpeedSkill();
                    }
                }
            }
        }

        #endregion

        #region SearchTarget
        public void AutoSelectTarget()
        {
            uint targetId = 0;
            // 获得所有角色
            List<PlayerBase> players = Singleton<PlayerManager>.singleton.ListAllPlayer;
            int targetCnt = 0;
            float distPlayers;
            foreach (PlayerBase player in players)
            {
                if (object.ReferenceEquals(player, this) || player.IsDead)
                    continue;

                if (player.TargetPlayerId == Singleton<PlayerRole>.singleton.Id)
                {
                    targetCnt++;
                }

                // Squared distance is compared with range squared times 2, so the true limit is
                // range times √2, about 14.1 units for a range of 10.
                distPlayers = (player.Pos - Pos).sqrMagnitude;
                // 找出在搜索范围内，并且是自己能赢的玩家
                if (distPlayers < m_searchRange * m_searchRange * 2f && GetFightResult(player) > 0)
                {
                    m_listTargetPlayerId.Add(player.Id);
                }
            }
            // 有目标
            if (m_listTargetPlayerId.Count > 0)
            {
                // 获得一个1-10随机数
                int ranValue;
                // A value from 1 to 10. If the local role is a candidate, a roll of 5 or less
                // (50%) picks it, unless it is already the target.
                ranValue = UnityEngine.Random.Range(1, 11);
                // 列表中存在自己，并且随机数小于N，那么将自己设置为目标
                if (m_listTargetPlayerId.Contains(Singleton<PlayerRole>.singleton.Id) && ranValue <= 5 
                    && m_unTargetPlayerId != Singleton<PlayerRole>.singleton.Id)
                {
                    targetId = Singleton<PlayerRole>.singleton.Id;
                }
                else
                {
                    // 列表中删除自己，自己不再需要监视自己
                    m_listTargetPlayerId.Remove(Singleton<PlayerRole>.singleton.Id);
                    // 剩余数在随机给出一个目标
                    if (m_listTargetPlayerId.Count > 0)
                    {
                        ranValue = UnityEngine.Random.Range(0, m_listTargetPlayerId.Count);
                        targetId = m_listTargetPlayerId[ranValue];
                    }
                }
            }

            // With no candidates targetId stays 0, which clears the chase, and Update then picks a
            // coin.
            m_unTargetPlayerId = targetId;
            m_listTargetPlayerId.Clear();
        }
        #endregion

        private void UseFireSkill(PlayerBase playerTarget = null)
        {
            if (!m_bIsAIUseFireSkill)
                return;

            // The cooldown is the speed skill duration plus FireSkillCooldown. The timestamp below
            // is updated even when protection blocks the attack, so a blocked attempt still spends
            // the cooldown.
            if (Time.time - m_fUseSkillLastTime > Singleton<ConfigManager>.singleton.GetSpeedSkillDuration() + FireSkillCooldown)
            {
                // 判断是否有保护罩或其它问题
                if (playerTarget != null)
                {
                    if (!playerTarget.IsInProtect && !IsInProtect)
                    {
                        ChangeState(EnumState.eState_Attack);
                    }
                }
                else
                {
                    ChangeState(EnumState.eState_Attack);
                }

                m_fUseSkillLastTime = Time.time;
            }
        }

        public bool IsInFireSkillCoolDown()
        {
            // Uses the same window as UseFireSkill. An elapsed time exactly equal to the window
            // still counts as cooling down.
            if (Time.time - m_fUseSkillLastTime > Singleton<ConfigManager>.singleton.GetSpeedSkillDuration() + FireSkillCooldown)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Same forward-and-down probe as Update, but it also uses an item and does nothing when
        /// IsPlayerExist is false.
        /// </summary>
        public void CheckDangerArea()
        {
            if (!IsPlayerExist())
                return;

            if (Physics.Raycast(Pos + Body.TransformVector(Vector3.forward) * 2.0f + Vector3.up, -Vector3.up, out hit, 100))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("DangerArea"))
                {
                    SetRandomReverseDir();
                    SetRandomAITargetPosition();
                    UseItem();
                }
            }
        }

        public int DamageRatio
        {
            get
            {
                // 最大值为100%，最小值为50%，随着时间推移，比例逐渐提高
                int minimumRatio = 50;
                // Measured from the local role's BornTime, not this AI's. It steps up 10 points
                // per full minute: 0–60 s gives 50, 150 s gives 70, and 300 s or more gives 100.
                float durationTime = Time.time - Singleton<PlayerRole>.singleton.BornTime;
                if (durationTime < 60.0f)
                    return minimumRatio;

                int ratio = minimumRatio;
                if (durationTime >= 60.0f && durationTime < 2 * 60.0f)
                    ratio = 60;
                else if (durationTime >= 2 * 60.0f && durationTime < 3 * 60.0f)
                    ratio = 70;
                else if (durationTime >= 3 * 60.0f && durationTime < 4 * 60.0f)
                    ratio = 80;
                else if (durationTime >= 4 * 60.0f && durationTime < 5 * 60.0f)
                    ratio = 90;
                else
                    ratio = 100;

                return ratio;
            }
        }

        public void AIStartAddSpeedSkill()
        {
            if (!m_bIsAIUseAddSpeedSkill)
                return;

            StartAddedSpeedSkill();
        }

        public void AIStopAddSpeedSkill()
        {
            // While the flag is off this method does not stop a speed skill that is already
            // running.
            if (!m_bIsAIUseAddSpeedSkill)
                return;

            StopAddedSpeedSkill();
        }

        #region AI参数

        /// <summary>
        /// Update reads these fields every tick, so changes apply on the next tick. Values are not
        /// checked, and a duration of 0 makes its step run on every 0.1 s tick.
        /// </summary>
        public float SearchDuration
        {
            get { return m_searchDuration; }
            set { m_searchDuration = value; }
        }
        public float SearchRange
        {
            get { return m_searchRange; }
            set { m_searchRange = value; }
        }
        public float WarningRange
        {
            get { return m_aiWarningRange; }
            set { m_aiWarningRange = value; }
        }
        public float WarningDuration
        {
            get { return m_aiWarningDuration; }
            set
            {
                m_aiWarningDuration = value;
            }
        }
        #endregion

        public bool IsAIUseFireSkill
        {
            get { return m_bIsAIUseFireSkill; }
            set { m_bIsAIUseFireSkill = value; }
        }

        public bool IsAIUseAddSpeedSkill
        {
            get { return m_bIsAIUseAddSpeedSkill; }
            set { m_bIsAIUseAddSpeedSkill = value; }
        }

        /// <summary>
        /// When true, Update stops after AutoMove, and AutoMove ignores any rival and only steers
        /// toward coins.
        /// </summary>
        public bool IsOnlyFindCoin
        {
            get { return m_bIsOnlyFindCoin; }
            set { m_bIsOnlyFindCoin = value; }
        }
    }
}
