/*
 * Runs the fire-skill step. On entry it hides and refreshes the joystick, sets the guide text and
 * turns AI protection off. It then stops the player and turns it toward the fixed ground point (3,
 * -13). It spawns one AI two units ahead, stopped and facing the same way, with 600 points and its
 * fire skill disabled, as a target. A tip marks the duration progress bar until OnLeave stops it
 * and logs an event. This class never changes the tutorial state itself.
 */
using Client.Common;
using Client.GameMain;
using Client.Player;
using Client.UI;
using Effect;
using norleTia.Platform;
using UnityEngine;

namespace Client.Tutorial
{
    class FireSkillTutorial : TutorialBase
    {
        private GameObject m_fireSkillbuttonTipEffect;

        public override void OnEnter()
        {
            base.OnEnter();

            DlgJoyStick.singleton.SetVisible(false);
            DlgJoyStick.singleton.Refresh();
            DlgTutorial.singleton.RefreshTopGuidContent(LanguageManager.singleton.GetLabelById(39));

            global::Common.Singleton<PlayerManager>.singleton.IsAllowAIProtect = false;

            Vector2 endPos = new Vector2(3f, -13f);
            // Uses the player's x and z as a point on the ground plane. For example, a player at
            // x=3, z=-15 gets the direction (0, 2) normalized to (0, 1), straight along +z.
            Vector2 startPos = new Vector2(global::Common.Singleton<PlayerRole>.singleton.PlayerBase.Pos.x, global::Common.Singleton<PlayerRole>.singleton.PlayerBase.Pos.z);
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.SetSpeed(0);
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.SetDirection((endPos - startPos).normalized);

            // The unit facing is scaled by 2, so the AI is placed two units ahead of the player.
            // Facing (0, 1) from (3, y, -15) puts it at (3, y, -13).
            Vector2 aiDirection = global::Common.Singleton<PlayerRole>.singleton.PlayerBase.GetDirection().normalized * 2;
            Vector3 aiPos = new Vector3(aiDirection.x, 0, aiDirection.y) + global::Common.Singleton<PlayerRole>.singleton.PlayerBase.Pos;
            PlayerAI tempAI = global::Common.Singleton<PlayerManager>.singleton.CreatePlayerAI(2, 0) as PlayerAI;
            tempAI.Point = 600;
            tempAI.SetSpeed(0);
            tempAI.SetPosition(aiPos);
            // The AI faces the same way as the player, so both look toward the end point.
            tempAI.SetDirection(aiDirection.normalized);
            tempAI.IsAIUseFireSkill = false;

            m_fireSkillbuttonTipEffect = EffectManager.singleton.PlayUIEffect((int)EnumUIEffect.eTips_Button, DlgControl.singleton.uiBehaviour.m_Progress_Duration.CachedTransform);
        }

        public override void OnLeave()
        {
            base.OnLeave();

            global::Common.Singleton<EffectManager>.singleton.StopEffect((int)EnumUIEffect.eTips_Button, m_fireSkillbuttonTipEffect);
            global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("tfireSkill");
        }
    }
}
