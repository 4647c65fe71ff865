/*
 * Holds the one shared list of DataStore records, exposes it through the static Instance, and
 * loads or saves it whole through an IDynamicPacket. Every finder walks the list from the start on
 * each call. The single-result form stops at the first match and returns null when there is none,
 * while the list form collects every match in list order into a new list. Deserialize replaces the
 * list outright, whereas Clear empties it in place.
 */
using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	public class DataStoreManager : IDynamicData
	{
		/// <summary>
		/// Created in the static constructor before any member is first used, and never replaced
		/// afterward.
		/// </summary>
		private static readonly DataStoreManager instance;
		public static DataStoreManager Instance
		{
			get { return instance; }
		}

		private List<DataStore> dataList = new List<DataStore>();
		/// <summary>
		/// Returns the live list, so any additions or removals made through it change what the
		/// finders see.
		/// </summary>
		public List<DataStore> DataList
		{
			get { return dataList; }
		}

		public int Count
		{
			get { return dataList.Count; }
		}

		static DataStoreManager()
		{
			instance = new DataStoreManager();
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
			dataList = packet.ReadList<DataStore>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			// Each DataStore's CorrectString has an empty body, so this loop changes nothing, but
			// it still runs once per record.
			foreach (DataStore item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		/// <summary>
		/// Ids are compared with string equality, so a null id matches a record whose Id is null.
		/// On an empty list this always returns null.
		/// </summary>
		public DataStore GetDataById(string id)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListById(string id)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Id == id)
					result.Add(item);
			}
			return result;
		}
		
		/// <summary>
		/// A bool key has only two possible values, so this returns the first record carrying that
		/// flag. For flags false, true, true and an argument of true, it returns the second record.
		/// </summary>
		public DataStore GetDataByCommoditytype(bool commoditytype)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Commoditytype == commoditytype)
					return item;
			}
			return null;
		}
		
		/// <summary>
		/// Splits the list by flag. Calling this once with true and once with false returns every
		/// record exactly once between the two results.
		/// </summary>
		public List<DataStore> GetDataListByCommoditytype(bool commoditytype)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Commoditytype == commoditytype)
					result.Add(item);
			}
			return result;
		}
		
		public DataStore GetDataByCommodityid(string commodityid)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Commodityid == commodityid)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByCommodityid(string commodityid)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Commodityid == commodityid)
					result.Add(item);
			}
			return result;
		}
		
		public DataStore GetDataByUsetype(int usetype)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Usetype == usetype)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByUsetype(int usetype)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Usetype == usetype)
					result.Add(item);
			}
			return result;
		}
		
		public DataStore GetDataByUseamount(int useamount)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Useamount == useamount)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByUseamount(int useamount)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Useamount == useamount)
					result.Add(item);
			}
			return result;
		}
		
		/// <summary>
		/// Matches the exact stored integer; there is no range or nearest-value lookup. A value
		/// that falls between two stored ones therefore returns null.
		/// </summary>
		public DataStore GetDataByWinprobability(int winprobability)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Winprobability == winprobability)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByWinprobability(int winprobability)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Winprobability == winprobability)
					result.Add(item);
			}
			return result;
		}
		
		public DataStore GetDataByCommoditysort(int commoditysort)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Commoditysort == commoditysort)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByCommoditysort(int commoditysort)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Commoditysort == commoditysort)
					result.Add(item);
			}
			return result;
		}
		
		public DataStore GetDataByCommoditycounter(int commoditycounter)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Commoditycounter == commoditycounter)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByCommoditycounter(int commoditycounter)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Commoditycounter == commoditycounter)
					result.Add(item);
			}
			return result;
		}
		
		public DataStore GetDataByShowtime(string showtime)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Showtime == showtime)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByShowtime(string showtime)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Showtime == showtime)
					result.Add(item);
			}
			return result;
		}
		
		/// <summary>
		/// As with the other bool finder, only the first record with this Isshow flag is returned.
		/// GetDataListByIsshow returns all of them.
		/// </summary>
		public DataStore GetDataByIsshow(bool isshow)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Isshow == isshow)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByIsshow(bool isshow)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Isshow == isshow)
					result.Add(item);
			}
			return result;
		}
		
		public DataStore GetDataByCommodityicon(string commodityicon)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Commodityicon == commodityicon)
					return item;
			}
			return null;
		}
		
		public List<DataStore> GetDataListByCommodityicon(string commodityicon)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Commodityicon == commodityicon)
					result.Add(item);
			}
			return result;
		}
		
		public DataStore GetDataByCommoditymodel(string commoditymodel)
		{
			foreach (DataStore item in dataList)
			{
				if (item.Commoditymodel == commoditymodel)
					return item;
			}
			return null;
		}
		
		/// <summary>
		/// Returns a new list on each call, empty when no record has this model string, so callers
		/// may change it freely.
		/// </summary>
		public List<DataStore> GetDataListByCommoditymodel(string commoditymodel)
		{
			List<DataStore> result = new List<DataStore>();
			foreach (DataStore item in dataList)
			{
				if (item.Commoditymodel == commoditymodel)
					result.Add(item);
			}
			return result;
		}

	}
}
