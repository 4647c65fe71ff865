/*
 * Gathers the user data singletons behind one object: Init loads store data and Save writes
 * everything. Base and battle data live in PlayerPrefs while store data lives in a JSON file, so
 * Save has two steps.
 */
using Common;
using UnityEngine;

namespace Client.Data.User
{
    class UserDataCenter : Singleton<UserDataCenter>
    {
        public void Init()
        {
            // Only store data needs loading here, because the other sections read PlayerPrefs on
            // demand.
            UserStoreData.singleton.Init();
        }

        /// <summary>
        /// 基本数据
        /// </summary>
        public UserBaseData BaseData
        {
            get
            {
                return UserBaseData.singleton;
            }
        }

        /// <summary>
        /// 商店数据
        /// </summary>
        public UserStoreData StoreData
        {
            get
            {
                return UserStoreData.singleton;
            }
        }

        /// <summary>
        /// 战斗数据
        /// </summary>
        public UserBattleData BattleData
        {
            get
            {
                return UserBattleData.singleton;
            }
        }

        /// <summary>
        /// 免费金币
        /// </summary>
        public Client.Game.BaseMoudle.Data.dynamic.UserData.UserFreeCoinData FreeCoinData
        {
            get
            {
                return Client.Game.BaseMoudle.Data.dynamic.UserData.UserFreeCoinData.singleton;
            }
        }


        /// <summary>
        /// 保存所有数据
        /// </summary>
        public void Save()
        {
            // Flushes PlayerPrefs to disk first, then writes the purchased store items to their
            // file.
            PlayerPrefs.Save();
            StoreData.SaveStoreData();
        }        
    }    
}
