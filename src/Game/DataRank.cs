/*
 * Represents one record with a level and an exp value. It is filled only by reading a packet,
 * because both setters are private.
 */
using Utility.Export;

namespace Game
{
	public class DataRank : IDynamicData
	{
		private int level;
		public int Level
		{
			get { return level; }
			private set { level = value; }
		}

		private int exp;
		public int Exp
		{
			get { return exp; }
			private set { exp = value; }
		}

		public void Serialize(IDynamicPacket packet)
		{
			// The write order must mirror the read order in Deserialize.
			packet.Write(Level);
			packet.Write(Exp);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Level = packet.ReadInt32();
			Exp = packet.ReadInt32();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
