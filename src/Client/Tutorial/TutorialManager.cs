/*
 * A singleton state machine drives the tutorial. The constructor builds one step instance per
 * EnumTutorialState. ChangeTutorialState calls OnLeave on the current step, records the old and
 * new states, and then calls OnEnter on the new step. Update forwards each frame to the current
 * step. Both do nothing unless IsTutorialState is true, so that flag must be set before the first
 * transition. Exceptions thrown by steps are logged, not rethrown, so a failing OnLeave still lets
 * the next step be entered.
 */
using Client.Common;
using Effect;
using Utility.Export;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Client.Tutorial
{
    class TutorialManager : global::Common.Singleton<TutorialManager>
    {
        public EnumTutorialState ETutorialState
        { get { return m_eTutorialState; } }

        private bool m_bIsTutorialState = false;
        private EnumTutorialState m_eTutorialState = EnumTutorialState.eState_None;
        private EnumTutorialState m_eTutorialStateOld = EnumTutorialState.eState_None;
        /// <summary>
        /// Starts as its own TutorialBase, separate from the eState_None entry, so the first
        /// transition calls OnLeave on this instance.
        /// </summary>
        private TutorialBase m_tutorialStateCurrent = new TutorialBase();
        private Dictionary<EnumTutorialState, TutorialBase> m_dicAllState = new Dictionary<EnumTutorialState, TutorialBase>();
        private IXLog m_log = XLog.GetLog<TutorialManager>();
        private GameObject m_airWallEffect = null;

        public TutorialManager()
        {
            // Each step is created once and reused. Field values such as flags and effect
            // references carry over if a step is entered again.
            m_dicAllState[EnumTutorialState.eState_Born] = new ModeBasisTutorial();
            m_dicAllState[EnumTutorialState.eState_MoveTutorial] = new MoveTutorial();
            m_dicAllState[EnumTutorialState.eState_AddSpeedSkillTutorial] = new AddSpeedSkillTutorial();
            m_dicAllState[EnumTutorialState.eState_FireSkillTutorial] = new FireSkillTutorial();
            m_dicAllState[EnumTutorialState.eState_ChangeModelType] = new ChangeModelTypeTutorial();
            m_dicAllState[EnumTutorialState.eState_Tip] = new ShowTipImageTutorial();
            m_dicAllState[EnumTutorialState.eState_Finish] = new FinishTutorial();
            m_dicAllState[EnumTutorialState.eState_None] = new TutorialBase();
        }

        /// <summary>
        /// The delay runs on GameBehaviour.Instance. IsTutorialState and the same-state check are
        /// evaluated when the delay ends, not when it is requested.
        /// </summary>
        public void DealyChangeTutorialState(EnumTutorialState eTutorialState, float dealyTime)
        {
            GameBehaviour.Instance.StartCoroutine(DealyChangeTutorialStateCoroutine(eTutorialState, dealyTime));
        }

        private IEnumerator DealyChangeTutorialStateCoroutine(EnumTutorialState eTutorialState,float dealyTime)
        {
            yield return new WaitForSeconds(dealyTime);

            ChangeTutorialState(eTutorialState);
        }

        public void ChangeTutorialState(EnumTutorialState eTutorialState)
        {
            if(!m_bIsTutorialState)
            {
                return;
            }

            // Asking for the current state is logged as an error and ignored, so a step cannot be
            // re-entered directly. The initial call with eState_None is also rejected this way.
            if (eTutorialState == m_eTutorialState)
            {
                m_log.Error("eGameState == m_eGameState:"+eTutorialState);
                return;
            }

            TutorialBase tutorialState = null;
            // States without a dictionary entry are ignored without a log.
            if (m_dicAllState.TryGetValue(eTutorialState, out tutorialState))
            {
                try
                {
                    m_tutorialStateCurrent.OnLeave();
                }
                catch (System.Exception e)
                {
                    m_log.Fatal(e.ToString());
                }
                // The state fields are updated between OnLeave and OnEnter, so during OnEnter
                // ETutorialState already reports the new state.
                m_eTutorialStateOld = m_eTutorialState;
                m_eTutorialState = eTutorialState;
                m_tutorialStateCurrent = tutorialState;
                try
                {
                    m_tutorialStateCurrent.OnEnter();

                }
                catch (System.Exception e)
                {
                    m_log.Fatal(e.ToString());
                }
            }
        }

        public void Update()
        {
            // Must be called each frame from outside, and it does nothing once
            // FinishTutorial.OnLeave clears the flag.
            if(!m_bIsTutorialState)
            {
                return;
            }
            try
            {
                if (null != m_tutorialStateCurrent)
                {
                    m_tutorialStateCurrent.Update();
                }
            }
            catch (System.Exception e)
            {
                // Errors raised during the per-frame update are logged at Error level, while
                // transition errors are logged as Fatal.
                m_log.Error(e.ToString());
            }
        }

        public void OnChangeStateLoadFinish()
        {
        }

        public bool IsCurrentTutorialState(EnumTutorialState toCheck)
        {
            return m_eTutorialState == toCheck;
        }

        public bool IsTutorialState
        {
            get { return m_bIsTutorialState; }
            set { m_bIsTutorialState = value; }
        }

        public UnityEngine.GameObject AirWallEffect
        {
            get { return m_airWallEffect; }
            set { m_airWallEffect = value; }
        }
    }
}
