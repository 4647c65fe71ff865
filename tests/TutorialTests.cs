using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The first-play tutorial (job 23) from the host as a new player plays it: taps, the joystick, boost
    /// and dash, steering by what `world` and `screen` show.
    /// </summary>
    public class TutorialTests
    {
        private const string Start = "click DlgGameStart/Anchor_CenterFrist/Button_StartPlay";
        private const string Mask = "DlgJoyStick/Anchor_BottomLeft/Group_Joy/Sprite_Mask";
        private const string Fire = "DlgControl/Anchor_BottomRight/Anchor_Offset/Button_Fire";
        private const string Boost = "DlgControl/Anchor_BottomRight/Anchor_Offset/Button_ChangeSpeed";

        [Fact]
        public void ANewPlayerWalksEveryStepIntoThePracticeMatchAndTheNextStartIsANormalMatch()
        {
            Config.ConfigManager.singleton.Init();
            Config.ConfigData config = Config.ConfigManager.singleton.MyConfigData;
            string save = HostRun.NewSave();
            using (Session s = new Session(save))
            {
                // Start opens DlgTutorial; its start button leads to Born, whose rules panel waits for a tap
                s.Do(Start, "frames 60");
                string born = s.Do("click DlgTutorial/Button_StartTutorial", "frames 10", "screen");
                Assert.Contains("Panel/Sprite_modeBasis", Screen.Dialog(born, "DlgTutorial"));
                Assert.Empty(s.World().Players);

                // Move: the role stands still at (0, -15) before five coins round (5, -10) until touched
                s.Do("click DlgTutorial/Panel/Sprite_modeBasis", "frames 5");
                World move = s.World();
                Assert.Equal(5, move.Coins);
                Assert.Equal(new[] { 0f, -15f, 0f }, new[] { move.Role.X, move.Role.Z, move.Role.Speed });
                foreach (float[] coin in new[] { new[] { 4f, -10f }, new[] { 5f, -11f }, new[] { 6f, -10f }, new[] { 5f, -9f }, new[] { 5f, -10f } })
                {
                    s.Until(w => 0 == w.Coins || Math.Abs(w.Role.X - coin[0]) + Math.Abs(w.Role.Z - coin[1]) < 0.4f, w =>
                    {
                        float dx = coin[0] - w.Role.X, dz = coin[1] - w.Role.Z, d = (float)Math.Sqrt(dx * dx + dz * dz);
                        return string.Format(CultureInfo.InvariantCulture, "release {0}\npress {0}\ndrag {0} {1:0.0} {2:0.0}\nframes 2", Mask, 60f * dx / d, 60f * dz / d);
                    });
                }
                Assert.Equal(5, s.World().Role.Point);

                // AddSpeed: the boost button without the fire button; using the boost leads on after 3 s
                string boost = s.Do("release " + Mask, "screen");
                Assert.Contains("Button_ChangeSpeed", boost);
                Assert.DoesNotContain("Button_Fire", boost);
                s.Do("press " + Boost, "frames 20", "release " + Boost);

                // FireSkill: the fire button and, ahead, a practice AI of the form the role beats, untouched until
                // the dash kills it
                s.Until(w => w.Screen.Contains("Button_Fire"), w => "frames 5");
                s.Do("frames 150");
                Assert.Equal("eState_Run", s.World().Players.Single(p => !p.Role).State);
                s.Do("press " + Fire, "release " + Fire);
                World fired = s.Until(w => w.Players.Any(p => !p.Role && p.State == "eState_Dead"), w => "frames 5");
                Assert.Equal(2, fired.Players.Single(p => !p.Role).Form);
                Assert.Equal(1, fired.Role.Kills);

                // ChangeModelType: the joystick is back after the black mask; a dash that hits nothing (tried
                // again while the skill still cools down) changes the form
                s.Until(w => null != Screen.Dialog(w.Screen, "DlgJoyStick"), w => "frames 5");
                int form = s.World().Role.Form;
                s.Until(w => w.Role.State == "eState_Attack", w => "press " + Fire + "\nrelease " + Fire + "\nframes 10");

                // Tip: the picture comes, a tap leads to Finish, whose tap starts the practice match
                s.Until(w => w.Screen.Contains("Sprite_popTip"), w => "frames 5");
                Assert.Equal((form + 1) % 3 + 1, s.World().Role.Form);
                s.Do("frames 30", "click DlgTutorial/Anchor_Center/Sprite_popTip", "frames 5");
                Assert.Contains("Label_continue", s.Do("screen"));
                string practice = s.Do("click DlgTutorial/Anchor_Bottom/Label_continue", "frames 5", "screen");
                Assert.Equal(string.Format("{0}:{1:00}", config.TutorialBattleTime / 60, config.TutorialBattleTime % 60), Screen.Text(practice, "Label_TimeCount"));
                Assert.Null(Screen.Dialog(s.Do("frames 200", "screen"), "DlgTutorial"));
                Assert.True(s.World().Players.Count > 2);

                // its end saves both marks
                s.Do("frames " + config.TutorialBattleTime * 50);
                string prefs = File.ReadAllText(Path.Combine(save, "PlayerPrefs.xml"));
                Assert.Contains("key=\"isTutorialFinish\" value=\"true\"", prefs);
                Assert.Contains("key=\"FirstFight\" value=\"false\"", prefs);
            }

            string next = Screen.All(HostRun.Run(save, Start + "\nframes 10\nscreen"))[0];
            Assert.Null(Screen.Dialog(next, "DlgTutorial"));
            Assert.Equal(string.Format("{0}:{1:00}", config.GameTime / 60, config.GameTime % 60), Screen.Text(next, "Label_TimeCount"));
        }

        [Fact]
        public void APlayerWhoLeavesMidTutorialIsShownItAgain()
        {
            string save = HostRun.NewSave();
            HostRun.Run(save, Start + "\nframes 60\nclick DlgTutorial/Button_StartTutorial\nclick DlgTutorial/Panel/Sprite_modeBasis\nframes 50");
            Assert.DoesNotContain("isTutorialFinish", File.ReadAllText(Path.Combine(save, "PlayerPrefs.xml")));

            string again = Screen.All(HostRun.Run(save, Start + "\nframes 60\nscreen"))[0];
            Assert.Contains("Button_StartTutorial", Screen.Dialog(again, "DlgTutorial"));
            Assert.Null(Screen.Dialog(again, "DlgBattleInfo"));
        }
    }
}
