/*
 * Shows kill messages one at a time in the first row of a list, fading each one in over two
 * seconds. It also plays three one-shot tween tips for skill and item prompts. OnShow clears the
 * queue, hides every row, sets the tip texts and saves each tip label's world position.
 * EnqueueShowInfo adds messages, and Update consumes them from the front each frame. Each
 * Show...Tip method makes its label visible and plays its tween; the matching On...Finished
 * handler hides the label, resets the tween and moves the label back to the position saved in
 * OnShow.
 */
using Client.GameMain;
using Client.UI.UICommon;
using Common;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Client.BattleTip;
using Utility.Export;

namespace Client.UI
{
    public class DlgKillShow : DlgBase<DlgKillShow, DlgKillShowBehaviour>
    {
        public override string fileName
        {
            get { return "DlgKillShow"; }
        }

        public override void Init()
        {
        }
        protected override void OnShow()
        {
            base.OnShow();
            // Dropping leftover entries means messages queued while the dialog was hidden are
            // never shown, and hiding the rows keeps nothing from a previous showing on screen.
            m_queue.Clear();
            for (int i = 0; i < uiBehaviour.m_List_Show.Count; i++)
            {
                IXUIListItem uiItem = uiBehaviour.m_List_Show.GetItemByIndex(i);
                uiItem.SetVisible(false);
            }

            uiBehaviour.m_FireSkillTipLabel.SetText(LanguageManager.singleton.GetLabelByDesc("NotYet"));
            uiBehaviour.m_RunSkillTipLabel.SetText(LanguageManager.singleton.GetLabelByDesc("NoPower"));
            uiBehaviour.m_UnUseTipLabel.SetText(LanguageManager.singleton.GetLabelById(49));
            // The tweens start from these positions, and the finish handlers put the labels back
            // here so the next play starts from the same spot; until OnShow runs they stay
            // Vector3.zero.
            m_FireSkillPos = uiBehaviour.m_FireSkillTipLabel.CachedTransform.position;

            m_RunSkillPos = uiBehaviour.m_RunSkillTipLabel.CachedTransform.position;

            m_UnUseTipPos = uiBehaviour.m_UnUseTipLabel.CachedTransform.position;

        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {

        }

        public void ShowRunSkillTip()
        {
            ITweenHelper tweenObj = uiBehaviour.m_RunSkillTipLabel.CachedGameObject.GetComponent<ITweenHelper>();
            // A label without an ITweenHelper component shows nothing, because it is only made
            // visible after this check.
            if (tweenObj == null)
            {
                return;
            }

            // The handler is attached on every call; when the tween ends it hides the label again
            // and restores its position.
            tweenObj.RegisterFinishedEventHandler(OnRunTipFinished);
            uiBehaviour.m_RunSkillTipLabel.SetVisible(true);
            tweenObj.SetEnable(true);
            tweenObj.Play(true);

        }

        //放技能提示
        public void ShowFireSkillTip()
        {

            ITweenHelper tweenObj = uiBehaviour.m_FireSkillTipLabel.CachedGameObject.GetComponent<ITweenHelper>();
            if (tweenObj == null)
            {
                return;
            }

            tweenObj.RegisterFinishedEventHandler(OnFireTipFinished);
            uiBehaviour.m_FireSkillTipLabel.SetVisible(true);
            tweenObj.SetEnable(true);
            tweenObj.Play(true);

        }

        //未使用物品提示
        public void ShowUnUseItemTip()
        {
            ITweenHelper tweenObj = uiBehaviour.m_UnUseTipLabel.CachedGameObject.GetComponent<ITweenHelper>();
            if (tweenObj == null)
            {
                return;
            }

            tweenObj.RegisterFinishedEventHandler(OnUnUseTipFinished);
            uiBehaviour.m_UnUseTipLabel.SetVisible(true);
            tweenObj.SetEnable(true);
            tweenObj.Play(true);

        }

        public void OnFireTipFinished()
        {
            uiBehaviour.m_FireSkillTipLabel.SetVisible(false);
            // Resetting the tween and then moving the label back leaves both ready for the next
            // ShowFireSkillTip call.
            uiBehaviour.m_FireSkillTipLabel.CachedGameObject.GetComponent<ITweenHelper>().Reset();
            //回到原始位置
            uiBehaviour.m_FireSkillTipLabel.CachedTransform.position = m_FireSkillPos;

        }

        public void OnRunTipFinished()
        {

            uiBehaviour.m_RunSkillTipLabel.SetVisible(false);
            uiBehaviour.m_RunSkillTipLabel.CachedGameObject.GetComponent<ITweenHelper>().Reset();
            //回到原始位置
            uiBehaviour.m_RunSkillTipLabel.CachedTransform.position = m_RunSkillPos;

        }

        public void OnUnUseTipFinished()
        {
            uiBehaviour.m_UnUseTipLabel.SetVisible(false);
            uiBehaviour.m_UnUseTipLabel.CachedGameObject.GetComponent<ITweenHelper>().Reset();

            uiBehaviour.m_UnUseTipLabel.CachedTransform.position = m_UnUseTipPos;
        }

        //将击杀文字进入队列
        public void EnqueueShowInfo(KillTipInfo killShowInfo)
        {
            // No start time is set here, so an entry that reaches the front of an empty queue
            // keeps the StartTime it was built with. Later entries get theirs when the entry ahead
            // of them is removed.
            m_queue.Enqueue(killShowInfo);
        }

        Vector3 m_FireSkillPos = Vector3.zero;
        Vector3 m_RunSkillPos = Vector3.zero;
        Vector3 m_UnUseTipPos = Vector3.zero;
        /// <summary>
        /// Pending kill messages; only the head is ever on screen.
        /// </summary>
        Queue<KillTipInfo> m_queue = new Queue<KillTipInfo>();
        public override void Update()
        {
            base.Update();

            // Only row 0 of the list is used, so at most one message is visible at a time.
            IXUIListItem uiItem = uiBehaviour.m_List_Show.GetItemByIndex(0);
            if (uiItem == null)
            {
                return;
            }

            if (m_queue.Count == 0)
            {
                return;
            }

            KillTipInfo killTipInfo = m_queue.Peek();
            if (killTipInfo!=null)
            {
                // Each message stays for 2 seconds, measured from its StartTime; after that it is
                // removed and the next one starts.
                if (Time.time - killTipInfo.StartTime < 2f)
                {
                    IXUILabel uiLabelContent = uiItem.GetUIObject("Label") as IXUILabel;
                    IXUILabel uiLabelTile = uiItem.GetUIObject("TitleLabel") as IXUILabel;
                    uiItem.SetVisible(true);

                    if (uiLabelContent != null)
                    {
                        uiLabelContent.SetText(killTipInfo.titleContent);
                        uiLabelTile.SetText(killTipInfo.tipContent);
                        // Alpha is the elapsed time, so the text fades in: 0.5 s after StartTime
                        // the alpha is 0.5, it reaches 1 after one second, and it keeps rising
                        // until the message is removed at 2 s.
                        uiLabelContent.Alpha = Time.time - killTipInfo.StartTime;
                        uiLabelTile.Alpha = Time.time - killTipInfo.StartTime;
                    }

                }
                else
                {
                    uiItem.SetVisible(false);
                    m_queue.Dequeue();
                    if (m_queue.Count > 0)
                    {
                        // Restarting the clock here gives the next message its full 2 seconds,
                        // however long it waited in the queue.
                        m_queue.Peek().StartTime = Time.time;
                    }
                }
            }
            else
            {
                // This branch does not dequeue a null head, so the row stays hidden for as long as
                // that entry is at the front.
                uiItem.SetVisible(false);
            }


        }

        private IXLog m_log = XLog.GetLog<DlgKillShow>();

    }
}
