/*
 * Keeps the player's nickname, tutorial flag, coin count and daily ad allowance in Unity
 * PlayerPrefs. Each property reads and writes that store directly and caches nothing. Changes
 * reach disk when PlayerPrefs is saved, as UserDataCenter.Save does.
 */
using System;
using System.Text;
using UnityEngine;
using LitJson;
using Client.Data;
using Utility;
using Common;

namespace Client.Data.User
{
    /// <summary>
    /// 用户基本数据
    /// </summary>
    class UserBaseData : Singleton<UserBaseData>
    {

        /// <summary>
        /// 用户昵称
        /// </summary>
        public string name
        {
            get
            {
                // Without a stored nickname the getter draws from NameConfigMgr and stores
                // nothing. Each read then returns a different name and removes it from the pool,
                // until the setter runs.
                return PlayerPrefs.HasKey("NickName") ? PlayerPrefs.GetString("NickName") : NameConfigMgr.singleton.GetRandomName();
            }
            set
            {
                PlayerPrefs.SetString("NickName", value);
            }
        }

        /// <summary>
        /// 是否完成新手
        /// </summary>
        public bool isTutorialFinish
        {
            get
            {
                // Any non-empty stored string counts as finished.
                string isFinish = PlayerPrefs.GetString("isTutorialFinish", "");
                if ("".Equals(isFinish))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                // Only true is written, so assigning false leaves an earlier finish in place.
                if (value==true)
                {
                    PlayerPrefs.SetString("isTutorialFinish", "true");
                }
            }
        }

        /// <summary>
        /// 拥有金币
        /// </summary>
        public int coin
        {
            get
            {
                // GetInt returns 0 when the key is missing.
                return PlayerPrefs.GetInt("Coin");
            }
            set
            {
                PlayerPrefs.SetInt("Coin", value);
            }
        }


        /// <summary>
        /// 获取每天剩余看广告次数
        /// </summary>
        public int GetRemainADTime()
        {
            // The key is the local date as yyyyMMdd. The first call on a new day resets the count
            // to 3.
            string lastWatchDate = System.DateTime.Now.ToString("yyyyMMdd");
            if (PlayerPrefs.GetString("LastWatchDate") != lastWatchDate)
            {
                PlayerPrefs.SetString("LastWatchDate", lastWatchDate);
                PlayerPrefs.SetInt("RemainADTimes", 3);
                return 3;
            }
            else
            {
                return PlayerPrefs.GetInt("RemainADTimes");
            }            
        }
        

        /// <summary>
        /// 每观看一次广告，减少一次观看次数
        /// </summary>

        public void MinusRemainADTime()
        {
            // Only GetRemainADTime does the daily reset. A decrement made on a new day before that
            // call lowers the previous day's count, and the next GetRemainADTime replaces it with
            // 3.
            if (!PlayerPrefs.HasKey("RemainADTimes"))
            {
                PlayerPrefs.SetInt("RemainADTimes", 3);
            }

            int remainTime = PlayerPrefs.GetInt("RemainADTimes");

            // The count stops at 0. Example: 1 becomes 0, and a further call leaves it at 0.
            if (remainTime > 0)
            {
                PlayerPrefs.SetInt("RemainADTimes", remainTime - 1);
            }
        }
    }
}
