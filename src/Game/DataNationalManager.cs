using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of nations; Deserialize swaps in a new list.
	/// </summary>
	public class DataNationalManager : IDynamicData
	{
		private static readonly DataNationalManager instance;
		public static DataNationalManager Instance
		{
			get { return instance; }
		}

		private List<DataNational> dataList = new List<DataNational>();
		public List<DataNational> DataList
		{
			get { return dataList; }
		}

		static DataNationalManager()
		{
			instance = new DataNationalManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it; earlier DataList references still
			// hold the previous rows.
			dataList = packet.ReadList<DataNational>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataNational item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		public DataNational GetDataById(int id)
		{
			foreach (DataNational item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Exact, case-sensitive match; returns null when no row has the name.
		/// </summary>
		public DataNational GetDataByNationName(string nationName)
		{
			foreach (DataNational item in dataList)
			{
				if (item.NationName == nationName)
					return item;
			}
			return null;
		}

	}
}
