using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of computer opponent levels; Deserialize swaps in a new list.
	/// </summary>
	public class DataAiManager : IDynamicData
	{
		private static readonly DataAiManager instance;
		public static DataAiManager Instance
		{
			get { return instance; }
		}

		private List<DataAi> dataList = new List<DataAi>();

		static DataAiManager()
		{
			instance = new DataAiManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it.
			dataList = packet.ReadList<DataAi>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataAi item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		/// <summary>
		/// Returns the first row whose Level matches, or null.
		/// </summary>
		public DataAi GetDataByLevel(int level)
		{
			foreach (DataAi item in dataList)
			{
				if (item.Level == level)
					return item;
			}
			return null;
		}

	}
}
