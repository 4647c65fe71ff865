/*
 * Runs the last tutorial step. It shows the closing guide text and a continue label with the
 * player stopped. The first tap hides the label and starts the tutorial battle, and
 * m_bIsStartTutorialBattle makes later taps do nothing. OnLeave switches the game from tutorial to
 * normal play and resets the player's speed and kill counts. It also re-initialises players and
 * items with AI and item updates enabled, shows the battle HUD dialogs and marks the tutorial
 * finished in user data.
 */
using Client.Data.User;
using Client.GameMain;
using Client.Player;
using Client.UI;
using Effect;
using norleTia.Platform;
using UnityEngine;

namespace Client.Tutorial
{
    class FinishTutorial : TutorialBase
    {
        private bool m_bIsStartTutorialBattle = false;

        public override void OnEnter()
        {
            base.OnEnter();
            DlgTutorial.singleton.RefreshTopGuidContent(LanguageManager.singleton.GetLabelById(41));
            DlgTutorial.singleton.uiBehaviour.m_Label_continue.SetVisible(true);

            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.SetSpeed(0);
        }

        public override void Update()
        {
            base.Update();

            if (Input.GetMouseButtonDown(0))
            {
                // Guards StartTutorialBattle so repeated taps call it only once per instance.
                if (!m_bIsStartTutorialBattle)
                {
                    DlgTutorial.singleton.uiBehaviour.m_Label_continue.SetVisible(false);

                    DlgTutorial.singleton.StartTutorialBattle();

                    m_bIsStartTutorialBattle = true;
                }
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();

            // From here on TutorialManager.Update and ChangeTutorialState return early. The
            // transition that called this OnLeave has already passed its check, so it still enters
            // the next step.
            global::Common.Singleton<TutorialManager>.singleton.IsTutorialState = false;

            //销毁安全区气墙的特效
            global::Common.Singleton<EffectManager>.singleton.StopEffect((int)Common.EnumUIEffect.eTips_Airwall, global::Common.Singleton<TutorialManager>.singleton.AirWallEffect);

            global::Common.Singleton<PlayerManager>.singleton.Init();
            global::Common.Singleton<PlayerManager>.singleton.IsAllowAIProtect = true;
            global::Common.Singleton<PlayerManager>.singleton.IsAllowUpdateAI = true;
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.ResetSpeed();

            // Both counters are zeroed so kills made during the tutorial start the real game at 0.
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.LastKillCount = 0;
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.KillCount = 0;
            DlgBattleInfo.singleton.SetVisible(true);
            DlgHeadInfo.singleton.SetVisible(true);
            DlgMiniMap.singleton.SetVisible(true);
            DlgKillShow.singleton.SetVisible(true);

            global::Common.Singleton<Item.ItemManager>.singleton.IsAllowUpdateItem = true;
            global::Common.Singleton<Item.ItemManager>.singleton.Init();

            // 进入正式逻辑的时候, 打日志: SHOW_come
            global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("SHOW_come");
            //新手引导已完成
            global::Common.Singleton<UserDataCenter>.singleton.BaseData.isTutorialFinish = true;
        }
    }
}
