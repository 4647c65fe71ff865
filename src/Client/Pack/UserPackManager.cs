/*
 * Front end for the pack that hands storage to UserGoodsInfoData and rejects negative counts.
 * AddGoods stores an item and, when isProcess is set, consumes it at once. ProcessGoods removes
 * one unit at a time and applies its effect: gold goods add GoodsValue to gold, and skins are only
 * logged. PlayerGlod and Ticket pass straight through to the data singleton's clamping properties.
 */
using Common;
using Game;
using UnityEngine;
using Utility.Export;

namespace Client.Pack
{
    class UserPackManager : Singleton<UserPackManager>
    {
        private IXLog m_log = XLog.GetLog<UserPackManager>();

        public void Init()
        {
            Load();
        }

        /// <summary>
        /// 加载本地数据
        /// </summary>
        public void Load()
        {
            Singleton<UserGoodsInfoData>.singleton.LoadPackData();
        }

        /// <summary>
        /// 添加物品
        /// </summary>
        public bool AddGoods(int goodsId, int goodsNumber = 1, bool isProcess = false)
        {
            if (goodsNumber < 0)
            {
                m_log.Error("the AddGoodNumber is negative");
                return false;
            }

            if (Singleton<UserGoodsInfoData>.singleton.AddGoodsInfo(goodsId, goodsNumber))
            {
                

                // With isProcess the result comes from processing; adding 3 units processes three
                // times and fails if any pass fails.
                return isProcess?ProcessGoods(goodsId, goodsNumber):true;
            }
            else
                return false;
        }
        public int PlayerGlod
        {
            get
            {
                return Singleton<UserGoodsInfoData>.singleton.PlayerGlod;
            }
            set
            {
                Singleton<UserGoodsInfoData>.singleton.PlayerGlod = value;
            }
        }

        public int Ticket
        {
            get
            {
                return Singleton<UserGoodsInfoData>.singleton.Ticket;
            }
            set
            {
                Singleton<UserGoodsInfoData>.singleton.Ticket = value;
            }
        }

        /// <summary>
        /// 减少物品，消耗集邮里面的物品
        /// </summary>
        public void RemoveGoods(int goodsId, int goodsNumber = 1)
        {
            if (goodsNumber < 0)
            {
                m_log.Error("the removeGoodNumber is negative");
                return;
            }

            Singleton<UserGoodsInfoData>.singleton.RemoveGoodsInfo(goodsId, goodsNumber);
        }

        /// <summary>
        /// 整理背包中的物品
        /// </summary>
        public void ReorganizeGoods()
        {
            Singleton<UserGoodsInfoData>.singleton.ReorganizeGoodsInfo();
        }

        //保存数据
        public void Save()
        {
            Singleton<UserGoodsInfoData>.singleton.SavePackData();
        }

        //将物品进行处理
        public bool ProcessGoods(int goodsId, int goodsNumber)
        {
            // Stops at the first failure; units already processed stay consumed.
            for (int i = 0; i < goodsNumber; i++)
            {
                if (!ProcessGoods(goodsId))
                {
                    return false;
                }
            }
            return true;
        }

        public bool ProcessGoods(int goodsId)
        {
            if (!Singleton<UserGoodsInfoData>.singleton.IsGoodsInfoExist(goodsId))
            {
                return false;
            }

            // One unit is removed before the type is checked, so an unhandled type still uses up
            // the unit and returns false.
            RemoveGoods(goodsId);

            DataGoods goodsData = DataGoodsManager.Instance.GetDataByGoodsId(goodsId);

            switch ((EnumGoodsTypes)goodsData.GoodsType)
            {
                case EnumGoodsTypes.eGoodsType_Skin:
                    {
                        m_log.Debug("添加新的皮肤");
                    }
                        break;
                    

                case EnumGoodsTypes.eGoodsType_Golds:
                    m_log.Debug("添加金币");
                    // The chain of property setters applies the clamp at zero to the new total.
                    PlayerGlod += goodsData.GoodsValue;
                    m_log.Debug("当前金币为：" + PlayerGlod);
                    break;

                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 删除邮票册里面的物品数据信息
        /// </summary>
        public void DeleteAllGoodsInfo()
        {
            // Clears the list in memory, then the stored data, then gold; tickets are not reset.
            Singleton<UserGoodsInfoData>.singleton.ClearDataList(); //清除数据列表的数据（内存）
            Singleton<UserGoodsInfoData>.singleton.ClearLocalPackData(); //清除本地的物品数据

            PlayerGlod = 0; //清除拥有的金币数
        }
    }
}
