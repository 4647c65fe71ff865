/*
 * Drives the store through the host runner on fresh saves and checks it against the game's own
 * data: the rows and prices each tab lists, what buying and equipping do to coins and button
 * states, and what a fresh save writes to store.txt. Expected rows come from DataStoreManager
 * after DataManager.Init in this process; saved state is parsed from store.txt with LitJson, and
 * item rows are cut out of screen dumps with regexes that depend on the dump's indentation. One
 * test runs the game in process instead to reach the model stage and its arrows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Client.GameMain;
using Client.UI;
using Config;
using Game;
using Game.Data;
using Host;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The store (JOBS.md 6-8): browsing, buying and equipping skins, played through the host on a save of
    /// their own.
    /// </summary>
    public class StoreTests
    {
        /// <summary>
        /// Two frames for the menu to come up, then the shop button.
        /// </summary>
        private const string GoShop = "frames 2\nclick DlgGameStart/Anchor_BottomRight/Button_GoShop\n";
        /// <summary>
        /// After a Deal, the first press buys an unowned skin and the next press equips it, as the
        /// ad-coin test shows.
        /// </summary>
        private const string Model = "click DlgStoreModel/Anchor_Center/Button_Model\n";
        // Lava Rock: the first skin on sale, a stone one; Item0 is the stone skin a new player wears
        private const string LavaRock = "click DlgStore/Anchor_Center/Root/List_Info/Item3/Button_Deal\n";

        [Fact]
        public void StoreListsTheShownRowsAndATabFiltersThem()
        {
            DataManager.singleton.Init();
            List<DataStore> shown = DataStoreManager.Instance.GetDataListByIsshow(true);
            // Four screens: every row, the stone tab, the menu after quitting, and the cloth tab
            // after reopening.
            string output = HostRun.Run(HostRun.NewSave(), GoShop + "screen\nclick DlgStore/Anchor_TopLeft/Button_StoneSkin\nscreen\nclick DlgStore/Anchor_TopRight/Button_Quit\nscreen\n"
                + GoShop + "click DlgStore/Anchor_TopLeft/Button_ClothSkin\nscreen");

            string[] screens = Screen.All(output);
            string all = Screen.Dialog(screens[0], "DlgStore");
            // Items are named by position, Item0 to ItemN-1, one per shown row in order.
            Assert.Equal(shown.Select((row, i) => "Item" + i), Items(all));
            Assert.All(shown, row => Assert.Contains("\"" + LanguageManager.singleton.GetLabelByDesc("Skin" + row.Id) + "\"", all));
            // Only rows with a positive price show a numeric deal label, in list order.
            Assert.Equal(shown.Where(row => row.Useamount > 0).Select(row => row.Useamount.ToString()), Regex.Matches(all, "Label_Deal \"(\\d+)\"").Select(m => m.Groups[1].Value));
            Assert.Equal(shown.Count(row => row.Commoditycounter == (int)commoditycounter.Stone), Items(Screen.Dialog(screens[1], "DlgStore")).Length);
            Assert.Null(Screen.Dialog(screens[2], "DlgStore"));
            Assert.NotNull(Screen.Dialog(screens[2], "DlgGameStart"));
            Assert.Equal(shown.Count(row => row.Commoditycounter == (int)commoditycounter.Cloth), Items(Screen.Dialog(screens[3], "DlgStore")).Length);
        }

        [Fact]
        public void ASkinBoughtWithAdCoinsAndEquippedStaysEquippedAfterARestart()
        {
            ConfigManager.singleton.Init();
            string watch = "click DlgADTips/Button_WatchAD\nframes 300\n";
            string save = HostRun.NewSave();
            string output = HostRun.Run(save, "frames 2\nclick DlgGameStart/Anchor_TopRight/Button_AddCoin\n" + watch + watch + watch
                + "click DlgADTips/Button_Close\n" + GoShop + LavaRock + Model + "screen\n" + Model + "screen");
            string restarted = Screen.Dialog(Screen.All(HostRun.Run(save, GoShop + "screen"))[0], "DlgStore");

            string[] screens = Screen.All(output);
            // Three ad payouts minus the 300 price that Item3 shows in the too-few-coins test.
            string left = (3 * ConfigManager.singleton.GetADCoin() - 300).ToString();
            Assert.Equal(left, Screen.Text(screens[0], "Label_TicketsCount"));
            // The first Model press buys: Item3 reads Owned and the tips label appears.
            Assert.Equal("Owned", Deal(screens[0], 3));
            Assert.Contains("Tips/Label_Tips", screens[0]);
            foreach (string store in new[] { screens[1], restarted })
            {
                // After equipping, Lava Rock reads Equipped, the starting stone skin in Item0
                // drops to Owned and Item1 keeps Equipped.
                Assert.Equal("Equipped", Deal(store, 3));
                Assert.Equal("Owned", Deal(store, 0));
                Assert.Equal("Equipped", Deal(store, 1));
            }
            Assert.Equal(left, Screen.Text(restarted, "Label_TicketsCount"));
            // The type-1 entries in store.txt hold btnstate 2 and 3, matching the Owned Item0 and
            // the Equipped Item3.
            Assert.Equal(new[] { 2, 3 }, Saved(save).Where(s => (int)s["type"] == 1).Select(s => (int)s["btnstate"]));
        }

        [Fact]
        public void TooFewCoinsOpenTheTipsAndChangeNothing()
        {
            // One coin short of the 300 price.
            string save = HostRun.NewSave(new Dictionary<string, object> { { "Coin", 299 } });
            // Each Model press opens DlgTips; OK and Quit close it, while Gain leads to DlgADTips.
            string output = HostRun.Run(save, GoShop + LavaRock + Model + "screen\nclick DlgTips/Button_OK\n" + Model
                + "click DlgTips/Button_Quit\nscreen\n" + Model + "click DlgTips/Button_Gain\nscreen");

            string[] screens = Screen.All(output);
            Assert.NotNull(Screen.Dialog(screens[0], "DlgTips"));
            Assert.Equal("299", Screen.Text(screens[0], "Label_TicketsCount"));
            Assert.Equal("300", Deal(screens[0], 3));
            Assert.Null(Screen.Dialog(screens[1], "DlgTips"));
            Assert.Null(Screen.Dialog(screens[2], "DlgTips"));
            Assert.NotNull(Screen.Dialog(screens[2], "DlgADTips"));
            // Still the three entries a fresh save writes, so no purchase was stored.
            Assert.Equal(3, Saved(save).Count);
            Assert.Contains("<Int key=\"Coin\" value=\"299\" />", File.ReadAllText(Path.Combine(save, "PlayerPrefs.xml")));
        }

        [Fact]
        public void AFreshSaveGetsTheFirstThreeShownSkinsEquipped()
        {
            DataManager.singleton.Init();
            string save = HostRun.NewSave();
            // Two frames are enough for the first start to write store.txt.
            HostRun.Run(save, "frames 2");

            List<JsonData> saved = Saved(save);
            Assert.Equal(DataStoreManager.Instance.GetDataListByIsshow(true).Take(3).Select(row => row.Id), saved.Select(s => (string)s["id"]));
            // btnstate 3 on each, the same state the equipped purchase is saved with.
            Assert.All(saved, s => Assert.Equal(3, (int)s["btnstate"]));
        }

        [Fact]
        public void DealShowsTheSkinsModelOnLayer19AndTheArrowsTurnIt()
        {
            // Runs in process rather than through the host so that the stage transforms can be
            // read directly.
            InProcess.StartGame();
            // the state machine is static: an earlier test may have left the menu's state entered
            DlgStore.singleton.SetVisible(true);
            InProcess.Click(DlgStore.singleton.uiBehaviour.m_List_Info.GetItemByIndex(0).GetUIObject("Button_Deal"));

            Transform stage = GameBehaviour.Instance.RenderStoreModel.GetChild(0);
            // The last child of the stage is the model the Deal click added.
            Transform model = stage.GetChild(stage.childCount - 1);
            Assert.StartsWith(DlgStore.singleton.CurrentItem.model, model.name);
            // Every transform of the model, nested children included, must sit on layer 19.
            Assert.All(model.GetComponentsInChildren<Transform>(), t => Assert.Equal(19, t.gameObject.layer));
            GameObject arrow = GameScene.UIRoot.Find("DlgStoreModel/Anchor_Center/Button_ArrowLeft").gameObject;
            // Pressing starts the turn and releasing stops it; the 25 steps after release check
            // that the model stops turning.
            arrow.SendMessage("OnPress", true);
            EngineHost.Steps(25);
            arrow.SendMessage("OnPress", false);
            EngineHost.Steps(25);
            // 90 degrees a second for 25 frames of 0.02 s
            Assert.Equal(45f, model.localEulerAngles.y, 1f);
        }

        private static string[] Items(string store)
        {
            // Item lines sit at four spaces of indent and their children deeper, so only the
            // list's own rows match.
            return Regex.Matches(store, "^    (Item\\d+)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>
        /// The deal label of the store's list item at that index.
        /// </summary>
        private static string Deal(string screen, int item)
        {
            // Takes the Item line plus the six-space-indented lines after it, so Text searches
            // only that item's labels.
            Match match = Regex.Match(screen, "^    Item" + item + "\n(      .*\n)*", RegexOptions.Multiline);
            return Screen.Text(match.Value, "Label_Deal");
        }

        private static List<JsonData> Saved(string save)
        {
            // store.txt is a JSON array with one object per saved skin, carrying id, type and
            // btnstate.
            JsonData items = JsonMapper.ToObject(File.ReadAllText(Path.Combine(save, "store.txt")));
            return Enumerable.Range(0, items.Count).Select(i => items[i]).ToList();
        }
    }
}
