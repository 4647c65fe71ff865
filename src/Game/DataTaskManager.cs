using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of tasks; Deserialize swaps in a new list.
	/// </summary>
	public class DataTaskManager : IDynamicData
	{
		private static readonly DataTaskManager instance;
		public static DataTaskManager Instance
		{
			get { return instance; }
		}

		private List<DataTask> dataList = new List<DataTask>();

		static DataTaskManager()
		{
			instance = new DataTaskManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it.
			dataList = packet.ReadList<DataTask>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataTask item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		/// <summary>
		/// Returns the first row whose TaskId matches, or null.
		/// </summary>
		public DataTask GetDataByTaskId(int taskId)
		{
			foreach (DataTask item in dataList)
			{
				if (item.TaskId == taskId)
					return item;
			}
			return null;
		}

	}
}
