/*
 * A single shared state machine that registers the main, battle and tutorial game states. The base
 * constructor fills these states through its call to Init.
 */
using Client.StateMachine;
using UnityEngine;

namespace Client.GameMain
{
    public class GameStateMachine : StateMachineBase
    {
        private static GameStateMachine s_instance;

        /// <summary>
        /// The instance is created on the first call and the same object is returned after that.
        /// </summary>
        public static GameStateMachine GetInstance()
        {
            if (s_instance == null)
                s_instance = new GameStateMachine();

            return s_instance;
        }

        protected override void Init()
        {
            // Dictionary.Add throws on a key that is already present, so each state type can be
            // registered only once.
            m_stateDictionary.Add(EnumStateType.GameStateMain, new GameStateMain());
            m_stateDictionary.Add(EnumStateType.GameStateBattle, new GameStateBattle());
            m_stateDictionary.Add(EnumStateType.GameStateTutorial, new GameStateTutorial());
        }
    }
}
