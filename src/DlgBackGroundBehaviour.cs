/*
 * Holds the background's cloud list and caches the "Yuns", "Sprite", "List_Cloud" and "maskRed"
 * child transforms found in Init. IsRed reports whether the "maskRed" sprite is visible. SetSize
 * scales the sprite and the cloud list by the screen ratio and moves "Yuns" down when that ratio
 * exceeds 1.
 */
using Client.UI;
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

	public class DlgBackGroundBehaviour : DlgBehaviourBase
	{
		#region 缓存Local Transform
		private Transform m_transformYunCached = null;
		public Transform transformYunCached{get{return m_transformYunCached;}}
		private Transform m_transformSpriteCached = null;
		private Transform m_transformListCloudCached = null;
		private Transform m_transformMaskRedCached = null;
		#endregion

		public IXUIList m_List_Cloud = null;
        private IXUISprite m_xuiSprite_GameZoneRed = null;

    public override void Init()
		{
			base.Init();
			this.m_List_Cloud = (GetUIObject("List_Cloud") as IXUIList);
			if (null == this.m_List_Cloud)
			{
				Debug.Log("List_Cloud is null!");
				this.m_List_Cloud = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
			}
			
			//-------------------自身缓存初始化---------------------------
			m_transformYunCached = transform.Find("Yuns");
			m_transformSpriteCached = transform.Find("Sprite");
			m_transformListCloudCached = transform.Find("List_Cloud");
			m_transformMaskRedCached = transform.Find("maskRed");
			// IsRed depends on this lookup; unlike the cloud list, it has no fallback widget.
			m_xuiSprite_GameZoneRed = GetUIObject("maskRed") as IXUISprite;
		}


        public void ChangeColor(bool visible)
        {
           
        }

        public bool IsRed()
        {
            return m_xuiSprite_GameZoneRed.IsVisible();
        }

        /// <summary>
        /// Multiplies the current scales, so repeated calls compound. For size 1.2 both scales grow
        /// by 1.2, the offset is 0.2 × 1500 = 300, and "Yuns" moves down 300; sizes of 1 or less
        /// move nothing.
        /// </summary>
        public void SetSize(float size)
        {
           m_transformSpriteCached.localScale *= size;
           m_transformListCloudCached.localScale *= size;
           float offsetCoef = Mathf.Max(0, size -1);
		   float offset = offsetCoef * DlgBackGround.singleton.ScreenHaflLengthCriterion;
		   transformYunCached.localPosition -=  new Vector3(0, offset, 0);
        }
    }
