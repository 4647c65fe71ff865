/*
 * Runs a player's dash attack as one state of PlayerStateManager, working on the Enemy object that
 * the state manager holds. OnEnter stops the Enemy, plays the attack sound, animation and effect,
 * and computes a landing point FlyDistance ahead along the current direction. OnUpdate measures
 * time from m_fLastAttackedTime, which OnEnter sets, to switch first to the stand-up animation and
 * then to Idle. OnLeave restores movement, speed and speed skills, runs the trigger check once,
 * stops the effect and advances the tutorial.
 */
using UnityEngine;

using Client.Tutorial;
using norleTia.Audio;
using Effect;
using Config;


namespace Client.Player
{
    class PlayerStateAttack : PlayerStateBase
    {
        private float m_fLastAttackedTime = 0;
        private Vector3 m_targetPosition = Vector3.zero;
        private Vector3 m_tempTarget = Vector3.zero;

        private Vector3 m_velocity = Vector3.zero;
        private Vector2 m_direction = Vector2.zero;

        private GameObject attackEffect = null;

        /// <summary>
        /// Lifts the stored 2D dash direction onto the XZ plane with Y at 0, e.g. (0.6, 0.8)
        /// becomes (0.6, 0, 0.8).
        /// </summary>
        public Vector3 AttackDirection
        {
            get { return new Vector3(this.m_direction.x, 0, this.m_direction.y); }

        }

        /// <summary>
        /// OnEnter sets this to false and OnLeave sets it to true when it runs CheckTrigger, so
        /// OnLeave skips CheckTrigger if anything else set this flag during the state.
        /// </summary>
        public bool triggerChecked = false;

        public PlayerStateAttack(PlayerStateManager stateManager)
            : base(stateManager)
        {
        }

        public override void OnEnter()
        {
            // A dead Enemy skips all entry setup, so no effect is started and m_fLastAttackedTime
            // keeps its previous value.
            if (this.m_stateManager.Enemy.IsDead)
                // 已经死了，跳过本状态
                return;

            if (m_stateManager.Enemy.IsRole)
                global::Common.Singleton<AudioManager>.singleton.Play("skill_chongci");

            this.m_stateManager.Enemy.IsAllowChangeType = true;
            triggerChecked = false;

            this.m_stateManager.Enemy.LastTriggerPlayerTime = 0;
            // Speed skills are stopped and locked out for the whole dash; OnLeave unlocks them.
            this.m_stateManager.Enemy.StopAddedSpeedSkill();
            this.m_stateManager.Enemy.IsAllowAddedSpeedSkill = false;
            this.m_stateManager.Enemy.Attack(true);
            this.m_stateManager.Enemy.PlayAnim(EnumAnimType.eAnimType_Attack);
            this.m_fLastAttackedTime = Time.time;

            this.m_stateManager.Enemy.SetSpeed(0);
            // The landing point is the current position plus the normalized direction times
            // FlyDistance, with 2D x mapped to x and 2D y to z; Y of m_targetPosition is not
            // written here. Example: Pos (2, 0, 3) and direction (3, 4), normalized to (0.6, 0.8),
            // with FlyDistance 5 give offset (3, 4), so the target has x 5 and z 7.
            Vector2 direction2d = this.m_stateManager.Enemy.GetDirection().normalized;
            this.m_direction = direction2d;
            this.m_tempTarget = this.m_stateManager.Enemy.Pos;
            Vector2 offset = direction2d * this.m_stateManager.Enemy.FlyDistance;
            this.m_targetPosition.x = this.m_tempTarget.x + offset.x;
            this.m_targetPosition.z = this.m_tempTarget.z + offset.y;

            // Effect id 1 is the same id OnLeave passes to StopEffect, and the returned object is
            // kept so that exact effect can be stopped.
            attackEffect = global::Common.Singleton < EffectManager>.singleton.PlayEffect(1, this.m_stateManager.Enemy);
            this.m_stateManager.Enemy.SetAttackTargetPosition(m_targetPosition);
        }

        public override void OnLeave()
        {
            m_stateManager.Enemy.IsAllowMove = true;

            this.m_stateManager.Enemy.Attack(false);
            this.m_stateManager.Enemy.ResetSpeed();
            this.m_stateManager.Enemy.IsAllowAddedSpeedSkill = true;

            // Enemies that are not the player's role are cast to PlayerAI, so any non-role Enemy
            // in this state must be a PlayerAI or the cast throws.
            if (!m_stateManager.Enemy.IsRole)
                ((PlayerAI)m_stateManager.Enemy).CheckDangerArea();


            if (!triggerChecked)
            {
                triggerChecked = true;
                this.m_stateManager.Enemy.CheckTrigger();

            }



            if (attackEffect != null)
            {
                global::Common.Singleton<EffectManager>.singleton.StopEffect(1, attackEffect);

            }

            // When the player's role leaves the attack during tutorial step Action3, Action4 is
            // scheduled with a delay argument of 1.
            if (global::Common.Singleton<TutorialManager>.singleton.IsTutorialState)
            {
                if (global::Common.Singleton<TutorialManager>.singleton.IsCurrentTutorialState(Client.Common.EnumTutorialState.Action3))
                {
                    if (this.m_stateManager.Enemy.IsRole)
                    {
                        global::Common.Singleton<TutorialManager>.singleton.DealyChangeTutorialState(Client.Common.EnumTutorialState.Action4, 1);
                    }
                }
            }
        }

        public override void OnUpdate()
        {
            // When movement is allowed, the dash lasts FlyDuration, stand-up follows, and Idle
            // comes after the extra after-fly time; e.g. FlyDuration 0.5 and after-fly 0.3 give
            // stand-up from 0.5 s and Idle after 0.8 s.
            if (m_stateManager.Enemy.IsAllowMove)
            {
                // Both checks require the Enemy to be alive, so a dead Enemy never leaves this
                // state through OnUpdate.
                if (!this.m_stateManager.Enemy.IsDead && Time.time - this.m_fLastAttackedTime > this.m_stateManager.Enemy.FlyDuration)
                {
                    // This runs on every frame past the threshold, so speed stays at 0 and the
                    // stand-up animation is requested again until the state changes.
                    this.m_stateManager.Enemy.SetSpeed(0);
                    // 播放站立动画
                    this.m_stateManager.Enemy.PlayAnim(EnumAnimType.eAnimType_SetUp);

                }

                if (!this.m_stateManager.Enemy.IsDead && Time.time - this.m_fLastAttackedTime > this.m_stateManager.Enemy.FlyDuration + global::Common.Singleton<ConfigManager>.singleton.GetAfterFlyDuration())
                {
                    this.m_stateManager.ChangeState(EnumState.eState_Idle);
                }
            }
            else
            {
                // With movement blocked there is no dash: stand-up starts on the first frame with
                // any elapsed time, and Idle follows after the after-fly time alone.
                if (!this.m_stateManager.Enemy.IsDead && Time.time - this.m_fLastAttackedTime > 0)
                {
                    this.m_stateManager.Enemy.SetSpeed(0);
                    // 播放站立动画
                    this.m_stateManager.Enemy.PlayAnim(EnumAnimType.eAnimType_SetUp);

                }

                if (!this.m_stateManager.Enemy.IsDead && Time.time - this.m_fLastAttackedTime > global::Common.Singleton<ConfigManager>.singleton.GetAfterFlyDuration())
                {
                    this.m_stateManager.ChangeState(EnumState.eState_Idle);
                }

            }
        }
    }
}
