/*
 * Puts a player into a resting state: unless it is dead, the looping idle animation is queued,
 * then the Enemy is tinted red and its speed set to 0; leaving the state does nothing.
 */
using UnityEngine;


namespace Client.Player
{


    class PlayerStateIdle : PlayerStateBase
    {
        private float m_fStartTime = 0;

        public PlayerStateIdle(PlayerStateManager stateManager)
            : base(stateManager)
        {
        }

        public override void OnEnter()
        {
            if (!this.m_stateManager.Enemy.IsDead)
                // 播放站立动画
                this.m_stateManager.Enemy.PlayQueuedAnim(EnumAnimType.eAnimType_Idle, true);


            this.m_stateManager.Enemy.SetColor(Color.red);
            this.m_stateManager.Enemy.SetSpeed(0);
            this.m_fStartTime = Time.time;
        }

        public override void OnLeave()
        {
        }
    }
}
