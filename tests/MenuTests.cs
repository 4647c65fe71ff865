/*
 * Drives the main menu through the host runner: each test builds a save from PlayerPrefs values
 * with HostRun.NewSave, feeds HostRun.Run a newline-separated script of frames, clicks, keys and
 * screen commands, then splits the printed output with Screen.All and reads labels with
 * Screen.Text or dialogs with Screen.Dialog. Running the same save folder a second time stands for
 * a restart, so anything the first run wrote must come back in the second. Some tests initialise
 * DataManager or ConfigManager in the test process so that expected values come from the config
 * the game itself reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Client.Common;
using Client.GameMain;
using Config;
using Game.Data;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start and the main menu (JOBS.md 1-5 and 9), played through the host on a save of their own.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Clicked before WatchAD in these scripts so that DlgADTips is on screen when its watch
        /// button is clicked.
        /// </summary>
        private const string AddCoin = "click DlgGameStart/Anchor_TopRight/Button_AddCoin\n";
        /// <summary>
        /// The 300 frames after each click let the ad view run its course before the next script
        /// step.
        /// </summary>
        private const string WatchAD = "click DlgADTips/Button_WatchAD\nframes 300\n";

        [Fact]
        public void StartShowsTheSavedValuesAndLoadsTheBattleHud()
        {
            // Sets four PlayerPrefs keys; the first four asserts read the same four values back
            // from the menu's labels.
            string save = HostRun.NewSave(new Dictionary<string, object> { { "NickName", "Tester" }, { "Coin", 120 }, { "MaxKill", 7 }, { "TopScore", 345 } });
            // The last three clicks target dialogs that are loaded but inactive, so the host
            // prints an 'object not active' line for each instead of clicking, which is what the
            // final asserts look for.
            string output = HostRun.Run(save, "frames 5\nscreen\nclick DlgControl\nclick DlgJoyStick\nclick DlgKillShow");

            // Screen.All splits the output at each screen command; index 0 is the only screen this
            // script prints.
            string menu = Screen.Dialog(Screen.All(output)[0], "DlgGameStart");
            Assert.Equal("Tester", Screen.Text(menu, "Label_UserName"));
            Assert.Equal("120", Screen.Text(menu, "Label_Coin"));
            Assert.Equal("7", Screen.Text(menu, "Label_BestKillValue"));
            Assert.Equal("345", Screen.Text(menu, "Label_BestScoreValue"));
            // The host has no clip for the login music, so this log line proves the menu asked to
            // play it.
            Assert.Contains("No audio clip: music_login", output);
            // loaded, and hidden until a battle shows them
            Assert.Contains("object not active: DlgControl", output);
            Assert.Contains("object not active: DlgJoyStick", output);
            Assert.Contains("object not active: DlgKillShow", output);
        }

        [Fact]
        public void RandomNamePutsANameFromNamesTxtInTheLabel()
        {
            string save = HostRun.NewSave(new Dictionary<string, object> { { "NickName", "Tester" } });
            string output = HostRun.Run(save, "frames 2\nclick DlgGameStart/Anchor_CenterFrist/Button_RandomName\nscreen");

            // Names come from the game's own file under the host folder and are trimmed so that
            // stray whitespace or carriage returns in the file don't fail the match.
            string[] names = File.ReadAllLines(Path.Combine(HostRun.Dir, "Assets/StreamingAssets/config/names.txt"));
            Assert.Contains(Screen.Text(Screen.All(output)[0], "Label_UserName"), names.Select(n => n.Trim()));
        }

        [Fact]
        public void HardLevelStaysLockedBelowFiftyKillsAndOpensAtFifty()
        {
            // The same script runs on two saves: screen 0 is the menu after loading, screen 1
            // follows the switch and a press of start.
            const string script = "frames 2\nscreen\nclick DlgGameStart/Anchor_Center/Button_RightSwitch\nclick DlgGameStart/Anchor_CenterFrist/Button_StartPlay\nscreen";
            // Initialised here so that LanguageManager can resolve the expected locked text in
            // this process.
            DataManager.singleton.Init();

            // With 49 kills the label shows 1, the kills still needed to reach 50 (50 - 49 = 1).
            string[] locked = Screen.All(HostRun.Run(HostRun.NewSave(new Dictionary<string, object> { { "killtotal", 49 } }), script));
            Assert.Equal("1", Screen.Text(locked[0], "Label_KillNum"));
            Assert.Contains("Sprite_lock [lock]", locked[0]);
            // Pressing start while locked keeps DlgGameStart up and puts the CanNotSwich text in
            // its locked label.
            Assert.Equal(LanguageManager.singleton.GetLabelById((uint)ELanguageId.CanNotSwich), Screen.Text(Screen.Dialog(locked[1], "DlgGameStart"), "Label_Locked"));

            // At exactly 50 the lock is gone: no count label, no lock sprite, and start leaves the
            // menu, so DlgGameStart is absent from screen 1.
            string[] open = Screen.All(HostRun.Run(HostRun.NewSave(new Dictionary<string, object> { { "killtotal", 50 } }), script));
            Assert.Null(Screen.Text(open[0], "Label_KillNum"));
            Assert.DoesNotContain("Sprite_lock", open[0]);
            Assert.Null(Screen.Dialog(open[1], "DlgGameStart"));
        }

        [Fact]
        public void FreeCoinsAddTheirCoinsThenCountDownAcrossARestart()
        {
            // A round trip into the store and back with five frames each way; run twice so that a
            // countdown started anew on each return to the menu would show up.
            const string storeVisit = "click DlgGameStart/Anchor_BottomRight/Button_GoShop\nframes 5\nclick DlgStore/Anchor_TopRight/Button_Quit\nframes 5\n";
            // Loaded in the test process to read WatchADCoinDuration and CountdownFreeCoin, the
            // same values the game uses.
            ConfigManager.singleton.Init();
            string save = HostRun.NewSave();
            // At 0.02 s a frame, as the other tests assume, 3000 frames are 60 s and the further
            // 25500 frames are 510 s.
            string[] screens = Screen.All(HostRun.Run(save, "frames 2\nclick DlgGameStart/Anchor_TopRight/Button_FreeCoin\nframes 2\nscreen\n" + storeVisit + storeVisit + "frames 3000\nscreen\nframes 25500\nscreen"));
            string claimed = screens[0];
            // A second run on the same save is the restart; its menu must show the same coins and
            // a still-disabled button.
            string restarted = Screen.All(HostRun.Run(save, "frames 2\nscreen"))[0];

            // the first wait in full, then one countdown (not three) after two store visits and 60 s
            Assert.Equal("00:" + ConfigManager.singleton.MyConfigData.WatchADCoinDuration.Split(',')[0], Screen.Text(claimed, "Label_FreeCoinTime"));
            Assert.Matches("^00:0[89]$", Screen.Text(screens[1], "Label_FreeCoinTime"));
            // under a minute left, the countdown runs on to its end
            Assert.Equal("00:00", Screen.Text(screens[2], "Label_FreeCoinTime"));

            // The first run's menu and the restarted one must agree, so the claim and its wait
            // have to be saved, not only held in memory.
            foreach (string menu in new[] { claimed, restarted })
            {
                // A fresh save has no coins of its own here, so the label equals exactly one
                // free-coin payout.
                Assert.Equal(ConfigManager.singleton.MyConfigData.CountdownFreeCoin.ToString(), Screen.Text(menu, "Label_Coin"));
                Assert.Contains("Button_FreeCoin (button) (disabled)", menu);
                Assert.Matches("^\\d\\d:\\d\\d$", Screen.Text(menu, "Label_FreeCoinTime"));
            }
        }

        [Fact]
        public void FreeCoinStateFollowsTheClaimsRecorded()
        {
            ConfigManager.singleton.Init();
            ConfigData config = ConfigManager.singleton.MyConfigData;
            // Parsed as minutes: the second case below records a claim firstWait + 1 minutes ago,
            // so its wait ended a minute before the menu opens.
            int firstWait = int.Parse(config.WatchADCoinDuration.Split(',')[0]);

            // a claim on an earlier day and none today; one today whose wait is over
            foreach (Dictionary<string, object> prefs in new[] { Claims(DateTime.Now.AddDays(-1), 0), Claims(DateTime.Now.AddMinutes(-firstWait - 1), 1) })
            {
                string output = HostRun.Run(HostRun.NewSave(prefs), "frames 2\nscreen");
                string menu = Screen.All(output)[0];
                // The claim prefs are written by the test, not the game, so the menu must read
                // them without throwing.
                Assert.DoesNotContain("Exception", output);
                // The trailing newline matches the button line only when no '(disabled)' flag
                // follows it.
                Assert.Contains("Button_FreeCoin (button)\n", menu);
                Assert.Contains("Label_CanReceive", menu);
                Assert.DoesNotContain("Label_FreeCoinTime", menu);
            }

            // EverydayADCoinTime claims recorded today use up the day's allowance, so the button
            // is disabled, the tomorrow label shows and no countdown runs.
            string used = Screen.All(HostRun.Run(HostRun.NewSave(Claims(DateTime.Now, config.EverydayADCoinTime)), "frames 2\nscreen"))[0];
            Assert.Contains("Button_FreeCoin (button) (disabled)", used);
            Assert.Contains("Label_Tomorrow", used);
            Assert.DoesNotContain("Label_FreeCoinTime", used);
        }

        [Fact]
        public void ThreeAdViewsADayAddTheAdCoinsAndAreSaved()
        {
            ConfigManager.singleton.Init();
            string save = HostRun.NewSave();
            // Four views are scripted against a daily allowance of three; the count of ad calls
            // below shows the fourth never ran.
            string output = HostRun.Run(save, "frames 2\n" + AddCoin + WatchAD + WatchAD + WatchAD + WatchAD + "screen");
            string restarted = Screen.All(HostRun.Run(save, "frames 2\nscreen"))[0];

            // A fresh save holds only the three ad payouts, 3 × GetADCoin().
            string coins = (3 * ConfigManager.singleton.GetADCoin()).ToString();
            // Counts the reward-video call lines the host logs, one per ad actually shown.
            Assert.Equal(3, Regex.Matches(output, "HeyzapSDK_ShowRewardVideoAd").Count);
            Assert.Equal(coins, Screen.Text(Screen.All(output)[0], "Label_Coin"));
            // The remain label ends in the number of views left, 0 after three views.
            Assert.EndsWith(" 0", Screen.Text(Screen.All(output)[0], "Label_Remain"));
            Assert.Equal(coins, Screen.Text(restarted, "Label_Coin"));
        }

        [Fact]
        public void AdViewsCountAgainOnANewDay()
        {
            string yesterday = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
            // The last watch date in yyyyMMdd is yesterday's, so the zero remaining views belong
            // to a finished day.
            string save = HostRun.NewSave(new Dictionary<string, object> { { "LastWatchDate", yesterday }, { "RemainADTimes", 0 } });
            string output = HostRun.Run(save, "frames 2\n" + AddCoin + "screen");

            // Three views again, the same daily number the previous test used up.
            Assert.EndsWith(" 3", Screen.Text(Screen.All(output)[0], "Label_Remain"));
        }

        [Fact]
        public void EscapeOpensTheQuitPromptNoClosesItAndYesQuits()
        {
            // After the second Escape, Yes quits the game, so the script's last screen command
            // never prints.
            string output = HostRun.Run(HostRun.NewSave(), "frames 2\nkey Escape\nscreen\nclick DlgQuit/Anchor_Center/Button_No\nscreen\n"
                + "key Escape\nclick DlgQuit/Anchor_Center/Button_Yes\nscreen");

            string[] screens = Screen.All(output);
            // Two screens, not three: the third screen command comes after the quit.
            Assert.Equal(2, screens.Length);
            Assert.NotNull(Screen.Dialog(screens[0], "DlgQuit"));
            Assert.Null(Screen.Dialog(screens[1], "DlgQuit"));
        }

        /// <summary>
        /// PlayerPrefs of a free-coin claim at that time, with that many claims counted today.
        /// </summary>
        private static Dictionary<string, object> Claims(DateTime at, int today)
        {
            // The today-count key always uses the current date whatever 'at' is, so the yesterday
            // case still writes today's count as 0.
            DateTime now = DateTime.Now;
            return new Dictionary<string, object>
            {
                { "freecoinisrecord", 1 }, { "freecoinrecordyear", at.Year }, { "freecoinrecordmonth", at.Month },
                { "freecoinrecordday", at.Day }, { "freecoinrecordhour", at.Hour }, { "freecoinrecordmin", at.Minute },
                { "todayreceivetime" + now.ToString("yyyyMMdd"), today },
            };
        }
    }
}
