/*
 * Drives the skin store. Init builds one list entry per item from the full store table, indexed
 * both by item id and by its deal button; later views only hide, show and reposition those
 * entries. Category tabs call RefreshItems, which hides every entry and lays out the chosen
 * category's items in a three-column grid, while SetButtonStatus and each handler restyle the
 * tabs. A deal button records the chosen item in CurrentItem and opens the model dialog. OnShow
 * also fills the coin count and shows the gain button only when a reward video ad is ready.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.Data.User;
using Client.GameMain;
using Client.UI.UICommon;
using Common;
using norleTia.Platform;
using UnityEngine;

namespace Client.UI
{
    public class DlgStore : UICommon.DlgBase<DlgStore, DlgStoreBehaviour>
    {

        #region custom member variable
        /// <summary>
        /// Category currently displayed. Tab handlers compare against it to ignore repeated clicks,
        /// and OnRefresh redraws it.
        /// </summary>
        private commoditycounter m_nowShowCounter = commoditycounter.All;

        /// <summary>
        /// Items of the current category, replaced from DlgStoreData on every refresh.
        /// </summary>
        private List<DlgStoreItem> m_showItemList    = new List<DlgStoreItem>();
        /// <summary>
        /// Entries built once in InitAllItems, keyed by item id. RefreshItems and RefreshItemStatus
        /// need every id they receive to be present here, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<string, IXUIListItem> m_showItemDic = new Dictionary<string, IXUIListItem>();
        /// <summary>
        /// Maps each entry's deal button to its item, so one shared click handler can tell which
        /// item was chosen.
        /// </summary>
        private Dictionary<IXUIButton, DlgStoreItem> m_buttonDic=new Dictionary<IXUIButton,DlgStoreItem>();

        private DlgStoreItem currentItem;

        /// <summary>
        /// Highlight colour for the selected tab's label or icon; SetButtonStatus resets unselected
        /// tabs to white.
        /// </summary>
        Color colorDark = new Color(0.153F, 0.42F, 0.596F);

        public DlgStoreItem CurrentItem
        {
            get { return currentItem; }
        }
        #endregion

        #region override methods

        public override string fileName
        {
            get { return @"DlgStore"; }
        }
 
        public override void Init()
        {

            if (null == m_showItemList) m_showItemList = new List<DlgStoreItem>();
            // Dictionaries are cleared before the build because Dictionary.Add throws on a
            // repeated key. The list is emptied afterwards, so RefreshItems in OnShow fills it for
            // the view actually shown.
            m_buttonDic.Clear();
            m_showItemDic.Clear();
            InitAllItems();
            m_showItemList.Clear();
            m_nowShowCounter = commoditycounter.All;

     
        }

 
        public override void Reset()
        {

        }
 
        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_AllSkin.RegisterClickEventHandler(Button_AllSkinHandler);
            uiBehaviour.m_Button_StoneSkin.RegisterClickEventHandler(Button_StoneSkinHandler);
            uiBehaviour.m_Button_ClipperSkin.RegisterClickEventHandler(Button_ClipperSkinHandler);
            uiBehaviour.m_Button_ClothSkin.RegisterClickEventHandler(Button_ClothSkinHandler);
            uiBehaviour.m_Button_Quit.RegisterClickEventHandler(Button_QuitHandler);
            uiBehaviour.m_Button_Gain.RegisterClickEventHandler(Button_GainHandler);
        }

 
        protected override void OnShow()
        {
            base.OnShow();

            //资源语言
            uiBehaviour.m_Label_AllSkin.SetText(LanguageManager.singleton.GetLabelById(81));

           // 货币
            uiBehaviour.m_Label_TicketsCount.SetText(Data.User.UserDataCenter.singleton.BaseData.coin.ToString());
            //优惠包

            if (PluginToolWrapper.singleton.HeyzapSDK_IsRewardVideoAdReady())
                uiBehaviour.m_Button_Gain.SetVisible(true);
            else
            {
                // Without a ready ad the button is hidden and a load is requested; visibility is
                // only checked again on the next show.
                uiBehaviour.m_Button_Gain.SetVisible(false);
                PluginToolWrapper.singleton.HeyzapSDK_LoadRewardVideoAd();
            }
            //所有展示项目
            RefreshItems(commoditycounter.All);
        }

 
        protected override void OnRefresh()
        {
            base.OnRefresh();
            // Redraws the current category rather than resetting to All.
            RefreshItems(m_nowShowCounter);
        }
        #endregion

        #region event handler

        bool Button_GainHandler(IXUIObject uiObject)
        {
            DlgADTips.singleton.SetVisible(true);
            return true;
        }

        bool Button_AllSkinHandler(IXUIObject uiObject)
        {
            // Returning early for the already open tab leaves scroll position and tab styles
            // untouched.
            if (m_nowShowCounter == commoditycounter.All)//当前已展开
            {
                return true;
            }
            RefreshItems(commoditycounter.All);
            // SetButtonStatus must run before the highlight below, because it resets every tab to
            // the unselected sprite and white colour. The scroll bar value then goes back to 0 for
            // the new list.
            SetButtonStatus();
            uiBehaviour.m_Sprite_AllSkin.SetSprite("biaoqian1");
            uiBehaviour.m_Label_AllSkin.Color=colorDark;
            uiBehaviour.m_ScrollBar.value = 0;


            return true;
        }
        bool Button_StoneSkinHandler(IXUIObject uiObject)
        {
            if (m_nowShowCounter == commoditycounter.Stone)//当前已展开
            {
                return true;
            }
            RefreshItems(commoditycounter.Stone);
            SetButtonStatus();
            uiBehaviour.m_Sprite_StoneSkin.SetSprite("biaoqian1");
            // Stone, Clipper and Cloth tabs highlight their icon sprite instead of a label.
            uiBehaviour.m_Sprite_StoneIcon.Color=colorDark;
            uiBehaviour.m_ScrollBar.value = 0;
            return true;
        }
        bool Button_ClipperSkinHandler(IXUIObject uiObject)
        {
            if (m_nowShowCounter == commoditycounter.Clipper)//当前已展开
            {
                return true;
            }
            RefreshItems(commoditycounter.Clipper);
            SetButtonStatus();
            uiBehaviour.m_Sprite_ClipperSkin.SetSprite("biaoqian1");
            uiBehaviour.m_Sprite_ClipperIcon.Color=colorDark;
            uiBehaviour.m_ScrollBar.value = 0;
            return true;
        }
        bool Button_ClothSkinHandler(IXUIObject uiObject)
        {
            if (m_nowShowCounter == commoditycounter.Cloth)//当前已展开
            {
                return true;
            }
            RefreshItems(commoditycounter.Cloth);
            SetButtonStatus();
            uiBehaviour.m_Sprite_ClothSkin.SetSprite("biaoqian1");
            uiBehaviour.m_Sprite_ClothIcon.Color=colorDark;
            uiBehaviour.m_ScrollBar.value = 0;
            return true;
        }
        bool Button_QuitHandler(IXUIObject uiObject)
        {

            SetVisible(false);
            // Hides and unloads this dialog before returning to the game start dialog.
            UnLoad();
            DlgGameStart.singleton.SetVisible(true);
            return true;
        }
        bool OnDealButtonClick(IXUIObject uiObject)
        {

            IXUIButton thisButton = uiObject as IXUIButton;
            
            // Throws if the button was not registered in InitAllItems. The item is stored before
            // the model dialog loads, so CurrentItem is already set when it opens.
            currentItem = m_buttonDic[thisButton];

            //UI更切换
            DlgStoreModel.singleton.Load();
            DlgStoreModel.singleton.SetVisible(true);

            return true;
        }
        #endregion

        #region custom method
        /// <summary>
        /// 按钮开关设置
        /// </summary>
        private void SetButtonStatus()
        {
            uiBehaviour.m_Sprite_AllSkin.SetSprite("biaoqian2");
            uiBehaviour.m_Sprite_StoneSkin.SetSprite("biaoqian2");
            uiBehaviour.m_Sprite_ClipperSkin.SetSprite("biaoqian2");
            uiBehaviour.m_Sprite_ClothSkin.SetSprite("biaoqian2");  

            uiBehaviour.m_Label_AllSkin.Color=Color.white;
            uiBehaviour.m_Sprite_StoneIcon.Color=Color.white;
            uiBehaviour.m_Sprite_ClipperIcon.Color=Color.white;
            uiBehaviour.m_Sprite_ClothIcon.Color=Color.white;
        }
        /// <summary>
        /// 初始化全部展示项目
        /// </summary>
        private void InitAllItems()
        {
            // Built from the full table so every item gets an entry, whichever category is shown
            // first.
            m_showItemList = DlgStoreData.GetStoreUIItemList(commoditycounter.All);
            int tempPos = -360;
          
            for (int i = 0; i < m_showItemList.Count; i++)
            {
                DlgStoreItem dsi = m_showItemList[i];
                IXUIListItem uiItem = uiBehaviour.m_List_Info.AddListItem();//获取单个Item

                SetItemStatus(dsi, uiItem);

                //资源图片
                IXUISprite sp_icon = uiItem.GetUIObject("Sprite_Icon") as IXUISprite;
                sp_icon.SetSprite(dsi.icon);

                //资源名字
                IXUILabel la_name = uiItem.GetUIObject("Label_Name") as IXUILabel;
                la_name.SetText(LanguageManager.singleton.GetLabelByDesc("Skin"+dsi.id));


                IXUIButton btn_deal = uiItem.GetUIObject("Button_Deal") as IXUIButton;
                m_buttonDic.Add(btn_deal, dsi);
                btn_deal.RegisterClickEventHandler(this.OnDealButtonClick);//按钮点击绑定
                // Columns: x runs -360, -10, 340, then 690 exceeds 340 and wraps to -360. Rows:
                // integer i / 3 gives y 70 for i 0-2, -170 for 3-5 and -410 for 6-8.
                uiItem.CachedTransform.localPosition = new Vector3(tempPos, i / 3 * -240+70, 0);//调整位置
                tempPos += 350;
                if (tempPos > 340) tempPos = -360;

                // A duplicate item id in the table would make Add throw here.
                m_showItemDic.Add(dsi.id, uiItem);

            }
        }


        private void SetItemStatus(DlgStoreItem thisItem, IXUIListItem uiItem)
        { 
            //按钮
            IXUILabel la_btn = uiItem.GetUIObject("Label_Deal") as IXUILabel;
            // States other than 1, 2 and 3 leave the label text unchanged.
            switch (thisItem.btnstate)
            { 
                case 1:
                    // In state 1 a zero price shows language label 82 instead of the number.
                    if (thisItem.useamount != 0)
                        la_btn.SetText(thisItem.useamount.ToString() );
                    else
                        la_btn.SetText(LanguageManager.singleton.GetLabelById(82));
                    break;
                case 2:
                    la_btn.SetText(LanguageManager.singleton.GetLabelById(83));
                    break;
                case 3:
                    la_btn.SetText(LanguageManager.singleton.GetLabelById(84));
                    break;
            }


           //货币icon显示
            IXUISprite Sprite_Coin = uiItem.GetUIObject("Sprite_Coin") as IXUISprite;
           // The coin icon appears only for state 1 with a non-zero price, the same case in which
           // the price is printed.
           if (thisItem.btnstate != 1 || (thisItem.btnstate == 1 && thisItem.useamount == 0))
            {
                //未开启的资源，不显示订价货币icon
                Sprite_Coin.SetVisible(false);
            }
            else
                Sprite_Coin.SetVisible(true);
        }


        /// <summary>
        /// 刷新资源项目
        /// </summary>
        /// <param name="counter">类别</param>
        private void RefreshItems(commoditycounter counter)
        {
            if (null == m_showItemList) return; //没有初始化，不需要刷新

            m_showItemList.Clear();
            m_nowShowCounter = counter;

            // Hides all entries first, so only the chosen category's items end up visible.
            ClearItem();
            //读表返回记录集，具体条件取决于DlgstoreData.GetStoreUIItemList(*)
            switch (counter)
            {
                case commoditycounter.All:
                    m_showItemList = DlgStoreData.GetStoreUIItemList(commoditycounter.All);
                    break;
                case commoditycounter.Stone:
                    m_showItemList = DlgStoreData.GetStoreUIItemList(commoditycounter.Stone);
                    break;
                case commoditycounter.Clipper:
                    m_showItemList = DlgStoreData.GetStoreUIItemList(commoditycounter.Clipper);
                    break;
                case commoditycounter.Cloth:
                    m_showItemList = DlgStoreData.GetStoreUIItemList(commoditycounter.Cloth);
                    break;
                case commoditycounter.FX:
                    m_showItemList = DlgStoreData.GetStoreUIItemList(commoditycounter.FX);
                    break;
                default:
                    // An unknown category leaves the list empty, so every entry stays hidden.
                    m_showItemList.Clear();
                    break;
            }
           
            if (m_showItemList.Count == 0) return;
            //资源列表循环
            int tempPos =-360;
            for (int i = 0; i < m_showItemList.Count; i++)
            {
 
                // Positions come from the index within the category, so the grid closes up with no
                // gaps for hidden items.
                IXUIListItem uiItem = m_showItemDic[m_showItemList[i].id];
                uiItem.SetVisible(true);
                uiItem.CachedTransform.localPosition = new Vector3(tempPos, i / 3 * -240+70, 0);//调整位置
                tempPos += 350;
                if (tempPos > 340) tempPos = -360;
                
            }

        }


        /// <summary>
        /// 刷新货币
        /// </summary>
        public void RefreshCoins()
        {

            uiBehaviour.m_Label_TicketsCount.SetText(Data.User.UserDataCenter.singleton.BaseData.coin.ToString());
        }

        /// <summary>
        /// 延迟刷新货币
        /// </summary>
        /// <param name="delayTime">延时时间</param>
        /// <param name="current">当前值</param>
        /// <param name="target">目标值</param>
        /// <returns></returns>
        public IEnumerator DelayRefreshCoins(float delayTime, int current,int target)
        {
            // For current 100 and target 130, after the delay it shows 110, 120 and 130 at 0.05 s
            // steps, then sets 130. If current is already at or above target, only the final value
            // is shown.
            yield return new WaitForSeconds(delayTime);
            //换肤刷新货币数量
            while (current < target)
            {
                current += 10;
                uiBehaviour.m_Label_TicketsCount.SetText(current.ToString());
                yield return new WaitForSeconds(0.05f);
            }
            uiBehaviour.m_Label_TicketsCount.SetText(target.ToString());
            
            
        }
        /// <summary>
        /// 刷新Item状况
        /// </summary>
        public void RefreshItemStatus()
        {

            //所有展示项目
           m_showItemList = DlgStoreData.GetStoreUIItemList(commoditycounter.All);

            for (int i = 0; i < m_showItemList.Count; i++)
            {
                DlgStoreItem dsi = m_showItemList[i];
                // Rewrites only button labels and coin icons; visibility and layout stay as
                // RefreshItems left them.
                SetItemStatus(dsi, m_showItemDic[dsi.id]);
            }
        }

        private void ClearItem()
        {
            // Hides by index across the whole list, including entries outside the current
            // category.
            for (int i = 0; i < uiBehaviour.m_List_Info.Count; i++)
            {
                uiBehaviour.m_List_Info.GetItemByIndex(i).SetVisible(false);
            }  
        }

        #endregion
    }


    /// <summary>
    /// One row of store data for an item; the ordering below compares sort only.
    /// </summary>
    public class DlgStoreItem : IComparable<DlgStoreItem>
    {
 
        public string id; //物件编号
        public string icon = "";//图标
        public string model = "";//模型        
        public int type; //物件类型,
        public int btnstate = 1;//按键状态 1-使用 2-锁定 3-已购买(未使用)
        public int sort = 99; //特殊排列顺序 
        public int usetype = 1;
        public int useamount = 0; //订购价格
        public int Commoditycounter;//物件类别--石头，布，剪刀，喷雾

        /// <summary>
        /// Orders by sort ascending, with ties equal; sort 5 comes before the default 99.
        /// </summary>
        public int CompareTo(DlgStoreItem other)
        {
            if (sort > other.sort) return  1;
            if (sort == other.sort) return 0;
            return  - 1;
        }
    }
}
