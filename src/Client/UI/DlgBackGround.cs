/*
 * A background dialog on layer 1 that scatters 20 cloud items over the screen and drifts them
 * leftward every frame. Init creates each list row and wraps it in a CloudItem. The CloudItem's
 * Type picks the sprite and also sets the cloud's speed in Update. After the clouds are placed,
 * Init hands the configured screen ratio to the behaviour's SetSize, which scales the sprite and
 * the cloud list and shifts the "Yuns" transform. Update moves every cloud left at its own speed
 * and wraps it to the right edge once it passes x = -1800.
 */
using System;
using System.Collections.Generic;
using Client.UI.UICommon;
using Common;
using norleTia.Audio;
using Client.Player;
using Config;
using UnityEngine;
using Game;
using Client.UI;


namespace Client.UI
{
    /// <summary>
    /// 背景Dlg
    /// </summary>
    public class DlgBackGround : DlgBase<DlgBackGround, DlgBackGroundBehaviour>
    {
        #region Properties
        /// <summary>
        /// 屏幕一半的宽度值临界值
        /// </summary>
        public int ScreenHaflLengthCriterion
        {
            get
            {
                return 1500;
            }
        }

        /// <summary>
        /// 适配后屏幕一半的宽度值
        /// </summary>
        public float ScreenHalfLength
        {
            get
            {
                // Scales the fixed 1500 by the configured ScreenRatio; a ratio of 1.2 gives 1800.
                return ScreenHaflLengthCriterion * ConfigManager.singleton.MyConfigData.ScreenRatio;
            }
        }
        #endregion
        public override string fileName
        {
            get
            {
                return "DlgBackGround";
            }
        }

        public override  int layer { get { return 1; } }

        #region 业务逻辑
        #region 局内云朵数据
        /// <summary>
        /// Pairs a cloud list row with its type number, which selects both the sprite and the drift
        /// speed.
        /// </summary>
        private class CloudItem
        {
            private IXUIListItem m_uiListItem = null;
            private int m_nType = 0;

            public CloudItem(IXUIListItem uiListItem)
            {
                this.m_uiListItem = uiListItem;
            }

            public int Type
            {
                get
                {
                    return this.m_nType;
                }
                // Setting the type swaps the sprite to "cloud{type}" (type 3 gives "cloud3") and
                // sets the transform's scale to the sprite's outer width and height. It stops
                // early if there is no row or no "Sprite_Cloud" sprite.
                set
                {
                    this.m_nType = value;
                    if (null == this.m_uiListItem)
                    {
                        return;
                    }
                    string spriteName = string.Format("cloud{0}", this.m_nType);
                    this.m_uiListItem.SetSprite("Sprite_Cloud", spriteName);
                    IXUISprite sprite = this.m_uiListItem.GetUIObject("Sprite_Cloud") as IXUISprite;
                    if (null == sprite)
                    {
                        return;
                    }
                    sprite.CachedTransform.localScale = new Vector3(sprite.outer.width, sprite.outer.height, 1);
                }
            }

            public IXUIListItem ListItem
            {
                get
                {
                    return this.m_uiListItem;
                }
            }
        }
        #endregion

        List<CloudItem> m_listCloud = new List<CloudItem>();
        #endregion
        public override void Init()
        {
            for (int i = 0; i < 20; ++i)
            {
                IXUIListItem listItem = uiBehaviour.m_List_Cloud.AddListItem();
                CloudItem cloudItem = new CloudItem(listItem);
                // The integer overload of Random.Range excludes its upper bound, so types are 1 to
                // 5.
                cloudItem.Type = UnityEngine.Random.Range(1, 6);
                m_listCloud.Add(cloudItem);
                // Both coordinates are drawn from the same range of plus or minus
                // ScreenHalfLength. With a ratio of 1.0 that is -1500 to 1500 on each axis.
                float x = UnityEngine.Random.Range(-DlgBackGround.singleton.ScreenHalfLength, DlgBackGround.singleton.ScreenHalfLength);
                float y = UnityEngine.Random.Range(-DlgBackGround.singleton.ScreenHalfLength, DlgBackGround.singleton.ScreenHalfLength);
                listItem.CachedTransform.localPosition = new UnityEngine.Vector3(x, y, 0);
            }
            // This calls the behaviour's SetSize(float) with the ratio, not this class's
            // SetSize(int).
            uiBehaviour.SetSize(ConfigManager.singleton.MyConfigData.ScreenRatio);
            
        }
		
		public void SetSize(int size)
        {
           
        }
		
        public override void Reset()
        {
            
        }
        public override void RegisterEvent()
        {

        }

        public override void Update()
        {
            base.Update();

            for (int i = 0; i < this.m_listCloud.Count; ++i)
            {
                CloudItem cloudItem = this.m_listCloud[i];
                // Larger types move faster: type 1 moves 15 units per second and type 5 moves 35.
                float velocity = 5 * cloudItem.Type + 10;
                Vector3 position = cloudItem.ListItem.CachedTransform.localPosition;
                position.x = position.x - velocity * Time.deltaTime;
                // The wrap points are fixed at plus and minus 1800 and do not follow
                // ScreenHalfLength.
                if (position.x < -1800)
                {
                    position.x = 1800;
                }
                cloudItem.ListItem.CachedTransform.localPosition = position;
            }
        }
    }
}
