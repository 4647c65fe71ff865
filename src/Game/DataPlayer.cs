using Utility.Export;

namespace Game
{
	/// <summary>
	/// One player look: starting points, speed and model of a skin in one form.
	/// </summary>
	public class DataPlayer : IDynamicData
	{
		private int id;
		public int Id
		{
			get { return id; }
			private set { id = value; }
		}

		private int point;
		public int Point
		{
			get { return point; }
			private set { point = value; }
		}

		private string name;
		public string Name
		{
			get { return name; }
			private set { name = value; }
		}

		private int speed;
		public int Speed
		{
			get { return speed; }
			private set { speed = value; }
		}

		private string modelFile;
		public string ModelFile
		{
			get { return modelFile; }
			private set { modelFile = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: Id, Point, Name, Speed, ModelFile.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Id);
			packet.Write(Point);
			packet.Write(Name);
			packet.Write(Speed);
			packet.Write(ModelFile);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Id = packet.ReadInt32();
			Point = packet.ReadInt32();
			Name = packet.ReadString();
			Speed = packet.ReadInt32();
			ModelFile = packet.ReadString();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
