using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Client.Item;
using Client.Player;
using Client.UI;
using Client.UI.UICommon;
using Game;
using Game.Data;
using UnityEngine;
using Xunit;
using static Tests.InProcess;

namespace Tests
{
    /// <summary>
    /// Death (DlgContinue: revive or exit) and the match end (DlgSettlement, DlgGameEnd, play again or
    /// home), from the host as a player plays, or in-process on the host's scene with the saves in a
    /// fresh folder.
    /// </summary>
    public class MatchEndTests : IDisposable
    {
        public void Dispose()
        {
            Leave();
        }

        [Fact]
        public void ANewPlayerPlaysAMatchToItsEndCollectsTheCoinsAndIsBackInTheMenuWithThem()
        {
            string save = HostRun.NewSave(new Dictionary<string, object> { { "isTutorialFinish", "true" }, { "Coin", 100 }, { "killtotal", 7 } });
            // the match: config gametime at 50 frames a second, and the loading
            Config.ConfigManager.singleton.Init();
            int frames = Config.ConfigManager.singleton.MyConfigData.GameTime * 50 + 150;
            string output = HostRun.Run(save, "click DlgGameStart/Anchor_CenterFrist/Button_StartPlay\nframes " + frames + "\nscreen\nframes 700\nscreen\n"
                + "click DlgSettlement/Anchor_Center/Button_AD\nframes 400\nscreen\nclick DlgSettlement/Anchor_Center/Button_Gain\nscreen\n"
                + "click DlgGameEnd/Anchor_Bottom/Button_Quit\nframes 5\nscreen\n");
            string[] screens = Screen.All(output);

            // at 0 the settlement: the tier DataBonus gives the match's score, its multiple, the coins counted up
            DataManager.singleton.Init();
            uint score = uint.Parse(Regex.Match(output, @"Score:(\d+)").Groups[1].Value);
            int multiple = int.Parse(Regex.Match(output, @"Multiple:(\d+)").Groups[1].Value);
            int tier;
            uint basic = DataBonusManager.Instance.GetBasicBonus(score, out tier);
            DataBonus row = DataBonusManager.Instance.DataList[tier];
            Assert.Contains(multiple, new[] { row.Multiple1, row.Multiple2, row.Multiple3, row.Multiple4 });
            string settlement = Screen.Dialog(screens[0], "DlgSettlement");
            Assert.Contains("Sprite_Rank [" + row.Remark.ToLower() + "]", settlement);
            string counted = Screen.Dialog(screens[1], "DlgSettlement");
            Assert.Equal(basic.ToString(), Screen.Text(counted, "Label_CoinValue"));
            Assert.Equal(multiple.ToString(), Screen.Text(counted, "Label_BonusValue1"));
            Assert.Equal((basic * multiple).ToString(), Screen.Text(counted, "Label_TotalCoin"));
            Assert.Contains("Button_Gain", counted);

            // the ad doubles the total; Gain saves it and opens the leaderboard
            int total = (int)basic * multiple * 2;
            Assert.Equal(total.ToString(), Screen.Text(Screen.Dialog(screens[2], "DlgSettlement"), "Label_TotalCoin"));
            Assert.Null(Screen.Dialog(screens[3], "DlgSettlement"));
            Assert.Matches("Label_MyRank|Sprite_MyCrown", Screen.Dialog(screens[3], "DlgGameEnd"));

            // home: the menu shows the coins, and the save holds them with the match's records
            string menu = Screen.Dialog(screens[4], "DlgGameStart");
            Assert.Equal((100 + total).ToString(), Screen.Text(menu, "Label_Coin"));
            string prefs = File.ReadAllText(Path.Combine(save, "PlayerPrefs.xml"));
            Assert.Contains("key=\"Coin\" value=\"" + (100 + total) + "\"", prefs);
            int kills = int.Parse(Screen.Text(settlement, "Label_KillValue"));
            Assert.Contains("key=\"killtotal\" value=\"" + (7 + kills) + "\"", prefs);
        }

        [Fact]
        public void BonusTiersFollowTheShippedRowsUpToTheTopTier()
        {
            DataManager.singleton.Init();
            DataBonusManager bonus = DataBonusManager.Instance;
            Assert.True(bonus.Count > 1);
            for (int i = 0; i < bonus.Count; ++i)
            {
                DataBonus row = bonus.DataList[i];
                // the lowest score of a tier is the one below's Max; past the top Max stays the top tier
                uint lowest = 0 == i ? 0u : (uint)bonus.DataList[i - 1].Max;
                foreach (uint score in i == bonus.Count - 1 ? new[] { lowest, (uint)row.Max, (uint)row.Max * 10 } : new[] { lowest, (uint)row.Max - 1 })
                {
                    int tier;
                    Assert.Equal((uint)row.BasicBonus, bonus.GetBasicBonus(score, out tier));
                    Assert.Equal(i, tier);
                }
                Assert.Equal(row.Remark.ToLower(), bonus.GetRankName(i));
                Assert.Equal(row.Multiple1, bonus.GetRandomMultiple(i, row.Odds1));
                Assert.Equal(row.Multiple2, bonus.GetRandomMultiple(i, row.Odds1 + 1));
                Assert.Equal(row.Multiple3, bonus.GetRandomMultiple(i, row.Odds1 + row.Odds2 + row.Odds3));
                Assert.Equal(row.Multiple4, bonus.GetRandomMultiple(i, 100));
            }
        }

        [Fact]
        public void AFallKillsTheRoleWithFortyPercentFewerPointsAndReviveKeepsTheScoreAndProtectsIt()
        {
            // born running: its Run state was entered (FAULTS.md D4); on an arena cleared of items
            PlayerBase role = StartBattle();
            Assert.Equal("MOVE02", role.Body.Find("Model").GetComponent<Animation>().playingClip);
            Eat(role, 50);
            // run off the danger band's edge (z 45, 3 past the floor's) the role falls, and below it the game's
            // own fall rule kills it; the continue prompt follows. An opponent past the band falls too, and is
            // reborn 5 s later.
            PlayerBase enemy = Opponent(1, new Vector3(20f, role.Pos.y, 50f));
            role.SetPosition(new Vector3(0f, role.Pos.y, 38f));
            EngineHost.SetAxis("Vertical", 1f);
            EngineHost.Steps(20);
            Assert.False(role.IsDead);
            Assert.Equal(0f, role.Pos.y);
            EngineHost.Steps(160);
            Assert.True(enemy.IsDead);
            Assert.True(role.IsDead);
            Assert.True(role.StateManager.CheckIsCurrentState(EnumState.eState_Dead));
            Assert.Equal(30, role.Point);
            Assert.Equal(5, role.Level);

            DlgContinueBehaviour ui = DlgContinue.singleton.uiBehaviour;
            Assert.Equal("You fell off the arena", ui.m_Label_Desc.GetText());
            Assert.Equal("50", ui.m_Label_Score.GetText());
            Assert.Equal("0:03", ui.m_Label_Time.GetText());
            Assert.Equal(DlgBattleInfo.singleton.uiBehaviour.m_Label_TimeCount.GetText(), ui.m_Label_TimeRemain.GetText());

            Click(ui.m_Button_Reborn);
            Assert.False(role.IsDead);
            Assert.True(role.IsInProtect);
            Assert.Equal(30, role.Point);
            Assert.False(DlgContinue.singleton.IsVisible());
            Assert.True(DlgJoyStick.singleton.IsVisible());
            EngineHost.Steps(200);
            Assert.False(enemy.IsDead);
            Assert.Equal(0f, enemy.Pos.y);
        }

        [Fact]
        public void ExitAfterAKnockOutSavesTheKillsAndReturnsToTheMenu()
        {
            // two opponents held still off the role's run and the scene's born points, on an arena
            // cleared of items: the role knocks one out, the other the role
            PlayerBase role = StartBattle();
            PlayerPrefs.SetInt("killtotal", 49);
            PlayerBase enemy = Opponent(1, new Vector3(-15f, role.Pos.y, -15f));
            role.OnTriggerFight(Opponent(2, new Vector3(15f, role.Pos.y, -15f)));
            EngineHost.Steps(5);
            enemy.OnTriggerFight(role);
            EngineHost.Steps(100);

            DlgContinueBehaviour ui = DlgContinue.singleton.uiBehaviour;
            Assert.True(DlgContinue.singleton.IsVisible());
            Assert.Equal("You were knocked out by " + enemy.Name, ui.m_Label_Desc.GetText());
            Assert.Equal("1", ui.m_Label_KillCount.GetText());

            Click(ui.m_Button_Exit);
            EngineHost.Steps(5);
            Assert.Equal(50, PlayerPrefs.GetInt("killtotal"));
            Assert.Contains("key=\"killtotal\" value=\"50\"", File.ReadAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "PlayerPrefs.xml")));
            Assert.Empty(PlayerManager.singleton.GetAllPlayerId());
            Assert.Empty(ItemManager.singleton.CoinItems);
            Assert.Equal(0, EngineHost.SceneIndex);
            Assert.True(DlgGameStart.singleton.IsVisible());
            Assert.False(DlgContinue.singleton.IsVisible());
        }

        [Fact]
        public void AtZeroTheRecordsAreSavedTheTopThreeSeeTheirMedalOthersTheirNumberAndPlayAgainResetsTheClock()
        {
            // four opponents held still off the role's run and the born points, on an arena cleared of items;
            // the role knocks one out, and the match ends a second later
            PlayerBase role = StartBattle();
            List<PlayerAI> enemies = Enumerable.Range(0, 4).Select(i => Opponent(i % 3 + 1, new Vector3(i % 2 * 30f - 15f, role.Pos.y, i / 2 * 30f - 15f))).ToList();
            Eat(role, 100);
            role.OnTriggerFight(enemies[0]);
            PlayerRole.singleton.MatchTime = 1;
            EngineHost.Steps(1000);
            Assert.True(PlayerRole.singleton.IsGameOver);
            Assert.Equal(1u, PlayerRole.singleton.KillCount);
            Assert.Equal((int)PlayerRole.singleton.KillCount, PlayerPrefs.GetInt("killtotal"));
            Assert.Equal((int)PlayerRole.singleton.KillCount, PlayerPrefs.GetInt("MaxKill"));
            Assert.Equal((int)PlayerRole.singleton.Point, PlayerPrefs.GetInt("TopScore"));
            Click(DlgSettlement.singleton.uiBehaviour.m_Button_Gain);

            DlgGameEndBehaviour ui = DlgGameEnd.singleton.uiBehaviour;
            Assert.True(DlgGameEnd.singleton.IsVisible());
            Assert.Equal(1, PlayerRole.singleton.Rank);
            Assert.True(ui.m_Sprite_MyCrown.IsVisible());
            Assert.Equal("jinpai", ((XUISprite)ui.m_Sprite_MyCrown).spriteName);
            Assert.False(ui.m_Label_MyRank.IsVisible());

            // rank 5: four opponents ahead
            foreach (PlayerBase enemy in enemies)
            {
                enemy.Point = 500;
            }
            DlgGameEnd.singleton.SetVisible(true);
            Assert.Equal("5", ui.m_Label_MyRank.GetText());
            Assert.True(ui.m_Label_MyRank.IsVisible());
            Assert.False(ui.m_Sprite_MyCrown.IsVisible());

            Click(ui.m_Button_Play);
            Assert.False(DlgGameEnd.singleton.IsVisible());
            Assert.False(PlayerRole.singleton.IsGameOver);
            Assert.Equal(0, PlayerRole.singleton.PlayerBase.Point);
            Assert.Equal(Config.ConfigManager.singleton.MyConfigData.GameTime, PlayerRole.singleton.MatchTime);
            EngineHost.Steps(60);
            Assert.Equal(Config.ConfigManager.singleton.MyConfigData.GameTime - 1, PlayerRole.singleton.MatchTime);
            Assert.True(DlgBattleInfo.singleton.IsVisible());
        }
    }
}
