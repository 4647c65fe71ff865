using Utility.Export;

namespace Game
{
	/// <summary>
	/// One task: how often it pays out and which goods it gives.
	/// </summary>
	public class DataTask : IDynamicData
	{
		private int taskId;
		public int TaskId
		{
			get { return taskId; }
			private set { taskId = value; }
		}

		private int taskNumber;
		public int TaskNumber
		{
			get { return taskNumber; }
			private set { taskNumber = value; }
		}

		private int taskRewardGoodsId;
		public int TaskRewardGoodsId
		{
			get { return taskRewardGoodsId; }
			private set { taskRewardGoodsId = value; }
		}

		private int rewardNumber;
		public int RewardNumber
		{
			get { return rewardNumber; }
			private set { rewardNumber = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: TaskId, TaskNumber,
		/// TaskRewardGoodsId, RewardNumber.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(TaskId);
			packet.Write(TaskNumber);
			packet.Write(TaskRewardGoodsId);
			packet.Write(RewardNumber);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			TaskId = packet.ReadInt32();
			TaskNumber = packet.ReadInt32();
			TaskRewardGoodsId = packet.ReadInt32();
			RewardNumber = packet.ReadInt32();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
