using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Client.Common;
using Client.Item;
using Client.Player;
using Client.UI;
using Client.UI.UICommon;
using Game;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The battle (jobs 10–19 and 22) as a player plays it: from the host (Button_StartPlay, then the
    /// joystick or the axes, boost and fire), or in-process where a coin, an item or a player must be
    /// just so, since the arena's spawns and the opponents' moves are random.
    /// </summary>
    public class BattleTests : IDisposable
    {
        private const string Start = "click DlgGameStart/Anchor_CenterFrist/Button_StartPlay";
        private const string Control = "DlgControl/Anchor_BottomRight/Anchor_Offset/";
        private const string Mask = "DlgJoyStick/Anchor_BottomLeft/Group_Joy/Sprite_Mask";
        private static readonly string[] Forms = { "", "Stone", "Clipper", "Cloth" };

        /// <summary>
        /// An in-process battle is ended while its scene is still there, and the menu is left on scene 1
        /// with items spawning, as in a fresh game, so the next test starts clean.
        /// </summary>
        public void Dispose()
        {
            if (Client.GameMain.GameStateMachine.GetInstance().IsCurrentStateEquals(EnumStateType.GameStateBattle))
            {
                Client.GameMain.GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateMain);
            }
            if (2 == DlgGameStart.singleton.CurrentLevelChoose)
            {
                DlgGameStart.singleton.CurrentLevelChoose = 1;
            }
            ItemManager.singleton.IsAllowUpdateItem = true;
        }

        [Fact]
        public void EnteringBattleShowsTheHudThenTheScenesOpponentsComeAndGatherCoins()
        {
            string[] parts = Split(HostRun.Run(TutorialDone(), Start + "\nframes 5\nscreen\nworld\nframes 800\nworld"));

            foreach (string dlg in new[] { "DlgBattleInfo", "DlgKillShow", "DlgControl", "DlgJoyStick", "DlgHeadInfo", "DlgMiniMap" })
            {
                Assert.Contains("\n" + dlg + "\n", parts[3]);
            }
            Assert.DoesNotContain("DlgLoading", parts[3]);
            Assert.Contains("Label_TimeCount \"3:00\"", parts[3]);
            Player role = Players(parts[4]).Single();
            Assert.True(role.Role);
            Assert.Equal("Player_" + Forms[role.Form] + "_01", role.Model);
            Assert.Contains("items: 72 (coins 60)", parts[4]);
            // scene 1: 3 + 2 + 1 + 1 opponents, one every 2 s, chasing coins
            List<Player> players = Players(parts[6]);
            Assert.Equal(8, players.Count);
            Assert.True(players.Where(p => !p.Role).Sum(p => p.Point) > 0);
        }

        [Fact]
        public void TheJoystickDragAndTheKeyboardAxesRunTheRoleTheirWay()
        {
            using (Session s = new Session(TutorialDone()))
            {
                s.Do(Start, "frames 5");
                Player before = s.Role();
                s.Do("press " + Mask, "drag " + Mask + " 60 0", "frames 30");
                Player right = s.Role();
                s.Do("release " + Mask, "axis 0 -1", "frames 30");
                Player down = s.Role();

                Assert.True(right.X - before.X > 2f && right.X - before.X > 2f * Math.Abs(right.Z - before.Z));
                Assert.True(right.Z - down.Z > 2f && right.Z - down.Z > 2f * Math.Abs(down.X - right.X));
            }
        }

        [Fact]
        public void BoostSpeedsTheRoleUpUntilStaminaRunsOutWithTheNoPowerTipAndRefillsAfterRelease()
        {
            // mid-arena, cleared of items (a coin refills, a trap stops the run), done before the first
            // opponent (born at 2 s at the soonest) loses its 3 s shield; a finger held on the button
            PlayerBase role = StartBattle();
            ClearItems();
            role.SetPosition(new Vector3(0f, role.Pos.y, 0f));
            IXUIButton boost = DlgControl.singleton.uiBehaviour.m_Button_ChangeSpeed;
            EngineHost.SetTouches(new[] { new Touch { position = GameScene.UICamera.WorldToScreenPoint(boost.CachedTransform.position) } });
            boost.CachedGameObject.SendMessage("OnPress", true);
            EngineHost.Steps(20);
            Assert.True(role.RealSpeed > 600 && role.AddedSpeedSkillTime < 1f);

            for (int i = 0; i < 200 && role.RealSpeed > 600; ++i)
            {
                EngineHost.Step();
            }
            Assert.Equal(600, role.RealSpeed);
            Assert.Equal(0f, role.AddedSpeedSkillTime);
            Assert.Equal("Out of stamina", DlgKillShow.singleton.uiBehaviour.m_RunSkillTipLabel.GetText());
            EngineHost.SetTouches(null);
            boost.CachedGameObject.SendMessage("OnPress", false);
            EngineHost.Steps(60);
            Assert.True(role.AddedSpeedSkillTime > 0f);
        }

        [Fact]
        public void ADashThatHitsNothingStiffensTheRoleThenTurnsItIntoTheFormThatBeatsItInTheEquippedSkin()
        {
            // the store's second row of skins is equipped, one for each form
            string save = TutorialDone();
            File.WriteAllText(Path.Combine(save, "store.txt"), "[" + string.Join(",", Enumerable.Range(1, 6).Select(id => string.Format(
                "{{\"id\":\"{0}\",\"type\":{1},\"btnstate\":{2}}}", id, (id - 1) % 3 + 1, id > 3 ? 3 : 2))) + "]");
            using (Session s = new Session(save))
            {
                s.Do(Start, "frames 5");
                Player before = s.Role();
                Assert.Equal("Player_" + Forms[before.Form] + "_02", before.Model);
                int next = (before.Form + 1) % 3 + 1;

                s.Do("press " + Control + "Button_Fire", "release " + Control + "Button_Fire", "frames 10");
                Player dashing = s.Role();
                Assert.Equal("eState_Attack", dashing.State);
                Assert.True(dashing.Z - before.Z > 2f);
                Assert.Matches("Progress_Duration 0\\.[0-9]", s.Do("screen"));
                Assert.Contains("FireSkillTipLabel \"Dash is not ready yet\"", s.Do("press " + Control + "Button_Fire", "screen"));

                s.Do("release " + Control + "Button_Fire", "frames 30");
                Player stiff = s.Role();
                Assert.Equal(before.Form, stiff.Form);
                Assert.Equal(0, stiff.Speed);

                s.Do("frames 30");
                Player changed = s.Role();
                Assert.Equal(next, changed.Form);
                Assert.Equal(600, changed.Speed);
                Assert.Equal("Player_" + Forms[next] + "_02", changed.Model);
                Assert.Contains("Sprite_NextType [" + ((next + 1) % 3 + 1) + "]", s.Do("screen"));
            }
        }

        [Fact]
        public void EatingCoinsRaisesThePointAndAcrossTheLevelThresholdTheLevelAndScale()
        {
            // on an arena cleared of items a moving coin, worth 3, is laid where the role runs: level 2 at once
            PlayerBase role = StartBattle();
            ClearItems();
            ItemManager.singleton.CreateNewItem(CommonDefine.MOVECOIN_ITEM_ID, role.Pos, 0);
            EngineHost.Steps(2);

            DataLevel level = DataLevelManager.Instance.GetDataById(2);
            Assert.Equal(level.Point, role.Point);
            Assert.Equal(2, role.Level);
            Assert.Equal(level.Scale / 100f, role.Scale, 2);
            // what was eaten comes back once the arena is topped up again
            Assert.Empty(ItemManager.singleton.MoveCoinItems);
            ItemManager.singleton.IsAllowUpdateItem = true;
            EngineHost.Steps(20);
            Assert.NotEmpty(ItemManager.singleton.MoveCoinItems);
        }

        [Fact]
        public void APickedSpeedItemGoesToTheItemButtonAndUsingItSpeedsTheRoleUp()
        {
            // scene 2 shows the item button; on an arena cleared of items a speed item is laid where the role runs
            PlayerBase role = StartBattle(2);
            ClearItems();
            ItemManager.singleton.CreateNewItem(101, role.Pos, 0);
            EngineHost.Steps(2);

            DlgControlBehaviour control = DlgControl.singleton.uiBehaviour;
            Assert.Equal(101, role.CurrentItem.Id);
            Assert.True(control.m_Button_Item.IsVisible() && control.m_Sprite_Item.IsVisible());
            Assert.Equal("item_speed", ((XUISprite)control.m_Sprite_Item).spriteName);
            Assert.StartsWith("Speed Boots", control.m_Label_ItemDesc.GetText());
            control.m_Button_Item.CachedGameObject.SendMessage("OnClick");
            Assert.Null(role.CurrentItem);
            Assert.Equal(600 + 400, role.RealSpeed);
            Assert.False(control.m_Sprite_Item.IsVisible());
        }

        [Fact]
        public void ADashIntoAWeakerAiKillsItDropsCoinsAndQueuesTheFirstKillTitle()
        {
            // an opponent of the form the role beats, made as the spawner makes them, is put 4 ahead of the
            // role (born running up) on an arena cleared of items; the role leads the scores, so no shutdown
            PlayerBase role = StartBattle();
            ClearItems();
            PlayerBase prey = PlayerManager.singleton.CreatePlayerAI(role.TypeId % 3 + 1, 0);
            prey.IsInProtect = false;
            Eat(prey, 30);
            Eat(role, 50);
            prey.SetPosition(role.Pos + new Vector3(0f, 0f, 4f));

            DlgControl.singleton.uiBehaviour.m_Button_Fire.CachedGameObject.SendMessage("OnPress", true);
            EngineHost.Steps(20);

            Assert.Equal(1u, role.KillCount);
            Assert.True(prey.IsDead);
            // 40 % of its 30 points drop as coins worth 2 each
            Assert.Equal(18, prey.Point);
            Assert.Contains(ItemManager.singleton.CoinItems.Values, i => i.TypeId == CommonDefine.DROP_COIN_ID);
            IXUIListItem feed = DlgKillShow.singleton.uiBehaviour.m_List_Show.GetItemByIndex(0);
            Assert.Equal("First Kill", ((IXUILabel)feed.GetUIObject("Label")).GetText());
        }

        [Fact]
        public void TheTopListHeadPlatesAndMinimapHoldEveryPlayer()
        {
            // the scene's seven opponents, made as the spawner makes them, 20 points apart (the role's 50 in
            // between); all 35 apart and held still, neither dashing nor boosting, on an arena cleared of items,
            // until the list's next refresh
            List<PlayerBase> all = new List<PlayerBase> { StartBattle() };
            ClearItems();
            Eat(all[0], 50);
            for (int i = 0; i < 7; ++i)
            {
                PlayerAI ai = (PlayerAI)PlayerManager.singleton.CreatePlayerAI(i % 3 + 1, 0);
                ai.IsAIUseFireSkill = ai.IsAIUseAddSpeedSkill = false;
                Eat(ai, 20 * i);
                all.Add(ai);
            }
            for (int i = 0; i < all.Count; ++i)
            {
                all[i].SetPosition(new Vector3(35f * (i % 3 - 1), all[0].Pos.y, 35f * (i / 3 - 1)));
                all[i].SetSpeed(0);
            }
            for (int i = 0; i < 500 && DlgBattleInfo.singleton.uiBehaviour.m_Label_MyScore.GetText() != "50"; ++i)
            {
                EngineHost.Step();
            }
            List<Player> players = Players(Print(WorldView.Print));
            string screen = Print(() => ScreenView.Print(GameScene.UIRoot));

            string top = Section(screen, "DlgBattleInfo");
            Assert.Equal(players.OrderByDescending(p => p.Point).Take(5).Select(p => p.Name + " " + p.Point),
                Regex.Matches(top, "  Label \"(.*)\"\n *Label_Score \"(\\d+)\"").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value));
            Assert.Equal("5", Regex.Match(top, "Label_MyRank \"(\\d+)\"").Groups[1].Value);
            foreach (string dlg in new[] { "DlgHeadInfo", "DlgMiniMap" })
            {
                int[] ids = Regex.Matches(Section(screen, dlg), "Item\\d+ #(\\d+)").Select(m => int.Parse(m.Groups[1].Value)).OrderBy(x => x).ToArray();
                Assert.Equal(players.Select(p => p.Id).OrderBy(x => x), ids);
            }
        }

        [Fact]
        public void APlayerBelowTheFloorDiesWithFortyPercentFewerPoints()
        {
            PlayerBase role = StartBattle();
            // born running: its Run state was entered (FAULTS.md D4)
            Assert.Equal("MOVE02", role.Body.Find("Model").GetComponent<Animation>().playingClip);

            Eat(role, 10);
            role.SetPosition(new Vector3(role.Pos.x, -3f, role.Pos.z));
            EngineHost.Steps(15);
            Assert.True(role.IsDead);
            Assert.Equal(6, role.Point);
            Assert.Equal(2, role.Level);
            Assert.True(role.StateManager.CheckIsCurrentState(EnumState.eState_Dead));
        }

        /// <summary>
        /// In-process, on the host's scene with a fresh save (scene 2 unlocked): the arrow to the scene
        /// (the left one stops at 1), Button_StartPlay, and the scene loaded. A battle an earlier test
        /// left is ended first, while its scene is still there.
        /// </summary>
        private PlayerBase StartBattle(int scene = 1)
        {
            Dispose();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", TutorialDone());
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("isTutorialFinish", "true");
            PlayerPrefs.SetInt("killtotal", 60);
            EngineHost.Reset();
            // a new game's item pools and top list clock: an earlier battle's pooled items and its time
            // went with the reset
            typeof(Common.Singleton<ItemManager>).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(DlgBattleInfo).GetField("m_fLastUpdateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(DlgBattleInfo.singleton, 0f);
            GameScene.Build();
            EngineHost.Steps(5);
            DlgGameStart.singleton.SetVisible(true);
            DlgGameStartBehaviour start = DlgGameStart.singleton.uiBehaviour;
            (1 == scene ? start.m_Button_LeftSwitch : start.m_Button_RightSwitch).CachedGameObject.SendMessage("OnClick");
            start.m_Button_StartPlay.CachedGameObject.SendMessage("OnClick");
            EngineHost.Steps(5);
            return PlayerRole.singleton.PlayerBase;
        }

        /// <summary>
        /// Clears the arena of items and stops their spawning, so none lies in a run's way.
        /// </summary>
        private static void ClearItems()
        {
            ItemManager.singleton.IsAllowUpdateItem = false;
            ItemManager.singleton.DeleteAll();
        }

        private static void Eat(PlayerBase player, int coins)
        {
            DataItem coin = DataItemManager.Instance.GetDataById(CommonDefine.COIN_ITEM_ID);
            for (int i = 0; i < coins; ++i)
            {
                ItemManager.singleton.ProcessPlayerItem(coin, player);
            }
        }

        /// <summary>
        /// What one of the host's views (`world`, `screen`) prints of the in-process game.
        /// </summary>
        private static string Print(Action view)
        {
            TextWriter console = Console.Out;
            StringWriter text = new StringWriter();
            Console.SetOut(text);
            view();
            Console.SetOut(console);
            return text.ToString();
        }

        private static string TutorialDone()
        {
            return HostRun.NewSave(new Dictionary<string, object> { { "isTutorialFinish", "true" } });
        }

        /// <summary>
        /// The host's output cut at each echoed command: part i + 1 is what command i printed.
        /// </summary>
        private static string[] Split(string output)
        {
            return ("\n" + output).Split(new[] { "\n> " }, StringSplitOptions.None);
        }

        /// <summary>
        /// A dialog's lines in `screen`'s output, up to the next dialog.
        /// </summary>
        private static string Section(string screen, string dlg)
        {
            return Regex.Match(screen, "(?m)^" + dlg + "\n(  .*\n?)*").Value;
        }

        private static List<Player> Players(string world)
        {
            return Regex.Matches(world, "  (\\d+) \"(.*)\"( role)? form=(\\d) point=(\\d+) level=\\d+ state=(\\w+) pos=\\(([-\\d.]+),[-\\d.]+,([-\\d.]+)\\) scale=[\\d.]+ speed=(-?\\d+) kills=\\d+ stamina=[\\d.]+ item=\\d+ model=(\\S*)")
                .Select(m => new Player
                {
                    Id = int.Parse(m.Groups[1].Value), Name = m.Groups[2].Value, Role = m.Groups[3].Success, Form = int.Parse(m.Groups[4].Value),
                    Point = int.Parse(m.Groups[5].Value), State = m.Groups[6].Value, X = Number(m.Groups[7].Value), Z = Number(m.Groups[8].Value),
                    Speed = int.Parse(m.Groups[9].Value), Model = m.Groups[10].Value,
                }).ToList();
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private class Player
        {
            public int Id;
            public string Name;
            public bool Role;
            public int Form;
            public int Point;
            public string State;
            public float X;
            public float Z;
            public int Speed;
            public string Model;
        }

        /// <summary>
        /// The host kept open: commands go in as the player decides them from what the last `world` showed.
        /// </summary>
        private sealed class Session : IDisposable
        {
            private readonly Process m_process;

            public Session(string save)
            {
                string host = typeof(GameScene).Assembly.Location;
                ProcessStartInfo info = new ProcessStartInfo("dotnet");
                info.ArgumentList.Add(host);
                info.WorkingDirectory = Path.GetDirectoryName(host);
                info.Environment["GAME_DATA_DIR"] = save;
                info.RedirectStandardInput = true;
                info.RedirectStandardOutput = true;
                m_process = Process.Start(info);
            }

            /// <summary>
            /// Runs the commands and returns what they printed (an empty `frames 0` marks the end).
            /// </summary>
            public string Do(params string[] commands)
            {
                foreach (string command in commands.Concat(new[] { "frames 0" }))
                {
                    m_process.StandardInput.WriteLine(command);
                }
                m_process.StandardInput.Flush();
                List<string> lines = new List<string>();
                while (true)
                {
                    System.Threading.Tasks.Task<string> read = m_process.StandardOutput.ReadLineAsync();
                    Assert.True(read.Wait(60000) && null != read.Result, "the host stopped answering");
                    if (read.Result == "> frames 0")
                    {
                        return string.Join("\n", lines);
                    }
                    lines.Add(read.Result);
                }
            }

            public Player Role()
            {
                return Players(Do("world")).Single(p => p.Role);
            }

            public void Dispose()
            {
                m_process.StandardInput.WriteLine("quit");
                m_process.StandardInput.Close();
                if (!m_process.WaitForExit(30000))
                {
                    m_process.Kill();
                }
                m_process.Dispose();
            }
        }
    }
}
