/*
 * Runs the basic-mode tutorial step. On entry it shows the tutorial dialog and its mode-basis
 * panel, reports the tips-open event, resets item data, and pauses item and AI updates. The first
 * mouse press moves the tutorial to MoveStart. On leave it hides the panel, reports the tips-pass
 * event and opens the rule-tip dialog.
 */
using UnityEngine;
using Client.UI;

namespace Client.Tutorial
{
    class ModeBasisTutorial : TutorialBase
    {
        public override void OnEnter()
        {
            base.OnEnter();
            //显示提示框
            Client.UI.UICommon.DlgBase<DlgTutorial, DlgTutorialBehaviour>.singleton.SetVisible(true);
            // The panel is the sprite's parent object, and it is shown only when the sprite
            // reference exists.
            if (Client.UI.UICommon.DlgBase<DlgTutorial, DlgTutorialBehaviour>.singleton.uiBehaviour.m_Sprite_modeBasis != null)
            {
                Client.UI.UICommon.DlgBase<DlgTutorial, DlgTutorialBehaviour>.singleton.uiBehaviour.m_Sprite_modeBasis.CachedTransform.parent.gameObject.SetActive(true);
            }

            global::Common.Singleton<norleTia.Platform.PluginToolWrapper>.singleton.ToggleUMEvent("t_tips_open");
            global::Common.Singleton<Client.Item.ItemManager>.singleton.InitDataItem();

            // Items and AI stay frozen while the tips are shown; this class does not turn them
            // back on.
            global::Common.Singleton<Item.ItemManager>.singleton.IsAllowUpdateItem = false;
            global::Common.Singleton<Player.PlayerManager>.singleton.IsAllowUpdateAI = false;
        }

        bool m_bIsStartMoveTutorial = false;

        public override void Update()
        {
            base.Update();
            // Button 0 is the primary button, and the flag makes the change to MoveStart happen
            // only once per instance.
            if (Input.GetMouseButtonDown(0))
            {
                if (!m_bIsStartMoveTutorial)
                {
                    global::Common.Singleton<TutorialManager>.singleton.ChangeTutorialState(Common.EnumTutorialState.MoveStart);
                    m_bIsStartMoveTutorial = true;
                }
            }
        }

        /// <summary>
        /// OnLeave needs m_Sprite_modeBasis to be set, because it is used here with no null check.
        /// </summary>
        public override void OnLeave()
        {
            base.OnLeave();
            //隐藏提示框
            Client.UI.UICommon.DlgBase<DlgTutorial, DlgTutorialBehaviour>.singleton.uiBehaviour.m_Sprite_modeBasis.CachedTransform.parent.gameObject.SetActive(false);
            //显示弹出下一个对话框
            global::Common.Singleton<norleTia.Platform.PluginToolWrapper>.singleton.ToggleUMEvent("t_tips_pass");
            Client.UI.UICommon.DlgBase<DlgRuleTip, DlgRuleTipBehaviour>.singleton.SetVisible(true);
        }
    }
}
