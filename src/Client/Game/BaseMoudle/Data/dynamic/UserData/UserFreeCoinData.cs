/*
 * Stores free-coin claim data in Unity PlayerPrefs under fixed string keys: a flag key, five
 * integer keys for the last claim's year, month, day, hour and minute, and a daily counter whose
 * key embeds the local date. The LastReceiveTime setter writes the five parts and then raises the
 * flag, and the getter returns null until that flag is nonzero. AddTodayReceiveTime and
 * TodayReceiveTime build the same dated key, so the count read back is the number of increments
 * made on the current local day.
 */
using Common;
using Game;
using System;
using UnityEngine;


namespace Client.Game.BaseMoudle.Data.@dynamic.UserData
{
    /// <summary>
    /// 玩家免费金币数据类
    /// </summary>
    class UserFreeCoinData : Singleton<UserFreeCoinData>
    {
        /// <summary>
        /// 是否存在保存的领取记录
        /// </summary>
        public bool IsReceiveRecord
        {
            get
            {
                // A missing key reads as 0, so a fresh install reports no record; any nonzero
                // stored value counts as a record.
                if (PlayerPrefs.GetInt(m_recordKey, 0) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// 上一次领取免费金币的时间
        /// </summary>
        public ReceiveTimeStruc LastReceiveTime
        {
            get
            {
                // Returns null before the setter has ever run, so callers must check for null
                // before reading the fields.
                if (!IsReceiveRecord) 
                    return null;
                else
                {
                    // Each part falls back to 0 if its key is absent, for example if the parts
                    // were removed while the flag remained.
                    int year = PlayerPrefs.GetInt(m_recordYearKey, 0);
                    int month = PlayerPrefs.GetInt(m_recordMonthKey, 0);
                    int day = PlayerPrefs.GetInt(m_recordDayKey, 0);
                    int hour = PlayerPrefs.GetInt(m_recordHourKey, 0);
                    int min = PlayerPrefs.GetInt(m_recordMinKey, 0);
                    // A new object is built on each read, so changing its fields does not write
                    // anything back; assign the property to store it.
                    return new ReceiveTimeStruc() { year = year, month = month, day = day, hour = hour, min = min };
                }

            }
            set
            {
                // The value is dereferenced directly, so assigning null throws a
                // NullReferenceException before anything is written.
                int year = value.year;
                int month = value.month;
                int day = value.day;
                int hour = value.hour;
                int min = value.min;
                PlayerPrefs.SetInt(m_recordYearKey, year);
                PlayerPrefs.SetInt(m_recordMonthKey, month);
                PlayerPrefs.SetInt(m_recordDayKey, day);
                PlayerPrefs.SetInt(m_recordHourKey, hour);
                PlayerPrefs.SetInt(m_recordMinKey, min);
                // The flag is raised only after all five parts are written, and on later
                // assignments it is left as it is.
                if (!IsReceiveRecord) 
                { 
                    PlayerPrefs.SetInt(m_recordKey, 1); 
                }
            }


        }
        /// <summary>
        /// 今日一共领取免费金币的次数
        /// </summary>
        public int TodayReceiveTime
        {
            get
            {
                // The key is the prefix plus today's local year and two-digit month and day, so
                // the count starts again at 0 each local day. Earlier days' keys stay stored.
                // This key must match the one built in AddTodayReceiveTime.
                return PlayerPrefs.GetInt(m_todayReceiveTimeKeyHead + DateTime.Now.Year + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00"), 0);

            }
            
        }

        /// <summary>
        /// 给今天的领取次数+1
        /// </summary>
        public void AddTodayReceiveTime()
        {
            // Read, add one, write back under the dated key; on a day with no stored count this
            // starts from 0 and stores 1.
            int todayTimes =PlayerPrefs.GetInt(m_todayReceiveTimeKeyHead + DateTime.Now.Year + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00"), 0);
            todayTimes += 1;
            PlayerPrefs.SetInt(m_todayReceiveTimeKeyHead + DateTime.Now.Year + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00"), todayTimes);
            
        }

        /// <summary>
        /// The flag key tested by IsReceiveRecord and raised by the LastReceiveTime setter.
        /// </summary>
        private string m_recordKey = "freecoinisrecord";
        private string m_recordYearKey = "freecoinrecordyear";
        private string m_recordMonthKey = "freecoinrecordmonth";
        private string m_recordDayKey = "freecoinrecordday";
        private string m_recordHourKey = "freecoinrecordhour";
        private string m_recordMinKey = "freecoinrecordmin";


        /// <summary>
        /// The prefix joined with the year and the two-digit month and day to make one counter key
        /// per local day.
        /// </summary>
        private string m_todayReceiveTimeKeyHead = "todayreceivetime";
    }

    /// <summary>
    /// 时间结构
    /// </summary>
    class ReceiveTimeStruc
    {
        /// <summary>
        /// Plain integers with no range check; a missing key gives 0 when LastReceiveTime reads
        /// them.
        /// </summary>
        public int year;
        public int month;
        public int day;
        public int hour;
        public int min;
    }
}
