using Utility.Export;

namespace Game
{
	/// <summary>
	/// One effect: its prefab under Effects_new, the player node it sticks to ("" for none)
	/// and how long it lasts (0 until stopped).
	/// </summary>
	public class DataEffect : IDynamicData
	{
		private int id;
		public int Id
		{
			get { return id; }
			private set { id = value; }
		}

		private string name;
		public string Name
		{
			get { return name; }
			private set { name = value; }
		}

		private string anchorPoint;
		public string AnchorPoint
		{
			get { return anchorPoint; }
			private set { anchorPoint = value; }
		}

		private float duration;
		public float Duration
		{
			get { return duration; }
			private set { duration = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: Id, Name, AnchorPoint, Duration.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Id);
			packet.Write(Name);
			packet.Write(AnchorPoint);
			packet.Write(Duration);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Id = packet.ReadInt32();
			Name = packet.ReadString();
			AnchorPoint = packet.ReadString();
			Duration = packet.ReadFloat();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
