/*
 * Maps each EnumStateType to an IState, filled by a subclass's Init, and tracks one current state.
 * ChangeState calls Exit on the old state, switches, and then calls Enter on the new one, logging
 * any exception either call throws instead of letting it propagate. Run forwards each call to the
 * current state and does nothing until a change has succeeded.
 */
using System.Collections.Generic;

namespace Client.StateMachine
{
    /// <summary>
    /// base class of a state machine
    /// </summary>
    public class StateMachineBase
    {

        /// <summary>
        /// Starts as the enum's default value, so a first ChangeState to that value is treated as
        /// the same state and rejected.
        /// </summary>
        private EnumStateType m_currentStateType;

        private IState m_currentState;

        public EnumStateType CurrentState
        {
            get
            {
                return m_currentStateType;
            }
        }

        protected Dictionary<EnumStateType, IState> m_stateDictionary = new Dictionary<EnumStateType, IState>();

        private Utility.Export.IXLog m_log = XLog.GetLog<StateMachineBase>();


        public StateMachineBase()
        {
            // The virtual call runs a subclass override before that subclass's constructor body,
            // though after the dictionary field here has been created.
            Init();
        }

        /// <summary>
        /// init all the state
        /// </summary>
        protected virtual void Init()
        {

        }

        /// <summary>
        /// change current state
        /// </summary>
        /// <param name="thisState"></param>
        public void ChangeState(EnumStateType thisState)
        {
            if (thisState == m_currentStateType)
            {
                m_log.Error(string.Format("Same State:{0}", thisState.ToString()));
                return;
            }

            IState state = null;
            // A type with no registered state is ignored without a log entry, and the current
            // state is kept.
            if (m_stateDictionary.TryGetValue(thisState, out state))
            {
                try
                {
                    // If Exit throws, the exception is logged and the switch still goes ahead.
                    if (m_currentState != null) m_currentState.Exit();
                }
                catch (System.Exception e)
                {
                    m_log.Fatal(e.ToString());
                }

                // Type and state are set before Enter, so the new state stays current even when
                // Enter throws.
                m_currentStateType = thisState;
                m_currentState = state;

                try
                {
                    m_currentState.Enter();
                }
                catch (System.Exception e)
                {
                    m_log.Fatal(e.ToString());
                }
            }
        }

        public void Run()
        {
            if (m_currentState != null)
            {
                // Does nothing until ChangeState has found and set a state.
                m_currentState.Run();
            }
        }

        public bool IsCurrentStateEquals(EnumStateType thisStateType)
        {
            return thisStateType == m_currentStateType;
        }
    }
}
