/*
 * Init loads the tables one at a time, in a fixed order, each from its own text file into that
 * table's singleton manager. For each table, Load reads the whole file, deserializes the manager,
 * corrects its strings with the shared string reader, and then logs the row count.
 */
using System;
using System.IO;
using Common;
using Utility.Export;

namespace Game.Data
{
    /// <summary>
    /// Loads every table from StreamingAssets/table/&lt;Row&gt;.txt into its manager. A missing or bad
    /// file is logged and leaves that manager as it was.
    /// </summary>
    public class DataManager : Singleton<DataManager>
    {
        private StringFileReader m_stringReader = new StringFileReader();
        private IXLog m_log = XLog.GetLog<DataManager>();

        public void Init()
        {
            Load("DataAi", DataAiManager.Instance);
            Load("DataAvatar", DataAvatarManager.Instance);
            Load("DataBonus", DataBonusManager.Instance);
            Load("DataBornpoint", DataBornpointManager.Instance);
            Load("DataEffect", DataEffectManager.Instance);
            Load("DataGoods", DataGoodsManager.Instance);
            Load("DataItem", DataItemManager.Instance);
            Load("DataLevel", DataLevelManager.Instance);
            Load("DataNational", DataNationalManager.Instance);
            Load("DataPet", DataPetManager.Instance);
            Load("DataPlayer", DataPlayerManager.Instance);
            Load("DataRank", DataRankManager.Instance);
            Load("DataScene", DataSceneManager.Instance);
            Load("DataStore", DataStoreManager.Instance);
            Load("DataString", DataStringManager.Instance);
            Load("DataTask", DataTaskManager.Instance);
        }

        private void Load(string strRow, IDynamicData manager)
        {
            // For "DataAi" the relative path passed in is table/DataAi.txt.
            string file = UnityAssetEx.Export.ResourceManager.GetFullPath("table/" + strRow + ".txt");
            try
            {
                TextPacket packet = new TextPacket(File.ReadAllText(file));
                manager.Deserialize(packet);
                // Runs after Deserialize because it walks the rows just read.
                manager.CorrectString(m_stringReader);
                m_log.Debug(string.Format("{0}: {1} rows", strRow, packet.Count));
            }
            catch (Exception ex)
            {
                // The catch covers reading, parsing and the string step alike, so a failure is
                // logged with the full path and the next table still loads.
                m_log.Error(string.Format("{0}: {1}", file, ex.Message));
            }
        }
    }
}
