/*
 * Keeps the avatar rows in one shared instance built by the static constructor. Deserialize
 * replaces the list with the one read from the packet, CorrectString passes the reader to each
 * row, and lookups scan the list in order.
 */
using System.Collections.Generic;
using Utility.Export;

namespace Game
{
	/// <summary>
	/// Singleton table of avatars; Deserialize swaps in a new list.
	/// </summary>
	public class DataAvatarManager : IDynamicData
	{
		private static readonly DataAvatarManager instance;
		public static DataAvatarManager Instance
		{
			get { return instance; }
		}

		private List<DataAvatar> dataList = new List<DataAvatar>();
		public List<DataAvatar> DataList
		{
			get { return dataList; }
		}

		static DataAvatarManager()
		{
			instance = new DataAvatarManager();
		}

		public void Serialize(IDynamicPacket packet)
		{
			packet.Write(dataList);
		}

		public void Deserialize(IDynamicPacket packet)
		{
			// A reference taken earlier from DataList still holds the old rows after this swap.
			dataList = packet.ReadList<DataAvatar>();
		}
		
		public void CorrectString(StringFileReader reader)
		{
			foreach (DataAvatar item in dataList)
			{
				item.CorrectString(reader);
			}
		}

		/// <summary>
		/// Returns the first row with the id, so later duplicates are never reached, or null when
		/// none match.
		/// </summary>
		public DataAvatar GetDataById(int id)
		{
			foreach (DataAvatar item in dataList)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}

	}
}
