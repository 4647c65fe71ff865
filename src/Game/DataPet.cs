using Utility.Export;

namespace Game
{
	/// <summary>
	/// One pet and its model under Model/Pet.
	/// </summary>
	public class DataPet : IDynamicData
	{
		private int id;
		public int Id
		{
			get { return id; }
			private set { id = value; }
		}

		private string modelFile;
		public string ModelFile
		{
			get { return modelFile; }
			private set { modelFile = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: Id, ModelFile.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Id);
			packet.Write(ModelFile);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Id = packet.ReadInt32();
			ModelFile = packet.ReadString();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
