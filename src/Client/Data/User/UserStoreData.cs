/*
 * Holds the store items the player owns and which one of each type is equipped, and saves them as
 * the Store JSON file through LocalSaveDataTool. Init loads that file. When nothing was loaded,
 * Init seeds the first three shown store entries as owned and equipped, then saves at once. The
 * btnstate field carries each item's state: AddItem sets 2, and EquipItem sets 3 on the chosen
 * item and sets other items of the same type back to 2. GetEquipedSkinId looks for the 3.
 */
using System.Collections.Generic;
using Utility;
using Client.Data;
using Client.UI;
using System;

namespace Client.Data.User
{
    /// <summary>
    /// 用户商店数据
    /// </summary>
    public class UserStoreData : global::Common.Singleton<UserStoreData>
    {
        /// <summary>
        /// Keeps purchase order, which decides which equipped item GetEquipedSkinId finds first.
        /// </summary>
        private List<DlgStoreItem> m_purchasedList = new List<DlgStoreItem>();        //已购买列表
        private Utility.Export.IXLog m_log = XLog.GetLog<UserStoreData>();
        public void Init()
        {
            LoadStoreData();
            if (IsEmptyList())
                SetDefaultSkin();
        }

        void SetDefaultSkin() 
        {
            List<global::Game.DataStore> list = global::Game.DataStoreManager.Instance.GetDataListByIsshow(true);
            // Needs at least three shown entries; with fewer, list[i] throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < 3; i++) 
            {
                global::Game.DataStore dataStore = list[i];
                DlgStoreItem dlgStoreItem = new DlgStoreItem();
                dlgStoreItem.icon = dataStore.Commodityicon;
                dlgStoreItem.usetype = dataStore.Usetype;
                dlgStoreItem.useamount = dataStore.Useamount;
                // AddItem replaces this 1 with 2, and EquipItem then replaces it with 3.
                dlgStoreItem.btnstate = 1;
                dlgStoreItem.sort = dataStore.Commoditysort;
                dlgStoreItem.model = dataStore.Commoditymodel;
                dlgStoreItem.Commoditycounter = dataStore.Commoditycounter;
                dlgStoreItem.id = dataStore.Id;
                // Convert.ToInt32 throws FormatException if the store id is not numeric.
                dlgStoreItem.type = global::Game.DataGoodsManager.Instance.GetDataByGoodsId(Convert.ToInt32(dataStore.Id)).GoodsType;
                AddItem(dlgStoreItem);
                // Each seeded item is equipped in turn. Example: if the first two share a type,
                // the first ends at 2 and the second at 3.
                EquipItem(dlgStoreItem);
            }
            SaveStoreData();
        }

        public void SaveStoreData()
        {
            // OperationLocalData creates the cache entry that SaveLocalData needs. The callback
            // then refills that entry with the same item objects held in m_purchasedList.
            LocalSaveDataTool<DlgStoreItem>.singleton.OperationLocalData(EnumLocalSaveType.Store,delegate(List<DlgStoreItem> m_DataList)
            {
                m_DataList.Clear();
                for (int i = 0; i < m_purchasedList.Count; i++)
                {
                    m_DataList.Add(m_purchasedList[i]);
                }
            });

            // The write result is discarded, so a failed save shows up only in FileManager's error
            // log.
            LocalSaveDataTool<DlgStoreItem>.singleton.SaveLocalData(EnumLocalSaveType.Store,null);
        }

        private void LoadStoreData()
        {
            // When no file exists the callback is not called, and m_purchasedList keeps its
            // current content.
            LocalSaveDataTool<DlgStoreItem>.singleton.LoadLocalData(EnumLocalSaveType.Store, delegate(List<DlgStoreItem> m_DataList)
            {
                if (m_DataList != null)
                {
                    m_purchasedList.Clear();

                    for (int i = 0; i < m_DataList.Count; i++)
                    {
                        m_purchasedList.Add(m_DataList[i]);
                    }
                }
                else
                {
                    m_log.Error("PlayerStoreData LoadStoreData m_DataList==null");
                }
            });

        }

        /// <summary>
        /// 获得已购买的皮肤列表
        /// </summary>
        /// <returns></returns>
        public List<DlgStoreItem> GetPurchasedList()
        {
            return m_purchasedList;

        }
        public DlgStoreItem GetItemById(string id)
        {
            for (int i = 0; i < m_purchasedList.Count; i++)
            {
                DlgStoreItem item = m_purchasedList[i];
                if (item.id == id)
                    return item;

            }
            return null;
        }
        public void AddItem(DlgStoreItem item)
        {
            // There is no duplicate check, so adding an owned item again creates a second entry.
            item.btnstate = 2;
            m_purchasedList.Add(item);
        }

        public void EquipItem(DlgStoreItem item)
        {
            for (int i = 0; i < m_purchasedList.Count; i++)
            {
                DlgStoreItem m_item = m_purchasedList[i];
                // The type check runs before the id check, so the chosen item, which also matches
                // its own type, ends at 3. If the id is not in the list, all items of that type
                // end at 2 and nothing is equipped.
                if (m_item.type == item.type)
                    m_item.btnstate = 2;
                if (m_item.id == item.id)
                    m_item.btnstate = 3;
            }
        }

        // 获取已经装备的皮肤ID
        public int GetEquipedSkinId(int mType)
        {
            for (int i = 0; i < m_purchasedList.Count; i++)
            {
                DlgStoreItem item = m_purchasedList[i];
                // Returns the first match in list order; its id must be numeric or Convert.ToInt32
                // throws.
                if (item.type == mType && item.btnstate == 3)
                    return Convert.ToInt32(item.id);
            }
            // 0 means no equipped item of this type was found.
            return 0;
        }

        /// <summary>
        /// 购买列表是否为空
        /// </summary>
        /// <returns></returns>
        public bool IsEmptyList() 
        {
            if (m_purchasedList.Count == 0)
                return true;
            return false;
        }
    }
}
