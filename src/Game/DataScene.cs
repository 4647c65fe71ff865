/*
 * Represents one scene record: an id, a name and seven integer counts. It is set only by reading a
 * packet, since every setter is private. Serialize and Deserialize walk the fields in the same
 * order, and the reader depends on that order: an int, a string, then seven ints.
 */
using Utility.Export;

namespace Game
{
	public class DataScene : IDynamicData
	{
		private int sceneId;
		public int SceneId
		{
			get { return sceneId; }
			private set { sceneId = value; }
		}

		private string sceneName;
		public string SceneName
		{
			get { return sceneName; }
			private set { sceneName = value; }
		}

		private int lowAICount;
		public int LowAICount
		{
			get { return lowAICount; }
			private set { lowAICount = value; }
		}

		private int middleCount;
		public int MiddleCount
		{
			get { return middleCount; }
			private set { middleCount = value; }
		}

		private int heightAICount;
		public int HeightAICount
		{
			get { return heightAICount; }
			private set { heightAICount = value; }
		}

		private int richAICount;
		public int RichAICount
		{
			get { return richAICount; }
			private set { richAICount = value; }
		}

		private int itemCount;
		public int ItemCount
		{
			get { return itemCount; }
			private set { itemCount = value; }
		}

		private int coinCount;
		public int CoinCount
		{
			get { return coinCount; }
			private set { coinCount = value; }
		}

		private int moveCoinCount;
		public int MoveCoinCount
		{
			get { return moveCoinCount; }
			private set { moveCoinCount = value; }
		}

		public void Serialize(IDynamicPacket packet)
		{
			// A new field must be added at the same position in both this method and Deserialize.
			// Otherwise every later value is read into the wrong property.
			packet.Write(SceneId);
			packet.Write(SceneName);
			packet.Write(LowAICount);
			packet.Write(MiddleCount);
			packet.Write(HeightAICount);
			packet.Write(RichAICount);
			packet.Write(ItemCount);
			packet.Write(CoinCount);
			packet.Write(MoveCoinCount);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			SceneId = packet.ReadInt32();
			SceneName = packet.ReadString();
			LowAICount = packet.ReadInt32();
			MiddleCount = packet.ReadInt32();
			HeightAICount = packet.ReadInt32();
			RichAICount = packet.ReadInt32();
			ItemCount = packet.ReadInt32();
			CoinCount = packet.ReadInt32();
			MoveCoinCount = packet.ReadInt32();
		}
		
		/// <summary>
		/// Rewrites no strings, so the manager's CorrectString pass leaves scenes unchanged.
		/// </summary>
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
