using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of birth points; Deserialize swaps in a new list.
	/// </summary>
	public class DataBornpointManager : IDynamicData
	{
		private static readonly DataBornpointManager instance;
		public static DataBornpointManager Instance
		{
			get { return instance; }
		}

		private List<DataBornpoint> dataList = new List<DataBornpoint>();

		static DataBornpointManager()
		{
			instance = new DataBornpointManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it.
			dataList = packet.ReadList<DataBornpoint>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataBornpoint item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		public DataBornpoint GetDataById(int id)
		{
			foreach (DataBornpoint item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Returns a fresh list in table order, empty rather than null when nothing matches.
		/// </summary>
		public List<DataBornpoint> GetDataListBySceneId(int sceneId)
		{
			List<DataBornpoint> result = new List<DataBornpoint>();
			foreach (DataBornpoint item in dataList)
			{
				if (item.SceneId == sceneId)
					result.Add(item);
			}
			return result;
		}

	}
}
