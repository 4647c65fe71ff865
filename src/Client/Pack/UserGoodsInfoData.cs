/*
 * Keeps the player's pack entries, gold and ticket count. The entry list belongs to
 * LocalSaveDataTool under the Pack save type, and this class changes it only inside callbacks
 * passed to that tool. Gold and tickets live in fields, which load and save mirror to PlayerPrefs
 * keys. Adding appends a separate entry, reorganizing merges entries by goods id, and removing
 * draws counts down across entries with the same id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Data;
using Common;
using Game;
using UnityEngine;
using Utility.Export;

namespace Client.Pack
{
    class UserGoodsInfoData : Singleton<UserGoodsInfoData>
    {
        /// <summary>
        /// Public field, so direct writes skip the clamp at zero that the Ticket property applies.
        /// </summary>
        public int m_nTicket = 0;                                                          //所拥有的入场券数量
        private int m_nPlayerGlod = 0;                        //玩家的金币数（去除对象池的某个属性设置，通过 PlayerPrefs工具来设置）
        private IXLog m_log = XLog.GetLog<UserGoodsInfoData>();

        //加载本地物品数据
        public bool LoadPackData()
        {
            // The callback only reads gold and tickets from PlayerPrefs and resets either one to 0
            // when its key is missing; the method returns true in every case.
            LocalSaveDataTool<GoodsInfo>.singleton.LoadLocalData(EnumLocalSaveType.Pack,
                delegate(List<GoodsInfo> m_DataList)
                {

                    if (PlayerPrefs.HasKey("playerGlod"))
                    {
                        m_nPlayerGlod = PlayerPrefs.GetInt("playerGlod");
                    }
                    else
                    {
                        m_nPlayerGlod = 0;
                    }

                    if (PlayerPrefs.HasKey("Ticket"))
                    {
                        m_nTicket = PlayerPrefs.GetInt("Ticket");
                    }
                    else
                    {
                        m_nTicket = 0;
                    }

                }
            );

            return true;
        }

        //保存本地物品数据
        public bool SavePackData()
        {
            // The callback stores gold and tickets, then empties the list it was handed if that
            // list has entries.
            LocalSaveDataTool<GoodsInfo>.singleton.SaveLocalData(EnumLocalSaveType.Pack,
                delegate(List<GoodsInfo> m_DataList)
                {
                    PlayerPrefs.SetInt("playerGlod", m_nPlayerGlod);
                    PlayerPrefs.SetInt("Ticket", m_nTicket);

                    if (m_DataList.Count > 0)
                        m_DataList.Clear();

                }
            );

            return true;
        }

        /// <summary>
        /// 添加物品的信息到本地容器，可能添加物品数据失败
        /// </summary>
        public bool AddGoodsInfo(int goodsId, int goodsNumber)
        {
            // The id must exist in DataGoodsManager; otherwise the method logs, returns false and
            // leaves the list untouched.
            var goodsData = global::Game.DataGoodsManager.Instance.GetDataByGoodsId(goodsId);

            if (null == goodsData)
            {
                m_log.Error("物品ID:" + goodsId + "不存在");
                return false;
            }

            LocalSaveDataTool<GoodsInfo>.singleton.OperationLocalData(EnumLocalSaveType.Pack,
                delegate(List<GoodsInfo> m_DataList)
                {
                    if (null == m_DataList)
                    {
                        m_log.Debug("数据容器为空");
                        return;
                    }
                    else
                    {
                        // Each call adds a new entry with a new GUID even when the id is already
                        // held; ReorganizeGoodsInfo merges such entries later.
                        GoodsInfo packData = new GoodsInfo();

                        packData.GoodsId = goodsId;
                        packData.GoodsNumber = goodsNumber;
                        packData.GoodsType = goodsData.GoodsType;
                        packData.GoodsGuID = Guid.NewGuid().ToString();

                        m_DataList.Add(packData);
                    }

                }
            );

            // Returns true even when the callback found no list and added nothing.
            return true;
        }

        /// <summary>
        /// 从本地容器中减少物品数据
        /// </summary>
        public bool RemoveGoodsInfo(int goodsId, int goodsNumber = 1)
        {
            // Emptied entries are collected here and removed after the loop, because removing them
            // inside ForEach would change the list while it is being enumerated.
            List<GoodsInfo> RemoveGoodsInfoList = new List<GoodsInfo>();

            LocalSaveDataTool<GoodsInfo>.singleton.OperationLocalData(EnumLocalSaveType.Pack,
                delegate(List<GoodsInfo> m_DataList)
                {

                    if (null == m_DataList)
                    {
                        m_log.Debug("数据容器为空");
                        return;
                    }
                    else
                    {
                        m_DataList.ForEach(goods =>
                        {
                            if (goodsId == goods.GoodsId)
                            {
                                // Entries at zero or below are skipped and left in the list.
                                if (goods.GoodsNumber > 0)
                                {
                                    // Entries holding 2 and 3, with 4 to remove: the first drops
                                    // to -2, is marked, and 2 carries over; the second drops to 1,
                                    // and the carry becomes 0.
                                    goods.GoodsNumber -= goodsNumber;

                                    if (goods.GoodsNumber == 0)
                                    {
                                        RemoveGoodsInfoList.Add(goods);
                                        goodsNumber = 0;
                                    }
                                    else if (goods.GoodsNumber < 0)
                                    {
                                        // An over-subtracted entry is marked for removal and its
                                        // excess carries to the next matching entry.
                                        RemoveGoodsInfoList.Add(goods);
                                        goodsNumber = -goods.GoodsNumber;
                                    }
                                    else if (goods.GoodsNumber > 0)
                                    {
                                        goodsNumber = 0;
                                    }
                                }
                            }
                        }
                        );

                        RemoveGoodsInfoList.ForEach(x => m_DataList.Remove(x)); //把数量为0的物品删除

                    }

                }
            );

            // True only if some entry was removed; a decrement that leaves every count above zero
            // returns false. Any amount still left after the last matching entry is not applied to
            // anything.
            if (RemoveGoodsInfoList.Count > 0) 
            {
                RemoveGoodsInfoList.Clear();
                return true;
            }
            else
                return false;
        }

        //背包中物品重新整理
        public void ReorganizeGoodsInfo()
        {
            // Keyed by goods id; the first entry for each id keeps its GUID and type and absorbs
            // the counts of the later ones.
            Dictionary<int, GoodsInfo> tempPackCotainer = new Dictionary<int, GoodsInfo>();
           
            LocalSaveDataTool<GoodsInfo>.singleton.OperationLocalData(EnumLocalSaveType.Pack,
                delegate(List<GoodsInfo> m_DataList)
                {

                    if (null == m_DataList)
                    {
                        m_log.Debug("数据容器为空");
                        return;
                    }
                    else
                    {

                        m_DataList.ForEach(goods =>
                            {
                                if (!tempPackCotainer.ContainsKey(goods.GoodsId))
                                {
                                    tempPackCotainer.Add(goods.GoodsId, goods);
                                }
                                else
                                {
                                    tempPackCotainer[goods.GoodsId].GoodsNumber += goods.GoodsNumber;
                                }
                            }
                        );
                        // The list is rebuilt from the dictionary values, so the original entry
                        // order is not kept.
                        m_DataList.Clear();

                        tempPackCotainer.Values.ToList().ForEach(x => m_DataList.Add(x));
                    }
                }
            );

            // Only the local dictionary is emptied; the list still refers to the merged GoodsInfo
            // objects.
            tempPackCotainer.Clear();
        }

        /// <summary>
        /// 判断物品是否存在
        /// </summary>
        public bool IsGoodsInfoExist(int goodsId)
        {
            bool isExist = false;

            LocalSaveDataTool<GoodsInfo>.singleton.OperationLocalData(EnumLocalSaveType.Pack,
                delegate(List<GoodsInfo> m_DataList)
                {
                    if (null == m_DataList)
                    {
                        m_log.Debug("数据容器为空");
                        return;
                    }
                    else
                    {
                        m_DataList.ForEach(goods =>
                        {
                            // Only an entry with a positive count makes the goods count as
                            // existing.
                            if (goods.GoodsId == goodsId && goods.GoodsNumber > 0)
                            {
                                isExist = true;
                            }
                        });
                    }
                }
            );

            return isExist;
        }

        #region 单机清除

        //清除数据列表中的数据
        public void ClearDataList()
        {
            // Empties the list held in memory only; ClearLocalPackData removes the stored data.
            LocalSaveDataTool<GoodsInfo>.singleton.OperationLocalData(EnumLocalSaveType.Pack,

                delegate(List<GoodsInfo> m_DataList)
                {
                    if (null == m_DataList)
                    {
                        return;
                    }

                    m_DataList.Clear();
                }
            );
        }

        //清除本地的背包数据
        public void ClearLocalPackData()
        {
            LocalSaveDataTool<GoodsInfo>.singleton.DeleteLocalData(EnumLocalSaveType.Pack, null);
        }
        #endregion

        public int PlayerGlod
        {
            get
            {
                return this.m_nPlayerGlod;
            }
            set
            {
                this.m_nPlayerGlod = value;

                // Negative values clamp to 0, so setting -5 stores 0.
                if (m_nPlayerGlod < 0)
                {
                    m_nPlayerGlod = 0;
                }
            }
        }

        public int Ticket
        {
            get
            {
                return this.m_nTicket;
            }
            set
            {
                this.m_nTicket = value; 

                // Negative ticket counts clamp to 0, as with gold.
                if (m_nTicket < 0)
                {
                    m_nTicket = 0;
                }
            }
        }
    }
}
