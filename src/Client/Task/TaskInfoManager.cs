/*
 * Keeps the saved records of repeatable tasks through the shared LocalSaveDataTool for TaskInfo,
 * under the Task save type. LoadFinishedTask reads the records in, IsFinishTask checks and
 * advances a task's counter, and SaveFinishTaskData writes the records back. Counts changed by
 * IsFinishTask are kept only after a save.
 */
using Client.Data;
using Utility.Export;

using System.Collections.Generic;


namespace Client.Task
{
    /// <summary>
    /// 系统任务保存器（用于保存已经完成的且需要保存的任务）
    /// </summary>
    class TaskInfoManager : global::Common.Singleton<TaskInfoManager>
    {
        /// <summary>
        /// 载入已经完成的任务数据
        /// </summary>
        public void LoadFinishedTask()
        {
            global::Common.Singleton<LocalSaveDataTool<TaskInfo>>.singleton.
                LoadLocalData(EnumLocalSaveType.Task);
        }

        /// <summary>
        /// 判断是否完成任务还是依然要继续完成任务，只对可以进行多次完成的任务进行判断
        /// </summary>
        /// <param name="dataTask"></param>
        /// <returns></returns>
        public bool IsFinishTask(global::Game.DataTask dataTask)
        {
            bool isFinish = false;
            // isFinish is read right after this call, so the result reflects the callback only if
            // the callback runs during the call.
            global::Common.Singleton<LocalSaveDataTool<TaskInfo>>.singleton.OperationLocalData(EnumLocalSaveType.Task, delegate(List<TaskInfo> m_taskDataList)
            {
                // Every record with a matching id is handled; when no record matches, nothing
                // changes and false is returned. Example with TaskNumber 3: a record at Number 2
                // moves to 3 and the call returns false, and the next call returns true.
                m_taskDataList.ForEach(delegate(TaskInfo x)
                {
                    if (x.taskId == dataTask.TaskId)
                    {
                        // The record counts as finished once its Number reaches TaskNumber.
                        // Otherwise both counters go up by one.
                        if (x.Number >= dataTask.TaskNumber)
                        {
                            isFinish = true;
                        }
                        else
                        {
                            x.ConditionNumber++;
                            x.Number++;
                        }
                    }
                });
            });
            return isFinish;
        }

        /// <summary>
        /// 保存已完成的任务
        /// </summary>
        /// <returns></returns>
        public bool SaveFinishTaskData()
        {
            return global::Common.Singleton<LocalSaveDataTool<TaskInfo>>.
                singleton.SaveLocalData(EnumLocalSaveType.Task);
        }

        private IXLog m_log = XLog.GetLog<TaskInfoManager>();
    }
}
