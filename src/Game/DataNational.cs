using Utility.Export;

namespace Game
{
	/// <summary>
	/// One nation and the banner sprite shown over its players.
	/// </summary>
	public class DataNational : IDynamicData
	{
		private int id;
		public int Id
		{
			get { return id; }
			private set { id = value; }
		}

		private string nationName;
		public string NationName
		{
			get { return nationName; }
			private set { nationName = value; }
		}

		private string bannerSpriteName;
		public string BannerSpriteName
		{
			get { return bannerSpriteName; }
			private set { bannerSpriteName = value; }
		}

		/// <summary>
		/// Write order must match the read order in Deserialize: Id, NationName, BannerSpriteName.
		/// </summary>
		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(Id);
			packet.Write(NationName);
			packet.Write(BannerSpriteName);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			Id = packet.ReadInt32();
			NationName = packet.ReadString();
			BannerSpriteName = packet.ReadString();
		}
		
		public void CorrectString(StringFileReader reader)
		{
		}
	}
}
