/*
 * Runs the speed-skill step of the tutorial. On entry it stops the player and shows the joystick,
 * control and head-info dialogs with the fire-skill control hidden. It also sets the guide text
 * and attaches a tip effect to the change-speed button. Each frame a tap restores the player's
 * speed. Once the player's AddedSpeedSkillTime falls to 0.98 or below, it logs an event and starts
 * a coroutine that switches TutorialManager to the fire-skill step three seconds later. OnLeave
 * shows the fire-skill control again, stops the button tip and logs another event.
 */
using Client.Common;
using Client.GameMain;
using Client.Player;
using Client.UI;
using Effect;
using norleTia.Platform;
using System.Collections;
using UnityEngine;

namespace Client.Tutorial
{
    class AddSpeedSkillTutorial : TutorialBase
    {
        private GameObject m_addSpeedbuttonTipEffect;
        /// <summary>
        /// Stays true until the switch coroutine has been started. The AddedSpeedSkillTime
        /// condition keeps holding on later frames, so without this flag a new three-second
        /// coroutine would start every frame.
        /// </summary>
        private bool m_bIsTiggerChangeCor = true;

        public override void OnEnter()
        {
            base.OnEnter();

            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.SetSpeed(0);
            DlgJoyStick.singleton.SetVisible(true);
            DlgControl.singleton.SetVisible(true);
            DlgControl.singleton.SetFireSkillVisible(false);
            DlgHeadInfo.singleton.SetVisible(true);
            DlgTutorial.singleton.RefreshTopGuidContent(LanguageManager.singleton.GetLabelById(38));

            m_addSpeedbuttonTipEffect = EffectManager.singleton.PlayUIEffect((int)EnumUIEffect.eTips_Button, DlgControl.singleton.uiBehaviour.m_Button_ChangeSpeed.CachedTransform);
        }

        public override void Update()
        {
            base.Update();

            if (Input.GetMouseButtonDown(0))
            {
                // Any tap restores the speed that OnEnter set to 0.
                global::Common.Singleton<PlayerRole>.singleton.PlayerBase.ResetSpeed();
            }

            if (m_bIsTiggerChangeCor)
            {
                if (global::Common.Singleton<PlayerRole>.singleton.PlayerBase.AddedSpeedSkillTime <= 0.98f)
                {
                    global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("t_run_pass");
                    // The coroutine is hosted by GameBehaviour.Instance, and the state change
                    // happens three seconds after the threshold is crossed.
                    GameBehaviour.Instance.StartCoroutine(ChangeToFireSkillTutorial());
                    m_bIsTiggerChangeCor = false;
                }
            }
        }

        IEnumerator ChangeToFireSkillTutorial()
        {
            yield return new WaitForSeconds(3f);
            global::Common.Singleton<TutorialManager>.singleton.ChangeTutorialState(EnumTutorialState.eState_FireSkillTutorial);
        }

        public override void OnLeave()
        {
            base.OnLeave();

            DlgControl.singleton.SetFireSkillVisible(true);
            //销毁特效
            global::Common.Singleton<EffectManager>.singleton.StopEffect((int)EnumUIEffect.eTips_Button, m_addSpeedbuttonTipEffect);
            global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("taddSpeed");
        }
    }
}
