using System;
using System.Collections.Generic;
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
using static Tests.InProcess;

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

        public void Dispose()
        {
            Leave();
        }

        [Fact]
        public void EnteringBattleShowsTheHudThenTheScenesOpponentsComeAndGatherCoins()
        {
            string[] worlds = HostRun.Run(TutorialDone(), Start + "\nframes 5\nscreen\nworld\nframes 800\nworld").Split("> world\n");
            string screen = Screen.All(worlds[0])[0];

            foreach (string dlg in new[] { "DlgBattleInfo", "DlgKillShow", "DlgControl", "DlgJoyStick", "DlgHeadInfo", "DlgMiniMap" })
            {
                Assert.NotNull(Screen.Dialog(screen, dlg));
            }
            Assert.DoesNotContain("DlgLoading", screen);
            Assert.Equal("3:00", Screen.Text(screen, "Label_TimeCount"));
            Player role = World.Parse(worlds[1]).Players.Single();
            Assert.True(role.Role);
            Assert.Equal("Player_" + Forms[role.Form] + "_01", role.Model);
            Assert.Contains("items: 72 (coins 60)", worlds[1]);
            // scene 1: 3 + 2 + 1 + 1 opponents, one every 2 s, chasing coins
            List<Player> players = World.Parse(worlds[2]).Players;
            Assert.Equal(8, players.Count);
            Assert.True(players.Where(p => !p.Role).Sum(p => p.Point) > 0);
        }

        [Fact]
        public void TheJoystickDragAndTheKeyboardAxesRunTheRoleTheirWay()
        {
            using (Session s = new Session(TutorialDone()))
            {
                s.Do(Start, "frames 5");
                string seen = s.Do("world");
                Player before = World.Parse(seen).Role;
                // as a player would, the run keeps clear of the traps (item 303) that stop it: right then down,
                // or else left then up
                int way = Regex.Matches(seen, "item 303 pos=\\(([-\\d.]+),[-\\d.]+,([-\\d.]+)\\)").Any(m =>
                {
                    float dx = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) - before.X;
                    float dz = float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) - before.Z;
                    return dx > -3f && dx < 8f && dz > -8f && dz < 3f;
                }) ? -1 : 1;
                s.Do("press " + Mask, "drag " + Mask + " " + 60 * way + " 0", "frames 30");
                Player right = s.World().Role;
                s.Do("release " + Mask, "axis 0 " + -way, "frames 30");
                Player down = s.World().Role;

                Assert.True(way * (right.X - before.X) > 2f && way * (right.X - before.X) > 2f * Math.Abs(right.Z - before.Z));
                Assert.True(way * (right.Z - down.Z) > 2f && way * (right.Z - down.Z) > 2f * Math.Abs(down.X - right.X));
            }

            // a press beside the stick's centre puts the knob under the finger
            StartBattle();
            DlgJoyStickBehaviour joy = DlgJoyStick.singleton.uiBehaviour;
            Vector3 finger = GameScene.UICamera.WorldToScreenPoint(joy.m_Sprite_Mask.CachedTransform.position) + new Vector3(10f, 0f, 0f);
            EngineHost.SetMousePosition(finger);
            joy.m_Sprite_Mask.CachedGameObject.SendMessage("OnPress", true);
            EngineHost.Step();
            Assert.Equal(finger.x, GameScene.UICamera.WorldToScreenPoint(joy.m_Sprite_Joy.CachedTransform.position).x, 1);
        }

        [Fact]
        public void BoostSpeedsTheRoleUpUntilStaminaRunsOutWithTheNoPowerTipAndRefillsAfterRelease()
        {
            // mid-arena, cleared of items (a coin refills, a trap stops the run), done before the first
            // opponent (born at 2 s at the soonest) loses its 3 s shield; a finger held on the button
            PlayerBase role = StartBattle();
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
                Player before = s.World().Role;
                Assert.Equal("Player_" + Forms[before.Form] + "_02", before.Model);
                int next = (before.Form + 1) % 3 + 1;

                s.Do("press " + Control + "Button_Fire", "release " + Control + "Button_Fire", "frames 10");
                Player dashing = s.World().Role;
                Assert.Equal("eState_Attack", dashing.State);
                Assert.True(dashing.Z - before.Z > 2f);
                Assert.Matches("Progress_Duration 0\\.[0-9]", s.Do("screen"));
                Assert.Contains("FireSkillTipLabel \"Dash is not ready yet\"", s.Do("press " + Control + "Button_Fire", "screen"));

                s.Do("release " + Control + "Button_Fire", "frames 30");
                Player stiff = s.World().Role;
                Assert.Equal(before.Form, stiff.Form);
                Assert.Equal(0, stiff.Speed);

                s.Do("frames 30");
                World changed = s.World();
                Assert.Equal(next, changed.Role.Form);
                Assert.Equal(600, changed.Role.Speed);
                Assert.Equal("Player_" + Forms[next] + "_02", changed.Role.Model);
                Assert.Contains("Sprite_NextType [" + ((next + 1) % 3 + 1) + "]", changed.Screen);
            }
        }

        [Fact]
        public void EatingCoinsRaisesThePointAndAcrossTheLevelThresholdTheLevelAndScale()
        {
            // on an arena cleared of items a moving coin, worth 3, is laid where the role runs: level 2 at once
            PlayerBase role = StartBattle();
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
            // and the random items are topped up to the scene's count beside the moving coins
            EngineHost.Steps(100);
            string world = Printed(WorldView.Print);
            Assert.Equal(DataSceneManager.Instance.GetDataBySceneId(1).ItemCount, Regex.Matches(world, "item (\\d+) ").Count(m => m.Groups[1].Value != "302"));
        }

        [Fact]
        public void APickedItemGoesToTheItemButtonAndUsingItSpeedsTheRoleUpOrTurnsItIntoTheStar()
        {
            // scene 2 shows the item button; on an arena cleared of items a speed item is laid where the role runs
            PlayerBase role = StartBattle(2);
            int form = role.TypeId;
            ItemManager.singleton.CreateNewItem(101, role.Pos, 0);
            EngineHost.Steps(2);

            DlgControlBehaviour control = DlgControl.singleton.uiBehaviour;
            Assert.Equal(101, role.CurrentItem.Id);
            Assert.True(control.m_Button_Item.IsVisible() && control.m_Sprite_Item.IsVisible());
            Assert.Equal("item_speed", ((XUISprite)control.m_Sprite_Item).spriteName);
            Assert.StartsWith("Speed Boots", control.m_Label_ItemDesc.GetText());
            Click(control.m_Button_Item);
            Assert.Null(role.CurrentItem);
            Assert.Equal(600 + 400, role.RealSpeed);
            Assert.False(control.m_Sprite_Item.IsVisible());

            // the star (used with an opponent in its range) swaps the running role's model for the star's,
            // which runs on
            Opponent(1, role.Pos + new Vector3(10f, 0f, 0f));
            ItemManager.singleton.CreateNewItem(106, role.Pos, 0);
            EngineHost.Steps(2);
            Click(control.m_Button_Item);
            Assert.Equal("Player_Star_01(Clone)", role.Body.name);
            Assert.Matches("^MOVE0[123]$", role.Body.Find("Model").GetComponent<Animation>().playingClip);

            // a second star while the first lasts, and a second shield 2 s into the first: the second shield
            // lasts its own time, and the star ends in the form the role had before the first
            foreach (int item in new[] { 106, 103 })
            {
                ItemManager.singleton.CreateNewItem((uint)item, role.Pos, 0);
                EngineHost.Steps(2);
                Click(control.m_Button_Item);
            }
            role.SetPosition(Vector3.zero);
            EngineHost.Steps(100);
            ItemManager.singleton.CreateNewItem(103, role.Pos, 0);
            EngineHost.Steps(2);
            Click(control.m_Button_Item);
            role.SetPosition(Vector3.zero);
            EngineHost.Steps(175);
            Assert.True(role.IsInProtect);
            Assert.Equal(form, role.TypeId);
        }

        [Fact]
        public void ADashIntoAWeakerAiKillsItDropsCoinsAndQueuesTheFirstKillTitle()
        {
            // an opponent of the form the role beats is put 4 ahead of the role (born running up) on an arena
            // cleared of items; the role leads the scores, so no shutdown. The drop's coins go to random spots,
            // and one under a body is skipped: the engine's random numbers are seeded for the same spots each run.
            PlayerBase role = StartBattle();
            UnityEngine.Random.InitState(7);
            PlayerBase prey = Opponent(role.TypeId % 3 + 1, role.Pos + new Vector3(0f, 0f, 4f));
            prey.IsInProtect = false;
            Eat(prey, 30);
            Eat(role, 50);
            // a drop speed that is no whole number steps past the landing point's window
            Config.ConfigManager.singleton.MyConfigData.DropGoldSpeed = 20.5f;

            DlgControl.singleton.uiBehaviour.m_Button_Fire.CachedGameObject.SendMessage("OnPress", true);
            EngineHost.Steps(20);

            Assert.Equal(1u, role.KillCount);
            Assert.True(prey.IsDead);
            // 40 % of its 30 points drop as coins worth 2 each
            Assert.Equal(18, prey.Point);
            Assert.Contains(ItemManager.singleton.CoinItems.Values, i => i.TypeId == CommonDefine.DROP_COIN_ID);
            EngineHost.Steps(100);
            Assert.Contains(ItemManager.singleton.CoinItems.Values, i => i.TypeId == CommonDefine.DROP_COIN_ID);
            Assert.All(ItemManager.singleton.CoinItems.Values, i => Assert.Equal(0f, i.Behaviour.TransCached.position.y, 2));
            IXUIListItem feed = DlgKillShow.singleton.uiBehaviour.m_List_Show.GetItemByIndex(0);
            Assert.Equal("First Kill", ((IXUILabel)feed.GetUIObject("Label")).GetText());
        }

        [Fact]
        public void AnAiRunningPastTheFloorsEdgeIsTurnedBackByTheDangerBandAndLives()
        {
            // eight opponents that neither chase, flee nor dash run out over the four edges of an arena cleared of
            // items. The band turns each one back on its reversed heading, but a probe made while the body still
            // faces out reverses it again, so only some come back, and which ones the seeded random numbers
            // decide; without the band all of them fall.
            PlayerBase role = StartBattle();
            UnityEngine.Random.InitState(7);
            role.SetPosition(Vector3.zero);
            Vector2[] outward = { new Vector2(0.6f, 0.8f), new Vector2(-0.8f, 0.6f), new Vector2(-0.6f, -0.8f), new Vector2(0.8f, -0.6f) };
            List<PlayerAI> ais = new List<PlayerAI>();
            for (int i = 0; i < 8; ++i)
            {
                PlayerAI ai = (PlayerAI)PlayerManager.singleton.CreatePlayerAI(1 + i % 3, 0);
                ai.IsAIUseFireSkill = ai.IsAIUseAddSpeedSkill = false;
                ai.SearchRange = ai.WarningRange = 0f;
                Vector2 dir = outward[i % 4];
                Vector2 pos = dir * 40f + new Vector2(-dir.y, dir.x) * (i < 4 ? 12f : -12f);
                ai.SetPosition(new Vector3(pos.x, 0f, pos.y));
                ai.SetDirection(dir);
                ais.Add(ai);
            }
            bool[] onBand = new bool[8];
            bool[] died = new bool[8];
            for (int step = 0; step < 400; ++step)
            {
                EngineHost.Step();
                for (int i = 0; i < 8; ++i)
                {
                    Vector3 pos = ais[i].Pos;
                    died[i] |= ais[i].IsDead;
                    onBand[i] |= !ais[i].IsDead && pos.y > -0.01f && FromCentre(pos) > 43.5f;
                }
            }

            // past the floor's edge on the band, then back on the floor, never having fallen
            Assert.Contains(Enumerable.Range(0, 8), i => onBand[i] && !died[i] && FromCentre(ais[i].Pos) < 43.5f);
        }

        [Fact]
        public void AMovingCoinThatRanPastTheBandIsTurnedBackOverTheFloor()
        {
            // a moving coin probes the ground 2 ahead only every 2 s, so it may cross the 3-unit band in between.
            // Sixteen are laid on an arena cleared of items, then put 2.5 past the band's edges running on out, the
            // players held still in the middle: only the DangerArea beyond the band turns them, each time at
            // random, so a few of them come back over the floor within 30 s.
            PlayerBase role = StartBattle();
            UnityEngine.Random.InitState(7);
            foreach (PlayerBase player in PlayerManager.singleton.ListAllPlayer)
            {
                player.SetPosition(new Vector3(0f, 0f, player == role ? 0f : 5f));
                player.SetSpeed(0);
            }
            for (int i = 0; i < 16; ++i)
            {
                ItemManager.singleton.CreateNewItem(CommonDefine.MOVECOIN_ITEM_ID, new Vector3(i, 0f, 0f), i);
            }
            List<ItemBehaviour> coins = ItemManager.singleton.MoveCoinItems.Values.Select(item => item.Behaviour).ToList();
            for (int i = 0; i < 16; ++i)
            {
                // four 49 out from the floor's centre (-1.5, -1.5) over each edge, 10 apart, turned a quarter each edge
                Vector2 pos = new Vector2(i / 4 * 10f - 15f, 49f);
                Vector2 dir = new Vector2(0.6f, 0.8f);
                for (int turn = 0; turn < i % 4; ++turn)
                {
                    pos = new Vector2(-pos.y, pos.x);
                    dir = new Vector2(-dir.y, dir.x);
                }
                coins[i].TransCached.position = new Vector3(pos.x - 1.5f, 0f, pos.y - 1.5f);
                coins[i].SetDirection(dir);
            }
            bool backOnFloor = false;
            for (int step = 0; step < 1500 && !backOnFloor; ++step)
            {
                EngineHost.Step();
                backOnFloor = coins.Exists(coin => FromCentre(coin.TransCached.position) < 43.5f);
            }

            Assert.True(backOnFloor);
        }

        [Fact]
        public void TheTopListHeadPlatesAndMinimapHoldEveryPlayer()
        {
            // the scene's seven opponents 20 points apart (the role's 50 in between), all 35 apart and held
            // still on an arena cleared of items, until the list's next refresh
            PlayerBase role = StartBattle();
            role.SetPosition(new Vector3(-35f, role.Pos.y, -35f));
            role.SetSpeed(0);
            Eat(role, 50);
            for (int i = 1; i < 8; ++i)
            {
                Eat(Opponent(i % 3 + 1, new Vector3(35f * (i % 3 - 1), role.Pos.y, 35f * (i / 3 - 1))), 20 * (i - 1));
            }
            for (int i = 0; i < 500 && DlgBattleInfo.singleton.uiBehaviour.m_Label_MyScore.GetText() != "50"; ++i)
            {
                EngineHost.Step();
            }
            List<Player> players = World.Parse(Printed(WorldView.Print)).Players;
            string screen = Printed(() => ScreenView.Print(GameScene.UIRoot));

            string top = Screen.Dialog(screen, "DlgBattleInfo");
            Assert.Equal(players.OrderByDescending(p => p.Point).Take(5).Select(p => p.Name + " " + p.Point),
                Regex.Matches(top, "  Label \"(.*)\"\n *Label_Score \"(\\d+)\"").Select(m => m.Groups[1].Value + " " + m.Groups[2].Value));
            Assert.Equal("5", Regex.Match(top, "Label_MyRank \"(\\d+)\"").Groups[1].Value);
            foreach (string dlg in new[] { "DlgHeadInfo", "DlgMiniMap" })
            {
                int[] ids = Regex.Matches(Screen.Dialog(screen, dlg), "Item\\d+ #(\\d+)").Select(m => int.Parse(m.Groups[1].Value)).OrderBy(x => x).ToArray();
                Assert.Equal(players.Select(p => p.Id).OrderBy(x => x), ids);
            }
        }

        /// <summary>
        /// How far a point lies from the floor's centre (-1.5, -1.5), along x or z: the floor reaches 43.5, the
        /// DangerArea band around it 46.5.
        /// </summary>
        private static float FromCentre(Vector3 pos)
        {
            return Mathf.Max(Mathf.Abs(pos.x + 1.5f), Mathf.Abs(pos.z + 1.5f));
        }

        private static string TutorialDone()
        {
            return HostRun.NewSave(new Dictionary<string, object> { { "isTutorialFinish", "true" } });
        }
    }
}
