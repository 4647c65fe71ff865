/*
 * Keeps the shared list of DataRank records and loads or saves it as one packet list. It finds
 * records by Level or Exp through linear scans that return either the first match or all matches.
 */
using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	public class DataRankManager : IDynamicData
	{
		private static readonly DataRankManager instance;
		public static DataRankManager Instance
		{
			get { return instance; }
		}

		private List<DataRank> dataList = new List<DataRank>();
		public List<DataRank> DataList
		{
			get { return dataList; }
		}

		public int Count
		{
			get { return dataList.Count; }
		}

		static DataRankManager()
		{
			instance = new DataRankManager();
		}

		public void Clear()
		{
			dataList.Clear();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list reference, so a list handed out earlier by DataList no longer
			// reflects the current data.
			dataList = packet.ReadList<DataRank>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataRank item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		/// <summary>
		/// Returns the first record with this level, or null. On an empty list the loop is skipped
		/// and null comes back.
		/// </summary>
		public DataRank GetDataByLevel(int level)
		{
			foreach (DataRank item in dataList)
			{
				if (item.Level == level)
					return item;
			}
			return null;
		}
		
		public List<DataRank> GetDataListByLevel(int level)
		{
			List<DataRank> result = new List<DataRank>();
			foreach (DataRank item in dataList)
			{
				if (item.Level == level)
					result.Add(item);
			}
			return result;
		}
		
		public DataRank GetDataByExp(int exp)
		{
			foreach (DataRank item in dataList)
			{
				if (item.Exp == exp)
					return item;
			}
			return null;
		}
		
		public List<DataRank> GetDataListByExp(int exp)
		{
			List<DataRank> result = new List<DataRank>();
			foreach (DataRank item in dataList)
			{
				if (item.Exp == exp)
					result.Add(item);
			}
			return result;
		}

	}
}
