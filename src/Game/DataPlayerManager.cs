/*
 * Holds one shared list of DataPlayer records behind a static singleton, reads and writes the
 * whole list through an IDynamicPacket, and answers lookups by scanning that list from the start.
 * Deserialize swaps in a new list, and CorrectString forwards to each record in turn. Each field
 * has a pair of finders: one returns the first match or null, and the other returns every match in
 * list order.
 */
using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	public class DataPlayerManager : IDynamicData
	{
		/// <summary>
		/// Assigned once in the static constructor, so every caller of Instance sees the same
		/// object.
		/// </summary>
		private static readonly DataPlayerManager instance;
		public static DataPlayerManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Deserialize replaces this reference rather than filling it, so a list obtained from
		/// DataList before a load keeps the old records. Clear, by contrast, empties the current
		/// list in place.
		/// </summary>
		private List<DataPlayer> dataList = new List<DataPlayer>();
		public List<DataPlayer> DataList
		{
			get { return dataList; }
		}

		public int Count
		{
			get { return dataList.Count; }
		}

		static DataPlayerManager()
		{
			instance = new DataPlayerManager();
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
			dataList = packet.ReadList<DataPlayer>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataPlayer item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		/// <summary>
		/// Returns the first record in list order whose Id equals id, or null if none does. With
		/// duplicates, such as two records with Id 3, only the earlier one is ever returned.
		/// </summary>
		public DataPlayer GetDataById(int id)
		{
			foreach (DataPlayer item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}
		
		/// <summary>
		/// Always returns a new list, which is empty when nothing matches. Callers need no null
		/// check and can modify the result without touching dataList.
		/// </summary>
		public List<DataPlayer> GetDataListById(int id)
		{
			List<DataPlayer> result = new List<DataPlayer>();
			foreach (DataPlayer item in dataList)
			{
				if (item.Id == id)
					result.Add(item);
			}
			return result;
		}
		
		public DataPlayer GetDataByPoint(int point)
		{
			foreach (DataPlayer item in dataList)
			{
				if (item.Point == point)
					return item;
			}
			return null;
		}
		
		public List<DataPlayer> GetDataListByPoint(int point)
		{
			List<DataPlayer> result = new List<DataPlayer>();
			foreach (DataPlayer item in dataList)
			{
				if (item.Point == point)
					result.Add(item);
			}
			return result;
		}
		
		/// <summary>
		/// Compares with string equality, which is ordinal and case-sensitive. A null name matches
		/// only records whose Name is null.
		/// </summary>
		public DataPlayer GetDataByName(string name)
		{
			foreach (DataPlayer item in dataList)
			{
				if (item.Name == name)
					return item;
			}
			return null;
		}
		
		public List<DataPlayer> GetDataListByName(string name)
		{
			List<DataPlayer> result = new List<DataPlayer>();
			foreach (DataPlayer item in dataList)
			{
				if (item.Name == name)
					result.Add(item);
			}
			return result;
		}
		
		public DataPlayer GetDataBySpeed(int speed)
		{
			foreach (DataPlayer item in dataList)
			{
				if (item.Speed == speed)
					return item;
			}
			return null;
		}
		
		public List<DataPlayer> GetDataListBySpeed(int speed)
		{
			List<DataPlayer> result = new List<DataPlayer>();
			foreach (DataPlayer item in dataList)
			{
				if (item.Speed == speed)
					result.Add(item);
			}
			return result;
		}
		
		public DataPlayer GetDataByModelFile(string modelFile)
		{
			foreach (DataPlayer item in dataList)
			{
				if (item.ModelFile == modelFile)
					return item;
			}
			return null;
		}
		
		public List<DataPlayer> GetDataListByModelFile(string modelFile)
		{
			List<DataPlayer> result = new List<DataPlayer>();
			foreach (DataPlayer item in dataList)
			{
				if (item.ModelFile == modelFile)
					result.Add(item);
			}
			return result;
		}

	}
}
