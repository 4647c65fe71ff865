/*
 * Represents one text record: an integer id, a description, and three text variants named English,
 * Chinese and Taiwan. Deserialize reads them in the same order Serialize writes them, an int
 * followed by four strings.
 */
using Utility.Export;

namespace Game
{
	public class DataString : IDynamicData
	{
		private int id;
		public int Id
		{
			get { return id; }
			private set { id = value; }
		}

		private string desc;
		public string Desc
		{
			get { return desc; }
			private set { desc = value; }
		}

		private string english;
		public string English
		{
			get { return english; }
			private set { english = value; }
		}

		private string chinese;
		public string Chinese
		{
			get { return chinese; }
			private set { chinese = value; }
		}

		private string taiwan;
		public string Taiwan
		{
			get { return taiwan; }
			private set { taiwan = value; }
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Id);
			packet.Write(Desc);
			packet.Write(English);
			packet.Write(Chinese);
			packet.Write(Taiwan);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Id = packet.ReadInt32();
			Desc = packet.ReadString();
			English = packet.ReadString();
			Chinese = packet.ReadString();
			Taiwan = packet.ReadString();
		}
		
		/// <summary>
		/// Left empty, so a correction pass over strings changes none of this record's text.
		/// </summary>
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
