/*
 * Models one player in a match on the client: score and level, fight type, movement speed,
 * protection and status effects, kill streaks, death and rebirth. It wraps a PlayerBehaviour
 * component that owns the instantiated model, and most members first update fields here and then
 * forward to m_playerBehaviour when it exists. Without a model they fall back to zero vectors,
 * null transforms or do nothing. Timed effects run as coroutines on GameBehaviour.Instance; most
 * store their handle so that a repeated call can stop the running timer before starting a new one.
 * Every Point assignment flows into AdjustLevel, which copies level-table rows into scale,
 * cooldown, fly and stamina fields and refreshes the head UI. Collisions arrive through
 * CheckTrigger, OnTriggerFight and OnTriggerChange, which drive OnBeAttack, OnDead and
 * OnKillEnemy, while Update advances the state manager, the speed skill's stamina and the fall
 * check every frame.
 */
using Client.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Client;
using Common;
using Effect;
using Game;
using norleTia.Audio;
using UnityEngine;
using Utility;
using Utility.Export;
using norleTia;
using Client.UI;
using Client.UI.UICommon;


namespace Client.Player
{
    /// <summary>
    /// Serves as a hero and as a follow target; GetRealFollowTarget resolves followers either to
    /// the most recently attached pet or to this player.
    /// </summary>
    public class PlayerBase : IDisposable, IHero, IFollowTarget
    {
        #region property

        /// <summary>
        /// Reads the Enery field of the DataLevel row for the current Level and divides it by 100.
        /// A row value of 25 therefore refills 0.25 of the stamina bar per second in Update, since
        /// m_fAddedSpeedSkillTime runs from 0 to 1 and an empty bar fills in 4 seconds.
        /// </summary>
        public float GetRecoverEneryValue() 
        {
            return DataLevelManager.Instance.GetDataById(Level).Enery / 100f;
        }

        /// <summary>
        /// Stays empty until it is set, or until NationalName fills it lazily for a non-role
        /// player.
        /// </summary>
        private string m_sNationName = "";
        public uint Id
        {
            get
            {
                return m_unId;
            }
        }
        public uint EnemiesId
        {
            get
            {
                return m_unEnemiesId;
            }
            set
            {
                m_unEnemiesId = value;
            }
        }
        /// <summary>
        /// For a non-role player with no name yet, picks a random DataNational row once and caches
        /// its BannerSpriteName, so later reads return the same banner. Random.Range with int
        /// bounds excludes the upper bound, so ids 1 to Count - 1 are drawn. The role player's
        /// value is returned only as it was set.
        /// </summary>
        public string NationalName
        {
            get
            {
                if (!IsRole)
                {
                    if (m_sNationName.Equals(""))
                    {
                        DataNational tempNational = DataNationalManager.Instance.GetDataById(UnityEngine.Random.Range(1, DataNationalManager.Instance.DataList.Count));
                        m_sNationName = tempNational.BannerSpriteName;
                    }
                }
                return m_sNationName;
            }
            set {
                m_sNationName = value;
            }
        }
        public int TypeId
        {
            get
            {
                return m_nTypeId;
            }
        }

        public uint TargetPlayerId
        {
            get
            {
                return m_unTargetPlayerId;
            }
        }

        /// <summary>
        /// Delegates to PlayerBehaviour.Pos and returns Vector3.zero before a model is loaded. The
        /// distance checks in GetNearestPlayer and GetPlayersInRange measure from this value.
        /// </summary>
        public Vector3 Pos
        {
            get
            {
                if (null != m_playerBehaviour)
                {
                    return m_playerBehaviour.Pos;
                }
                return Vector3.zero;
            }
        }

        public string Name
        {
            get
            {
                return m_strName;
            }

            set
            {
                m_strName = value;
                if (null != m_playerBehaviour)
                {
                    m_playerBehaviour.SetName(m_strName);
                }
            }
        }

        /// <summary>
        /// Reads the cached transform's world position directly, while Pos goes through
        /// PlayerBehaviour.Pos. MovingPos returns this value.
        /// </summary>
        public Vector3 RealPos3D
        {
            get
            {
                if (null != m_playerBehaviour)
                {
                    return m_playerBehaviour.TransCached.position;
                }
                return Vector3.zero;
            }
        }

        public bool IsPlayerExist()
        {
            if (m_playerBehaviour == null)
                return false;
            else
                return true;
        }


        /// <summary>
        /// The setter clamps any negative score to 0 and then always runs AdjustLevel, so level,
        /// scale, stamina and the role's camera follow every score change. For example, assigning
        /// -20 stores 0 and recomputes the level from 0.
        /// </summary>
        public int Point
        {
            get
            {
                return m_nPoint;
            }

            set
            {
                m_nPoint = value;

                if (m_nPoint <= 0)
                {
                    m_nPoint = 0;
                }

                AdjustLevel();
            }
        }

        //玩家死亡时需要记录死亡时刻的积分，用于击杀玩家后根据积分计算经验（由于击杀玩家扣了分数）
        public int LastPoint { get; set; }

        /// <summary>
        /// Total kills; Reset clears it. LastKillCount, in contrast, is cleared by every Reborn,
        /// including the perfect one.
        /// </summary>
        public uint KillCount { get; set; }

        //在重生之间的击杀数，在重生后清零
        public uint LastKillCount { get; set; }

        /// <summary>
        /// The private setter is unused here: AdjustLevel and Reset write m_nLevel directly.
        /// </summary>
        public int Level
        {
            get
            {
                return m_nLevel;
            }

            private set
            {
                m_nLevel = value;
            }
        }

        public bool IsRole
        {
            get
            {
                return m_bRole;
            }

            set
            {
                m_bRole = value;
            }
        }

        public bool IsDead
        {
            get
            {
                return m_bIsDead;
            }
        }

        public float FireSkillCooldown
        {
            get
            {
                return m_fFireSkillCooldown;
            }
            set
            {
                m_fFireSkillCooldown = value;
            }
        }

        /// <summary>
        /// Seconds since OnDead stamped m_fDeadStartTime; always 0 while alive.
        /// </summary>
        public float HasDeadTime
        {
            get
            {
                if (IsDead)
                {
                    return Time.time - m_fDeadStartTime;
                }

                return 0;
            }
        }
        //经验环当前进度
        private float m_levelProgress=0;
        /// <summary>
        /// A fill fraction from 0 to 1 that AdjustLevel computes only for the living role player;
        /// for other players it keeps its last value.
        /// </summary>
        public float LevelProgress
        {
            get { return m_levelProgress; }
        }

        public float LastRebornTime
        {
            get
            {
                return m_fLastRebornTime;
            }

            set
            {
                m_fLastRebornTime = value;
            }
        }

        public bool LastDeadByOtherAttack { get; set; }

        public bool IsError
        {
            get
            {
                return m_bIsError;
            }
        }

        /// <summary>
        /// m_nScale is stored as a percentage, so 150 reads as 1.5.
        /// </summary>
        public float Scale
        {
            get
            {
                return (float)m_nScale / 100.0f;
            }
        }

        public Transform Body
        {
            get
            {
                if (null == m_playerBehaviour)
                {
                    return null;
                }
                return m_playerBehaviour.TransCached;
            }
        }

        bool m_bIsInProtect = false;
        /// <summary>
        /// The setter disables the behaviour's collider while protected and enables it again when
        /// cleared. Setting true also stops any existing protect effect, because EnterProtect plays
        /// a fresh one right after. Setting false leaves the effect alone; DelayExitProtect and
        /// OnDead stop it.
        /// </summary>
        public bool IsInProtect
        {
            get { return m_bIsInProtect; }
            set
            {
                m_bIsInProtect = value;
                if (m_playerBehaviour != null)
                {
                    m_playerBehaviour.EnableCollider(!m_bIsInProtect);
                }
                if (m_bIsInProtect)
                {
                    if (protectEffect != null)
                    {
                        Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_Protect, protectEffect);
                        protectEffect = null;
                    }
                }
            }
        }

        public float Height
        {
            get
            {
                return 1.0f;
            }
        }

        public Vector3 MovingPos
        {
            get
            {
                return RealPos3D;
            }
        }

        /// <summary>
        /// Every hand and special transform resolves to Body, so effects anchored to any of them
        /// attach to the model root, or to null before a model exists.
        /// </summary>
        public Transform LeftHand
        {
            get
            {
                return Body;
            }
        }

        public Transform RightHand
        {
            get
            {
                return Body;
            }
        }

        public Transform RightSpecialTrans
        {
            get
            {
                return Body;
            }
        }

        public Transform LeftSpecialTrans
        {
            get
            {
                return Body;
            }
        }

        public Transform OtherSpecialTrans
        {
            get
            {
                return Body;
            }
        }

        public DataItem CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        public PlayerStateManager StateManager
        {
            get
            {
                return m_playerStateManager;
            }
        }

        public bool OperationReversed
        {
            get { return m_bOperationReversed; }
            set { m_bOperationReversed = value; }
        }

        /// <summary>
        /// Returns 0 when movement is blocked, when the base is 0, or when base plus added is 0;
        /// otherwise it returns the sum. For example, base 300 with a slowdown of -100 gives 200. A
        /// slowdown larger than the base gives a negative sum, which is returned as is.
        /// </summary>
        public int RealSpeed
        {
            
            get
            {
                if (!IsAllowMove)
                {
                    return 0;
                }
                else if (m_baseSpeed == 0)
                {
                    return 0;
                }
                else if (m_baseSpeed + m_addedSpeed == 0)
                {
                    return 0;
                }
                return m_baseSpeed + m_addedSpeed;
            }
        }

        /// <summary>
        /// Written by ChangeAddedSpeed, AddSpeedSkill and DelayResetAddedSpeed. Each of these
        /// overwrites the value rather than adding to it, so the latest caller's boost or slowdown
        /// replaces the previous one.
        /// </summary>
        public int AddedSpeed
        {
            get
            {
                return m_addedSpeed;
            }
            private set
            {
                m_addedSpeed = value;
            }
        }

        public int DeadRange
        {
            get
            {
                return m_deadRange;
            }
        }

        public int TriggerFactor
        {
            get
            {
                return triggerFactor;
            }
        }

        /// <summary>
        /// The speed skill's stamina as a 0 to 1 fraction. The setter caps it at 1.0 but not at 0;
        /// Update sets it back to 0 when it drains to Mathf.Epsilon or below.
        /// </summary>
        public float AddedSpeedSkillTime
        {
            get { return m_fAddedSpeedSkillTime; }
            set
            {
                m_fAddedSpeedSkillTime = value;
                if (m_fAddedSpeedSkillTime >= 1.0f)
                {
                    m_fAddedSpeedSkillTime = 1.0f;
                }
            }
        }

        public EnumKillShowType KillShowType
        {
            get { return m_eKillerType;}
            set { m_eKillerType = value;}
        }
        /// <summary>
        /// These streak flags are set by RefreshKillerType and cleared only by Reset.
        /// </summary>
        public Boolean IsTriplekill 
        {
            get { return m_isTriplekill; }
            set { m_isTriplekill = value; }
        }
        public Boolean IsQuadrakill
        {
            get { return m_isQuadrakill; }
            set { m_isQuadrakill = value; }
        }
        public Boolean IsPentakill
        {
            get { return m_isPentakill; }
            set { m_isPentakill = value; }
        }
        public Boolean Islegend 
        {
            get { return m_islegend; }
            set { m_islegend = value; }
        }

        public bool IsAllowMove
        {
            get { return m_bIsAllowMove; }
            set { m_bIsAllowMove = value; }
        }

        public bool IsAllowChangeType
        {
            get { return m_bIsAllowChangeType; }
            set { m_bIsAllowChangeType = value; }
        }

        public float FlyDistance
        {
            get { return m_fFlyDistance; }
            set { m_fFlyDistance = value; }
        }

        public bool IsAllowAddedSpeedSkill
        {
            get { return m_bIsAllowAddedSpeedSkill; }
            set
            {
                m_bIsAllowAddedSpeedSkill = value;
            }
        }

        /// <summary>
        /// The getter reloads the value from the current level's row on every read when that row
        /// exists, overwriting the cached field. A value assigned through the setter therefore
        /// lasts only until the next read, unless the row is missing.
        /// </summary>
        public float FlyDuration
        {
            get {
                DataLevel dataLevel = DataLevelManager.Instance.GetDataById(this.Level);
                if (null != dataLevel)
                {
                    m_fFlyDuration = dataLevel.FlyDuration;
                }
                return m_fFlyDuration;
            }
            set { m_fFlyDuration = value; }
        }

        public bool IsUseItem
        {
            get { return m_bIsUseItem; }
            set { m_bIsUseItem = value; }
        }

        /// <summary>
        /// Stamped by OnTriggerPlayer. CheckTrigger compares the current time against this value
        /// plus FlyDuration and the configured after-fly time before allowing a type switch.
        /// </summary>
        public float LastTriggerPlayerTime
        {
            get { return m_fLastTriggerPlayerTime; }
            set { m_fLastTriggerPlayerTime = value; }
        }


        /// <summary>
        /// The coroutine handles are kept so that EnterProtect, ChangePlayerTypeDuration,
        /// DealyChangeReverseDir, ChangeAddedSpeed and StopMoveImmediately can stop their own
        /// running timer before starting a new one.
        /// </summary>
        UnityEngine.Coroutine protectCoroutine = null;
        UnityEngine.Coroutine m_changeTypeCoroutine = null;
        /// <summary>
        /// The type that ChangePlayerTypeDuration restores after its timer ends. It is captured
        /// only when no change timer is running, so stacked changes restore the type from before
        /// the first one.
        /// </summary>
        int m_nTypeIdBeforeChange = 0;
        bool m_bIsReverseDir = false;
        GameObject curseEffect = null;
        UnityEngine.Coroutine curseCoroutine = null;
        UnityEngine.Coroutine lastCoroutine = null;
        GameObject stopMoveEffect = null;
        UnityEngine.Coroutine stopMoveCoroutine = null;
        
        /// <summary>
        /// The last destination given by SetAITargetPosition, kept alongside the value forwarded to
        /// the behaviour.
        /// </summary>
        Vector3 targetPos = Vector3.zero;
        //总凯仑
        float m_fTotalAddedSpeedSkillTime = 0;
        #endregion
        #region method
        /// <summary>
        /// Builds the player even for invalid input, only flagging the error, and loads the fly
        /// defaults from config; AdjustLevel later replaces them with level-row values. The order
        /// of the remaining steps matters, as the following comments explain.
        /// </summary>
        public PlayerBase(uint unPlayerId, int nPlayerTypeId, int nSkinId)
        {
            m_unId = unPlayerId;
            m_skinId = nSkinId;
            m_unEnemiesId = 0;

            // A player flagged here is skipped as a victim by OnKillEnemy, which returns early for
            // error victims.
            if (m_unId == 0 || nPlayerTypeId <= 0)
            {
                m_bIsError = true;
            }

            this.KillCount = 0;

            this.LastKillCount = 0;


            this.m_fFlyDistance = Singleton<Config.ConfigManager>.singleton.GetFlyDistance();

            this.m_fFlyDuration = Singleton<Config.ConfigManager>.singleton.GetFlyDuration();

            // Runs before m_playerStateManager exists. This works because m_playerBehaviour is
            // still null, so OnLoadModelFinished skips the branch that calls
            // m_playerStateManager.OnChangeModel. m_nTypeId starts at 0, so any positive type
            // passes the same-type check, and IsRole is still false, so the non-role DataPlayer
            // lookup is used and its Point becomes the starting score.
            ChangePlayerType(nPlayerTypeId);

            m_playerStateManager = new PlayerStateManager(this);
            m_playerStateManager.Init();

            // Read from config once and exposed through DeadRange; nothing in this class changes
            // it afterwards.
            m_deadRange = Singleton<Config.ConfigManager>.singleton.GetDeadRange();
        }
        float m_fHeadUIHeight = 0;
        public float HeadUIHeight 
        {
            get { return m_fHeadUIHeight; }
            set { m_fHeadUIHeight = value; }
        }

        //记录最高分数
        int m_nHighestPoint = 0;
        uint m_unMutilKillCount = 0;
        /// <summary>
        /// The finalizer passes disposing false; Dispose(bool) still destroys the model in that
        /// path.
        /// </summary>
        ~PlayerBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// Ignores a null victim, a victim flagged as error, and self-kills. Both kill counters are
        /// incremented before RefreshKillerType reads them. The kill timestamp is updated only
        /// after the refresh, so the streak timing in RefreshKillerType measures from the previous
        /// kill, not from this one.
        /// </summary>
        public void OnKillEnemy(PlayerBase player)
        {
            if (null == player || player.IsError || player == this)
            {
                return;
            }

            KillCount++;
            LastKillCount++;
            // Records the killer's id on the victim, where it can be read back through EnemiesId.
            player.EnemiesId = Id;            
            RefreshKillerType();
            Singleton<BattleTip.BattleTipInfoManager>.singleton.TriggerKillHitInfo(this, player);
            m_fKillOtherAfterTime = Time.time;
        }

        //上次击杀其他玩家的时间
        float m_fKillOtherAfterTime = 0;
        //死后计时开始
        public float LastKillOtherTime
        {
            // Returns 0 on the first kill of a life and while dead; otherwise it returns seconds
            // since m_fKillOtherAfterTime. OnKillEnemy and OnDead both stamp that time, so after a
            // rebirth the count runs from the moment of death.
            get
            {
                if (LastKillCount == 1 || IsDead)
                {
                    return 0;
                }
                return Time.time - m_fKillOtherAfterTime;
            }
        }

        /// <summary>
        /// m_bActive is tracked even with no model, so OnLoadModelFinished can apply it again to a
        /// freshly loaded model.
        /// </summary>
        public bool IsVisible()
        {
            return m_bActive;
        }

        /// <summary>
        /// Stores the flag first, so a model loaded later picks it up through OnLoadModelFinished
        /// even when none exists now.
        /// </summary>
        public void SetActive(bool bActive)
        {
            m_bActive = bActive;
            if (null != m_playerBehaviour)
            {
                m_playerBehaviour.GameObjectCached.SetActive(bActive);
            }
        }
        /// <summary>
        /// Sets the protection flag first, because the IsInProtect setter itself stops any old
        /// protect effect and toggles the collider. It then replaces the effect and restarts the
        /// timer, so the newest duration always wins.
        /// </summary>
        public void EnterProtect(float duration)
        {
            IsInProtect = true;
            if (protectEffect != null)
            {
                Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_Protect, protectEffect);
                protectEffect = null;
            }
            protectEffect = Singleton<EffectManager>.singleton.PlayEffect((int)EnumPlayerEffect.eEffect_Player_Protect, this);
            // An earlier protection's timer would end this one before its duration.
            if (null != protectCoroutine)
            {
                GameBehaviour.Instance.StopCoroutine(protectCoroutine);
            }
            protectCoroutine= GameBehaviour.Instance.StartCoroutine(DelayExitProtect(duration));
        }

        /// <summary>
        /// Clears the flag, which re-enables the collider, and stops the effect that EnterProtect
        /// started. OnDead stops this coroutine so it does not fire after death.
        /// </summary>
        System.Collections.IEnumerator DelayExitProtect(float duration)
        {
            yield return new WaitForSeconds(duration);
            //我还是需要保护，除非受到伤害
            IsInProtect = false;
            if (protectEffect != null)
            {
                Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_Protect, protectEffect);
                protectEffect = null;
            }
        }

        /// <summary>
        /// The coroutine handle is not kept, so each call's timer clears the flag on its own
        /// schedule, independent of later calls. The delay is an int number of seconds.
        /// </summary>
        public void ReverseOperation(int resetInDuration)
        {
            GameBehaviour.Instance.StartCoroutine(ResetOperation(resetInDuration));
            OperationReversed = true;
        }
        System.Collections.IEnumerator ResetOperation(int delay)
        {
            yield return new WaitForSeconds(delay);
            OperationReversed = false;
        }

        public void ChangePlayerTypeDuration(int playerTypeId, float duration)
        {
            // The current type is captured before switching so the coroutine restores it after the
            // duration. A change made while an earlier one runs replaces that one's timer and
            // restores the type it captured. The restore is skipped if the player has died by then.
            if (null != m_changeTypeCoroutine)
            {
                GameBehaviour.Instance.StopCoroutine(m_changeTypeCoroutine);
            }
            else
            {
                m_nTypeIdBeforeChange = m_nTypeId;
            }
            m_changeTypeCoroutine = GameBehaviour.Instance.StartCoroutine(ChangePlayerTypeDurationDelay(duration));
            ChangePlayerType(playerTypeId);
        }

        /// <summary>
        /// Clears the handle after the restore so that the next ChangePlayerTypeDuration captures
        /// the type again instead of stopping a finished timer.
        /// </summary>
        System.Collections.IEnumerator ChangePlayerTypeDurationDelay(float delay)
        {
            yield return ChangePlayerTypeDelay(m_nTypeIdBeforeChange, delay);
            m_changeTypeCoroutine = null;
        }

        /// <summary>
        /// Also used by CheckTrigger's stiff switch, which set base speed to 0 before starting it.
        /// That is why, after the wait, this restores base speed and movement along with the type.
        /// A player who died during the wait keeps their current type.
        /// </summary>
        System.Collections.IEnumerator ChangePlayerTypeDelay(int playerTypeId, float delay) 
        {
            yield return new WaitForSeconds(delay);
            if (!this.m_bIsDead) 
            {
                ChangePlayerType(playerTypeId);
                ResetSpeed();
                this.IsAllowMove = true;
            }
            
            
        }

        /// <summary>
        /// Returns early for the same type, so no model is reloaded. Otherwise it picks a
        /// DataPlayer row, reloads the model and refreshes the minimap.
        /// </summary>
        public void ChangePlayerType(int nPlayerTypeId)
        {
            if (m_nTypeId == nPlayerTypeId)
            {
                return;
            }

            m_nTypeId = nPlayerTypeId;

            string strModelFile = "Model/Player/bu_0";
            DataPlayer dataPlayer = null;
            int skinId = Singleton<Client.Data.User.UserDataCenter>.singleton.StoreData.GetEquipedSkinId(m_nTypeId);
            // Non-role players index rows by skin times three plus type; for example, skin 2 and
            // type 1 read row 7. The role player reads the skin id that the store data reports as
            // equipped for this type.
            if (!IsRole)
                dataPlayer = DataPlayerManager.Instance.GetDataById(m_skinId*3 + m_nTypeId);
            else
            {
                dataPlayer = DataPlayerManager.Instance.GetDataById(skinId);
            }
           
            
           
            if (null != dataPlayer)
            {
                // The row's Point becomes the score only on the first model load, while
                // m_playerBehaviour is still null. Later type changes keep the current score and
                // only take the row's speed.
                if (m_playerBehaviour == null)
                    m_nPoint = dataPlayer.Point;
                m_fInitSpeedValue = dataPlayer.Speed;

                m_baseSpeed = m_fInitSpeedValue;

                if (!string.IsNullOrEmpty(dataPlayer.ModelFile))
                {
                    strModelFile = string.Format("Model/Player/{0}", dataPlayer.ModelFile);
                }
            }
            // If no row is found or its ModelFile is empty, the default path set above is loaded
            // instead.
            ChangeModel(strModelFile);

            DlgBase<DlgMiniMap, DlgMiniMapBehaviour>.singleton.Refresh(this);
        }
        public bool IsReverseDir
        {
            get { return m_bIsReverseDir; }
            set { m_bIsReverseDir = value; }
        }
        /// <summary>
        /// Does nothing for a dead player. Otherwise it stops any running curse timer and effect,
        /// turns on the reversed direction, and schedules it to turn off after dealyTime seconds,
        /// so a repeated curse restarts the full duration.
        /// </summary>
        public void DealyChangeReverseDir(float dealyTime = 0)
        {
            if (!m_bIsDead)
            {
                if (null != (object)curseCoroutine)
                {
                    GameBehaviour.Instance.StopCoroutine(curseCoroutine);
                }

                if (null != curseEffect)
                {
                    Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_Curse, curseEffect);
                }

                m_bIsReverseDir = true;
                curseEffect = Singleton<EffectManager>.singleton.PlayEffect((int)EnumPlayerEffect.eEffect_Player_Curse, this);
                curseCoroutine = GameBehaviour.Instance.StartCoroutine(DealyChangeReverseDirCor(dealyTime));
            }
        }

        /// <summary>
        /// Nulls the handle before stopping the effect, so a later DealyChangeReverseDir does not
        /// try to stop a finished coroutine.
        /// </summary>
        System.Collections.IEnumerator DealyChangeReverseDirCor(float dealyTime)
        {
            yield return new WaitForSeconds(dealyTime);
            curseCoroutine = null;

            if (null != curseEffect)
            {
                Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_Curse, curseEffect);
            }
            m_bIsReverseDir = false;
        }

        /// <summary>
        /// The handle is not kept, so the delayed change cannot be cancelled. Death is checked only
        /// when the call is made, not again when the delay expires.
        /// </summary>
        public void DealyChangeAddedSpeed(int addSpeed, float lastTime = 0, float dealyTime = 0.3f)
        {
            if (!m_bIsDead)
            {
                GameBehaviour.Instance.StartCoroutine(DealyChangeAddedSpeedCor(addSpeed, lastTime, dealyTime));
            }
        }

        System.Collections.IEnumerator DealyChangeAddedSpeedCor(int addSpeed, float lastTime = 0, float dealyTime = 0.3f)
        {
            yield return new WaitForSeconds(dealyTime);
            ChangeAddedSpeed(addSpeed, lastTime);
        }

        //延迟恢复速度
        System.Collections.IEnumerator DealyResetSpeed(float dealyTime = 0.5f)
        {
            yield return new WaitForSeconds(dealyTime);
            ResetSpeed();
        }

        /// <summary>
        /// Overwrites the added speed with addSpeed. A nonzero lastTime cancels the speed skill and
        /// restarts the reset timer, so the newest timed change decides when speed returns to
        /// normal. For example, ChangeAddedSpeed(-100, 3) slows the player by 100, plays the
        /// slowdown animation and effect, and DelayResetAddedSpeed zeroes the change 3 seconds
        /// later. With zero addSpeed, no effect is changed.
        /// </summary>
        public void ChangeAddedSpeed(int addSpeed, float lastTime = 0)
        {
            AddedSpeed = addSpeed;
            // With lastTime 0, no reset is scheduled, so the change lasts until another call
            // overwrites AddedSpeed.
            if (lastTime != 0)
            {
                StopAddedSpeedSkill();

                if (null != lastCoroutine)
                {
                    GameBehaviour.Instance.StopCoroutine(lastCoroutine);
                }
                lastCoroutine = GameBehaviour.Instance.StartCoroutine(DelayResetAddedSpeed(lastTime));
            }

            if (AddedSpeed > 0)
            {
                // speedEffect has to be stopped under the effect id it was played with;
                // m_bIsSlowSpeed records which of the two that was.
                if (speedEffect != null)
                {
                    if (m_bIsSlowSpeed)
                    {
                        Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedDown, speedEffect);
                    }
                    else
                    {
                        Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedAdd, speedEffect);
                    }
                    speedEffect = null;
                }
                speedEffect = Singleton<EffectManager>.singleton.PlayEffect((int)EnumPlayerEffect.eEffect_Player_SpeedAdd, this);
                m_bIsSlowSpeed = false;
            }
            else if (AddedSpeed < 0)
            {
                StopAddedSpeedSkill();

                //被Ducky咬停，可能叠加多次，造成移动中断
                if (speedEffect != null)
                {
                    if (m_bIsSlowSpeed)
                    {
                        Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedDown, speedEffect);
                    }
                    else
                    {
                        Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedAdd, speedEffect);
                    }
                    speedEffect = null;
                }
                PlayAnim(EnumAnimType.eAnimType_ReduceSpeed, true);
                speedEffect = Singleton<EffectManager>.singleton.PlayEffect((int)EnumPlayerEffect.eEffect_Player_SpeedDown, this);
                m_bIsSlowSpeed = true;
            }
        }

        /// <summary>
        /// Blocks both movement and type changes, then restarts the stop timer. The timer passes
        /// isStopSpeedEffect false, so when it expires DelayResetAddedSpeed clears
        /// stopMoveCoroutine and removes only the stop effect, leaving speedEffect alone.
        /// </summary>
        public void StopMoveImmediately(float lastTime = 0)
        {
            if (null != stopMoveCoroutine)
            {
                GameBehaviour.Instance.StopCoroutine(stopMoveCoroutine);
            }

            StopAddedSpeedSkill();
            IsAllowMove = false;
            m_bIsAllowChangeType = false;
            stopMoveCoroutine = GameBehaviour.Instance.StartCoroutine(DelayResetAddedSpeed(lastTime, false));

            if (stopMoveEffect != null)
            {
                Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_Stop, stopMoveEffect);
                stopMoveEffect = null;
            }
            PlayAnim(EnumAnimType.eAnimType_ReduceSpeed, true);
            stopMoveEffect = Singleton<EffectManager>.singleton.PlayEffect((int)EnumPlayerEffect.eEffect_Player_Stop, this);
        }

        /// <summary>
        /// Applies the speed skill's boost unless the player is slowed by an item. While slowed,
        /// the boost is not applied and any skill effect is removed instead. Otherwise AddedSpeed
        /// is overwritten with addSpeed, which replaces any item boost in place.
        /// </summary>
        public void AddSpeedSkill(int addSpeed, bool isShowEffect = true)
        {
            // Without a live speedEffect, the slow flag is treated as stale and cleared, so the
            // boost branch below runs.
            if(speedEffect==null)
            {
                m_bIsSlowSpeed = false;
            }

            if (m_bIsSlowSpeed)
            {
                if (addSpeedSkillEffect != null)
                {
                    if(!m_bIsDead)
                        PlayAnim(EnumAnimType.eAnimType_ReduceSpeed, true);
                    Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedAdd, addSpeedSkillEffect);

                    isShowEffect = true;
                    addSpeedSkillEffect = null;
                }
            }
            else
            {
                // A zero value from the skill loop's end keeps the effect while
                // m_bIsChangeSpeedDown is still true, and removes it once the skill has stopped.
                AddedSpeed = addSpeed;

                if (AddedSpeed > 0)
                {
                    if (isShowEffect)
                    {
                        addSpeedSkillEffect = Singleton<EffectManager>.singleton.PlayEffect((int)EnumPlayerEffect.eEffect_Player_SpeedAdd, this);
                    }
                }
                else if (AddedSpeed == 0)
                {
                    //如果是减速状态下，更新最新速度
                    //如果不是减速状态下，要特效消失
                    if (addSpeedSkillEffect != null && !m_bIsChangeSpeedDown)
                    {
                        Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedAdd, addSpeedSkillEffect);

                        isShowEffect = true;
                        addSpeedSkillEffect = null;
                    }
                }
            }
        }

        /// <summary>
        /// Consumes the held item only when one is present and item use is allowed. The item is
        /// cleared after ItemManager processes it, so each item fires once.
        /// </summary>
        public void UseItem()
        {
            if (null != currentItem)
            {
                if (m_bIsUseItem)
                {
                    Singleton<Item.ItemManager>.singleton.ProcessPlayerItem(currentItem,this,true);
                    currentItem = null;
                }
            }
        }

        /// <summary>
        /// Shared by the speed-change timer and the stop-move timer; isStopSpeedEffect tells them
        /// apart, deciding which handle to clear and which effect to stop. Both paths zero
        /// AddedSpeed.
        /// </summary>
        System.Collections.IEnumerator DelayResetAddedSpeed(float lastTime, bool isStopSpeedEffect = true)
        {
            yield return new WaitForSeconds(lastTime);

            if (isStopSpeedEffect)
            {
                lastCoroutine = null;
            }
            else
            {
                stopMoveCoroutine = null;
            }
            AddedSpeed = 0;

            // Movement and type changes come back only when no stop-move timer remains. For
            // example, a 2 second speed change that ends during a 5 second stop leaves the player
            // frozen until the stop timer also ends.
            if (null == stopMoveCoroutine)
            {
                IsAllowMove = true;
                IsAllowChangeType = true;
            }

            if (!m_bIsDead)
            {
                ResetSpeed();
                PlayAnim(EnumAnimType.eAnimType_Run, true);
            }

            if (IsRole)
            {
                Singleton<AudioManager>.singleton.Play("item_effectover_jiasu");
            }
            if (isStopSpeedEffect)
            {
                if (speedEffect != null)
                {
                    if (m_bIsSlowSpeed)
                    {
                        Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedDown, speedEffect);
                    }
                    else
                    {
                        Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedAdd, speedEffect);
                    }
                    speedEffect = null;
                }
            }
            else
            {
                if (stopMoveEffect != null)
                {
                    Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_Stop, stopMoveEffect);
                    stopMoveEffect = null;
                }
            }
        }
        /// <summary>
        /// The divisor in Update's stamina drain; AdjustLevel overwrites it with the level row's
        /// Stamina.
        /// </summary>
        int m_maxStamina=100;

        //专属技能值
        float m_fAddedSpeedValue = 0;
        /// <summary>
        /// Maps the 2D point onto the ground plane: x stays x, y becomes world z, and the height is
        /// 0.
        /// </summary>
        public void SetPosition(Vector2 pos)
        {
            if (null != m_playerBehaviour)
            {
                Vector3 tarPos = new Vector3(pos.x, 0, pos.y);
                m_playerBehaviour.SetPosition(tarPos);
            }
        }

        public void SetPosition(Vector3 targetPos)
        {
            if (null != m_playerBehaviour)
            {
                m_playerBehaviour.SetPosition(targetPos);
            }
        }

        public void SetAttackTargetPosition(Vector3 targetPos)
        {
            if (null != m_playerBehaviour)
            {
                m_playerBehaviour.SetAttackTargetPosition(targetPos);
            }
        }

        /// <summary>
        /// Forwards to the behaviour; GetPlayersInRange uses it to locate players in the attack
        /// state.
        /// </summary>
        public Vector3 GetAttackTargetPosition()
        {
            return m_playerBehaviour.GetAttackTargetPosition();
        }

        /// <summary>
        /// Picks a spawn point among the current scene's born points and logs it for the role
        /// player.
        /// </summary>
        public void SetRandomPos()
        {
            Vector3 pos = Vector3.zero;
            List<DataBornpoint> dataList = DataBornpointManager.Instance.GetDataListBySceneId(Singleton<Scene.GameSceneManager>.singleton.SceneIndex);

            // Assumes the scene's born-point ids are consecutive, starting at the first entry's
            // id. For example, ids 11 to 15 give Range(11, 16), and the exclusive upper bound
            // keeps the pick within 11 to 15.
            int randomId = UnityEngine.Random.Range(dataList[0].Id, dataList[0].Id + dataList.Count);
            DataBornpoint dataBornPoint = DataBornpointManager.Instance.GetDataById(randomId);
            if (IsRole)
                m_log.Debug("出生点为：" + dataBornPoint.X + "," + dataBornPoint.Y + "," + dataBornPoint.Z);

            pos.x = dataBornPoint.X;
            pos.y = dataBornPoint.Y;
            pos.z = dataBornPoint.Z;

            SetPosition(pos);
        }

        /// <summary>
        /// Draws each component from -1 to 1 and normalizes the result, so every heading is
        /// possible but not evenly likely.
        /// </summary>
        public void SetRandomDir()
        {
            Vector2 direction = Vector2.up;
            direction.x = UnityEngine.Random.Range(-1.0f, 1.0f);
            direction.y = UnityEngine.Random.Range(-1.0f, 1.0f);
            SetDirection(direction.normalized);
        }

        /// <summary>
        /// Stores the destination even without a model and forwards it only when a behaviour
        /// exists.
        /// </summary>
        public void SetAITargetPosition(Vector3 position)
        {
            targetPos = position;

            if (null != m_playerBehaviour)
            {
                m_playerBehaviour.SetAITargetPosition(position);
            }

        }

        /// <summary>
        /// Reuses the born-point table, with the same consecutive-id rule as SetRandomPos, to pick
        /// a random AI destination.
        /// </summary>
        public void SetRandomAITargetPosition()
        {
            Vector3 pos = Vector3.zero;
            List<DataBornpoint> dataList = DataBornpointManager.Instance.GetDataListBySceneId(Singleton<Scene.GameSceneManager>.singleton.SceneIndex);

            int randomId = UnityEngine.Random.Range(dataList[0].Id, dataList[0].Id + dataList.Count);
            DataBornpoint dataBornPoint = DataBornpointManager.Instance.GetDataById(randomId);

            pos.x = dataBornPoint.X;
            pos.y = dataBornPoint.Y;
            pos.z = dataBornPoint.Z;

            SetAITargetPosition(pos);
        }

        /// <summary>
        /// Multiplies each component by a random factor from -1 to 0, which flips its sign with a
        /// random weight. For example, (0.6, 0.8) times (-0.5, -1) gives (-0.3, -0.8) before
        /// normalizing, a heading roughly away from the old one.
        /// </summary>
        public void SetRandomReverseDir()
        {
            Vector2 direction = GetDirection();
            direction.x = direction.x * UnityEngine.Random.Range(-1.0f, 0.0f);
            direction.y = direction.y * UnityEngine.Random.Range(-1.0f, 0.0f);
            SetDirection(direction.normalized);
        }

        /// <summary>
        /// Ignored while the state manager is in eState_Attack, so neither player input nor the
        /// random helpers can turn the player during that state.
        /// </summary>
        public void SetDirection(Vector2 direction)
        {
            if (m_playerStateManager.CheckIsCurrentState(EnumState.eState_Attack))
                return;

            if(null != m_playerBehaviour)
            {
                m_playerBehaviour.SetDirection(direction, false);
            }
        }

        /// <summary>
        /// A linear scan over all players that skips self by id and skips dead players. The search
        /// radius shrinks to each closer hit, and because the comparison is &lt;=, a later player
        /// at an equal distance replaces an earlier one. Returns null when nobody is within range.
        /// </summary>
        public PlayerBase GetNearestPlayer(float range)
        {
            PlayerBase nearPlayer = null;
            float dis = range;

            for (int i = 0; i < Singleton<PlayerManager>.singleton.ListAllPlayer.Count; ++i)
            {
                if (Singleton<PlayerManager>.singleton.ListAllPlayer[i].Id != Id && ((Singleton<PlayerManager>.singleton.ListAllPlayer[i].Pos - Pos).magnitude <= dis))
                {
                    if (Singleton<PlayerManager>.singleton.ListAllPlayer[i].IsDead)
                        continue;
                    nearPlayer = Singleton<PlayerManager>.singleton.ListAllPlayer[i];
                    dis = (Singleton<PlayerManager>.singleton.ListAllPlayer[i].Pos - Pos).magnitude;
                }
            }

            return nearPlayer;
        }

        /// <summary>
        /// Collects every other player within range, including those at exactly range. Each
        /// candidate is measured from this player's Pos.
        /// </summary>
        public List<PlayerBase> GetPlayersInRange(float range) 
        {
            List<PlayerBase> playerList = new List<PlayerBase>();

            for (int i = 0; i < Singleton<PlayerManager>.singleton.ListAllPlayer.Count; ++i)
            {
                if (Singleton<PlayerManager>.singleton.ListAllPlayer[i].Id == Id)
                {
                    continue;
                }

                // A player in the attack state is measured by their attack target position instead
                // of their current position.
                if (Singleton<PlayerManager>.singleton.ListAllPlayer[i].StateManager.CheckIsCurrentState(EnumState.eState_Attack))
                {
                    if ((Singleton<PlayerManager>.singleton.ListAllPlayer[i].GetAttackTargetPosition() - Pos).magnitude <= range)
                    {
                        playerList.Add(Singleton<PlayerManager>.singleton.ListAllPlayer[i]);
                    }
                }
                else
                {
                    if ((Singleton<PlayerManager>.singleton.ListAllPlayer[i].Pos - Pos).magnitude <= range)
                    {
                        playerList.Add(Singleton<PlayerManager>.singleton.ListAllPlayer[i]);
                    }
                }

            }
            return playerList;
        }

        /// <summary>
        /// Without a model, the direction defaults to Vector2.left; GetModelDirection uses the same
        /// fallback.
        /// </summary>
        public Vector2 GetDirection()
        {
            if (null != m_playerBehaviour)
            {
                return m_playerBehaviour.GetDirection();
            }
            return Vector2.left;
        }

        public Vector2 GetModelDirection()
        {
            if (null != m_playerBehaviour)
            {
                return m_playerBehaviour.GetModelDirection();
            }
            return Vector2.left;
        }

        public void Attack(bool attack)
        {
            if (m_playerBehaviour != null)
            {
                m_playerBehaviour.Attack(attack);
            }
        }

        public void AddItem(uint unItemTypeId)
        {
        }

        /// <summary>
        /// Clears streak flags, level, scale, kill totals, the multi-kill counter and the highest
        /// score, and stops the speed skill. It then restores the score and speed from the
        /// DataPlayer row looked up by type id. Assigning Point runs AdjustLevel, so the level is
        /// recomputed from that score; if the row is missing, score and speed stay as they were.
        /// </summary>
        public void Reset()
        {
            m_isTriplekill = false;
            m_isQuadrakill = false;
            m_isPentakill = false;
            m_islegend = false;
            m_nLevel = 1;
            m_nScale = 100;
            KillCount = 0;
            m_unMutilKillCount = 0;
            m_nHighestPoint = 0;

            StopAddedSpeedSkill();
            // This lookup uses the type id alone, unlike ChangePlayerType's non-role lookup, which
            // folds in the skin id.
            DataPlayer dataPlayer = DataPlayerManager.Instance.GetDataById(m_nTypeId);
            if (null != dataPlayer)
            {
                Point = dataPlayer.Point;
                m_fInitSpeedValue = dataPlayer.Speed;
                m_baseSpeed = m_fInitSpeedValue;
            }
        }

        /// <summary>
        /// The plain rebirth is the non-perfect one, so it runs Reset.
        /// </summary>
        public void Reborn()
        {
            Reborn(false);
        }

        /// <summary>
        /// A perfect rebirth keeps score, level and kill totals, while either kind clears
        /// LastKillCount and LastPoint and restores base speed. The dead flag is cleared first so
        /// that AdjustLevel, which skips scaling, the progress ring and the camera vision for dead
        /// players, now applies them. It then respawns at a random point, enters the Run state,
        /// fades in, starts protection for the configured time and stamps the rebirth time.
        /// </summary>
        public virtual void Reborn(bool bPerfect)
        {
            m_bIsDead = false;

            m_baseSpeed = m_fInitSpeedValue;
            LastKillCount = 0;

            LastPoint = 0;

            if (!bPerfect)
                Reset();

            SetRandomPos();
            SetRandomDir();
            AdjustLevel();

            m_playerStateManager.ChangeState(EnumState.eState_Run);

            FadeIn();
            EnterProtect(Singleton<Config.ConfigManager>.singleton.GetProtectTime());
            Singleton<EffectManager>.singleton.PlayEffect((int)EnumNormalEffect.eEffect_Player_Revive, this);

            m_fLastRebornTime = Time.time;

            if (IsRole)
            {
                // Turns camera following back on for the role player; Update turns it off when the
                // player falls.
                Singleton<GameMain.CameraManager>.singleton.SetUpdatePosition(true);
            }
        }

        public float TotalAddedSpeedSkillTime
        {
            get { return m_fTotalAddedSpeedSkillTime; }
            set { m_fTotalAddedSpeedSkillTime = value; }
        }

        /// <summary>
        /// The state manager updates even while the player is dead, which lets delayed state logic
        /// run; everything after it is skipped for dead players. Any exception in the frame is
        /// logged as fatal instead of being thrown.
        /// </summary>
        public virtual void Update()
        {
            try
            {
                m_playerStateManager.OnUpdate();
                if (IsDead)
                {
                    return;
                }

                if (m_bIsChangeSpeedDown)
                {
                    if (!m_bIsRecoverEnery)
                    {
                        // While the skill is held and recovery is off, stamina drains at a rate
                        // that scales with the configured consume value and inversely with the
                        // level's stamina.
                        m_fAddedSpeedSkillTime -= Time.deltaTime * (Singleton<Config.ConfigManager>.singleton.GetAddSpeedConsume()/m_maxStamina);

                        if (IsRole)
                        {
                            // The role player's total adds the raw consume value every frame,
                            // without scaling by deltaTime.
                            m_fTotalAddedSpeedSkillTime += Singleton<Config.ConfigManager>.singleton.GetAddSpeedConsume();
                        }


                        // Once stamina runs out, the role's UI shows the tip and switches its
                        // skill icons back. Stamina is pinned at 0 and the skill is stopped.
                        if (m_fAddedSpeedSkillTime <= Mathf.Epsilon)
                        {
                            if (IsRole)
                            {
                                DlgBase<DlgKillShow, DlgKillShowBehaviour>.singleton.ShowRunSkillTip();
                                DlgBase<DlgControl, DlgControlBehaviour>.singleton.uiBehaviour.m_Sprite_ChangeSpeed.SetVisible(true);
                                DlgBase<DlgControl, DlgControlBehaviour>.singleton.uiBehaviour.m_Sprite_ChangeSpeedStop.SetVisible(false);
                            }
                            m_fAddedSpeedSkillTime = 0;
                            StopAddedSpeedSkill();
                        }
                    }
                }
                else
                {
                    //点击加速技能，需要打开这个开关
                    if (m_bIsRecoverEnery)
                    {
                        // The refill rate is read from this player's level.
                        m_fAddedSpeedSkillTime += Time.deltaTime * GetRecoverEneryValue();

                        if (m_fAddedSpeedSkillTime >= 1.0f)
                        {
                            m_fAddedSpeedSkillTime = 1.0f;
                        }
                    }
                }

                //这是解决低帧情况下，坠落判定失效
                if (IsRole && (Time.time - m_fFalldownTime > 2.0f))
                {
                    // Casts a ray from one unit above the player straight down, up to 100 units. A
                    // hit on the DangerArea layer stamps m_fFalldownTime, and the 2 second guard
                    // above then holds off the next ray for two seconds.
                    if (Physics.Raycast(Pos + Vector3.up, -Vector3.up, out hit, 100.0f))
                    {
                        if (hit.collider.gameObject.layer == LayerMask.NameToLayer("DangerArea"))
                        {
                            m_fFalldownTime = Time.time;
                        }
                    }
                }

                // A living player below height -2 is treated as fallen: the death is marked as not
                // caused by an attack, the role's camera stops following, and OnDead runs.
                if (Pos.y < -2.0f && !IsDead)
                {
                    // The cast truncates toward zero, so a score of 255 becomes 153. The Point
                    // setter then reruns AdjustLevel.
                    Point = (int)(Point * 0.6f);
                    LastDeadByOtherAttack = false;
                    if (IsRole)
                    {
                        Singleton<AudioManager>.singleton.Play("player_falldown");
                        Singleton<GameMain.CameraManager>.singleton.SetUpdatePosition(false);
                    }
                    OnDead();
                }
            }
            catch (System.Exception ex)
            {
                m_log.Fatal(ex.ToString());
            }
        }

        /// <summary>
        /// A single RaycastHit field, reused by Update's fall check on every frame.
        /// </summary>
        RaycastHit hit;

        /// <summary>
        /// Flattens the hit direction onto the x and z plane and stamps the hit time. It switches
        /// the state manager to eState_BeAttack first and then hands that state the direction in a
        /// ParamShot.
        /// </summary>
        public void OnBeAttack(Vector3 dir)
        {
            Vector2 direction = new Vector2(dir.x, dir.z);

            m_fLastBeAttackedTime = Time.time;

            ParamShot paramShot = new ParamShot();
            paramShot.Direction = direction;
            m_playerStateManager.ChangeState(EnumState.eState_BeAttack);
            m_playerStateManager.OnBeAttack(paramShot);
        }

        //获得历史最高分，因为当前分可能变成了负值
        public int HighestPoint
        {
            // Raises the stored maximum to the current score lazily when read; OnDead does the
            // same eagerly.
            get
            {
                if (m_nPoint > m_nHighestPoint)
                {
                    m_nHighestPoint = m_nPoint;
                }

                return m_nHighestPoint;
            }

            set { m_nHighestPoint = value; }
        }
        
        //死亡的逻辑处理
        public void OnDead()
        {
            // Marks the player dead and stamps both the death time and the kill timer, so
            // LastKillOtherTime counts from death. It resets the multi-kill counter, disables the
            // speed skill and reversed controls, and records the highest score. The Dead state is
            // entered 0.2 seconds later by DelayDead.
            m_bIsDead = true;
            m_fDeadStartTime = Time.time;

            //用于死后计时开始
            m_fKillOtherAfterTime = Time.time;

            m_unMutilKillCount = 0;

            IsAllowAddedSpeedSkill = false;
            IsReverseDir = false;

            if (m_nPoint > m_nHighestPoint)
            {
                m_nHighestPoint = m_nPoint;
            }

            // The delay matters because OnTriggerFight sets LastDeadByOtherAttack only after
            // calling OnDead. DelayDead reads that flag after the wait, so it sees the value the
            // caller set.
            GameBehaviour.Instance.StartCoroutine(DelayDead(0.2f));

            // The protect effect is stopped only when a protect timer handle exists. The handle is
            // kept from EnterProtect, so after any rebirth it is normally present.
            if (null != protectCoroutine)
            {
                if (protectEffect != null)
                {
                    Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_Protect, protectEffect);
                    protectEffect = null;
                }
                GameBehaviour.Instance.StopCoroutine(protectCoroutine);
            }

            if (speedEffect != null)
            {
                if (m_bIsSlowSpeed)
                {
                    Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedDown, speedEffect);
                }
                else
                {
                    Singleton<EffectManager>.singleton.StopEffect((int)EnumPlayerEffect.eEffect_Player_SpeedAdd, speedEffect);
                }
                speedEffect = null;
            }
        }
        /// <summary>
        /// After the wait, plays the killed effect only for deaths by attack, then refreshes the
        /// minimap and enters the Dead state.
        /// </summary>
        private System.Collections.IEnumerator DelayDead(float deadDealyTime)
        {
            yield return new WaitForSeconds(deadDealyTime);

            // Set to true by OnTriggerFight and to false by Update's fall check.
            if (LastDeadByOtherAttack)
            {
                Singleton<EffectManager>.singleton.PlayEffect((int)EnumNormalEffect.eEffect_Killed, this);
            }

            DlgBase<DlgMiniMap, DlgMiniMapBehaviour>.singleton.Refresh(this);
            m_playerStateManager.ChangeState(EnumState.eState_Dead);
        }

        /// <summary>
        /// 当角色制碰撞发起者
        /// </summary>
        public void OnTriggerPlayer()
        {
            
            // Stamps the collision time that CheckTrigger's cooldown measures from, and plays the
            // hit sound for the role player.
            m_fLastTriggerPlayerTime = Time.time;

            if (IsRole)
            {
                Singleton<AudioManager>.singleton.Play("hit_player");
            }
        }
        /// <summary>
        /// Cycles the three fight types: (t + 1) % 3 + 1 maps 1 to 3, 2 to 1 and 3 to 2. Combined
        /// with GetFightResult, each type switches into the type that beats it, for example 1 loses
        /// to 3. Type 9 maps to 2.
        /// </summary>
        public int NextType 
        {
            get { return (m_nTypeId + 1) % 3 + 1; }
        }

        /// <summary>
        /// Does nothing for PLAYER_TYPE_WUDI and for dead players. If type changes are allowed and
        /// the cooldown has passed, the player switches to NextType, either at once or after a
        /// stiff pause. Otherwise movement is restored, and when changes are blocked the player is
        /// also sent back to the Run state.
        /// </summary>
        public void CheckTrigger(bool changeNow = false)
        {
            if (m_nTypeId == PLAYER_TYPE_WUDI)
            {
                return;
            }

            if (IsDead)
            {
                return;
            }

            if (m_bIsAllowChangeType)
            {
                // The cooldown is FlyDuration plus the configured after-fly time since the last
                // collision. For example, with 1 and 0.5 seconds and a collision at 10 seconds, no
                // switch happens before 11.5 seconds.
                if (Time.time - m_fLastTriggerPlayerTime > FlyDuration + Singleton<Config.ConfigManager>.singleton.GetAfterFlyDuration())
                {
                    int nextType = NextType;
                    if (changeNow)
                    {

                        ChangePlayerType(nextType);
                    }
                    else
                    {
                        // Freezes the player by zeroing base speed and plays the stiff effect.
                        // ChangePlayerTypeDelay restores the speed and movement after the
                        // configured stiff duration, unless the player has died by then.
                        SetSpeed(0);
                        changeTypeEffect = Singleton<EffectManager>.singleton.PlayEffect((int)EnumPlayerEffect.eEffect_Player_Stiff, this);
                        GameBehaviour.Instance.StartCoroutine(ChangePlayerTypeDelay(nextType, Singleton<Config.ConfigManager>.singleton.GetStiffDuration()));

                        PlayAnim(EnumAnimType.eAnimType_SWITCH);
                    }
                }
                else
                {
                    IsAllowMove = true;
                }
            }
            else
            {
                IsAllowMove = true;
                PlayAnim(EnumAnimType.eAnimType_Run);
                StateManager.ChangeState(EnumState.eState_Run);
            }
        }

        /// <summary>
        /// Called on the winning side of a collision. The attacker's own type change is blocked,
        /// and the target is knocked back along the line from attacker to target and killed if it
        /// is alive. Kill credit, sounds and the return to the Run state follow.
        /// </summary>
        public void OnTriggerFight(PlayerBase targetPlayer)
        {
            if (m_bIsDead)
            {
                return;
            }

            if (targetPlayer == null)
            {
                return;
            }

            // OnTriggerFight only ever sets this flag false. DelayResetAddedSpeed and the Run
            // state timers are what make CheckTrigger's other branches reachable again.
            IsAllowChangeType = false;

            targetPlayer.OnBeAttack(targetPlayer.Pos - Pos);

            // LastDeadByOtherAttack is set after OnDead on purpose; DelayDead reads it 0.2 seconds
            // later.
            if (!targetPlayer.IsDead)
            {

                targetPlayer.OnDead();

                targetPlayer.LastDeadByOtherAttack = true;
            }

            // A role victim is passed to PlayerRole.OnBeKill and hears the killed sound.
            // Otherwise, a role killer hears the win sound. OnKillEnemy then credits the kill
            // either way.
            if (targetPlayer.IsDead)
            {
                if (targetPlayer.IsRole)
                {
                    Singleton<PlayerRole>.singleton.OnBeKill(this);
                    Singleton<AudioManager>.singleton.Play("killed");
                }
                else if (IsRole)
                {
                    Singleton<AudioManager>.singleton.Play("win");
                }

                OnKillEnemy(targetPlayer);
            }

            // The attack state branch is empty, so only a player outside the attack state gets
            // base speed restored after half a second.
            if (StateManager.CheckIsCurrentState(EnumState.eState_Attack))
            {

            }
            else
            {
                GameBehaviour.Instance.StartCoroutine(DealyResetSpeed(0.5f));
            }
            DealyChangeState(EnumState.eState_Run, FlyDuration + Singleton<Config.ConfigManager>.singleton.GetAfterFlyDuration());

        }

        /// <summary>
        /// After the delay, looks up the DataItem with id 113 and applies it to this player through
        /// ItemManager, then restores base speed. If that row is missing, the coroutine exits
        /// without touching speed.
        /// </summary>
        System.Collections.IEnumerator DealyProceessPlayerItem(float dealyTime) 
        {
            yield return new WaitForSeconds(dealyTime);
            int nDataId = 113;
            DataItem item = DataItemManager.Instance.GetDataById(nDataId);
            if (null == item)
            {
                yield break;
            }
            Singleton<Item.ItemManager>.singleton.ProcessPlayerItem(item, this, true);
            ResetSpeed();
        }

        /// <summary>
        /// An attacking player has DataItem 113 applied after the fly window; any other player has
        /// base speed restored after half a second. Either way the Run state is scheduled for the
        /// end of the fly window.
        /// </summary>
        public void OnTriggerChange(PlayerBase targetPlayer)
        {
            if (StateManager.CheckIsCurrentState(EnumState.eState_Attack))
            {
                GameBehaviour.Instance.StartCoroutine(DealyProceessPlayerItem(FlyDuration + Singleton<Config.ConfigManager>.singleton.GetAfterFlyDuration()));
                
            }
            else {
                GameBehaviour.Instance.StartCoroutine(DealyResetSpeed(0.5f));
            }



            DealyChangeState(EnumState.eState_Run, FlyDuration + Singleton<Config.ConfigManager>.singleton.GetAfterFlyDuration());

            // Only an attacking player knocks the target back, along its own attack direction, and
            // a protected target is not knocked back.
            if (m_playerStateManager.CheckIsCurrentState(EnumState.eState_Attack))
            {
                //Dead对方  
                if (!targetPlayer.IsInProtect)
                    targetPlayer.OnBeAttack(m_playerStateManager.GetAttackDirection());

            }
        }

        /// <summary>
        /// Range(1, 4) excludes 4, so the new type is 1, 2 or 3, chosen 0.2 seconds after the
        /// coroutine starts.
        /// </summary>
        System.Collections.IEnumerator DelayChangePlayerType()
        {
            yield return new WaitForSeconds(0.2f);
            int nextType = UnityEngine.Random.Range(1, 4);
            ChangePlayerType(nextType);
        }

        /// <summary>
        /// Both top-score callbacks only redraw this player's minimap marker; the marker's look
        /// comes from the minimap itself.
        /// </summary>
        public void OnGetTopPoint()
        {
            DlgBase<DlgMiniMap, DlgMiniMapBehaviour>.singleton.Refresh(this);
        }

        public void OnLostTopPoint()
        {
            DlgBase<DlgMiniMap, DlgMiniMapBehaviour>.singleton.Refresh(this);
        }

        public void ChangeState(EnumState state)
        {
            m_playerStateManager.ChangeState(state);
        }

        /// <summary>
        /// Not cancellable. The state change is skipped if the player is dead when the delay ends,
        /// so a late timer cannot pull a dead player back into Run.
        /// </summary>
        public void DealyChangeState(EnumState state, float dealyTime)
        {
            GameBehaviour.Instance.StartCoroutine(DealyChangeStateCoroutine(state, dealyTime));
        }

        System.Collections.IEnumerator DealyChangeStateCoroutine(EnumState state, float dealyTime)
        {
            yield return new WaitForSeconds(dealyTime);
            if (!IsDead)
            {
                ChangeState(state);
            }
        }

        //返回1-这个玩家赢,返回-1,输了,返回0平了
        public int GetFightResult(PlayerBase otherPlayer)
        {
            // PLAYER_TYPE_WUDI beats every other type and ties itself. For types 1 to 3, the +3
            // keeps the left operand non-negative, because C#'s % keeps the sign of the left
            // operand.
            int result = 0;

            if (TypeId == PlayerBase.PLAYER_TYPE_WUDI)
            {
                m_log.Debug("here PlayerBase.PLAYER_TYPE_WUDI");
                if (otherPlayer.TypeId == PlayerBase.PLAYER_TYPE_WUDI)
                {
                    result = 0;
                }
                else
                {
                    result = 1;
                }
            }
            else
            {
                // Remainder 1 loses and 2 wins. For example, type 1 against 3 gives (1 - 3 + 3) %
                // 3 = 1, a loss, and type 3 against 1 gives 5 % 3 = 2, a win. A
                // non-PLAYER_TYPE_WUDI player against PLAYER_TYPE_WUDI gets a remainder of 0 or
                // less, which leaves the result at 0.
                switch ((TypeId - otherPlayer.TypeId + 3) % 3)
                {
                    case 0:
                        result = 0;
                        break;
                    case 1:
                        result = -1;
                        break;
                    case 2:
                        result = 1;
                        break;
                }
            }


            return result;
        }

        /// <summary>
        /// Clearing protection also re-enables the collider before the object is hidden. Without a
        /// model, neither step runs.
        /// </summary>
        public void FadeOut()
        {
            if(null != m_playerBehaviour)
            {
                // 死亡时需要判断开关盾特效
                IsInProtect = false;
                m_playerBehaviour.GameObjectCached.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the model and plays the revive effect; Reborn calls this before starting
        /// protection.
        /// </summary>
        public void FadeIn()
        {
            if (null != m_playerBehaviour)
            {
                m_playerBehaviour.GameObjectCached.SetActive(true);
                Singleton<EffectManager>.singleton.PlayEffect((int)EnumNormalEffect.eEffect_Player_Revive, this);
            }
        }

        public void SetColor(Color col)
        {
            if(null != m_playerBehaviour)
            {
                m_playerBehaviour.SetColor(col);
               
            }
        }

        public void SetTagColor(Color col)
        {
            if (null != m_playerBehaviour)
            {
                m_playerBehaviour.SetTagColor(col);
            }
        }

        /// <summary>
        /// Changes only the base speed. ResetSpeed later restores it from the type's initial value,
        /// m_fInitSpeedValue.
        /// </summary>
        public void SetSpeed(int speed)
        {
            m_baseSpeed = speed;
        }

        /// <summary>
        /// During the tutorial, non-role players keep whatever base speed they have. For example, a
        /// 0 set by CheckTrigger's stiff pause stays in place.
        /// </summary>
        public void ResetSpeed()
        {
            if (Singleton<Client.Tutorial.TutorialManager>.singleton.IsTutorialState)
            {
                if (!IsRole)
                {
                    return;
                }
            }

            m_baseSpeed = m_fInitSpeedValue;
        }

        public void EnableAgent(bool enable)
        {
            if (m_playerBehaviour != null)
            {
                m_playerBehaviour.EnableAgent(enable);
            }
        }

        public void PlayAnim(EnumAnimType eAnimType)
        {
            PlayAnim(eAnimType, false);
        }

        /// <summary>
        /// Plays at speed factor 1 and logs any exception from the behaviour instead of throwing
        /// it, so a bad clip cannot break the caller. PlayQueuedAnim below handles errors the same
        /// way.
        /// </summary>
        public void PlayAnim(EnumAnimType eAnimType, bool bLoop)
        {
            if (null != m_playerBehaviour)
            {
                try
                {
                    m_playerBehaviour.PlayAnim(eAnimType, bLoop, 1);
                }
                catch (Exception ex)
                {
                    m_log.Error(ex.ToString());
                }
            }
        }

        public void PlayQueuedAnim(EnumAnimType eAnimType, bool bLoop)
        {
            if (null != m_playerBehaviour)
            {
                try
                {
                    m_playerBehaviour.PlayQueueAnim(eAnimType, bLoop, 1);
                }
                catch (Exception ex)
                {
                    m_log.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Destroys the model, then suppresses the finalizer, which would otherwise repeat the
        /// disposal.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        
        /// <summary>
        /// Appended at the tail; GetRealFollowTarget returns the tail, so new followers attach to
        /// the most recently added pet.
        /// </summary>
        public void AddFollowPet(Client.Pet.Pet pet)
        {
            followPets.AddLast(pet);
        }

        /// <summary>
        /// With no pets attached, followers follow this player directly.
        /// </summary>
        public IFollowTarget GetRealFollowTarget()
        {
            if (followPets.Count > 0)
            {
                return followPets.Last.Value;
            }

            return this;
        }

        //资源相机需要的参数,等初始化好了
        public Vector2 GetFaceDirection()
        {
            return GetModelDirection();
        }

        public Vector3 GetCurrentLocation()
        {
            return Pos; 
        }
        #endregion

        #region voidmethod
        /// <summary>
        /// Idempotent through m_bDisposed. The model is destroyed whether or not disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (m_bDisposed)
            {
                return;
            }
            if (disposing)
            {
            }
            if (null != m_playerBehaviour)
            {
                GameObject.Destroy(m_playerBehaviour.GameObjectCached);
                m_playerBehaviour = null;
            }
            m_bDisposed = true;
        }
        #region   加载模型
        /// <summary>
        /// 加载模型
        /// </summary>
        /// <param name="strModelFile"></param>
        void ChangeModel(String strModelFile)
        {
            // Loads the prefab synchronously from Resources. If the path does not resolve, the
            // load only logs an error and the current model stays in place.
            GameObject obj = Resources.Load(strModelFile) as GameObject;
            if (null != obj)
            {
                OnLoadModelFinished(obj);
            }
            else
            {
                m_log.Error(string.Format("null == obj:{0}", strModelFile));
            }
        }

        /// <summary>
        /// Instantiates the prefab under PlayerRoot with a reset local transform. If an old model
        /// exists, it carries over that model's local position, direction and attached effects
        /// before destroying it. It then wires a new PlayerBehaviour to this player and reapplies
        /// visibility, direction, name and scale.
        /// </summary>
        void OnLoadModelFinished(GameObject obj)
        {
            if (null == obj)
            {
                return;
            }
            GameObject model = GameObject.Instantiate(obj) as GameObject;

            Transform t = model.transform;

            t.parent = GameBehaviour.Instance.PlayerRoot;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;
            t.localEulerAngles = Vector3.zero;

            Vector2 curDir = Vector2.zero;
            bool bChange = false;

            // Each effect slot is paired by index with the parentNodeNames entry that records
            // where it was attached.
            GameObject[] effectArray = new GameObject[]
            {
                speedEffect,
                protectEffect,
                changeTypeEffect,
                curseEffect,
                stopMoveEffect
            };

            string[] parentNodeNames = new string[] 
            {
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty
            };
            // On the first load, from the constructor, there is no old model, so the direction
            // stays zero and no effects need moving.
            if (null != m_playerBehaviour)
            {
                t.localPosition = m_playerBehaviour.TransCached.localPosition;
                curDir = m_playerBehaviour.GetDirection();

                for (int i = 0; i < effectArray.Length; i++)
                {
                    if (effectArray[i] != null && effectArray[i].transform.parent != null)   //此处有错误，在技能连续释放的情况下，速度特效父对象为空
                    {
                        parentNodeNames[i] = effectArray[i].transform.parent.name;

                        // Effects are detached before the old model is destroyed; otherwise
                        // Destroy would take them down with its children.
                        effectArray[i].transform.parent = null;
                    }
                }

                GameObject.Destroy(m_playerBehaviour.GameObjectCached);
                m_playerBehaviour = null;
                bChange = true;
            }



            // m_playerBehaviour is replaced here, so Body and every wrapper point at the new model
            // from now on.
            m_playerBehaviour = model.AddComponent<PlayerBehaviour>();
            m_playerBehaviour.PlayerBase = this;
            m_playerBehaviour.InitAgent();
            SetActive(m_bActive);
            m_playerBehaviour.SetDirection(curDir, true);
            m_playerBehaviour.SetName(m_strName);
            ChangeScale();

          
           

            // Each saved effect is parented again under the new model's child with the same name.
            // An effect whose node no longer exists stays detached at the scene root.
            for (int i = 0; i < effectArray.Length; i++)
            {
                if (effectArray[i] != null && !string.IsNullOrEmpty(parentNodeNames[i]))
                {
                    Transform effectNode = Body.FindChild(parentNodeNames[i]);

                    if (effectNode != null)
                    {
                        effectArray[i].transform.parent = effectNode;
                        effectArray[i].transform.localPosition = Vector3.zero;
                    }
                }
            }
            
            // The follow-ups run only when an existing model was replaced, never on the
            // constructor's first load.
            if (bChange)
            {
                // The current state replays its animation on the new model.
                m_playerStateManager.OnChangeModel();
                // An AI player gets a fresh random destination on the new model.
                if (this is PlayerAI)
                {
                    SetRandomAITargetPosition();
                }

                //如果是角色，要把摄像机的跟随对象换掉
                if (IsRole)
                {
                    Singleton<GameMain.CameraManager>.singleton.SetTarget(Body);

                    DlgBase<DlgControl, DlgControlBehaviour>.singleton.Refresh();
                    DlgBase<DlgRuleTip, DlgRuleTipBehaviour>.singleton.Refresh();
                }
            }
        }
        #endregion

        /// <summary>
        /// Walks level rows from 1 upward and, for every row whose Point threshold the score has
        /// reached, copies that row's scale, trigger factor, cooldown, fly values, head UI height
        /// and stamina. It stops at the first row the score has not reached and sets the level to
        /// the row before it. For example, with thresholds 0, 100 and 250 and a score of 180, rows
        /// 1 and 2 are copied and row 3 stops the walk at level 2.
        /// </summary>
        void AdjustLevel()
        {
            m_nScale = 100;

            DataLevel dataLevel = null;
            for (int nLevel = 1; nLevel <= DataLevelManager.Instance.Count + 1; nLevel++)
            {
                //如果发生了越界，就用最后一条数据
                if (nLevel >= (DataLevelManager.Instance.Count + 1))
                {
                    // The score has reached every row, so the level becomes the row count. The
                    // last copied row's values stay in effect, and the head UI is refreshed at
                    // once.
                    if (nLevel - 1 != m_nLevel)
                    {
                        m_nLevel = nLevel - 1;
                        if (!IsDead)
                            ChangeScale();
                        DlgBase<DlgHeadInfo, DlgHeadInfoBehaviour>.singleton.Refresh(this);
                    }
                    break;
                }

                dataLevel = DataLevelManager.Instance.GetDataById(nLevel);

                //如果还不到那个级别那就不升级了
                if (m_nPoint < dataLevel.Point)
                {
                    // Level 1 is always reassigned when the score is under the level 2 threshold.
                    // The level-up effect plays only when the new level is higher than the old
                    // one.
                    if (nLevel - 1 != m_nLevel || nLevel == 2)
                    {
                        if (nLevel - 1 > m_nLevel)
                            Singleton<EffectManager>.singleton.PlayEffect((int)EnumNormalEffect.eEffect_LevelUp,this);
                        //有升级时，重新获取数据
                        m_nLevel = nLevel - 1;
                    }
                    break;
                }

                // These fields are overwritten row by row, so after the loop they hold the highest
                // reached row's values.
                m_nScale = dataLevel.Scale;
                triggerFactor = dataLevel.TriggerFactor;

                FireSkillCooldown = dataLevel.Cooldown;

                m_fFlyDistance = dataLevel.FlyDistance;

                m_fFlyDuration = dataLevel.FlyDuration;

                m_fHeadUIHeight = dataLevel.HeadUIHeight;

                m_maxStamina = dataLevel.Stamina;


            }

            // Dead players keep their old model scale; Reborn calls AdjustLevel again once they
            // are alive.
            if (!IsDead)
                ChangeScale();
            
            if (IsRole && !IsDead)
            {
                // At or above the top level, the progress ring shows full.
                if (m_nLevel >= DataLevelManager.Instance.Count)
                {
                    m_levelProgress = 1;
                }
                else
                {
                    // dataLevel here is the next level's row, where the walk stopped, so this is
                    // the score still missing. For example, a threshold of 250 and a score of 180
                    // leave 70; if GetCurrentNeededXP returns 150, the ring shows 1 - 70/150,
                    // about 0.53.
                    int lastLevelPoint = dataLevel.Point - m_nPoint;
                    //得到当前级别的P值
                    int curLevelPoint = DataLevelManager.Instance.GetCurrentNeededXP(m_nLevel);
                    //计算得到环的长度
                    m_levelProgress = 1 - lastLevelPoint / (float)curLevelPoint;
                }
                
               
                // The camera's vision comes from the row where the walk stopped, or the last row
                // at the top level.
                Singleton<GameMain.CameraManager>.singleton.SetVisionFiled(dataLevel.Distance, dataLevel.Height);
            }

            DlgBase<DlgHeadInfo, DlgHeadInfoBehaviour>.singleton.Refresh(this);
        }

        public void ReSetAnimationSpeed() 
        {
            if (null != m_playerBehaviour)
            {
                m_playerBehaviour.ReSetAnimationSpeed();
            }
        }

        /// <summary>
        /// Converts the percentage scale into a uniform local scale, so 120 becomes 1.2 on every
        /// axis. The attached effects are then resized too. Animation speed is reset even without a
        /// model.
        /// </summary>
        void ChangeScale()
        {
            if (m_playerBehaviour != null)
            {
                // 死亡的记得更新模型比例
                m_playerBehaviour.TransCached.localScale = Vector3.one * (float)m_nScale / 100.0f;

                ChangeEffectScale();
            }
            
            ReSetAnimationSpeed();
        }

        /// <summary>
        /// 改变特效比例
        /// </summary>
        void ChangeEffectScale()
        {
            // Rescales the protect, speed, speed-skill and type-change effects; each call receives
            // whatever reference the field holds, null included.
            Singleton<EffectManager>.singleton.ResetPlayerEffectScale(protectEffect, this);
            Singleton<EffectManager>.singleton.ResetPlayerEffectScale(speedEffect, this);
            Singleton<EffectManager>.singleton.ResetPlayerEffectScale(addSpeedSkillEffect, this);
            Singleton<EffectManager>.singleton.ResetPlayerEffectScale(changeTypeEffect, this);
        }
        //开始专属技能 
        public void StartAddedSpeedSkill()
        {
            // 已经被取消该技能
            if (!m_bIsAllowAddedSpeedSkill)
            {
                return;
            }

            // Sets the skill flag that both Update's drain and the ramp loop test, turns recovery
            // off, and stamps the press time that DealyStopAddedSpeedSkill checks. It then applies
            // the initial boost and starts the ramp.
            m_bIsChangeSpeedDown = true;
            m_bIsRecoverEnery = false;

            m_pressDownTime = Time.time;                                    //改变按下的时间

            AddSpeedSkill((int)Singleton<Config.ConfigManager>.singleton.GetInitAddedSpeed(), true);

            PlayAnim(EnumAnimType.eAnimType_AddSpeed, true);

            if (IsRole)
            {
                DlgBase<DlgControl, DlgControlBehaviour>.singleton.TriggerFireEffect(true);
            }

            GameBehaviour.Instance.StartCoroutine(DealyStartAddedSpeedSkill());
        }
        //专属技能处理
        private System.Collections.IEnumerator DealyStartAddedSpeedSkill()
        {
            // Each end of frame while the skill is held adds the configured increment to
            // m_fAddedSpeedValue, capped at 465. It then applies the initial boost plus that
            // total. For example, an initial 100 and an increment of 10 give 130 after three
            // frames.
            while (m_bIsChangeSpeedDown)
            {
                yield return new WaitForEndOfFrame();

                m_fAddedSpeedValue += Singleton<Config.ConfigManager>.singleton.GetAddedSpeed();
                if (m_fAddedSpeedValue >= 465.0f)
                {
                    m_fAddedSpeedValue = 465.0f;
                }
                //合力释放一个专属技能，没有技能之前需要不断累加耐力
                m_bIsRecoverEnery = false;
                AddSpeedSkill((int)(Singleton<Config.ConfigManager>.singleton.GetInitAddedSpeed() + m_fAddedSpeedValue), false);
            }

            // Runs once the loop sees the skill flag cleared by DealyStopAddedSpeedSkill; zero
            // with the skill off removes the skill effect.
            AddSpeedSkill(0, true);
        }
        //停止专属技能
        public bool StopAddedSpeedSkill()
        {
            // The role's skill button effect and control UI are updated on every call, even when
            // the stop is refused below.
            if (IsRole)
            {
                DlgBase<DlgControl, DlgControlBehaviour>.singleton.TriggerFireEffect(false);
                DlgBase<DlgControl, DlgControlBehaviour>.singleton.Refresh();
            }

            if (!IsDead)
            {
                if (!m_bIsAllowAddedSpeedSkill)
                {
                    return false;
                }

                PlayAnim(EnumAnimType.eAnimType_Run);
            }

            GameBehaviour.Instance.StopCoroutine(DealyStartAddedSpeedSkill());
            GameBehaviour.Instance.StartCoroutine(DealyStopAddedSpeedSkill());
            return true;
        }
        //不按的情况下，变更速度
        private System.Collections.IEnumerator DealyStopAddedSpeedSkill()
        {
            // These lines run synchronously inside StartCoroutine, before the first yield.
            // Clearing m_bIsChangeSpeedDown here at once ends the ramp loop and Update's drain.
            m_fAddedSpeedValue = 0;
            m_bIsChangeSpeedDown = false;

            // One second later the boost is zeroed. Recovery turns on unless a new press happened
            // within the last half second, because the check runs a full second after the stop and
            // an older press is always more than 0.5 seconds back.
            yield return new WaitForSeconds(1.0f);
            AddSpeedSkill(0, true);

            float time = Time.time;
            if ((time - m_pressDownTime) > 0.5f)
            {
                m_bIsRecoverEnery = true;
            }
        }

        /// <summary>
        /// Runs after the kill counters are incremented and before the kill timestamp moves, so
        /// LastKillOtherTime is the gap since the previous kill. m_unMutilKillCount counts
        /// consecutive streak tiers: 0 allows a double kill, 1 after a double allows a triple, 2
        /// after a triple a quadra, 3 after a quadra a penta, and more than 3 after a penta repeats
        /// penta.
        /// </summary>
        void RefreshKillerType()
        {
            EnumKillShowType eKillType = EnumKillShowType.EKST_DUMMY;
            if (IsRole)
            {
                m_log.Debug("存活击杀数:" + LastKillCount + " 距离上次击杀时间:" + LastKillOtherTime + " 连杀数:" + m_unMutilKillCount);

            }
            // Each tier check needs the previous tier's type in m_eKillerType, a matching counter,
            // and a gap under its configured duration. The conditions exclude each other, so at
            // most one tier matches.
            if (LastKillCount > 1 && m_unMutilKillCount == 0 && LastKillOtherTime < Singleton<Config.ConfigManager>.singleton.GetDoubleKillDuration())
            {
                eKillType = EnumKillShowType.EKST_DOUBLEKILL;
                
            }

            if (m_unMutilKillCount == 1 && LastKillOtherTime < Singleton<Config.ConfigManager>.singleton.GetTripleKillDuration() && m_eKillerType == EnumKillShowType.EKST_DOUBLEKILL)
            {                
                eKillType = EnumKillShowType.EKST_TRIPLEKILL;
                m_isTriplekill = true;
                
            }


            if (m_eKillerType == EnumKillShowType.EKST_TRIPLEKILL && LastKillOtherTime < Singleton<Config.ConfigManager>.singleton.GetMutilKillDuration() && m_unMutilKillCount == 2)
            {
                eKillType = EnumKillShowType.EKST_QUADRAKILL;
                m_isQuadrakill = true;
                
            }
            if (m_eKillerType == EnumKillShowType.EKST_QUADRAKILL && LastKillOtherTime < Singleton<Config.ConfigManager>.singleton.GetMutilKillDuration() && m_unMutilKillCount == 3)
            {
                eKillType = EnumKillShowType.EKST_PENTAKILL;
                m_isPentakill = true;
                
            }

            if (m_eKillerType == EnumKillShowType.EKST_PENTAKILL && LastKillOtherTime < Singleton<Config.ConfigManager>.singleton.GetMutilKillDuration() && m_unMutilKillCount > 3)
            {
                eKillType = EnumKillShowType.EKST_PENTAKILL;
                m_isPentakill = true;
                
            }

            // A matched tier is stored and raises the counter, and the kill-count milestones below
            // are skipped for this kill. With no tier, the streak counter starts over.
            if (eKillType == EnumKillShowType.EKST_DUMMY)
            {
                m_unMutilKillCount = 0;

            }
            else
            {
                m_eKillerType = eKillType;
                m_unMutilKillCount++;
                
                return;
            }

            // Without a streak, a milestone type is chosen by kills this life: 1 is a first kill,
            // 5 to 8 have their own types, and 9 or more is legend. Counts 2 to 4 leave
            // EKST_DUMMY. For example, kill 2 inside the double window gives EKST_DOUBLEKILL, and
            // a slow kill 4 resets the counter and yields EKST_DUMMY.
            if (LastKillCount == 1)
            {
                eKillType = EnumKillShowType.EKST_FIRSTKILL;
                
            }

            if (LastKillCount == 5)
            {
                eKillType = EnumKillShowType.EKST_AXEKILL;
            }

            if (LastKillCount == 6)
            {
                eKillType = EnumKillShowType.EKST_MORNSTARKILL;
            }

            if (LastKillCount == 7)
            {
                eKillType = EnumKillShowType.EKST_HAMMERKILL;
            }

            if (LastKillCount == 8)
            {
                eKillType = EnumKillShowType.EKST_SPEARKILL;
            }
            if (LastKillCount >= 9)
            {
                eKillType = EnumKillShowType.EKST_LEGENDKILL;
                m_islegend = true;
            }

            m_eKillerType = eKillType;
        }
        #endregion

        #region variable
        /// <summary>
        /// These shared colors are static and settable, so a change made anywhere affects every
        /// player.
        /// </summary>
        public static Color colorGreen = new Color(0x2e / 255.0f, 0xAE / 255.0f, 0x64 / 255.0f);
        public static Color colorRed = new Color(0xdb / 255.0f, 0x40 / 255.0f, 0x40 / 255.0f);
        public static Color colorYellow = new Color(0xe6 / 255.0f, 0xb6 / 255.0f, 0x0e / 255.0f);

        /// <summary>
        /// Starting at 0 lets the constructor's first ChangePlayerType pass the same-type check for
        /// any positive type.
        /// </summary>
        int m_nTypeId = 0;

        uint m_unId = 0;

        uint m_unEnemiesId = 0;

        /// <summary>
        /// Null until the first model loads and again after Dispose; every wrapper in this class
        /// except GetAttackTargetPosition checks it first.
        /// </summary>
        PlayerBehaviour m_playerBehaviour = null;

        /// <summary>
        /// The desired visibility, kept across model swaps and applied again by
        /// OnLoadModelFinished.
        /// </summary>
        bool m_bActive = true;

        bool m_bDisposed = false;

        bool m_bIsError = false;

        float m_fDeadStartTime = 0.0f;

        bool m_bRole = false;

        bool m_bIsDead = false;

        string m_strName = string.Empty;

        int m_nPoint = 0;

        int m_nLevel = 1;

        /// <summary>
        /// The scale as a percentage, 100 meaning 1.0, set by AdjustLevel and Reset.
        /// </summary>
        int m_nScale = 100;

        /// <summary>
        /// The type's row speed, which ResetSpeed and Reborn restore into m_baseSpeed.
        /// </summary>
        int m_fInitSpeedValue = 300;

        /// <summary>
        /// The current base speed, which SetSpeed can change temporarily, for example to 0 during
        /// CheckTrigger's stiff pause.
        /// </summary>
        int m_baseSpeed = 300;

        int m_addedSpeed = 0;

        bool m_bIsAllowMove = true;

        bool m_bIsAllowAddedSpeedSkill = true;

        bool m_bIsAllowChangeType = true;

        bool m_bIsUseItem = true;

        //突变防御开机CD时间
        float m_fFireSkillCooldown = 5.0f;

        //防御区范围：击杀自己的玩家后，就是击杀怪物的范围
        int m_deadRange = 30;

        int triggerFactor = 100;

        DataItem currentItem = null;
        PlayerStateManager m_playerStateManager = null;

        bool m_bOperationReversed = false;
        //专属技能
        protected bool m_bIsChangeSpeedDown = false;
        /// <summary>
        /// When set, Update refills stamina at the level's Enery rate; it is set by
        /// DealyStopAddedSpeedSkill and cleared whenever the skill starts or its ramp loop runs.
        /// </summary>
        protected bool m_bIsRecoverEnery = false;
        float m_pressDownTime = 0;

        /// <summary>
        /// Stamina as a fraction; it starts full, so the skill can be used right away.
        /// </summary>
        float m_fAddedSpeedSkillTime = 1.0f;

        //追风，要保持同步的
        float m_fFlyDistance = 0;
        //追风突变后飞行时间  不用每次都重新获取等级配置，优化。
        float m_fFlyDuration = 0;
        float m_fLastBeAttackedTime = 0;
        float m_fLastTriggerPlayerTime = 0;
        float m_fFalldownTime = 0;
        float m_fLastRebornTime = 0;

        EnumKillShowType m_eKillerType = EnumKillShowType.EKST_DUMMY;
        /*********role 只用于客户端**********/
        bool m_isTriplekill = false;
        bool m_isQuadrakill = false;
        bool m_isPentakill = false;
        bool m_islegend = false;

        LinkedList<Client.Pet.Pet> followPets = new LinkedList<Pet.Pet>();

        /// <summary>
        /// Records whether speedEffect was played as the slowdown or the speed-up effect, so it can
        /// be stopped under the right id.
        /// </summary>
        bool m_bIsSlowSpeed = false;
        GameObject speedEffect = null;
        GameObject addSpeedSkillEffect = null;
        GameObject protectEffect = null;
        GameObject changeTypeEffect = null;

        /// <summary>
        /// Exposed only through TargetPlayerId; nothing in this class writes it.
        /// </summary>
        protected uint m_unTargetPlayerId = 0;
        protected uint m_unTargetCoinId = 0;

        /// <summary>
        /// Used only by the non-role DataPlayer lookup in ChangePlayerType.
        /// </summary>
        int m_skinId = 0;
        #endregion

        private Utility.Export.IXLog m_log = global::XLog.GetLog<PlayerBase>();

        /// <summary>
        /// A type that wins every GetFightResult against other types and is never switched by
        /// CheckTrigger.
        /// </summary>
        public const int PLAYER_TYPE_WUDI = 9;
        public const int PLAYER_TYPE_RANDOM = 4;
        public const float BASE_SPEED = 100.0f;
        public const float BASE_SCALE = 100.0f;
    }
}
