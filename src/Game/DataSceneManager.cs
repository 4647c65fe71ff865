/*
 * Owns the single shared list of DataScene records, created by the static constructor, and moves
 * it to and from an IDynamicPacket as one list. Every lookup scans the list from the start, so its
 * cost grows with the number of scenes. Each property has a first-match finder that returns null
 * when nothing matches, and a list finder that returns a fresh list of every match. CorrectString
 * only forwards to each scene, and each scene's own version does nothing.
 */
using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	public class DataSceneManager : IDynamicData
	{
		/// <summary>
		/// Static readonly and set in the static constructor, so it exists before first use and
		/// cannot be reassigned.
		/// </summary>
		private static readonly DataSceneManager instance;
		public static DataSceneManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Starts empty, so Count and the finders work before any load. Deserialize later points
		/// this field at the list read from the packet.
		/// </summary>
		private List<DataScene> dataList = new List<DataScene>();
		public List<DataScene> DataList
		{
			get { return dataList; }
		}

		public int Count
		{
			get { return dataList.Count; }
		}

		static DataSceneManager()
		{
			instance = new DataSceneManager();
		}

		public void Clear()
		{
			// Empties the current list object in place, which also empties any reference
			// previously taken from DataList.
			dataList.Clear();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// The old list is dropped, not merged. Records loaded earlier are gone from the
			// manager, though any caller still holding the old list keeps them.
			dataList = packet.ReadList<DataScene>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataScene item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		/// <summary>
		/// With duplicate ids, for example scenes in the order 2, 5, 2, a search for 2 returns the
		/// first of them and never the third. GetDataListBySceneId returns both.
		/// </summary>
		public DataScene GetDataBySceneId(int sceneId)
		{
			foreach (DataScene item in dataList)
			{
				if (item.SceneId == sceneId)
					return item;
			}
			return null;
		}
		
		public List<DataScene> GetDataListBySceneId(int sceneId)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.SceneId == sceneId)
					result.Add(item);
			}
			return result;
		}
		
		/// <summary>
		/// Compares names with case-sensitive string equality, so a name that differs only in case
		/// finds nothing and returns null.
		/// </summary>
		public DataScene GetDataBySceneName(string sceneName)
		{
			foreach (DataScene item in dataList)
			{
				if (item.SceneName == sceneName)
					return item;
			}
			return null;
		}
		
		public List<DataScene> GetDataListBySceneName(string sceneName)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.SceneName == sceneName)
					result.Add(item);
			}
			return result;
		}
		
		/// <summary>
		/// The count finders match exact values only. Several scenes can share a count, so this
		/// returns whichever comes first in list order.
		/// </summary>
		public DataScene GetDataByLowAICount(int lowAICount)
		{
			foreach (DataScene item in dataList)
			{
				if (item.LowAICount == lowAICount)
					return item;
			}
			return null;
		}
		
		public List<DataScene> GetDataListByLowAICount(int lowAICount)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.LowAICount == lowAICount)
					result.Add(item);
			}
			return result;
		}
		
		public DataScene GetDataByMiddleCount(int middleCount)
		{
			foreach (DataScene item in dataList)
			{
				if (item.MiddleCount == middleCount)
					return item;
			}
			return null;
		}
		
		public List<DataScene> GetDataListByMiddleCount(int middleCount)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.MiddleCount == middleCount)
					result.Add(item);
			}
			return result;
		}
		
		public DataScene GetDataByHeightAICount(int heightAICount)
		{
			foreach (DataScene item in dataList)
			{
				if (item.HeightAICount == heightAICount)
					return item;
			}
			return null;
		}
		
		public List<DataScene> GetDataListByHeightAICount(int heightAICount)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.HeightAICount == heightAICount)
					result.Add(item);
			}
			return result;
		}
		
		public DataScene GetDataByRichAICount(int richAICount)
		{
			foreach (DataScene item in dataList)
			{
				if (item.RichAICount == richAICount)
					return item;
			}
			return null;
		}
		
		public List<DataScene> GetDataListByRichAICount(int richAICount)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.RichAICount == richAICount)
					result.Add(item);
			}
			return result;
		}
		
		public DataScene GetDataByItemCount(int itemCount)
		{
			foreach (DataScene item in dataList)
			{
				if (item.ItemCount == itemCount)
					return item;
			}
			return null;
		}
		
		public List<DataScene> GetDataListByItemCount(int itemCount)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.ItemCount == itemCount)
					result.Add(item);
			}
			return result;
		}
		
		public DataScene GetDataByCoinCount(int coinCount)
		{
			foreach (DataScene item in dataList)
			{
				if (item.CoinCount == coinCount)
					return item;
			}
			return null;
		}
		
		public List<DataScene> GetDataListByCoinCount(int coinCount)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.CoinCount == coinCount)
					result.Add(item);
			}
			return result;
		}
		
		public DataScene GetDataByMoveCoinCount(int moveCoinCount)
		{
			foreach (DataScene item in dataList)
			{
				if (item.MoveCoinCount == moveCoinCount)
					return item;
			}
			return null;
		}
		
		/// <summary>
		/// Returns an empty list, never null, when no scene has this count.
		/// </summary>
		public List<DataScene> GetDataListByMoveCoinCount(int moveCoinCount)
		{
			List<DataScene> result = new List<DataScene>();
			foreach (DataScene item in dataList)
			{
				if (item.MoveCoinCount == moveCoinCount)
					result.Add(item);
			}
			return result;
		}

	}
}
