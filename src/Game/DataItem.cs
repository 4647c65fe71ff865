/*
 * Defines one item row that is written to and read from a packet as fourteen fields. All setters
 * are private, so outside code cannot change a row, and inside the class only Deserialize sets
 * them. The row's whole packet form is this fixed sequence of ints, floats, strings and booleans,
 * so Serialize and Deserialize must change together.
 */
using Utility.Export;

namespace Game
{
	/// <summary>
	/// One item row: what touching or using the item does (TypeID with Param, Range and
	/// Duration), how it looks and how often it spawns.
	/// </summary>
	public class DataItem : IDynamicData
	{
		private int id;
		public int Id
		{
			get { return id; }
			private set { id = value; }
		}

		private int typeID;
		public int TypeID
		{
			get { return typeID; }
			private set { typeID = value; }
		}

		private float range;
		public float Range
		{
			get { return range; }
			private set { range = value; }
		}

		private int param;
		public int Param
		{
			get { return param; }
			private set { param = value; }
		}

		private float duration;
		public float Duration
		{
			get { return duration; }
			private set { duration = value; }
		}

		private int extraPoint;
		public int ExtraPoint
		{
			get { return extraPoint; }
			private set { extraPoint = value; }
		}

		private string modelFile;
		public string ModelFile
		{
			get { return modelFile; }
			private set { modelFile = value; }
		}

		private string icon;
		public string Icon
		{
			get { return icon; }
			private set { icon = value; }
		}

		private bool disappear;
		public bool Disappear
		{
			get { return disappear; }
			private set { disappear = value; }
		}

		private bool pickable;
		public bool Pickable
		{
			get { return pickable; }
			private set { pickable = value; }
		}

		private int precent;
		public int Precent
		{
			get { return precent; }
			private set { precent = value; }
		}

		private int usingEffectId;
		public int UsingEffectId
		{
			get { return usingEffectId; }
			private set { usingEffectId = value; }
		}

		/// <summary>
		/// Unlike the other id fields, this one is read and written as a string.
		/// </summary>
		private string usingAudioId;
		public string UsingAudioId
		{
			get { return usingAudioId; }
			private set { usingAudioId = value; }
		}

		private int stringId;
		public int StringId
		{
			get { return stringId; }
			private set { stringId = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize, from Id to StringId.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Id);
			packet.Write(TypeID);
			packet.Write(Range);
			packet.Write(Param);
			packet.Write(Duration);
			packet.Write(ExtraPoint);
			packet.Write(ModelFile);
			packet.Write(Icon);
			// The two booleans sit between the strings and the ints, so changing the type of any
			// field shifts how every later field is read.
			packet.Write(Disappear);
			packet.Write(Pickable);
			packet.Write(Precent);
			packet.Write(UsingEffectId);
			packet.Write(UsingAudioId);
			packet.Write(StringId);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// Each read has to use the type of the matching write in Serialize. A single mismatch
			// leaves this row and every row after it in the list misaligned.
			Id = packet.ReadInt32();
			TypeID = packet.ReadInt32();
			Range = packet.ReadFloat();
			Param = packet.ReadInt32();
			Duration = packet.ReadFloat();
			ExtraPoint = packet.ReadInt32();
			ModelFile = packet.ReadString();
			Icon = packet.ReadString();
			Disappear = packet.ReadBoolean();
			Pickable = packet.ReadBoolean();
			Precent = packet.ReadInt32();
			UsingEffectId = packet.ReadInt32();
			UsingAudioId = packet.ReadString();
			StringId = packet.ReadInt32();
		}
		
		/// <summary>
		/// No field is rewritten here, so ModelFile, Icon and UsingAudioId keep the text read from
		/// the packet.
		/// </summary>
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
