using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of pets; Deserialize swaps in a new list.
	/// </summary>
	public class DataPetManager : IDynamicData
	{
		private static readonly DataPetManager instance;
		public static DataPetManager Instance
		{
			get { return instance; }
		}

		private List<DataPet> dataList = new List<DataPet>();

		static DataPetManager()
		{
			instance = new DataPetManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it.
			dataList = packet.ReadList<DataPet>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataPet item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		public DataPet GetDataById(int id)
		{
			foreach (DataPet item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}

	}
}
