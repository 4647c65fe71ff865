using Utility.Export;

namespace Game
{
	/// <summary>
	/// One birth point of a scene. The points of a scene must have consecutive ids.
	/// </summary>
	public class DataBornpoint : IDynamicData
	{
		private int id;
		public int Id
		{
			get { return id; }
			private set { id = value; }
		}

		private int sceneId;
		public int SceneId
		{
			get { return sceneId; }
			private set { sceneId = value; }
		}

		private float x;
		public float X
		{
			get { return x; }
			private set { x = value; }
		}

		private float y;
		public float Y
		{
			get { return y; }
			private set { y = value; }
		}

		private float z;
		public float Z
		{
			get { return z; }
			private set { z = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: Id, SceneId, X, Y, Z.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Id);
			packet.Write(SceneId);
			packet.Write(X);
			packet.Write(Y);
			packet.Write(Z);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Id = packet.ReadInt32();
			SceneId = packet.ReadInt32();
			X = packet.ReadFloat();
			Y = packet.ReadFloat();
			Z = packet.ReadFloat();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
