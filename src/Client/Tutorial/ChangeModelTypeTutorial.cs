/*
 * Runs the model-type step. On entry it shows the black mask, hooks OnBlackMaskTweenFinished to
 * the mask's tween helper, and puts the player into idle with movement allowed. The rest of the
 * step's UI appears only when that tween finishes: the joystick, a reset fire-skill cooldown, the
 * guide text and a tip on the duration progress bar. Update forces speed to 0 every frame, so the
 * player stays in place for the whole step. OnLeave stops the tip and logs an event.
 */
using Client.Common;
using Client.GameMain;
using Client.Player;
using Client.UI;
using Effect;
using norleTia.Platform;
using UnityEngine;

namespace Client.Tutorial
{
    class ChangeModelTypeTutorial : TutorialBase
    {
        private GameObject m_fireSkillbuttonTipEffect;
        public override void OnEnter()
        {
            base.OnEnter();

            ITweenHelper tweenHandler = DlgTutorial.singleton.uiBehaviour.m_Sprite_BlackMask.CachedGameObject.GetComponent<ITweenHelper>();
            // Without an ITweenHelper on the mask, OnBlackMaskTweenFinished is never registered.
            // In that case the joystick and tip never appear, and m_fireSkillbuttonTipEffect stays
            // null when OnLeave stops it.
            if (null != tweenHandler)
            {
                tweenHandler.RegisterFinishedEventHandler(OnBlackMaskTweenFinished);
            }

            DlgTutorial.singleton.uiBehaviour.m_Sprite_BlackMask.SetVisible(true);
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.SetSpeed(0);
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.IsAllowMove = true;
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.ChangeState(EnumState.eState_Idle);
        }

        private void OnBlackMaskTweenFinished()
        {
            DlgJoyStick.singleton.SetVisible(true);
            DlgControl.singleton.ResetFireSkillCoolTime();
            DlgTutorial.singleton.RefreshTopGuidContent(LanguageManager.singleton.GetLabelById(40));

            m_fireSkillbuttonTipEffect = EffectManager.singleton.PlayUIEffect((int)EnumUIEffect.eTips_Button, DlgControl.singleton.uiBehaviour.m_Progress_Duration.CachedTransform);
        }

        public override void Update()
        {
            base.Update();
            // Runs every frame, so it overrides any speed restored elsewhere while this step is
            // current.
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.SetSpeed(0);
        }

        public override void OnLeave()
        {
            base.OnLeave();
            global::Common.Singleton<EffectManager>.singleton.StopEffect((int)EnumUIEffect.eTips_Button, m_fireSkillbuttonTipEffect);
            global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("tchangeType");
        }
    }
}
