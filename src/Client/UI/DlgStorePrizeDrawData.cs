/*
 * Decides prize draws for the store commodity that CommodityID selects, using that commodity's
 * Winprobability from the store table.
 */
using UnityEngine;
using Utility.Export;

namespace Client.UI
{
    class DlgStorePrizeDrawData
    {
        private static string m_commodityID = "0";

        /// <summary>
        /// 是否中奖，
        /// </summary>
        /// <returns></returns>

        public static bool IsWinAI()
        {
            //找到当前物品
            if (m_commodityID == "0")
                return false;
            // This is reached only when a commodity is selected, since '0' returns false above,
            // and the id must exist in the store table.
            global::Game.DataStore m_store = global::Game.DataStoreManager.Instance.GetDataById(m_commodityID);


            int win = m_store.Winprobability;
            // Values of 100 or more always win and values below 1 never do.
            if (win > 99)
                return true;
            if (win < 1)
                return false;
            // Random.Range with int arguments excludes the maximum, so m_index runs from 1 to 99
            // and the chance of a win is win in 99; e.g. win 50 wins on rolls 1 to 50.
            int m_index = UnityEngine.Random.Range(1, 100);
            if (m_index > win)
            {
                return false;
            }
            else
            {
                return true;
            }
            



        }


        /// <summary>
        /// Always returns Success.
        /// </summary>
        public static PrizeDrawResult prizeDrawResult(){
            return PrizeDrawResult.Success;
        }


        public static string CommodityID
        {
        get { return m_commodityID;}
        set { m_commodityID = value; }
        
        
        }

        public static void GiveOutCommodity()
        { 
        
        }
    }
}
