/*
 * Handles a player's death state. OnEnter stops speed skills and movement, plays the death
 * animation, protects the Enemy and notifies the role. It also drops coins when another player
 * caused the death and advances the tutorial. OnUpdate starts fading the body out one second after
 * entry, and OnLeave fades it back in and re-enables movement and speed skills.
 */
using Client.Tutorial;
using Client.Item;
using Config;
using UnityEngine;


namespace Client.Player
{
    class PlayerStateDead : PlayerStateBase
    {
        private float m_fTimeStart = 0;

        public PlayerStateDead(PlayerStateManager stateManager)
            : base(stateManager)
        {
        }

        public override void OnEnter()
        {
            this.m_stateManager.Enemy.StopAddedSpeedSkill();
            this.m_stateManager.Enemy.IsAllowAddedSpeedSkill = false;

            // 播放死亡动画
            this.m_stateManager.Enemy.PlayAnim(EnumAnimType.eAnimType_Dead);
            this.m_stateManager.Enemy.SetSpeed(0);
            this.m_stateManager.Enemy.IsInProtect = true;
            this.m_stateManager.Enemy.IsAllowMove = false;
            // OnUpdate measures the one-second fade delay from this time.
            this.m_fTimeStart = Time.time;

            if (this.m_stateManager.Enemy.IsRole)
            {
                global::Common.Singleton<PlayerRole>.singleton.OnDead();

            }
            // Only a death from another player's attack drops coins. The coin count is Point times
            // the drop ratio, divided by the denominator and rounded up. The Point loss is Point
            // times the ratio, truncated to int, with no division by the denominator.
            if (this.m_stateManager.Enemy.LastDeadByOtherAttack)
            {
                int coins = (int)System.Math.Ceiling((double)(this.m_stateManager.Enemy.Point * global::Common.Singleton<ConfigManager>.singleton.GetDropGoldRatio() / global::Common.Singleton<ConfigManager>.singleton.GetDropGolddenominator()));
                this.m_stateManager.Enemy.Point -= (int)(this.m_stateManager.Enemy.Point * global::Common.Singleton<ConfigManager>.singleton.GetDropGoldRatio());

                // The coins are created at the dead Enemy's position.
                global::Common.Singleton<ItemManager>.singleton.CreateCoinsItemInPosition(coins, this.m_stateManager.Enemy.Pos);


            }
            if (global::Common.Singleton<TutorialManager>.singleton.IsTutorialState)
            {
                if (global::Common.Singleton<TutorialManager>.singleton.IsCurrentTutorialState(Client.Common.EnumTutorialState.EnterMode3))
                {

                    // In tutorial step EnterMode3, the death of a non-role player schedules
                    // Action3, the step in which the role's attack state later schedules Action4.
                    if (!this.m_stateManager.Enemy.IsRole)
                    {
                        global::Common.Singleton<TutorialManager>.singleton.DealyChangeTutorialState(Client.Common.EnumTutorialState.Action3, 1);
                       
                    }
                }
            }


        }

        public override void OnLeave()
        {
            this.m_stateManager.Enemy.FadeIn();
            this.m_stateManager.Enemy.IsAllowMove = true;
            this.m_stateManager.Enemy.IsAllowAddedSpeedSkill = true;


        }


        public override void OnUpdate()
        {
            base.OnUpdate();

            // Once a second has passed, FadeOut is called on every frame, not once, until the
            // state is left.
            if (Time.time - this.m_fTimeStart > 1)
            {
                this.m_stateManager.Enemy.FadeOut();

            }

        }

    }
}
