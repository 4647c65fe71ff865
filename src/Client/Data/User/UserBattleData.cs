/*
 * Keeps the player's battle records in Unity PlayerPrefs: a first-battle flag, total kills, best
 * kills in one match and top score. Every property reads or writes the store on each access.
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
    /// 用户战斗数据
    /// </summary>
    class UserBattleData : Singleton<UserBattleData>
    {
        /// <summary>
        /// 是否第一次战斗
        /// </summary>
        public bool isFristBattle
        {
            get
            {
                // A missing or empty value means no battle has been recorded yet, so the flag
                // reads true.
                string isFirstFight = PlayerPrefs.GetString("FirstFight", "");
                if ("".Equals(isFirstFight))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                // Only false is written, so assigning true later does not reset the flag.
                if (value == false )
                {
                    PlayerPrefs.SetString("FirstFight", "false");
                }
            }
        }

        /// <summary>
        /// 累计击杀
        /// </summary>
        public int totalKill
        {
            get
            {
                // Missing int keys read as 0, so a new player starts with zero kills and zero
                // score.
                return PlayerPrefs.GetInt("killtotal");
            }
            set
            {
                PlayerPrefs.SetInt("killtotal", value);
            }
        }

        /// <summary>
        /// 单场最高击杀
        /// </summary>
        public int maxKill
        {
            get
            {
                return PlayerPrefs.GetInt("MaxKill");
            }
            set
            {
                // Stores any value given, with no comparison against the old maximum.
                PlayerPrefs.SetInt("MaxKill", value);
            }
        }


        /// <summary>
        /// 获取本地存储的最高分
        /// </summary>
        /// <returns></returns>
        public int topScore
        {
            get
            {
                return PlayerPrefs.GetInt("TopScore");
            }
            set
            {
                PlayerPrefs.SetInt("TopScore", value);
            }
        }
    }
}
