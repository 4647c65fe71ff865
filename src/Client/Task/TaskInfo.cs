using UnityEngine;

namespace Client.Task
{
    /// <summary>
    /// 系统任务数据类
    /// </summary>
    public class TaskInfo
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public int taskId;
        /// <summary>
        /// 此任务需要的数量
        /// </summary>
        public int Number;

        /// <summary>
        /// 此任务已经完成的条件数量
        /// </summary>
        public int ConditionNumber;
    }
}
