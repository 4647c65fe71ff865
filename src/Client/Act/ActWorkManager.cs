/*
 * Runs a set of ActWork items. Add starts each non-null item and keeps it, and each Update call
 * ticks every kept item once, then calls End on any that report IsFinished and drops it.
 */
using System.Collections.Generic;

namespace Client.Act
{
    public class ActWorkManager
    {
        private List<ActWork> m_listActWork = new List<ActWork>();

        /// <summary>
        /// 添加
        /// </summary>
        public void Add(ActWork actWork)
        {
            if (null == actWork)
            {
                return;
            }

            m_listActWork.Add(actWork);

            actWork.Start();
        }

        /// <summary>
        /// 更新
        /// </summary>
        public void Update()
        {
            // The loop walks backwards so that RemoveAt does not shift items that have not been
            // visited yet.
            for (int i = m_listActWork.Count - 1; i >= 0; i--)
            {
                ActWork actWork = m_listActWork[i];
                if (null == actWork)
                {
                    continue;
                }

                actWork.Update();

                if (actWork.IsFinished)
                {
                    actWork.End();
                    m_listActWork.RemoveAt(i);
                }
            }
        }
    }
}
