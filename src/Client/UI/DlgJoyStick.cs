/*
 * Steers the local role with keyboard axes and with an on-screen stick made of a mask, a base
 * (BG), a knob (Joy) and a direction arrow. A press on the mask puts the knob under the finger and
 * places the base either at the mask or toward the touch. It also records m_touchPosStart and
 * m_touchToCenterDir, and drags turn these into m_totalDelta, the finger's screen position. Each
 * frame Update moves the knob toward m_totalDelta, clamps it to the radius stored in
 * m_joyMovelimitDir, orients the arrow and turns the role. Releasing the press snaps every sprite
 * back to the mask.
 */
using System.Linq;
using UnityEngine;
using UILib.Export;
using Client.UI.UICommon;
using Client.Player;
using System.Timers;
using Utility.Export;
using Common;
using norleTia.Platform;

namespace Client.UI
{
    public class DlgJoyStick : DlgBase<DlgJoyStick, DlgJoyStickBehaviour>
    {
        private const float MAX_DISTANCE = 60f;
        /// <summary>
        /// Latest keyboard axis values, read again at the start of each Update.
        /// </summary>
        float x = 0f;
        float y = 0f;
        /// <summary>
        /// Its length is the radius the knob is clamped to: 2 × MaxDistance once
        /// CalculateLimitLength has run.
        /// </summary>
        Vector2 m_joyMovelimitDir = Vector2.zero;
        Vector2 m_touchToCenterDir = Vector2.zero;
        /// <summary>
        /// Screen position the knob follows. After the press arithmetic it equals the finger's
        /// current position.
        /// </summary>
        Vector2 m_totalDelta = Vector2.zero;
        Vector2 bgDelta = Vector2.zero;
        Vector2 m_touchPosStart = Vector2.zero;
        Vector2 touchPosCur = Vector2.zero;
        float MaxDistance = 100f;      // 最大移动距离（从中心开始）,实际是该值的2倍
        float MinDistance = 10f;      // 最小移动距离（从中心开始）,实际是该值的2倍
        bool m_bPressed = false;
        /// <summary>
        /// Reads and writes the separate field jr. Update works from m_totalDelta instead.
        /// </summary>
        public Vector2 TotalDelta
        {
            get { return jr; }
            set { jr = value; }
        }
        private Vector2 jr;

        #region override

        public override string fileName
        {
            get
            {
                return "DlgJoyStick";
            }
        }

        public override int layer
        {
            get { return 0; }
        }

        public override void Init()
        {
            // Scales the configured range by screen height against 640 pixels. A range of 50 on a
            // 1280-pixel-tall screen gives 100.
            MaxDistance = Singleton<Config.ConfigManager>.singleton.GetControllerRange() * Screen.height / 640;
            uiBehaviour.m_Sprite_Arrow.SetVisible(false);
            // The base is drawn at 0.3 alpha when idle and 0.8 while pressed.
            uiBehaviour.m_Sprite_BG.Alpha = 0.3f;
        }



        public override void Reset()
        {

        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Sprite_Mask.RegisterPressDownEventHandler(OnSpriteMaskPressDown);
            uiBehaviour.m_Sprite_Mask.RegisterPressUpEventHandler(OnSpriteMaskPressUp);
            uiBehaviour.m_Sprite_Mask.RegisterDragEventHandler(OnSpriteMaskDrag);
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Clears any press left over from before the dialog was hidden and recentres the knob
            // and base on the mask.
            m_bPressed = false;
            m_totalDelta = Vector2.zero;
            uiBehaviour.m_Sprite_Arrow.SetVisible(false);
            uiBehaviour.m_Sprite_Joy.CachedTransform.position = uiBehaviour.m_Sprite_Mask.CachedTransform.position;
            uiBehaviour.m_Sprite_BG.CachedTransform.position = uiBehaviour.m_Sprite_Mask.CachedTransform.position;
        }
        #endregion

        bool OnSpriteMaskPressUp(IXUIObject uiObject)
        {
            m_bPressed = false;
            uiBehaviour.m_Sprite_BG.Alpha = 0.3f;
            m_totalDelta = Vector2.zero;
            uiBehaviour.m_Sprite_Joy.CachedTransform.position = uiBehaviour.m_Sprite_Mask.CachedTransform.position;
            uiBehaviour.m_Sprite_BG.CachedTransform.position = uiBehaviour.m_Sprite_Mask.CachedTransform.position;
            // The arrow's pivot follows the base, which has just been reset to the mask.
            uiBehaviour.m_Sprite_Arrow.CachedTransform.parent.transform.position = uiBehaviour.m_Sprite_BG.CachedTransform.position;
            uiBehaviour.m_Sprite_Arrow.SetVisible(false);
            return true;
        }

        bool OnSpriteMaskPressDown(IXUIObject uiObject)
        {
            m_bPressed = true;
            uiBehaviour.m_Sprite_BG.SetVisible(true);
            uiBehaviour.m_Sprite_Joy.SetVisible(true);
            uiBehaviour.m_Sprite_BG.Alpha = 0.8f;

            m_touchPosStart = UIManager.singleton.CurrentTouch.Pos;
            touchPosCur = m_touchPosStart;

            Vector3 screenPos = new Vector3(m_touchPosStart.x, m_touchPosStart.y, 0);
            // Screen-space vector from the touch to the mask centre.
            m_touchToCenterDir = UIManager.singleton.UICamera.WorldToScreenPoint(new Vector3(uiBehaviour.m_Sprite_Mask.CachedTransform.position.x, uiBehaviour.m_Sprite_Mask.CachedTransform.position.y, 0f)) - screenPos;

            Vector3 dir = UIManager.singleton.UICamera.ScreenToWorldPoint(screenPos);
            uiBehaviour.m_Sprite_Joy.CachedTransform.position = dir;

            //声明边界后用来，决定移动方向
            CalculateLimitLength();

            Vector2 backup = m_touchToCenterDir;

            // A press within MaxDistance of the centre keeps the base at the mask. A farther press
            // moves the base so that it sits 2 × MaxDistance from the touch, on the side toward
            // the mask. Either way the start becomes the base, so the knob sits under the finger.
            if (m_touchToCenterDir.magnitude < MaxDistance)
            {
                m_touchPosStart += m_touchToCenterDir;
                // m_touchPosStart minus m_touchToCenterDir gives back the press point, so this is
                // the press point plus the drag so far. Example: mask at (150,150) and touch at
                // (180,160) give a vector of (-30,-10). The start becomes (150,150) and
                // m_totalDelta becomes TotalDelta + (180,160).
                m_totalDelta = UIManager.singleton.CurrentTouch.TotalDelta + m_touchPosStart - m_touchToCenterDir;

                uiBehaviour.m_Sprite_BG.CachedTransform.position = uiBehaviour.m_Sprite_Mask.CachedTransform.position;

                return true;
            }
            else if (m_touchToCenterDir.magnitude > MaxDistance)
            {
                m_touchToCenterDir = 2 * MaxDistance * m_touchToCenterDir.normalized;
            }

            // Example: MaxDistance 100, mask at (150,150) and touch at (450,150). The vector
            // (-300,0) becomes (-200,0), the base goes to (250,150), and the arrow points along
            // (200,0).
            Vector2 basePos = touchPosCur + m_touchToCenterDir;

            screenPos = new Vector3(basePos.x, basePos.y, 0);

            Vector3 baseWorldPos = UIManager.singleton.UICamera.ScreenToWorldPoint(screenPos);

            //根据点击的屏幕位置决定,BG伸到点击位置的距离
            uiBehaviour.m_Sprite_BG.CachedTransform.position = baseWorldPos;

            //以点击位置开始坐标
            m_touchPosStart = screenPos;

            //箭头超出的点击位置角度
            SetArrowSpriteDir(touchPosCur - m_touchPosStart);
            //based on touch start
            m_totalDelta = UIManager.singleton.CurrentTouch.TotalDelta + m_touchPosStart - m_touchToCenterDir;
            // Only presses outside the range reach this LogBehaviour call.
            Singleton<PluginToolWrapper>.singleton.LogBehaviour((int)BehaviourType.B_Area6);
            return true;
        }

        void CalculateLimitLength()
        {
            // Its negation is stored below as the touch-to-base vector, so the limit length is 2 ×
            // MaxDistance.
            Vector2 backup = 2 * MaxDistance * m_touchToCenterDir.normalized;

            Vector2 basePos = touchPosCur + backup;

            Vector3 screenPos = new Vector3(basePos.x, basePos.y, 0);

            Vector3 baseWorldPos = UIManager.singleton.UICamera.ScreenToWorldPoint(screenPos);

            m_joyMovelimitDir = UIManager.singleton.CurrentTouch.Pos - new Vector2(screenPos.x, screenPos.y);
        }

        /// <summary>
        /// Moves the arrow pivot onto the base. LookRotation aims the pivot along dir in the screen
        /// plane, and the fixed Euler(0,90,180) offset turns the sprite to match.
        /// </summary>
        public void SetArrowSpriteDir(Vector2 arrowSpriteDir)
        {
            uiBehaviour.m_Sprite_Arrow.CachedTransform.parent.transform.position = uiBehaviour.m_Sprite_BG.CachedTransform.position;
            uiBehaviour.m_Sprite_Arrow.CachedTransform.parent.rotation = Quaternion.LookRotation(new Vector3(arrowSpriteDir.x,
                arrowSpriteDir.y, 0)) * Quaternion.Euler(0, 90, 180);
        }
        
        bool OnSpriteMaskDrag(IXUIObject uiObject, Vector2 delta)
        {
            // Adds the touch's TotalDelta to the press point that the press handler folded into
            // m_touchPosStart and m_touchToCenterDir. The per-event delta argument is not used.
            m_totalDelta = UIManager.singleton.CurrentTouch.TotalDelta + m_touchPosStart - m_touchToCenterDir;
            return true;
        }
        
        public override void Update()
        {
            // Keyboard input turns the role even before the dialog is prepared and whether or not
            // the stick is pressed.
            y = Input.GetAxis("Vertical");//及键盘输入；
            x = Input.GetAxis("Horizontal");

            Vector2 dir = Vector2.zero;
            dir.x = x;
            dir.y = y;
            if (dir != Vector2.zero)
            {
                Singleton<PlayerRole>.singleton.ChangeDirection(dir);
            }

            if (Prepared)
            {
                if (m_bPressed)
                {
                    // 以中心开始的距离
                    Vector2 final_totalDelta = m_totalDelta;
                    // 摇杆位置(x中心圆位置)
                    Vector2 final_joyScreenPos = (Vector2)UIManager.singleton.UICamera.WorldToScreenPoint(new Vector3(uiBehaviour.m_Sprite_Joy.CachedTransform.position.x, uiBehaviour.m_Sprite_Joy.CachedTransform.position.y, 0));
                    // 按下位置
                    Vector2 final_bgStartPos = (Vector2)UIManager.singleton.UICamera.WorldToScreenPoint(new Vector3(uiBehaviour.m_Sprite_BG.CachedTransform.position.x, uiBehaviour.m_Sprite_BG.CachedTransform.position.y, 0));
                    // 按压位置到BG开始位置
                    Vector2 final_dir = final_joyScreenPos - final_bgStartPos;

                    // Example: MaxDistance 100, base at (250,150) and finger at (600,150). The
                    // distance of 350 exceeds 200, so the knob is placed at (450,150) on the clamp
                    // circle.
                    if ((final_totalDelta - final_bgStartPos).magnitude > 2 * MaxDistance)
                    {
                        // 摇杆移动到边界
                        Vector2 tempPos = (final_totalDelta - final_bgStartPos).normalized * m_joyMovelimitDir.magnitude + final_bgStartPos;
                        uiBehaviour.m_Sprite_Joy.CachedTransform.position = UIManager.singleton.UICamera.ScreenToWorldPoint(new Vector3(tempPos.x, tempPos.y, 0));
                    }
                    else
                    {
                        // 摇杆移动到支点位置
                        Vector3 tempPos = UIManager.singleton.UICamera.ScreenToWorldPoint(new Vector3(final_totalDelta.x, final_totalDelta.y, 0));
                        uiBehaviour.m_Sprite_Joy.CachedTransform.position = tempPos;
                    }

                    //修改限制在中心小线圈内部不进行处理，
                    if (final_dir.magnitude < MinDistance)
                    {
                        uiBehaviour.m_Sprite_Arrow.SetVisible(false);
                    }
                    else
                    {
                        uiBehaviour.m_Sprite_Arrow.SetVisible(true);
                    }

                    // 更改箭头朝向
                    SetArrowSpriteDir(final_dir);

                    if (final_totalDelta != Vector2.zero)
                    {
                        //中心位置圈内不动处理,不为中心位置移动方向
                        if (final_dir.magnitude < MinDistance)
                        {
                            return;
                        }
                        //移动方向
                        Singleton<PlayerRole>.singleton.ChangeDirection((final_totalDelta - final_bgStartPos));
                    }
                }
                else
                {
                    // 摇杆归位
                    uiBehaviour.m_Sprite_Joy.CachedTransform.position = uiBehaviour.m_Sprite_BG.CachedTransform.position;
                }
            }
        }
        
        /// <summary>
        /// 获取二维向量之间的夹角
        /// </summary>
        /// <param name="from">方向1</param>
        /// <param name="to">方向2</param>
        /// <returns></returns>
        private float GetVector2Angle(Vector2 from, Vector2 to)
        {
            float ang;
            // Vector2 values widen to Vector3 with z = 0, so cross.z gives the sign: from (1,0) to
            // (0,1) returns +90, and to (0,-1) returns -90.
            Vector3 cross = Vector3.Cross(from, to);
            ang = Vector2.Angle(from, to);
            return cross.z > 0 ? ang : -ang;
        }
    }
}
