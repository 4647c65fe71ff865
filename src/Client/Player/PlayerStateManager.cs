/*
 * Runs a small state machine for one PlayerBase, with one state object registered per EnumState
 * value: Run, Idle, BeAttack, Dead and Attack. ChangeState calls OnLeave on the old state and then
 * OnEnter on the new one, and update, hit and model-change events go to whichever state is
 * current. In Run, a hit switches to BeAttack and passes the same shot on. The BeAttacked state
 * stops movement, tints the player red, plays effect 3 and sets a knockback target. It returns to
 * Run once the configured stiff time passes without a new hit, unless the player is dead.
 */
using UnityEngine;
using System.Collections.Generic;
using Utility.Export;

namespace Client.Player
{
    public class PlayerStateManager
    {
        // 角色
        private PlayerBase m_enemy = null;
        /// <summary>
        /// The player this machine drives; states reach it through their manager to change speed,
        /// animation and color.
        /// </summary>
        public PlayerBase Enemy { get { return m_enemy; } }

        /// <summary>
        /// ChangeState sets this to the state being left.
        /// </summary>
        private EnumState m_eStateLast = EnumState.eState_Run;
        private EnumState m_eStateCurrent = EnumState.eState_Run;
        // 动作状态      状态"来自"的动作 
        private Dictionary<EnumState, PlayerStateBase> m_dicEnemyState = new Dictionary<EnumState, PlayerStateBase>();
        private IXLog m_log = XLog.GetLog<PlayerStateManager>();

        /// <summary>
        /// Each state is built with a reference back to this manager. Dictionary.Add throws on a
        /// duplicate key, so each EnumState can be registered only once.
        /// </summary>
        public PlayerStateManager(PlayerBase enemy)
        {
            m_enemy = enemy;
            m_dicEnemyState.Add(EnumState.eState_Run, new PlayerStateRun(this));
            m_dicEnemyState.Add(EnumState.eState_Idle, new PlayerStateIdle(this));
            m_dicEnemyState.Add(EnumState.eState_BeAttack, new PlayerStateBeAttacked(this));
            m_dicEnemyState.Add(EnumState.eState_Dead, new PlayerStateDead(this));
            m_dicEnemyState.Add(EnumState.eState_Attack, new PlayerStateAttack(this));
        }

        /// <summary>
        /// Enters Run directly rather than through ChangeState, because the current state already
        /// starts as Run and ChangeState would return false without calling OnEnter.
        /// </summary>
        public void Init()
        {
            m_eStateCurrent = EnumState.eState_Run;
            m_dicEnemyState[m_eStateCurrent].OnEnter();
        }

        /// <summary>
        /// Returns false and does nothing when the target is already current or has no registered
        /// state. Otherwise, for example from Run to BeAttack, it calls Run.OnLeave, makes BeAttack
        /// current and calls its OnEnter.
        /// </summary>
        public bool ChangeState(EnumState eState)
        {
            if (eState == m_eStateCurrent) { return false; }

            PlayerStateBase playerState = null;
            m_dicEnemyState.TryGetValue(eState, out playerState);
            if (null == playerState) { return false; }

            m_eStateLast = m_eStateCurrent;
            m_dicEnemyState[m_eStateLast].OnLeave();
            m_eStateCurrent = eState;
            m_dicEnemyState[m_eStateCurrent].OnEnter();
            return true;
        }

        public void OnUpdate()
        {
            m_dicEnemyState[m_eStateCurrent].OnUpdate();
        }

        public void OnBeAttack(Common.ParamShot param)
        {
            m_dicEnemyState[m_eStateCurrent].OnBeAttack(param);
        }

        /// <summary>
        /// Goes through ChangeState, so when the player is already running, Run.OnEnter is not
        /// repeated.
        /// </summary>
        public void Reset()
        {
            ChangeState(EnumState.eState_Run);
        }

        public void OnChangeModel()
        {
            m_dicEnemyState[m_eStateCurrent].OnChangeModel();
        }

        public bool CheckIsCurrentState(EnumState stateToCheck)
        {
            return (stateToCheck == m_eStateCurrent);
        }

        /// <summary>
        /// Returns zero unless the attack state is current.
        /// </summary>
        public Vector3 GetAttackDirection()
        {
            if (CheckIsCurrentState(EnumState.eState_Attack))
            {
                return (m_dicEnemyState[m_eStateCurrent] as PlayerStateAttack).AttackDirection;
            }
            return Vector3.zero;
        }

        public EnumState GetCurrent()
        {
            return m_eStateCurrent;
        }
    }

    internal class PlayerStateBase
    {
        protected PlayerStateManager m_stateManager = null;
        public PlayerStateBase(PlayerStateManager stateManager)
        {
            m_stateManager = stateManager;
        }
        public virtual void OnEnter() { }
        public virtual void OnLeave() { }
        public virtual void OnUpdate() { }
        public virtual void OnBeAttack(Common.ParamShot param) { }
        public virtual void OnChangeModel() { }
    }

    internal class PlayerStateRun : PlayerStateBase
    {
        private float m_fLastTime = 0f;
        public PlayerStateRun(PlayerStateManager stateManager) : base(stateManager) { }

        /// <summary>
        /// Restores normal speed, loops the run animation and sets white, which undoes the red tint
        /// left by the hit state.
        /// </summary>
        public override void OnEnter()
        {
            m_stateManager.Enemy.ResetSpeed();
            m_fLastTime = Time.time;
            m_stateManager.Enemy.PlayAnim(EnumAnimType.eAnimType_Run, true);
            m_stateManager.Enemy.SetColor(Color.white);
        }
        public override void OnLeave() { }
        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        /// <summary>
        /// Switches state first so the shot forwarded next reaches BeAttacked's handler, which
        /// computes the knockback; Run has no hit handling of its own.
        /// </summary>
        public override void OnBeAttack(Common.ParamShot param)
        {
            m_stateManager.ChangeState(EnumState.eState_BeAttack);
            m_stateManager.OnBeAttack(param);
        }

        public override void OnChangeModel()
        {
            m_stateManager.Enemy.PlayAnim(EnumAnimType.eAnimType_Run, true);
        }
    }

    internal class PlayerStateBeAttacked : PlayerStateBase
    {
        private float m_fLastBeAttackedTime = 0f;
        private Vector3 m_targetPosition = Vector3.zero;
        private Vector3 m_tempTarget = Vector3.zero;
        private Vector3 m_velocity = Vector3.zero;
        private Vector3 m_direction = Vector3.zero;

        private GameObject attackedEffect = null;

        public PlayerStateBeAttacked(PlayerStateManager stateManager) : base(stateManager) { }

        /// <summary>
        /// Freezes movement and shows the hit look. The effect handle is kept so OnLeave can stop
        /// that same effect.
        /// </summary>
        public override void OnEnter()
        {
            m_stateManager.Enemy.PlayAnim(EnumAnimType.eAnimType_BeAttacked);
            m_stateManager.Enemy.SetColor(Color.red);
            m_fLastBeAttackedTime = Time.time;
            m_stateManager.Enemy.SetSpeed(0);
            attackedEffect = global::Effect.EffectManager.singleton.PlayEffect(3, m_stateManager.Enemy, 0f);
        }
        /// <summary>
        /// Undoes OnEnter by restoring speed and stopping the hit effect if one was created.
        /// </summary>
        public override void OnLeave()
        {
            m_stateManager.Enemy.ResetSpeed();

            if (attackedEffect != null)
            {
                global::Effect.EffectManager.singleton.StopEffect(3, attackedEffect);
            }
        }

        /// <summary>
        /// Ignores a null shot. Each hit restarts the stiff timer, so repeated hits keep the player
        /// stunned longer. The knockback offset is the normalized 2D direction times FlyDistance,
        /// with 2D x mapped to world x and 2D y to world z; the target's y is never written here.
        /// Example: Pos (2, 0, 5), direction (3, 4) and FlyDistance 5 give offset (3, 4) and target
        /// (5, 0, 9).
        /// </summary>
        public override void OnBeAttack(Common.ParamShot param)
        {
            if (null == param) { return; }

            base.OnBeAttack(param);
            m_stateManager.Enemy.PlayAnim(EnumAnimType.eAnimType_BeAttacked);
            m_fLastBeAttackedTime = Time.time;

            Vector2 direction = param.Direction.normalized;
            m_tempTarget = m_stateManager.Enemy.Pos;
            Vector2 offset = direction * m_stateManager.Enemy.FlyDistance;
            m_targetPosition.x = m_tempTarget.x + offset.x;
            m_targetPosition.z = m_tempTarget.z + offset.y;
            m_stateManager.Enemy.SetAttackTargetPosition(m_targetPosition);
        }

        /// <summary>
        /// Returns to Run once the time since the last hit exceeds the configured stiff duration; a
        /// dead player stays in this state.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (!m_stateManager.Enemy.IsDead &&
                Time.time - m_fLastBeAttackedTime > Config.ConfigManager.singleton.GetStiffDuration())
            {
                m_stateManager.ChangeState(EnumState.eState_Run);
            }
        }
    }
}
