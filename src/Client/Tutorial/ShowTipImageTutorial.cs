/*
 * Runs the tip-image step. It hides the top guide text, shows the parent object of the pop-tip
 * sprite and logs an open event. A coroutine enables input after half a second, so taps in that
 * first half second are ignored. After that, any tap moves TutorialManager to the finish state.
 * OnLeave hides the panel, logs a pass event and starts the player's game with the configured
 * tutorial battle time.
 */
using Client.Common;
using Client.UI;
using norleTia.Platform;
using System.Collections;
using UnityEngine;

namespace Client.Tutorial
{
    class ShowTipImageTutorial : TutorialBase
    {
        private bool m_bIsAllowNext = false;

        public override void OnEnter()
        {
            base.OnEnter();

            DlgTutorial.singleton.CloseTopGuidContent();
            if (null != DlgTutorial.singleton.uiBehaviour.m_Sprite_popTip.CachedTransform.parent)
            {
                DlgTutorial.singleton.uiBehaviour.m_Sprite_popTip.CachedTransform.parent.gameObject.SetActive(true);
            }
            global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("t_changepic_open");

            // Reset on every entry, so each visit waits the half second again.
            m_bIsAllowNext = false;
            GameBehaviour.Instance.StartCoroutine(AllowNext());
        }

        private IEnumerator AllowNext()
        {
            yield return new WaitForSeconds(0.5f);
            m_bIsAllowNext = true;
        }

        public override void Update()
        {
            base.Update();

            if (m_bIsAllowNext)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    global::Common.Singleton<TutorialManager>.singleton.ChangeTutorialState(EnumTutorialState.eState_Finish);
                }
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();
            // Unlike OnEnter, this does not check that the parent exists before hiding it.
            DlgTutorial.singleton.uiBehaviour.m_Sprite_popTip.CachedTransform.parent.gameObject.SetActive(false);
            global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("t_changepic_pass");

            // The game starts when this step is left, so the timer runs from the moment the finish
            // step is entered.
            global::Common.Singleton<Player.PlayerRole>.singleton.GameStart(Config.ConfigManager.singleton.MyConfigData.TutorialBattleTime);
        }
    }
}
