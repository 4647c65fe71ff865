using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of levels; ids run from 1 and each row holds the points needed to reach
	/// it. Deserialize swaps in a new list.
	/// </summary>
	public class DataLevelManager : IDynamicData
	{
		private static readonly DataLevelManager instance;
		public static DataLevelManager Instance
		{
			get { return instance; }
		}

		private List<DataLevel> dataList = new List<DataLevel>();

		public int Count
		{
			get { return dataList.Count; }
		}

		static DataLevelManager()
		{
			instance = new DataLevelManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it.
			dataList = packet.ReadList<DataLevel>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataLevel item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		public DataLevel GetDataById(int id)
		{
			foreach (DataLevel item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}

		/// <summary>
		/// The points from the start of this level to the start of the next one, or 0 when either
		/// row is missing.
		/// </summary>
		public int GetCurrentNeededXP(int level)
		{
			DataLevel current = GetDataById(level);
			DataLevel next = GetDataById(level + 1);
			if (null == current || null == next)
				return 0;
			return next.Point - current.Point;
		}

	}
}
