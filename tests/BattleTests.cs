using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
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
    /// The battle (jobs 10–19 and 22) from the host as a player plays it: Button_StartPlay, then the
    /// joystick or the axes, boost, fire and item buttons, steering by what `world` shows.
    /// </summary>
    public class BattleTests : IDisposable
    {
        private const string Start = "click DlgGameStart/Anchor_CenterFrist/Button_StartPlay";
        private const string Control = "DlgControl/Anchor_BottomRight/Anchor_Offset/";
        private const string Mask = "DlgJoyStick/Anchor_BottomLeft/Group_Joy/Sprite_Mask";
        private static readonly string[] Forms = { "", "Stone", "Clipper", "Cloth" };

        /// <summary>
        /// An in-process battle is ended while its scene is still there, so the next test starts clean.
        /// </summary>
        public void Dispose()
        {
            if (Client.GameMain.GameStateMachine.GetInstance().IsCurrentStateEquals(EnumStateType.GameStateBattle))
            {
                Client.GameMain.GameStateMachine.GetInstance().ChangeState(EnumStateType.GameStateMain);
            }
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
            using (Session s = new Session(TutorialDone()))
            {
                s.Do(Start, "frames 5", "press " + Control + "Button_ChangeSpeed", "frames 20");
                Player boosted = s.Role();
                Assert.True(boosted.Speed > 600 && boosted.Stamina < 1f);

                Player spent = s.Until(w => w.Role.Speed == 600, "frames 1");
                Assert.Equal(0f, spent.Stamina);
                Assert.Contains("RunSkillTipLabel \"Out of stamina\"", s.Do("screen"));
                s.Do("release " + Control + "Button_ChangeSpeed", "frames 100");
                Assert.True(s.Role().Stamina > 0f);
            }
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
            using (Session s = new Session(TutorialDone()))
            {
                s.Do(Start, "frames 5");
                // a moving coin is worth 3: level 2 at once
                Player grown = s.Chase(w => w.Items.Where(i => i.Id == CommonDefine.MOVECOIN_ITEM_ID), w => w.Role.Point >= 3);

                string[][] levels = File.ReadAllLines(Path.Combine(HostDir(), "Assets/StreamingAssets/table/DataLevel.txt")).Skip(1).Select(l => l.Split('\t')).ToArray();
                string[] level = levels.Last(row => int.Parse(row[1]) <= grown.Point);
                Assert.True(grown.Level >= 2);
                Assert.Equal(int.Parse(level[0]), grown.Level);
                Assert.Equal(int.Parse(level[2]) / 100f, grown.Scale, 2);
                // what was eaten comes back
                s.Do("frames 20");
                Assert.Equal(4, s.World().Items.Count(i => i.Id == CommonDefine.MOVECOIN_ITEM_ID));
            }
        }

        [Fact]
        public void APickedSpeedItemGoesToTheItemButtonAndUsingItSpeedsTheRoleUp()
        {
            // scene 2 (unlocked at 50 kills) shows the item button
            using (Session s = new Session(HostRun.NewSave(new Dictionary<string, object> { { "isTutorialFinish", "true" }, { "killtotal", 60 } })))
            {
                s.Do("click DlgGameStart/Anchor_Center/Button_RightSwitch", "frames 30", Start, "frames 5");
                s.Chase(w => w.Items.Where(i => i.Id == 101), w => w.Role.Item == 101);

                string screen = s.Do("axis 0 0", "screen");
                Assert.Contains("Button_Item (button)\n    Sprite_Item [item_speed]\n    Label_ItemDesc \"Speed Boots", screen);
                s.Do("click " + Control + "Button_Item");
                Player fast = s.Role();
                Assert.Equal(0, fast.Item);
                Assert.Equal(600 + 400, fast.Speed);
                Assert.DoesNotContain("Sprite_Item", s.Do("screen"));
            }
        }

        [Fact]
        public void ADashIntoAWeakerAiKillsItDropsCoinsAndQueuesTheFirstKillTitle()
        {
            // in-process: an opponent of the form the role beats, made as the spawner makes them, is put
            // 4 ahead of the role (born running up); the role leads the scores, so this is no shutdown
            PlayerBase role = StartBattle();
            PlayerBase prey = PlayerManager.singleton.CreatePlayerAI(role.TypeId % 3 + 1, 0);
            prey.IsInProtect = false;
            Eat(prey, 30);
            Eat(role, 50);
            prey.SetPosition(role.Pos + new Vector3(0f, 0f, 4f));

            DlgControl.singleton.uiBehaviour.m_Button_Fire.CachedGameObject.SendMessage("OnPress", true);
            EngineHost.Steps(20);

            Assert.Equal(1u, role.KillCount);
            Assert.True(prey.IsDead);
            // 40 % of its 30 points (or a coin or two more, eaten on the way) drop as coins worth 2 each
            Assert.InRange(prey.Point, 18, 20);
            Assert.Contains(ItemManager.singleton.CoinItems.Values, i => i.TypeId == CommonDefine.DROP_COIN_ID);
            IXUIListItem feed = DlgKillShow.singleton.uiBehaviour.m_List_Show.GetItemByIndex(0);
            Assert.Equal("First Kill", ((IXUILabel)feed.GetUIObject("Label")).GetText());
        }

        [Fact]
        public void TheTopListHeadPlatesAndMinimapHoldEveryPlayer()
        {
            string[] parts = Split(HostRun.Run(TutorialDone(), Start + "\nframes 800\nworld\nscreen"));
            List<Player> players = Players(parts[3]);
            List<Player> alive = players.Where(p => p.State != "eState_Dead").ToList();
            string screen = parts[4];

            string top = Section(screen, "DlgBattleInfo");
            int[] scores = Regex.Matches(top, "Label_Score \"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.Equal(Math.Min(5, players.Count), scores.Length);
            Assert.Equal(scores.OrderByDescending(x => x), scores);
            int rank = int.Parse(Regex.Match(top, "Label_MyRank \"(\\d+)\"").Groups[1].Value);
            Assert.InRange(rank, 1, players.Count);
            foreach (string dlg in new[] { "DlgHeadInfo", "DlgMiniMap" })
            {
                int[] ids = Regex.Matches(Section(screen, dlg), "Item\\d+ #(\\d+)").Select(m => int.Parse(m.Groups[1].Value)).OrderBy(x => x).ToArray();
                Assert.Equal(alive.Select(p => p.Id).OrderBy(x => x), ids);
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
        /// In-process, on the host's scene with a fresh save: Button_StartPlay, and the scene loaded. A
        /// battle an earlier test left is ended first, while its scene is still there.
        /// </summary>
        private PlayerBase StartBattle()
        {
            Dispose();
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", TutorialDone());
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("isTutorialFinish", "true");
            EngineHost.Reset();
            GameScene.Build();
            EngineHost.Steps(5);
            DlgGameStart.singleton.SetVisible(true);
            DlgGameStart.singleton.uiBehaviour.m_Button_StartPlay.CachedGameObject.SendMessage("OnClick");
            EngineHost.Steps(5);
            return PlayerRole.singleton.PlayerBase;
        }

        private static void Eat(PlayerBase player, int coins)
        {
            DataItem coin = DataItemManager.Instance.GetDataById(CommonDefine.COIN_ITEM_ID);
            for (int i = 0; i < coins; ++i)
            {
                ItemManager.singleton.ProcessPlayerItem(coin, player);
            }
        }

        private static string TutorialDone()
        {
            return HostRun.NewSave(new Dictionary<string, object> { { "isTutorialFinish", "true" } });
        }

        private static string HostDir()
        {
            return Path.GetDirectoryName(typeof(GameScene).Assembly.Location);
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
            return Regex.Match(screen, "\n" + dlg + "\n(  .*\n?)*").Value;
        }

        private static List<Player> Players(string world)
        {
            return Regex.Matches(world, "  (\\d+) \"(.*)\"( role)? form=(\\d) point=(\\d+) level=(\\d+) state=(\\w+) pos=\\(([-\\d.]+),[-\\d.]+,([-\\d.]+)\\) scale=([\\d.]+) speed=(-?\\d+) kills=(\\d+) stamina=([\\d.]+) item=(\\d+) model=(\\S*)")
                .Select(m => new Player
                {
                    Id = int.Parse(m.Groups[1].Value), Role = m.Groups[3].Success, Form = int.Parse(m.Groups[4].Value), Point = int.Parse(m.Groups[5].Value),
                    Level = int.Parse(m.Groups[6].Value), State = m.Groups[7].Value, X = Number(m.Groups[8].Value), Z = Number(m.Groups[9].Value),
                    Scale = Number(m.Groups[10].Value), Speed = int.Parse(m.Groups[11].Value), Kills = int.Parse(m.Groups[12].Value),
                    Stamina = Number(m.Groups[13].Value), Item = int.Parse(m.Groups[14].Value), Model = m.Groups[15].Value,
                }).ToList();
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private class Position
        {
            public int Id;
            public float X;
            public float Z;
        }

        private class Player : Position
        {
            public bool Role;
            public int Form;
            public int Point;
            public int Level;
            public string State;
            public float Scale;
            public int Speed;
            public int Kills;
            public float Stamina;
            public int Item;
            public string Model;
        }

        private class World
        {
            public List<Player> Players;
            public List<Position> Items;
            public Player Role { get { return Players.Single(p => p.Role); } }
        }

        /// <summary>
        /// The host kept open: commands go in as the player decides them from what the last `world` showed.
        /// </summary>
        private sealed class Session : IDisposable
        {
            private readonly Process m_process;

            public Session(string save)
            {
                ProcessStartInfo info = new ProcessStartInfo("dotnet");
                info.ArgumentList.Add(typeof(GameScene).Assembly.Location);
                info.WorkingDirectory = HostDir();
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

            public World World()
            {
                string world = Do("world");
                return new World
                {
                    Players = Players(world),
                    Items = Regex.Matches(world, "  item (\\d+) pos=\\(([-\\d.]+),[-\\d.]+,([-\\d.]+)\\)")
                        .Select(m => new Position { Id = int.Parse(m.Groups[1].Value), X = Number(m.Groups[2].Value), Z = Number(m.Groups[3].Value) }).ToList(),
                };
            }

            public Player Role()
            {
                return World().Role;
            }

            /// <summary>
            /// Runs the command until done holds; returns the role then.
            /// </summary>
            public Player Until(Func<World, bool> done, string command)
            {
                for (int i = 0; i < 600; ++i)
                {
                    World w = World();
                    if (done(w))
                    {
                        return w.Role;
                    }
                    Do(command);
                }
                throw new Xunit.Sdk.XunitException("never came: " + Do("world"));
            }

            /// <summary>
            /// Steers the role with the axes every 5 frames until done holds: away from a near player of the
            /// form that beats it, else toward the nearest target, else back to the middle of the arena;
            /// revives the role if it is knocked out.
            /// </summary>
            public Player Chase(Func<World, IEnumerable<Position>> targets, Func<World, bool> done)
            {
                return Until(w =>
                {
                    Player role = w.Role;
                    if (done(w))
                    {
                        return true;
                    }
                    if (role.State == "eState_Dead")
                    {
                        // knocked out: the continue prompt comes after 1.3 s, and Revive brings the role back
                        Do("frames 70", "click DlgContinue/Button_Reborn");
                        return false;
                    }
                    Func<Position, float> distance = t => (float)Math.Sqrt((t.X - role.X) * (t.X - role.X) + (t.Z - role.Z) * (t.Z - role.Z));
                    Position threat = w.Players.Where(p => p.State != "eState_Dead" && (p.Form - role.Form + 3) % 3 == 2 && distance(p) < 8f).FirstOrDefault();
                    Position target = targets(w).OrderBy(distance).FirstOrDefault() ?? new Position { X = 3f, Z = 3f };
                    Position to = threat ?? target;
                    float sign = null == threat ? 1f : -1f, d = Math.Max(distance(to), 0.1f);
                    Do(string.Format(CultureInfo.InvariantCulture, "axis {0:0.000} {1:0.000}", sign * (to.X - role.X) / d, sign * (to.Z - role.Z) / d));
                    return false;
                }, "frames 5");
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
