using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of goods; Deserialize swaps in a new list.
	/// </summary>
	public class DataGoodsManager : IDynamicData
	{
		private static readonly DataGoodsManager instance;
		public static DataGoodsManager Instance
		{
			get { return instance; }
		}

		private List<DataGoods> dataList = new List<DataGoods>();

		static DataGoodsManager()
		{
			instance = new DataGoodsManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Replaces the list object instead of refilling it.
			dataList = packet.ReadList<DataGoods>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataGoods item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		/// <summary>
		/// Returns the first row whose GoodsId matches, or null.
		/// </summary>
		public DataGoods GetDataByGoodsId(int goodsId)
		{
			foreach (DataGoods item in dataList)
			{
				if (item.GoodsId == goodsId)
					return item;
			}
			return null;
		}

	}
}
