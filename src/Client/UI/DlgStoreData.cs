/*
 * Builds the list of store items for the store dialog, filtered by commodity counter. The first
 * call that finds shown store data fills a static cache from the store table, merged with the
 * user's store records. Every call copies the matching cached items into a second static list,
 * sorts it and returns it. Both lists are shared across calls, so the next call clears and refills
 * any list already returned.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Client.UI
{
    class DlgStoreData
    {
        public static List<DlgStoreItem> GetStoreUIItemList(commoditycounter counter)
        {
            
            List<global::Game.DataStore> totalList = global::Game.DataStoreManager.Instance.GetDataListByIsshow(true);
            // With no shown store data, the cached full list is returned as it is, unfiltered and
            // unsorted.
            if (totalList == null || totalList.Count < 1)
                return totalItemList;
            // The cache is built only while it is empty, so later changes to the store table are
            // not picked up.
            if (totalItemList.Count == 0)
            {
                foreach (global::Game.DataStore data in totalList)
                {
                    DlgStoreItem p=null;
                    // The user's existing record object is reused and its display fields are
                    // overwritten; an item the user has no record for starts with btnstate 1.
                    p=global::Common.Singleton<Data.User.UserDataCenter>.singleton.StoreData.GetItemById(data.Id);
                    if (p== null)
                    {
                        
                    
                        p = new DlgStoreItem();
                        p.btnstate = 1;

                    }
                    p.icon = data.Commodityicon;
                    p.usetype = data.Usetype;
                    p.useamount = data.Useamount;
                    p.sort = data.Commoditysort;
                    p.model = data.Commoditymodel;
                    p.Commoditycounter = data.Commoditycounter;
                    p.id = data.Id;
                    // The store id is converted to int to look up the goods type, so an id that is
                    // not numeric throws.
                    p.type = global::Game.DataGoodsManager.Instance.GetDataByGoodsId(System.Convert.ToInt32(data.Id)).GoodsType;
                    totalItemList.Add(p);
                }
                
            }
         
            tempItemList.Clear();
            // All copies every cached item. Each other case keeps items whose Commoditycounter
            // equals that enum member's int value, and any other counter value leaves the list
            // empty.
            switch (counter)
            {
                
                case commoditycounter.All:
                    for (int i = 0; i < totalItemList.Count; i++)
                        tempItemList.Add(totalItemList[i]);
                    break;
                case commoditycounter.Stone:
                    foreach (DlgStoreItem data in totalItemList)
                    {
                        DlgStoreItem p = data;
                        if (p.Commoditycounter == (int)commoditycounter.Stone)
                        {
                            tempItemList.Add(p);
                        }
                    }
                    break;
                case commoditycounter.Clipper:
    
                    foreach (DlgStoreItem data in totalItemList)
                    {
                        DlgStoreItem p = data;
                        if (p.Commoditycounter == (int)commoditycounter.Clipper)
                        {
                            tempItemList.Add(p);
                        }
                    }
                    break;
                case commoditycounter.Cloth:
                    foreach (DlgStoreItem data in totalItemList)
                    {
                        DlgStoreItem p = data;
                        if (p.Commoditycounter == (int)commoditycounter.Cloth)
                        {
                            tempItemList.Add(p);
                        }
                    }
                    break;
                case commoditycounter.FX:
                    foreach (DlgStoreItem data in totalItemList)
                    {
                        DlgStoreItem p = data;
                        if (p.Commoditycounter == (int)commoditycounter.FX)
                        {
                            tempItemList.Add(p);
                        }
                    }
                    break;
                default:
                    break;
            }
            // Sort uses DlgStoreItem's default comparison, so the type must define its own
            // ordering.
            tempItemList.Sort();
            return tempItemList;
        }

    

        private static List<DlgStoreItem> totalItemList = new List<DlgStoreItem>();
        private static List<DlgStoreItem> tempItemList = new List<DlgStoreItem>();
    }
}
