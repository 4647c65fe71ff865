using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of effects; Deserialize swaps in a new list.
	/// </summary>
	public class DataEffectManager : IDynamicData
	{
		private static readonly DataEffectManager instance;
		public static DataEffectManager Instance
		{
			get { return instance; }
		}

		private List<DataEffect> dataList = new List<DataEffect>();

		static DataEffectManager()
		{
			instance = new DataEffectManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it.
			dataList = packet.ReadList<DataEffect>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataEffect item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		public DataEffect GetDataById(int id)
		{
			foreach (DataEffect item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}

	}
}
