/*
 * Shows a rule tip with three hand icons on a ring around a round sprite, and turns that ring by
 * one third of a circle each time the dialog refreshes. Init pulls each icon onto a fixed
 * screen-space radius, caches their world rotations and fills three labels from the language
 * table. OnRefresh starts a coroutine that spins the palm sprite's parent while restoring every
 * icon's rotation each frame, so the icons orbit but stay upright. Angle and step index persist
 * between refreshes, so each run continues where the last one stopped.
 */
using System.Collections;
using System.Collections.Generic;
using Client.GameMain;
using Config;
using UnityEngine;

namespace Client.UI
{
    public class DlgRuleTip : UICommon.DlgBase<DlgRuleTip, DlgRuleTipBehaviour>
    {
        /// <summary>
        /// World rotations captured in Init and reapplied every frame, so the icons do not tilt as
        /// their parent turns.
        /// </summary>
        Quaternion m_rockStartRation;
        Quaternion m_palmStartRation;
        Quaternion m_shearStartRation;
        /// <summary>
        /// Accumulated ring angle in degrees. It only decreases until it wraps to 0 after a full
        /// turn. m_nAnglureIndex (1 to 3) picks the current third, which stops at -120 times the
        /// index.
        /// </summary>
        float m_fRationValue = 0f;
        int m_nAnglureIndex = 1;
        /// <summary>
        /// Snap angles for the end of each third; index n uses entry n-1, negated.
        /// </summary>
        float[] m_fRationValues = { 0F, 120F, 240F };

        #region override methods

        public override string fileName
        {
            get { return @"DlgRuleTip"; }
        }

        public override void Init()
        {

            // Places each icon on a circle of fixed screen radius around the round sprite before
            // the spin can start.
            RestRotatingPosition(uiBehaviour.m_Sprite_palm);
            RestRotatingPosition(uiBehaviour.m_Sprite_rock);
            RestRotatingPosition(uiBehaviour.m_Sprite_shear);


            m_shearStartRation = uiBehaviour.m_Sprite_shear.CachedTransform.rotation;
            m_palmStartRation = uiBehaviour.m_Sprite_palm.CachedTransform.rotation;
            m_rockStartRation = uiBehaviour.m_Sprite_rock.CachedTransform.rotation;


            uiBehaviour.m_Label_Now.SetText(LanguageManager.singleton.GetLabelById(58));
            uiBehaviour.m_Label_Enemy.SetText(LanguageManager.singleton.GetLabelById(59));
            uiBehaviour.m_Label_Free.SetText(LanguageManager.singleton.GetLabelById(60));
        }

        public override void Reset()
        {

        }

        public override void RegisterEvent()
        {

        }

        protected override void OnRefresh()
        {
            base.OnRefresh();
            RotatingDiskRuleTip();
        }


        #endregion
      
        void RotatingDiskRuleTip()
        {
            // Runs on the global GameBehaviour rather than on this dialog.
            GameBehaviour.Instance.StartCoroutine(RotatingDisk());
        }

        IEnumerator RotatingDisk()
        {

            while (true)
            {
                // From the start, index 1 stops at -120, sets index 2 and snaps to -120. The next
                // refresh stops at -240 with index 3. The third stops at -360, where 4 % 4 = 0
                // resets the index to 1, the angle to 0 and the snap to entry 0.
                if (m_fRationValue <= -m_nAnglureIndex * 120)
                {
                    m_nAnglureIndex += 1;
                    m_nAnglureIndex = m_nAnglureIndex % 4;

                    if (m_nAnglureIndex == 0)
                    {
                        m_nAnglureIndex = 1;
                        m_fRationValue = 0;
                    }

                    uiBehaviour.m_Sprite_palm.CachedTransform.parent.rotation = Quaternion.Euler(new Vector3(0F, 0F, -m_fRationValues[m_nAnglureIndex - 1]));
                    uiBehaviour.m_Sprite_palm.CachedTransform.rotation = m_palmStartRation;
                    uiBehaviour.m_Sprite_rock.CachedTransform.rotation = m_rockStartRation;
                    uiBehaviour.m_Sprite_shear.CachedTransform.rotation = m_shearStartRation;
                    // Re-snaps the icons to the ring radius at the exact end angle; break then
                    // ends the coroutine until the next refresh.
                    RestRotatingPosition(uiBehaviour.m_Sprite_palm);
                    RestRotatingPosition(uiBehaviour.m_Sprite_rock);
                    RestRotatingPosition(uiBehaviour.m_Sprite_shear);

                    break;
                }
                else
                {
                    // Frame-rate independent at 300 degrees per second, so each third takes about
                    // 0.4 s. The (int) cast below applies whole degrees only.
                    m_fRationValue -= 300 * Time.deltaTime;

                    uiBehaviour.m_Sprite_palm.CachedTransform.parent.rotation = Quaternion.Euler(new Vector3(0F, 0F, (int)m_fRationValue));
                    uiBehaviour.m_Sprite_palm.CachedTransform.rotation = m_palmStartRation;
                    uiBehaviour.m_Sprite_rock.CachedTransform.rotation = m_rockStartRation;
                    uiBehaviour.m_Sprite_shear.CachedTransform.rotation = m_shearStartRation;
                    yield return new WaitForEndOfFrame();
                }



            }
        }


        void RestRotatingPosition(UICommon.IXUIObject roleGameObj)
        {
            // Works in screen pixels. It takes the direction from ring centre to icon and scales
            // it to pixelHeight divided by the configured rotating distance (720 / 4 = 180 px),
            // then converts back to world space with z 0. An icon exactly at the centre has a zero
            // direction and stays there.
            Vector2 iconPos = UIManager.singleton.UICamera.WorldToScreenPoint(roleGameObj.CachedTransform.position);
            Vector2 centerPos = UIManager.singleton.UICamera.WorldToScreenPoint(uiBehaviour.m_Sprite_Round.CachedTransform.position);

            Vector2 rotationPos = (iconPos - centerPos).normalized * (UIManager.singleton.UICamera.pixelHeight / ConfigManager.singleton.GetRotatingDistance());
            rotationPos = centerPos + rotationPos;

            roleGameObj.CachedTransform.position = UIManager.singleton.UICamera.ScreenToWorldPoint(new Vector3(rotationPos.x, rotationPos.y, 0));
        }

    }
}
