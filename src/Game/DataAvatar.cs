using Utility.Export;

namespace Game
{
	/// <summary>
	/// One avatar to choose, with its model under Model/Player.
	/// </summary>
	public class DataAvatar : IDynamicData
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

		private string modelFile;
		public string ModelFile
		{
			get { return modelFile; }
			private set { modelFile = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: Id, Name, ModelFile.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Id);
			packet.Write(Name);
			packet.Write(ModelFile);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Id = packet.ReadInt32();
			Name = packet.ReadString();
			ModelFile = packet.ReadString();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
