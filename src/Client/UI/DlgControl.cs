/*
 * Runs the in-battle control panel: a fire-skill button with duration and cooldown bars, an item
 * button, and a hold-to-boost speed button with stamina bars. Pressing fire while ready sets the
 * player to the attack state and starts the active phase. Update drains the duration bar over
 * m_nSpeedSkillDuration seconds, then fills the cooldown bar to 1 and drains it over the player's
 * FireSkillCooldown. After that both bars return to the ready state. Pressing the speed button
 * starts the player's added-speed skill and releasing it stops it. While it is held, Update also
 * fires the skill when a touch lies within 40 pixels of the fire button.
 */
using UnityEngine;
using Common;
using Config;
using Client.UI.UICommon;
using Client.GameMain;
using Client;
using Client.Player;
using Client.Effect;
using Client.Scene;
using Client.Tutorial;

namespace Client.UI
{
    public class DlgControl : DlgBase<DlgControl, DlgControlBehaviour>
    {
        /// <summary>
        /// Counts only fire presses that actually started the skill; nothing here resets it.
        /// </summary>
        private int m_uFireSkillCount = 0;
        public int FireSkillCount
        {
            get { return m_uFireSkillCount; }
            set { m_uFireSkillCount = value; }
        }
        public override string fileName
        {
            get { return "DlgControl"; }
        }

        public override int layer
        {
            get { return 0; }
        }

        private float m_lastStopChangeSpeedtime = 0f;
        private float m_lastChangeSpeedtime = 0f;
        private bool m_bDuringSkill = false;
        private bool m_bIsCooldown = false;
        private bool m_bAddSpeedPressed = false;

        ////////// 加速时间表现 ///////
        private int m_nSpeedSkillValue = 100;
        /// <summary>
        /// Used as the number of seconds the duration bar takes to drain from 1 to 0; Init replaces
        /// the default with the configured value.
        /// </summary>
        private int m_nSpeedSkillDuration = 5;

        /// <summary>
        /// Screen position of the fire button, recomputed every frame while the speed button is
        /// held.
        /// </summary>
        private Vector2 m_enterFireButtonPos = Vector2.zero;
        /// <summary>
        /// The touch judged to be on or near the fire button; it stays at zero when there is no
        /// touch.
        /// </summary>
        private Vector2 m_addSpeedFireTouchPos = Vector2.zero;

        /// <summary>
        /// Found by child name in Init; the speed handlers and Update use it, so Init must have run
        /// first.
        /// </summary>
        private GameObject m_SpriteStamina;

        public override void Init()
        {
            m_nSpeedSkillValue = Singleton<ConfigManager>.singleton.GetSpeedSkillValue();
            m_nSpeedSkillDuration = Singleton<ConfigManager>.singleton.GetSpeedSkillDuration();
            // Cooldown 0 with duration 1 is the "ready" state that Update and OnButtonFireClick
            // rely on.
            uiBehaviour.m_Progress_Cooldown.value = 0.0f;
            uiBehaviour.m_Progress_Duration.value = 1.0f;
            uiBehaviour.m_Progress_Stamina.SetVisible(false);
            m_SpriteStamina = uiBehaviour.CachedTransform.FindChild("Sprite_Stamina").gameObject;
            m_SpriteStamina.SetActive(false);
            TriggerFireEffect(false); //intial state
        }

        public void TriggerFireEffect(bool isVisible)
        {
            uiBehaviour.m_Sprite_chongping.SetVisible(isVisible);
        }

        public void SetFireSkillVisible(bool isVisible)
        {
            uiBehaviour.m_Button_Fire.SetVisible(isVisible);
            uiBehaviour.m_Progress_Cooldown.SetVisible(isVisible);
            uiBehaviour.m_Progress_Duration.SetVisible(isVisible);
            uiBehaviour.m_Sprite_NextType.SetVisible(isVisible);
        }

        /// <summary>
        /// Clears the cooldown phase but not m_bDuringSkill. If called while the skill is active,
        /// the duration bar refills to 1 and drains again from the start.
        /// </summary>
        public void ResetFireSkillCoolTime()
        {
            m_bIsCooldown = false;
            uiBehaviour.m_Progress_Cooldown.value = 0.0f;
            uiBehaviour.m_Progress_Duration.value = 1.0f;
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_Fire.RegisterPressDownEventHandler(OnButtonFireClick);
            uiBehaviour.m_Button_Item.RegisterClickEventHandler(OnButtonUseItemClick);
			uiBehaviour.m_Button_ChangeSpeed.RegisterPressDownEventHandler(OnButtonChangeSpeed);
			uiBehaviour.m_Button_ChangeSpeed.RegisterPressUpEventHandler(OnButtonStopChangeSpeed);
        }

        protected override void OnShow()
        {
			// Clearing both timestamps turns off the 0.5 s press filter in OnButtonChangeSpeed, so
			// the first boost press after showing is never ignored.
			m_lastStopChangeSpeedtime = 0f;
			m_lastChangeSpeedtime = 0f;
            base.OnShow();

            uiBehaviour.m_Sprite_ChangeSpeed.SetVisible(true);
            uiBehaviour.m_Sprite_ChangeSpeedStop.SetVisible(false);                            

            RefreshNextTypeTip();
            RefreshItem();

            // Scene index 1 hides the item button; every other index shows it.
            if (Singleton<GameSceneManager>.singleton.SceneIndex == 1)
            {
                uiBehaviour.m_Button_Item.SetVisible(false);
            }
            else
            {
                uiBehaviour.m_Button_Item.SetVisible(true);
            }
        }

        public void RefreshItem()
        {
            // When there is no current item, both the icon and the description are hidden rather
            // than cleared.
            if (Singleton<PlayerRole>.singleton.PlayerBase.CurrentItem != null)
            {
                uiBehaviour.m_Sprite_Item.SetVisible(true);
                uiBehaviour.m_Label_ItemDesc.SetVisible(true);
                uiBehaviour.m_Sprite_Item.SetSprite(Singleton<PlayerRole>.singleton.PlayerBase.CurrentItem.Icon);
                uiBehaviour.m_Label_ItemDesc.SetText(Singleton<LanguageManager>.singleton.GetLabelById(Singleton<PlayerRole>.singleton.PlayerBase.CurrentItem.StringId));
            }
            else
            {
                uiBehaviour.m_Sprite_Item.SetVisible(false);
                uiBehaviour.m_Label_ItemDesc.SetVisible(false);
            }
        }

        public void RefreshNextTypeTip()
        {
            // The sprite name is the NextType value's text form, so a sprite must exist for each
            // value.
            uiBehaviour.m_Sprite_NextType.SetSprite(Singleton<PlayerRole>.singleton.PlayerBase.NextType.ToString());
        }

        public void RefreshNextTypeRuleTip()
        {
            // Refreshes the rule tip only in a first battle, and only if that tip is already
            // visible; it never opens it.
            if(Singleton<Data.User.UserDataCenter>.singleton.BattleData.isFristBattle){
                if(DlgRuleTip.singleton.IsVisible())DlgRuleTip.singleton.Refresh();
            }
        }
        protected override void OnRefresh()
        {
            base.OnRefresh();
            RefreshNextTypeTip();
        }

        public override void Update()
        {
            base.Update();

            if (m_bDuringSkill && !m_bIsCooldown)
            {
                // Each frame removes deltaTime over the duration: with a duration of 5 and
                // deltaTime 0.02, the bar drops 0.004 per frame and runs out in about 250 frames.
                uiBehaviour.m_Progress_Duration.value -= Time.deltaTime / m_nSpeedSkillDuration;
                if (uiBehaviour.m_Progress_Duration.value <= Mathf.Epsilon)
                {
                    m_bIsCooldown = true;
                    m_bDuringSkill = false;
                    // Setting the flag here means the cooldown block below also runs in this same
                    // frame, so the first cooldown decrement is immediate.
                    uiBehaviour.m_Progress_Cooldown.value = 1.0f;
                }
            }

            if (m_bIsCooldown)
            {
                uiBehaviour.m_Progress_Cooldown.value -= Time.deltaTime / Singleton<PlayerRole>.singleton.PlayerBase.FireSkillCooldown;
                if (uiBehaviour.m_Progress_Cooldown.value <= Mathf.Epsilon)
                {
                    m_bIsCooldown = false;
                    uiBehaviour.m_Progress_Cooldown.value = 0.0f;
                    // End of cooldown: both bars go back to the ready state, and the next fire
                    // press is accepted.
                    uiBehaviour.m_Progress_Duration.value = 1.0f;
                }
            }

            if (m_bAddSpeedPressed)
            {
                m_addSpeedFireTouchPos = Vector2.zero;
                m_enterFireButtonPos.x = UIManager.singleton.UICamera.WorldToScreenPoint(uiBehaviour.m_Button_Fire.CachedTransform.position).x;
                m_enterFireButtonPos.y = UIManager.singleton.UICamera.WorldToScreenPoint(uiBehaviour.m_Button_Fire.CachedTransform.position).y;
                // On devices, the first two touches are compared and the one nearer the fire
                // button is used. Only the Windows editor uses the mouse position instead.
                if (Application.platform != RuntimePlatform.WindowsEditor)
                {
                    if (Input.touchCount > 1)
                    {
                        if (Vector2.Distance(m_enterFireButtonPos, Input.GetTouch(0).position) > Vector2.Distance(m_enterFireButtonPos,Input.GetTouch(1).position) )
                        {
                            m_addSpeedFireTouchPos = Input.GetTouch(1).position;
                        }
                        else
                        {
                            m_addSpeedFireTouchPos = Input.GetTouch(0).position;
                        }
                    }
                    else if (Input.touchCount > 0)
                    {
                        m_addSpeedFireTouchPos = Input.GetTouch(0).position;
                    }
                }

                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    m_addSpeedFireTouchPos = Input.mousePosition;
                }
                if (!Singleton<TutorialManager>.singleton.IsTutorialState)
                {
                    // Firing this way also clears m_bAddSpeedPressed, so this block stops until
                    // the next boost press. The speed skill itself is not stopped, since
                    // StopAddedSpeedSkill is not called.
                    if (Vector2.Distance(m_addSpeedFireTouchPos, m_enterFireButtonPos) < 40f)
                    {
                        OnButtonFireClick(null);  //trigger fire Skill
                        m_bAddSpeedPressed = false;
                    }
                }

                // When the boost time runs out, the stamina bar and sprite are hidden, but the
                // boost is not stopped.
                if (Singleton<PlayerRole>.singleton.PlayerBase.AddedSpeedSkillTime <= 0f)
                {
                    uiBehaviour.m_Progress_Stamina.SetVisible(false);
                    m_SpriteStamina.SetActive(false);
                }
                else uiBehaviour.m_Progress_Stamina.value = Singleton<PlayerRole>.singleton.PlayerBase.AddedSpeedSkillTime;
            }
            // Unlike the stamina bar above, the on-button bar is updated every frame whether or
            // not the button is held.
            uiBehaviour.m_Progress_Stamina_On_Button.value = Singleton<PlayerRole>.singleton.PlayerBase.AddedSpeedSkillTime;
        }

        public void TriggerFire()
        {
            OnButtonFireClick(null);
        }

        public void TriggerUseItem()
        {
            OnButtonUseItemClick(null);
        }

        private bool OnButtonFireClick(IXUIObject uiObject)
        {
            // A dead player's press is ignored silently; during the active or cooldown phase a tip
            // is shown instead. Every path returns true.
            if (Singleton<PlayerRole>.singleton.IsDead)
            {
                return true;
            }
            if (m_bDuringSkill || m_bIsCooldown)
            {
                DlgKillShow.singleton.ShowFireSkillTip();
                return true;
            }
            m_uFireSkillCount++;
            Singleton<PlayerRole>.singleton.PlayerBase.ChangeState(EnumState.eState_Attack);
            m_bDuringSkill = true;
            return true;
        }

        /// <summary>
        /// Returns true during both the active phase and the cooldown, not only during the
        /// cooldown.
        /// </summary>
        public bool IsRoleFireSkillCoolDown()
        {
            if (m_bDuringSkill || m_bIsCooldown)
                return true;
            return false;
        }

        private bool OnButtonUseItemClick(IXUIObject uiObject)
        {
            // Items need a nearest player; without one only the tip is shown and the item is kept.
            if (!Singleton<PlayerRole>.singleton.IsHaveNearestPlayer())
            {
                DlgKillShow.singleton.ShowUnUseItemTip();
                return true;
            }

            Singleton<PlayerRole>.singleton.PlayerBase.UseItem();
            RefreshItem();
            return true;
        }

        public bool OnButtonChangeSpeed(IXUIObject uiObject)
        {
			// Filters repeat presses: after a press accepted at 10.0 s, a press at 10.3 s is
			// ignored and one at 10.6 s is accepted. A timestamp of 0 means no press has been
			// accepted yet.
			if(m_lastChangeSpeedtime != 0f)
			{
	            // if press time < 0.5 s return
    	        if (Time.time - m_lastChangeSpeedtime < 0.5)
        	    {
            	    return true;
	            }
			}

            m_bAddSpeedPressed = true;
            // The stop sprite is shown on press, but the normal sprite is left as it is; release
            // hides the stop sprite again.
            uiBehaviour.m_Sprite_ChangeSpeedStop.SetVisible(true);
            Singleton<PlayerRole>.singleton.PlayerBase.StartAddedSpeedSkill();

            uiBehaviour.m_Progress_Stamina.SetVisible(true);
            m_SpriteStamina.SetActive(true);

            m_lastChangeSpeedtime = Time.time;
            return true;
        }

        public bool OnButtonStopChangeSpeed(IXUIObject uiObject)
        {
            m_bAddSpeedPressed = false;
            uiBehaviour.m_Sprite_ChangeSpeed.SetVisible(true);
            uiBehaviour.m_Sprite_ChangeSpeedStop.SetVisible(false);
            
            uiBehaviour.m_Progress_Stamina.SetVisible(false);
            m_SpriteStamina.SetActive(false);

            Singleton<PlayerRole>.singleton.PlayerBase.StopAddedSpeedSkill();
            return true;
        }

        public Vector3 GetControlCenterPos()
        {
            // Returns the fire button's world position, or zero when the button is missing.
            if (null == uiBehaviour.m_Button_Fire)
            {
                return Vector3.zero;
            }
            return uiBehaviour.m_Button_Fire.CachedTransform.position;
        }
    }
}
