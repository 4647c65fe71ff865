/*
 * Checks table loading and text lookup after DataManager's Init. AssertTable serializes each table
 * manager back to text and compares it, row by row, with its source file. LanguageManager is asked
 * for labels by id and by description, first under the default language and then with
 * GAME_LANGUAGE set to ChineseSimplified. It is then asked for an unknown id.
 */
using System;
using System.IO;
using System.Linq;
using Client.GameMain;
using Game;
using Game.Data;
using UnityAssetEx.Export;
using Utility.Export;
using Xunit;

namespace Tests
{
    /// <summary>
    /// DataManager loads the tables under StreamingAssets/table, and LanguageManager reads texts
    /// from DataString.
    /// </summary>
    public class DataTests
    {
        [Fact]
        public void InitLoadsEveryTable()
        {
            // Init fills the shared table singletons that the Instance properties below return.
            DataManager.singleton.Init();

            // Written back, each table must give its file's rows, field for field.
            AssertTable("DataAi", DataAiManager.Instance);
            AssertTable("DataAvatar", DataAvatarManager.Instance);
            AssertTable("DataBonus", DataBonusManager.Instance);
            AssertTable("DataBornpoint", DataBornpointManager.Instance);
            AssertTable("DataEffect", DataEffectManager.Instance);
            AssertTable("DataGoods", DataGoodsManager.Instance);
            AssertTable("DataItem", DataItemManager.Instance);
            AssertTable("DataLevel", DataLevelManager.Instance);
            AssertTable("DataNational", DataNationalManager.Instance);
            AssertTable("DataPet", DataPetManager.Instance);
            AssertTable("DataPlayer", DataPlayerManager.Instance);
            AssertTable("DataRank", DataRankManager.Instance);
            AssertTable("DataScene", DataSceneManager.Instance);
            AssertTable("DataStore", DataStoreManager.Instance);
            AssertTable("DataString", DataStringManager.Instance);
            AssertTable("DataTask", DataTaskManager.Instance);
        }

        [Fact]
        public void LanguageManagerGivesTheTextOfTheSystemLanguage()
        {
            DataManager.singleton.Init();
            LanguageManager language = LanguageManager.singleton;

            // With GAME_LANGUAGE unset, the default text is the English one.
            Assert.Equal("Game Over", language.GetLabelById(8));
            Assert.Equal("Home", language.GetLabelByDesc("Home"));
            Environment.SetEnvironmentVariable("GAME_LANGUAGE", "ChineseSimplified");
            try
            {
                Assert.Equal("游戏结束", language.GetLabelById(8));
                Assert.Equal("主页", language.GetLabelByDesc("Home"));
            }
            finally
            {
                // Cleared in finally so the language switch cannot leak into other tests in this
                // process.
                Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
            }

            // Assigned inside the lambda so the result can be checked after Printed has captured
            // the log.
            string text = null;
            string output = InProcess.Printed(() => text = language.GetLabelById(9999));
            // An unknown id gives an empty string instead of throwing, and the error is written to
            // stdout.
            Assert.Equal(string.Empty, text);
            Assert.Contains("ERROR LanguageManager:", output);
        }

        private static void AssertTable(string strRow, IDynamicData manager)
        {
            string[] lines = File.ReadAllLines(ResourceManager.GetFullPath("table/" + strRow + ".txt"));
            TextPacket packet = new TextPacket();
            manager.Serialize(packet);
            // The file's first line is skipped as a header. The packet's text loses its trailing
            // newline before splitting, so a file with a header and three rows must serialize to
            // "a\nb\nc\n", which splits into three items compared in order.
            Assert.Equal(lines.Skip(1), packet.ToString().TrimEnd('\n').Split('\n'));
        }
    }
}
