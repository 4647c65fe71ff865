using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of texts, found by id or by description key; Deserialize swaps in a new
	/// list.
	/// </summary>
	public class DataStringManager : IDynamicData
	{
		private static readonly DataStringManager instance;
		public static DataStringManager Instance
		{
			get { return instance; }
		}

		private List<DataString> dataList = new List<DataString>();

		static DataStringManager()
		{
			instance = new DataStringManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it.
			dataList = packet.ReadList<DataString>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataString item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		public DataString GetDataById(int id)
		{
			foreach (DataString item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Exact, case-sensitive match on the description key, so "Kill" and "KILL" are two rows.
		/// </summary>
		public DataString GetDataByDesc(string desc)
		{
			foreach (DataString item in dataList)
			{
				if (item.Desc == desc)
					return item;
			}
			return null;
		}

	}
}
