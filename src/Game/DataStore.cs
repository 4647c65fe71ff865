/*
 * Represents one store record of twelve fields (strings, flags and integers), populated only
 * through Deserialize because every setter is private. Serialize writes the fields in the same
 * order Deserialize reads them: string, bool, string, five ints, string, bool, then two strings.
 * The two methods must therefore change together. CorrectString leaves the record untouched.
 */
using Utility.Export;

namespace Game
{
	public class DataStore : IDynamicData
	{
		/// <summary>
		/// Id is a string here, unlike the integer ids of the other record types, so
		/// DataStoreManager matches it with string equality.
		/// </summary>
		private string id;
		public string Id
		{
			get { return id; }
			private set { id = value; }
		}

		private bool commoditytype;
		public bool Commoditytype
		{
			get { return commoditytype; }
			private set { commoditytype = value; }
		}

		private string commodityid;
		public string Commodityid
		{
			get { return commodityid; }
			private set { commodityid = value; }
		}

		private int usetype;
		public int Usetype
		{
			get { return usetype; }
			private set { usetype = value; }
		}

		private int useamount;
		public int Useamount
		{
			get { return useamount; }
			private set { useamount = value; }
		}

		private int winprobability;
		public int Winprobability
		{
			get { return winprobability; }
			private set { winprobability = value; }
		}

		private int commoditysort;
		public int Commoditysort
		{
			get { return commoditysort; }
			private set { commoditysort = value; }
		}

		private int commoditycounter;
		public int Commoditycounter
		{
			get { return commoditycounter; }
			private set { commoditycounter = value; }
		}

		private string showtime;
		public string Showtime
		{
			get { return showtime; }
			private set { showtime = value; }
		}

		private bool isshow;
		public bool Isshow
		{
			get { return isshow; }
			private set { isshow = value; }
		}

		private string commodityicon;
		public string Commodityicon
		{
			get { return commodityicon; }
			private set { commodityicon = value; }
		}

		private string commoditymodel;
		public string Commoditymodel
		{
			get { return commoditymodel; }
			private set { commoditymodel = value; }
		}

		public void Serialize(IDynamicPacket packet)
		{
			// Reordering, inserting or removing a write here without the same change in
			// Deserialize shifts every later read. For example, a bool would then be read where a
			// string was written.
			packet.Write(Id);
			packet.Write(Commoditytype);
			packet.Write(Commodityid);
			packet.Write(Usetype);
			packet.Write(Useamount);
			packet.Write(Winprobability);
			packet.Write(Commoditysort);
			packet.Write(Commoditycounter);
			packet.Write(Showtime);
			packet.Write(Isshow);
			packet.Write(Commodityicon);
			packet.Write(Commoditymodel);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Id = packet.ReadString();
			Commoditytype = packet.ReadBoolean();
			Commodityid = packet.ReadString();
			Usetype = packet.ReadInt32();
			Useamount = packet.ReadInt32();
			Winprobability = packet.ReadInt32();
			Commoditysort = packet.ReadInt32();
			Commoditycounter = packet.ReadInt32();
			// Showtime is kept as a raw string, and nothing here parses or checks it.
			Showtime = packet.ReadString();
			Isshow = packet.ReadBoolean();
			Commodityicon = packet.ReadString();
			Commoditymodel = packet.ReadString();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
