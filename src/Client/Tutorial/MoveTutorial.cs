/*
 * Runs the movement step. On entry it places five coins in a plus shape around (5, 2, -10) and
 * spawns the player at (0, 1, -15) with zero speed. It also sets up world effects: an air wall
 * stored on TutorialManager for FinishTutorial to stop, an arrow and ring above the end point, a
 * node template, and a gesture hint that follows the joystick mask. Each frame a tap removes the
 * gesture hint and restores speed. The node template is copied into a trail laid from the player
 * toward the end point, one copy per unit. OnLeave destroys the copies, stops the effects and logs
 * two events.
 */
using Client.Data.User;
using Client.GameMain;
using Client.Player;
using Client.UI;
using Effect;
using norleTia.Platform;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Tutorial
{
    class MoveTutorial : TutorialBase
    {

        /// <summary>
        /// The end point on the x/z plane. Each use supplies its own height: 2 for coins, 2.6 for
        /// the arrow, 1.5 for the ring and 1.4 as the trail's aim.
        /// </summary>
        private static Vector2 s_mEndPosition = new Vector2(5f, -10f);

        private Vector3 m_startPostion = Vector3.zero;
        /// <summary>
        /// The coin centre sits at the end point at height 2. The field initializer can read
        /// s_mEndPosition because static fields are set before instance fields.
        /// </summary>
        private Vector3 m_coinPostion = new Vector3(s_mEndPosition.x, 2f, s_mEndPosition.y);

        private GameObject m_moveNodeTipEffect;
        private GameObject m_endArrowTipEffect;
        private GameObject m_enArrowRoundEffect;
        private GameObject m_gestureTipEffect;
        /// <summary>
        /// Trail copies made in Update. The list only grows while the step runs and is emptied in
        /// OnLeave.
        /// </summary>
        private List<GameObject> m_moveTipNodeEffects = new List<GameObject>();

        public override void OnEnter()
        {
            base.OnEnter();

            DlgJoyStick.singleton.SetVisible(true);
            DlgTutorial.singleton.RefreshTopGuidContent(LanguageManager.singleton.GetLabelById(37));

            global::Common.Singleton<Item.ItemManager>.singleton.CreateCoinItemInPosition(m_coinPostion);
            // The other four coins sit one unit from the centre along ±z and ±x.
            global::Common.Singleton<Item.ItemManager>.singleton.CreateCoinItemInPosition(m_coinPostion + 1f * Vector3.forward);
            global::Common.Singleton<Item.ItemManager>.singleton.CreateCoinItemInPosition(m_coinPostion - 1f * Vector3.forward);
            global::Common.Singleton<Item.ItemManager>.singleton.CreateCoinItemInPosition(m_coinPostion + 1f * Vector3.right);
            global::Common.Singleton<Item.ItemManager>.singleton.CreateCoinItemInPosition(m_coinPostion - 1f * Vector3.right);
            global::Common.Singleton<PlayerRole>.singleton.Born(1);
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.SetPosition(new Vector3(0f, 1f, -15f));
            global::Common.Singleton<PlayerRole>.singleton.PlayerBase.SetSpeed(0);

            // Kept on TutorialManager instead of a field here so that FinishTutorial can stop it
            // later.
            global::Common.Singleton<TutorialManager>.singleton.AirWallEffect = global::Common.Singleton<EffectManager>.singleton.GetEffectGameObject((int)Common.EnumUIEffect.eTips_Airwall);
            global::Common.Singleton<TutorialManager>.singleton.AirWallEffect.transform.position = new Vector3(3f, 0f, -13f);

            m_moveNodeTipEffect = global::Common.Singleton<EffectManager>.singleton.GetEffectGameObject((int)Common.EnumUIEffect.eTips_Node);
            m_endArrowTipEffect = global::Common.Singleton<EffectManager>.singleton.GetEffectGameObject((int)Common.EnumUIEffect.eTips_Arrow);
            m_enArrowRoundEffect = global::Common.Singleton<EffectManager>.singleton.GetEffectGameObject((int)Common.EnumUIEffect.eTips_ArrowRound);
            m_gestureTipEffect = global::Common.Singleton<EffectManager>.singleton.GetEffectGameObject((int)Common.EnumUIEffect.eTips_Gesture);
            // The hint is placed over the joystick mask and re-placed there every frame below.
            m_gestureTipEffect.transform.position = DlgJoyStick.singleton.uiBehaviour.m_Sprite_Mask.CachedTransform.position;


            m_endArrowTipEffect.transform.position = new Vector3(s_mEndPosition.x, 2.6f, s_mEndPosition.y);
            m_enArrowRoundEffect.transform.position = new Vector3(s_mEndPosition.x, 1.5f, s_mEndPosition.y);
        }

        public override void Update()
        {
            base.Update();

            if (Input.GetMouseButtonDown(0))
            {
                global::Common.Singleton<EffectManager>.singleton.StopEffect((int)Common.EnumUIEffect.eTips_Gesture, m_gestureTipEffect);
                global::Common.Singleton<PlayerRole>.singleton.PlayerBase.ResetSpeed();
            }

            if (m_gestureTipEffect != null)
            {
                m_gestureTipEffect.transform.position = DlgJoyStick.singleton.uiBehaviour.m_Sprite_Mask.CachedTransform.position;
            }

            // If the node template was not obtained, no trail is drawn.
            if (m_moveNodeTipEffect == null)
            {
                return;
            }

            // The trail starts 0.1 units above the player's position.
            m_startPostion = global::Common.Singleton<PlayerRole>.singleton.PlayerBase.Pos + new Vector3(0,0.1f,0);
            Vector3 dis = (new Vector3(s_mEndPosition.x, 1.4f, s_mEndPosition.y) - m_startPostion).normalized;
            // The trail length is the distance from the start to a point one unit from the coin
            // centre. That point is offset along the direction from (-13, 1, -20) to the start.
            // For a start of (0, 1.1, -15), the offset is about (0.93, 0.01, 0.36), the point is
            // (5.93, 2.01, -9.64), and the length comes to about 8.05.
            float everyNodeEffectDistance = Vector3.Distance(m_startPostion, m_coinPostion + (m_startPostion - new Vector3(-13f,  1f, -20f)).normalized);
            // Copies are added up to the integer part of the length, so 8.05 gives 8 copies. A
            // shorter length later leaves the extra copies in the list.
            while (m_moveTipNodeEffects.Count < (int)everyNodeEffectDistance)
            {
                m_moveTipNodeEffects.Add(UnityEngine.GameObject.Instantiate(m_moveNodeTipEffect));
            }

            for (int i = 0; i < m_moveTipNodeEffects.Count; i++)
            {
                // Visibility is tested against each copy's position from the previous frame,
                // because the copy is moved only after this check. New copies start wherever
                // Instantiate put them.
                if (Vector3.Distance(m_moveTipNodeEffects[i].transform.position, m_startPostion) <= everyNodeEffectDistance)
                {
                    m_moveTipNodeEffects[i].SetActive(true);
                }
                else
                {
                    m_moveTipNodeEffects[i].SetActive(false);
                }
                // Copy i sits i units along the direction to the end point, so copy 0 is at the
                // start itself.
                m_moveTipNodeEffects[i].transform.position = m_startPostion + dis.normalized * (float)i;
                m_moveTipNodeEffects[i].transform.rotation = Quaternion.LookRotation(dis.normalized);
            }
        }

        public override void OnLeave()
        {
            base.OnLeave();

            // Walking backwards removes every copy from the list and destroys it, leaving the list
            // empty.
            for (int i = m_moveTipNodeEffects.Count - 1; i >= 0; i--)
            {
                GameObject go = m_moveTipNodeEffects[i];
                m_moveTipNodeEffects.Remove(m_moveTipNodeEffects[i]);
                UnityEngine.GameObject.Destroy(go);
            }

            global::Common.Singleton<EffectManager>.singleton.StopEffect((int)Common.EnumUIEffect.eTips_Node, m_moveNodeTipEffect);
            global::Common.Singleton<EffectManager>.singleton.StopEffect((int)Common.EnumUIEffect.eTips_Arrow, m_endArrowTipEffect);
            global::Common.Singleton<EffectManager>.singleton.StopEffect((int)Common.EnumUIEffect.eTips_ArrowRound, m_enArrowRoundEffect);

            global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("tmoveTouch");
            global::Common.Singleton<PluginToolWrapper>.singleton.ToggleUMEvent("tmoveCoin");
        }
    }
}
