/*
 * One row of the computer opponent table: a level key, four behaviour switches, and four search
 * and warning values. The setters are private, so the values are read-only from outside. Inside
 * the class, only Deserialize sets them, reading each field from the packet in the order Serialize
 * writes it.
 */
using Utility.Export;

namespace Game
{
	/// <summary>
	/// How a computer opponent of one level behaves.
	/// </summary>
	public class DataAi : IDynamicData
	{
		/// <summary>
		/// Level is the key that DataAiManager.GetDataByLevel matches on; rows with the same level
		/// are not merged, and only the first one is found.
		/// </summary>
		private int level;
		public int Level
		{
			get { return level; }
			private set { level = value; }
		}

		private bool isOnlyFindCoin;
		public bool IsOnlyFindCoin
		{
			get { return isOnlyFindCoin; }
			private set { isOnlyFindCoin = value; }
		}

		private bool isUseAddSpeed;
		public bool IsUseAddSpeed
		{
			get { return isUseAddSpeed; }
			private set { isUseAddSpeed = value; }
		}

		private bool isUseFireSkill;
		public bool IsUseFireSkill
		{
			get { return isUseFireSkill; }
			private set { isUseFireSkill = value; }
		}

		private bool isUseItem;
		public bool IsUseItem
		{
			get { return isUseItem; }
			private set { isUseItem = value; }
		}

		private float searchDuration;
		public float SearchDuration
		{
			get { return searchDuration; }
			private set { searchDuration = value; }
		}

		private float searchRange;
		public float SearchRange
		{
			get { return searchRange; }
			private set { searchRange = value; }
		}

		private float warningDuration;
		public float WarningDuration
		{
			get { return warningDuration; }
			private set { warningDuration = value; }
		}

		private float warningRange;
		public float WarningRange
		{
			get { return warningRange; }
			private set { warningRange = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: Level, the four switches, then
		/// the four search and warning values.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Level);
			packet.Write(IsOnlyFindCoin);
			packet.Write(IsUseAddSpeed);
			packet.Write(IsUseFireSkill);
			packet.Write(IsUseItem);
			packet.Write(SearchDuration);
			packet.Write(SearchRange);
			packet.Write(WarningDuration);
			packet.Write(WarningRange);
		}

		/// <summary>
		/// Each read takes the next value of the row, with types matching the writes: one int, four
		/// booleans, then four floats.
		/// </summary>
		public void Deserialize(IDynamicPacket packet)
		{
			Level = packet.ReadInt32();
			IsOnlyFindCoin = packet.ReadBoolean();
			IsUseAddSpeed = packet.ReadBoolean();
			IsUseFireSkill = packet.ReadBoolean();
			IsUseItem = packet.ReadBoolean();
			SearchDuration = packet.ReadFloat();
			SearchRange = packet.ReadFloat();
			WarningDuration = packet.ReadFloat();
			WarningRange = packet.ReadFloat();
		}
		
		/// <summary>
		/// Empty because the row holds no string fields to correct; DataAiManager still calls it
		/// for each row.
		/// </summary>
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
