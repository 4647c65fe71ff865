/*
 * Exercises game parts in process rather than through a host script: each test object starts the
 * game with InProcess.StartGame, which returns the save folder, then calls singletons, clicks
 * widgets with InProcess.Click and steps the engine with EngineHost.Step or Steps. Results are
 * read from saved files, scene objects and singleton state. Dispose leaves the game and unmutes
 * audio, so the next test, run one at a time against the same static singletons, starts from a
 * known state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Client.Act;
using Client.Game.LogicMoudle.ReplayKit;
using Client.GameMain;
using Client.Pack;
using Client.Pet;
using Client.Player;
using Client.Scene;
using Client.Task;
using Client.UI;
using Client.UI.UICommon;
using norleTia.Audio;
using UnityEngine;
using Xunit;
using static Tests.InProcess;

namespace Tests
{
    /// <summary>
    /// The parts that no screen reaches, each through its own public call on the host's start scene,
    /// with the saves in a fresh folder.
    /// </summary>
    public class PartsTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts the game afresh with
        /// its own save folder.
        /// </summary>
        private readonly string m_strSave = StartGame();

        public void Dispose()
        {
            // Runs after every test, pass or fail, because xUnit disposes each test instance.
            Leave();
            // The login test mutes audio; resetting here keeps that from leaking into later tests
            // through the static AudioManager.
            AudioManager.singleton.IsMuted = false;
        }

        [Fact]
        public void LoginShowsARandomNameMutesAndPlaySavesTheOptionsAndEntersBattle()
        {
            DlgLogin.singleton.SetVisible(true);
            DlgLoginBehaviour ui = DlgLogin.singleton.uiBehaviour;
            // Showing the dialog fills the name input; the test only needs it non-empty and then
            // checks the same text is saved as the user id.
            string name = ui.m_Input_Name.GetText();
            Assert.False(string.IsNullOrEmpty(name));

            Click(ui.m_Checkbox_Sound);
            Assert.True(AudioManager.singleton.IsMuted);
            // Adds a step id by hand so that the reload at the end can show Play saves the reached
            // steps.
            norleTia.UserOptions.Singleton.ReachedStepId.Add(7);
            Click(ui.m_Button_Play);

            XmlDocument doc = new XmlDocument();
            // Options are saved as XML under the save folder; Option looks each one up by its id
            // attribute.
            doc.Load(Path.Combine(m_strSave, "config/user/useroptionscfg.xml"));
            Assert.Equal(name, Option(doc, "userid"));
            // The sound checkbox was clicked once, so mute is saved as 1.
            Assert.Equal("1", Option(doc, "mutesound"));
            Assert.Equal(EnumStateType.GameStateBattle, GameStateMachine.GetInstance().CurrentState);

            // the reached steps come back on the next start
            norleTia.UserOptions loaded = new norleTia.UserOptions();
            loaded.Init();
            Assert.Contains(7, loaded.ReachedStepId);
        }

        [Fact]
        public void AvatarSelectListsTheAvatarsAndLoadsTheSelectedModel()
        {
            DlgAvatarSelect.singleton.SetVisible(true);
            IXUIList list = DlgAvatarSelect.singleton.uiBehaviour.m_List_Avatars;
            // The stage holding the avatar models; its last child is the model on show.
            Transform stage = GameBehaviour.Instance.RenderStoreAIModel;
            Assert.Equal(3, list.Count);
            Assert.Equal("Snips", ((IXUILabel)list.GetItemByIndex(1).GetUIObject("Label_Level")).GetText());
            // Before any selection, the stone player's model is the one on show.
            Assert.Equal("Player_Stone_01(Clone)", stage.GetChild(stage.childCount - 1).name);

            Click(list.GetItemByIndex(1));
            // Selecting index 1 leaves two children on the stage, with the new model at index 1.
            Assert.Equal(2, stage.childCount);
            Assert.Equal("Player_Clipper_01(Clone)", stage.GetChild(1).name);
        }

        [Fact]
        public void TaskRewardGoesIntoTheSavedPack()
        {
            // FinishTask returns true when it grants the reward; task 1 pays goods id 100, one
            // piece, as the saved pack shows.
            Assert.True(TaskManager.singleton.FinishTask(1));
            // Both managers are saved here so the file reads below see the reward and the record.
            UserPackManager.singleton.Save();
            TaskManager.singleton.Save();

            string goods = File.ReadAllText(Path.Combine(m_strSave, "goods.txt"));
            Assert.Contains("\"GoodsId\":100,\"GoodsNumber\":1", goods);
            Assert.True(File.Exists(Path.Combine(m_strSave, "finishTasks.txt")));

            // a saved record below the task's number of completions gives the reward until it is reached
            File.WriteAllText(Path.Combine(m_strSave, "finishTasks.txt"), "[{\"taskId\":1,\"Number\":0,\"ConditionNumber\":0}]");
            // Reloads the records from the overwritten file so that FinishTask sees the new count.
            TaskInfoManager.singleton.LoadFinishedTask();
            Assert.True(TaskManager.singleton.FinishTask(1));
            Assert.False(TaskManager.singleton.FinishTask(1));
        }

        [Fact]
        public void ActEventFiresOnceAtItsTimeAndWorkEndsOnce()
        {
            int fired = 0;
            int finished = 0;
            ActEvent actEvent = new ActEvent();
            // Due 0.1 s from now, so the first Update can't fire it; 20 steps of 0.02 s reach 0.4
            // s, well past it.
            actEvent.TriggerTime = Time.time + 0.1f;
            actEvent.TriggerCallBack = e => fired++;
            ActEventManager.singleton.AddEvent(actEvent);
            // Counts how often the act ends; with one event fired it must end once.
            ActEventManager.singleton.RegisterActFinishEventHandle(() => finished++);

            ActEventManager.singleton.Update();
            Assert.Equal(0, fired);
            for (int i = 0; i < 20; i++)
            {
                EngineHost.Step();
                ActEventManager.singleton.Update();
            }
            Assert.Equal(1, fired);
            Assert.Equal(1, finished);

            // A separate manager with one counted work: two Updates must end it once, not twice.
            ActWorkManager works = new ActWorkManager();
            CountedWork work = new CountedWork();
            works.Add(work);
            works.Update();
            works.Update();
            Assert.Equal(1, work.Ended);
        }

        [Fact]
        public void BulletEffectShowsAndIsRecycledAfterItsLifetime()
        {
            BulletEffectController.singleton.ShotOnce(new Vector3(1f, 0f, 2f), Vector3.forward);
            // Single both finds the effect and requires that only one Fire_Hit root object exists.
            GameObject effect = EngineHost.RootObjects().Single(go => go.name.StartsWith("Fire_Hit"));
            Assert.True(effect.activeSelf);
            Assert.Equal(new Vector3(1f, 0f, 2f), effect.transform.position);

            // After 15 steps the effect is hidden, not destroyed; the next shot reuses the same
            // object, moved to the new point.
            EngineHost.Steps(15);
            Assert.False(effect.activeSelf);
            BulletEffectController.singleton.ShotOnce(new Vector3(5f, 0f, 5f), Vector3.forward);
            Assert.True(effect.activeSelf);
            Assert.Equal(new Vector3(5f, 0f, 5f), effect.transform.position);
            Assert.Single(EngineHost.RootObjects(), go => go.name.StartsWith("Fire_Hit"));

            // once hidden, the scene change destroys it; the next shot shows a new one
            EngineHost.Steps(15);
            // Hidden for another 15 steps, the effect goes with the scene load, so the next shot
            // has to show a new object.
            GameSceneManager.singleton.LoadScene(EnumScene.BattleLevel1, UnityEngine.SceneManagement.LoadSceneMode.Single);
            EngineHost.Steps(3);
            BulletEffectController.singleton.ShotOnce(new Vector3(5f, 0f, 5f), Vector3.forward);
            Assert.True(EngineHost.RootObjects().Single(go => go.name.StartsWith("Fire_Hit")).activeSelf);
        }

        [Fact]
        public void EnemyBornStepSpawnsItsAIAndAPetFollowsIt()
        {
            GameSceneManager.singleton.LoadScene(EnumScene.BattleLevel1, UnityEngine.SceneManagement.LoadSceneMode.Single);
            EngineHost.Steps(3);
            XmlDocument doc = new XmlDocument();
            // An EnemyBorn step at time 1 with type id 2 at x 5, z 7, the values the asserts below
            // expect on the new player.
            doc.LoadXml("<step type=\"EnemyBorn\" time=\"1\"><typeid>2</typeid><pos>5,7</pos></step>");
            SceneStepBase step = SceneStepBase.CreateSceneStep(doc.DocumentElement, null);
            // Ids before the step, so the one new id can be found by set difference after Start.
            List<uint> before = PlayerManager.singleton.GetAllPlayerId();
            step.Start();
            PlayerBase enemy = PlayerManager.singleton.GetPlayer(PlayerManager.singleton.GetAllPlayerId().Except(before).Single());
            Assert.IsType<PlayerAI>(enemy);
            Assert.Equal(2, enemy.TypeId);
            Assert.Equal(new Vector2(5f, 7f), new Vector2(enemy.Pos.x, enemy.Pos.z));

            Pet pet = PetManager.singleton.CreateNewPet(1, 1);
            pet.ChangeTarget(enemy);
            // 30 units off the enemy on x; after 100 steps the pet must be 1 to 5 units away,
            // close but not on it.
            pet.SetPosition(enemy.GetCurrentLocation() + new Vector3(30f, 0f, 0f));
            EngineHost.Steps(100);
            Assert.InRange(Vector3.Distance(pet.GetCurrentLocation(), enemy.GetCurrentLocation()), 1f, 5f);
            // One Update after Start is enough to finish the step.
            step.Update();
            Assert.True(step.IsFinished);
        }

        [Fact]
        public void PrizeDrawSwapsThePlayersModelAndAttackEndsWithTheOpponentDown()
        {
            DlgStorePrizeDraw.singleton.SetVisible(true);
            DlgStorePrizeDrawBehaviour ui = DlgStorePrizeDraw.singleton.uiBehaviour;
            // The user's model holder; its first model is bu before any choice.
            Transform user = GameBehaviour.Instance.RenderStoreUserModel.GetChild(0);
            Assert.Equal("bu(Clone)", user.GetChild(0).name);

            Click(ui.m_Button_Stone);
            Assert.Equal("shitou(Clone)", user.GetChild(user.childCount - 1).name);
            // Choosing stone leaves a single model child, so the old model is replaced, not
            // stacked.
            Assert.Equal(1, user.childCount);
            Click(ui.m_Button_attack);
            // 130 steps let the attack play out: the opponent ends in DEATH and the user in
            // SKILL02.
            EngineHost.Steps(130);
            Transform ai = GameBehaviour.Instance.RenderStoreAIModel.GetChild(0);
            Assert.Equal("DEATH", ai.GetChild(0).Find("Model").GetComponent<Animation>().playingClip);
            Assert.Equal("SKILL02", user.GetChild(0).Find("Model").GetComponent<Animation>().playingClip);
            // a second attack puts a new opponent in the old one's place
            Click(ui.m_Button_attack);
            // Still one child after the second attack: the new opponent takes the old one's place.
            Assert.Equal(1, ai.childCount);
        }

        [Fact]
        public void ReviveCountsDownReplayKitTogglesRecordingAndCloudsDrift()
        {
            DlgRevive.singleton.SetVisible(true);
            // 75 steps leave the bar near half, so the countdown lasts roughly 150 steps; 80 more
            // take it past the end and the dialog hides itself.
            EngineHost.Steps(75);
            Assert.InRange(DlgRevive.singleton.uiBehaviour.m_ProgressBar_Time.value, 0.45f, 0.55f);
            EngineHost.Steps(80);
            Assert.False(DlgRevive.singleton.IsVisible());

            DlgReplayKit.singleton.SetVisible(true);
            DlgReplayKitBehaviour ui = DlgReplayKit.singleton.uiBehaviour;
            Click(ui.m_Button_Handler);
            Assert.True(ReplayKitManager.singleton.IsRecording);
            Assert.True(ui.m_Sprite_Stop.IsVisible());
            // hidden and shown again while recording, it still offers to stop
            DlgReplayKit.singleton.SetVisible(false);
            DlgReplayKit.singleton.SetVisible(true);
            Assert.False(ui.m_Sprite_Record.IsVisible());
            Click(ui.m_Button_Handler);
            Assert.False(ReplayKitManager.singleton.IsRecording);
            Assert.True(ui.m_Sprite_Record.IsVisible());
            // Recording toggled above even though the manager reports no support on the host.
            Assert.False(ReplayKitManager.singleton.IsSupportReplayKit);

            DlgBackGround.singleton.SetVisible(true);
            Assert.False(DlgBackGround.singleton.uiBehaviour.IsRed());
            IXUIList clouds = DlgBackGround.singleton.uiBehaviour.m_List_Cloud;
            Vector3 before = clouds.GetItemByIndex(0).CachedTransform.localPosition;
            EngineHost.Steps(10);
            Assert.Equal(20, clouds.Count);
            // After 10 steps the first cloud's x is smaller, so the clouds drift toward negative
            // x.
            Assert.True(clouds.GetItemByIndex(0).CachedTransform.localPosition.x < before.x);
        }

        /// <summary>
        /// Counts End calls so the test can see a work ended exactly once across repeated updates.
        /// </summary>
        private class CountedWork : ActWork
        {
            public int Ended = 0;

            public override void End()
            {
                Ended++;
            }
        }

        private static string Option(XmlDocument doc, string id)
        {
            // Finds the element with that id under /root; a missing id makes the cast null and the
            // call throws, failing the test.
            return (doc.SelectSingleNode("/root/element[@id='" + id + "']") as XmlElement).GetAttribute("value");
        }
    }
}
