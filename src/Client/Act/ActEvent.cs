/*
 * Runs one-shot callbacks at set times and signals when all of them have run. ActEvent holds an
 * absolute trigger time on Unity's Time.time scale and a callback that Trigger fires at most once.
 * ActEventManager keeps the pending events in a list. On each Update it fires and removes every
 * event whose time has come. Once the list is empty, it calls and drops the accumulated finish
 * handlers.
 */
using System;
using Utility.Export;
using Common;

namespace Client.Act
{
    public class ActEvent
    {
        public float TriggerTime
        {
            get { return m_fTriggerTime; }
            set { m_fTriggerTime = value; }
        }

        public object Param { get; set; }

        public Action<ActEvent> TriggerCallBack {get; set;}

        protected float m_fTriggerTime = 0.0f;

        /// <summary>
        /// The callback is taken and cleared before it is invoked. A second Trigger, including one
        /// made from inside the callback, does nothing, and the callback stays cleared even if it
        /// throws.
        /// </summary>
        public virtual void Trigger()
        {
            if (null != TriggerCallBack)
            {
                Action<ActEvent> cb = TriggerCallBack;
                TriggerCallBack = null;
                cb(this);
            }
        }

        /// <summary>
        /// Param is left as it is; only the time and the callback go back to their initial values.
        /// </summary>
        public void Reset()
        {
            m_fTriggerTime = 0.0f;
            TriggerCallBack = null;
        }
    }

    public class ActEventManager : Singleton<ActEventManager>
    {
        /// <summary>
        /// Due events fire in the order they were added.
        /// </summary>
        private System.Collections.Generic.LinkedList<ActEvent> m_listActEvent = new System.Collections.Generic.LinkedList<ActEvent>();

        /// <summary>
        /// Combined with += so several handlers can wait at once; all of them are called together
        /// and then dropped.
        /// </summary>
        private Action m_eventHandlerOnActFinish = null;

        private IXLog m_log = XLog.GetLog<ActEventManager>();

        public void AddEvent(ActEvent actEvent)
        {
            if (null == actEvent)
                return;
            m_listActEvent.AddLast(actEvent);
        }

        public void RegisterActFinishEventHandle(Action eventHandler)
        {
            if (null == eventHandler)
            {

            }
            else
                m_eventHandlerOnActFinish += eventHandler;
        }

        public void Update()
        {
            try
            {
                float now = UnityEngine.Time.time;
                System.Collections.Generic.LinkedListNode<ActEvent> listNode = m_listActEvent.First;
                System.Collections.Generic.LinkedListNode<ActEvent> nextListNode;
                while (null != listNode)
                {
                    //获取下一个节点
                    nextListNode = listNode.Next;

                    ActEvent actEvent = listNode.Value;
                    if (now >= actEvent.TriggerTime)
                    {
                        try
                        {
                            // A throwing event is logged and still removed below, so the rest of
                            // the list keeps being processed in this Update.
                            actEvent.Trigger();
                        }
                        catch (Exception ex)
                        {
                            m_log.Fatal(ex.ToString());
                        }
                        // Next was read before this Remove because a removed node no longer
                        // reports its neighbour. An event added from a callback after the last
                        // node is not visited until the next Update.
                        m_listActEvent.Remove(listNode);
                    }
                    listNode = nextListNode;
                }

                if (null != m_eventHandlerOnActFinish)
                {
                    // If no events are pending, the handlers fire in the first Update after they
                    // are registered.
                    if (m_listActEvent.Count == 0)
                    {
                        Action callback = m_eventHandlerOnActFinish;
                        // Cleared before the call, so a handler registered from inside the
                        // callback waits for a later empty list instead of being dropped.
                        m_eventHandlerOnActFinish = null;
                        callback();
                    }
                }
            }
            catch (Exception ex)
            {
                m_log.Fatal(ex.ToString());
            }           
        }
    }
}
