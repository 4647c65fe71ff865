/*
 * Grants a task's reward each time the task is completed, up to the count its table entry allows,
 * and saves the completion counts.
 */
using Utility.Export;

using Client.Data;
using Game;

namespace Client.Task
{
    class TaskManager : global::Common.Singleton<TaskManager>
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {

        }

        /// <summary>
        /// 完成任务
        /// </summary>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public bool FinishTask(int taskId,bool isProcess=false)
        {
            // The task id must exist in the table, because the returned entry is used without a
            // null check.
            global::Game.DataTask dataTask = global::Game.DataTaskManager.Instance.GetDataByTaskId(taskId);
            if (dataTask.TaskNumber == 0)              //完成次数为零  进行无限量奖励
            {
                global::Common.Singleton<Pack.UserPackManager>.singleton.AddGoods(dataTask.TaskRewardGoodsId, dataTask.RewardNumber, isProcess);
                return true;
            }
            else
            {
                // IsFinishTask also raises the stored count. With TaskNumber 2 and a record at 0,
                // the first two calls give the reward and the third returns false. A task with no
                // saved record is rewarded every time.
                if (!TaskInfoManager.singleton.IsFinishTask(dataTask))  //还没有到达完成的次数
                {
                    global::Common.Singleton<Pack.UserPackManager>.singleton.AddGoods(dataTask.TaskRewardGoodsId, dataTask.RewardNumber, isProcess);
                    return true;
                }
                else                               //已经达到完成的次数
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            TaskInfoManager.singleton.SaveFinishTaskData();
        }
        private IXLog m_log = XLog.GetLog<TaskManager>();
    }
}
