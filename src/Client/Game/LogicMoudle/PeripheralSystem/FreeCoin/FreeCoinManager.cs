/*
 * Decides whether the player may claim a free coin reward now, using limits from config and the
 * claim count and last claim time held in UserDataCenter's FreeCoinData. Init must run first to
 * cache the daily cap and the duration list. RefreshState then picks one of three states, and
 * GetState calls it before returning. RecordReceive stamps the current minute and bumps the daily
 * count, so the next refresh waits on the next cooldown or hits the cap.
 */
using System;
using Client.Base.Tool;
using Client.Common;
using Client.Data.User;
using Client.Game.BaseMoudle.Data.@dynamic;
using Common;
using UnityEngine;

namespace Client.Game.LogicMoudle.PeripheralSystem.FreeCoin
{
    class FreeCoinManager : Singleton<FreeCoinManager>
    {
        /// <summary>
        /// Copies the config values once; before this the cap is 0, so a claim count of 0 already
        /// meets it and RefreshState reports Defective.
        /// </summary>
        public void Init()
        {
            m_everydayADCoinTime = Config.ConfigManager.singleton.MyConfigData.EverydayADCoinTime;
            m_watchADCoinDurationCollect = Config.ConfigManager.singleton.MyConfigData.WatchADCoinDuration;
            m_freeCoin = Config.ConfigManager.singleton.MyConfigData.CountdownFreeCoin;
        }
        
        
        public FreeCoinState GetState()
        {
            // Refreshing first makes the result follow the current clock rather than the state
            // from an earlier call.
            RefreshState();
            return m_TodayFreeCoinState;
        }

        public void RefreshState()
        {
            //此处判断获取领取次数是否到达上限
            if (UserDataCenter.singleton.FreeCoinData.TodayReceiveTime >= m_everydayADCoinTime)
            {
                m_TodayFreeCoinState = FreeCoinState.Defective;              //每日次数达到上限
            }
            else if (!UserDataCenter.singleton.FreeCoinData.IsReceiveRecord || UserDataCenter.singleton.FreeCoinData.TodayReceiveTime == 0)
            {
                m_TodayFreeCoinState = FreeCoinState.canReceive;               //符合免广告领取条件可以领取
            }
            else
            {
                // This branch is reached only when a claim record exists and at least one claim
                // was made today but the cap is not yet reached.
                var receiveTime = UserDataCenter.singleton.FreeCoinData.LastReceiveTime;
                // Seconds are set to 0 because RecordReceive stores the time only to the minute.
                var lastReceiveTime = new DateTime(receiveTime.year,
                                                   receiveTime.month,
                                                   receiveTime.day,
                                                   receiveTime.hour,
                                                   receiveTime.min,
                                                   0);
                // The result is compared directly with the list entry and subtracted from it, so
                // both are taken in the same unit.
                var min = TimeTool.DateDiff(lastReceiveTime, DateTime.Now);
                // The cooldown comes from the comma-separated duration list, indexed by claims
                // already made today. With "5,10,30" and two claims, the wait is 10 minutes. This
                // branch is reached only after a claim today (no claim today can receive).
                if (min < Convert.ToInt32(m_watchADCoinDurationCollect.Split(',')[UserDataCenter.singleton.FreeCoinData.TodayReceiveTime-1])) 
                {
                    m_TodayFreeCoinState = FreeCoinState.free;                 //冷却时间中
                    // Remaining wait, e.g. an entry of 10 with 4 elapsed gives 6; this field
                    // changes only here, so after other states it keeps its last value.
                    m_nextReceivemin = Convert.ToInt32(m_watchADCoinDurationCollect.Split(',')[UserDataCenter.singleton.FreeCoinData.TodayReceiveTime - 1]) - min;
                }
                else
                {
                    m_TodayFreeCoinState = FreeCoinState.canReceive;                    //符合免广告领取条件可以领取
                }
            }
        }

        /// <summary>
        /// Only meaningful after a GetState or RefreshState call that landed in the cooldown
        /// branch.
        /// </summary>
        public int GetNextReceiveMin()
        {
            return m_nextReceivemin;
        }


        /// <summary>
        /// Recording the time before incrementing the count means the next refresh measures from
        /// this claim against the entry for the new count.
        /// </summary>
        public void RecordReceive()
        {
            var now = DateTime.Now;
            var time = new BaseMoudle.Data.@dynamic.UserData.ReceiveTimeStruc();
            time.year = now.Year;
            time.month = now.Month;
            time.day = now.Day;
            time.hour = now.Hour;
            time.min = now.Minute;
            
            UserDataCenter.singleton.FreeCoinData.LastReceiveTime = time;
            UserDataCenter.singleton.FreeCoinData.AddTodayReceiveTime();
        }

        /// <summary>
        /// Needs at least one claim today, since the list is indexed by the claim count minus one.
        /// </summary>
        public int GetNextTimeDuration()
        {
            var time = UserDataCenter.singleton.FreeCoinData.TodayReceiveTime;
            return Convert.ToInt32(m_watchADCoinDurationCollect.Split(',')[time - 1]);
        }
        

        
        private int m_everydayADCoinTime = 0;
        private string m_watchADCoinDurationCollect = string.Empty;
        private int m_TodayAlreadyReceiveFreeCoinTime = 0;

        /// <summary>
        /// Holds free until the first refresh overwrites it.
        /// </summary>
        private FreeCoinState m_TodayFreeCoinState = FreeCoinState.free;
        private int m_nextReceivemin = 0;
        private int m_freeCoin = 0;

    }
}
