using Utility.Export;

namespace Game
{
	/// <summary>
	/// One goods row. A skin's GoodsType is the form it dresses (1 to 3), the same id as its
	/// store row.
	/// </summary>
	public class DataGoods : IDynamicData
	{
		private int goodsId;
		public int GoodsId
		{
			get { return goodsId; }
			private set { goodsId = value; }
		}

		private int goodsType;
		public int GoodsType
		{
			get { return goodsType; }
			private set { goodsType = value; }
		}

		private int goodsValue;
		public int GoodsValue
		{
			get { return goodsValue; }
			private set { goodsValue = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: GoodsId, GoodsType, GoodsValue.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(GoodsId);
			packet.Write(GoodsType);
			packet.Write(GoodsValue);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			GoodsId = packet.ReadInt32();
			GoodsType = packet.ReadInt32();
			GoodsValue = packet.ReadInt32();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
