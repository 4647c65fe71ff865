/*
 * DataBonus is one row of a bonus table: a score cap, a base bonus and four pairs of multiplier
 * and odds, serialized in a fixed field order. DataBonusManager holds one shared list of these
 * rows, which Deserialize replaces as a whole, and offers linear lookups by each column, either
 * the first match or all matches. GetBasicBonus picks a row by comparing a score with the Max caps
 * and reports the row's list index. GetRandomMultiple takes that index and a roll and walks
 * cumulative odds to pick a multiplier. GetRankName returns the same row's Remark in lowercase.
 * Rows must be loaded before these three are called, since each one indexes the list directly.
 */
using System;
using System.Collections.Generic;
using Utility.Export;

namespace Game
{
    /// <summary>
    /// The setters are private, so rows get their values only through Deserialize.
    /// </summary>
    public class DataBonus : IDynamicData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; private set; }

        /// <summary>
        /// 有奖对局玩家得分上限
        /// </summary>
        public int Max { get; private set; }

        /// <summary>
        /// 基础有奖
        /// </summary>
        public int BasicBonus { get; private set; }

        /// <summary>
        /// 倍数1
        /// </summary>
        public int Multiple1 { get; private set; }

        /// <summary>
        /// 概率1
        /// </summary>
        public int Odds1 { get; private set; }

        /// <summary>
        /// 倍数2
        /// </summary>
        public int Multiple2 { get; private set; }

        /// <summary>
        /// 概率2
        /// </summary>
        public int Odds2 { get; private set; }

        /// <summary>
        /// 倍数3
        /// </summary>
        public int Multiple3 { get; private set; }

        /// <summary>
        /// 概率3
        /// </summary>
        public int Odds3 { get; private set; }

        /// <summary>
        /// 倍数4
        /// </summary>
        public int Multiple4 { get; private set; }

        /// <summary>
        /// 概率4
        /// </summary>
        public int Odds4 { get; private set; }

        /// <summary>
        /// The write order must match the read order in Deserialize field for field; a mismatch
        /// would shift every later value.
        /// </summary>
        public void Serialize(IDynamicPacket packet)
        {
            packet.Write(Id);
            packet.Write(Remark);
            packet.Write(Max);
            packet.Write(BasicBonus);
            packet.Write(Multiple1);
            packet.Write(Odds1);
            packet.Write(Multiple2);
            packet.Write(Odds2);
            packet.Write(Multiple3);
            packet.Write(Odds3);
            packet.Write(Multiple4);
            packet.Write(Odds4);
        }

        /// <summary>
        /// Reads back in exactly the order Serialize writes: Id, Remark, Max, BasicBonus, then each
        /// multiplier followed by its odds.
        /// </summary>
        public void Deserialize(IDynamicPacket packet)
        {
            Id = packet.ReadInt32();
            Remark = packet.ReadString();
            Max = packet.ReadInt32();
            BasicBonus = packet.ReadInt32();
            Multiple1 = packet.ReadInt32();
            Odds1 = packet.ReadInt32();
            Multiple2 = packet.ReadInt32();
            Odds2 = packet.ReadInt32();
            Multiple3 = packet.ReadInt32();
            Odds3 = packet.ReadInt32();
            Multiple4 = packet.ReadInt32();
            Odds4 = packet.ReadInt32();
        }

        /// <summary>
        /// Has no body, so a row keeps its Remark as it was read.
        /// </summary>
        public void CorrectString(StringFileReader reader)
        {
        }

    }
    public class DataBonusManager: IDynamicData
    {
        /// <summary>
        /// The only instance, reached through Instance; the explicit static constructor makes the
        /// field initialize at the first use of the type.
        /// </summary>
        private static readonly DataBonusManager instance=new DataBonusManager();
        static DataBonusManager()
        {
   
        }
        public void Clear()
        {
            // After this, lookups return null or empty lists, and GetBasicBonus and
            // GetRandomMultiple throw when they index the list.
            dataList.Clear();
        }

        public void Serialize(IDynamicPacket packet)
        {
            packet.Write(dataList);
        }

        public void Deserialize(IDynamicPacket packet)
        {
            // Replaces the list reference rather than adding to it, so a list obtained earlier
            // through DataList still holds the old rows.
            dataList = packet.ReadList<DataBonus>();
        }

        public void CorrectString(StringFileReader reader)
        {
            // Forwards to each row, whose CorrectString has no body.
            foreach (DataBonus data in dataList)
            {
                data.CorrectString(reader);
            }
        }

        /// <summary>
        /// Linear scan in list order that returns the first row with this Id, or null. Each
        /// GetDataBy method below works the same way on its own column.
        /// </summary>
        public DataBonus GetDataById(int id)
        {
            foreach (DataBonus data in dataList)
            {
                if (data.Id == id)
                {
                    return data;
                }
            }
            return null;
        }
        /// <summary>
        /// Collects every matching row in list order into a new list, which is empty rather than
        /// null when nothing matches. Each GetDataListBy method below does the same.
        /// </summary>
        public List<DataBonus> GetDataListById(int id)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Id == id)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByRemark(string remark)
        {
            foreach (DataBonus data in dataList)
            {
                // String equality compares by value, so two separately read copies of the same
                // text match, and a null argument matches rows whose Remark is null.
                if (data.Remark == remark)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByRemark(string remark)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Remark == remark)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByMax(int max)
        {
            foreach (DataBonus data in dataList)
            {
                // Exact equality only; GetBasicBonus is the method that treats Max as an upper
                // bound.
                if (data.Max == max)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByMax(int max)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Max == max)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByBasicBonus(int basicBonus)
        {
            foreach (DataBonus data in dataList)
            {
                // Several rows can share one BasicBonus, and this returns the earliest; use
                // GetDataListByBasicBonus to get them all.
                if (data.BasicBonus == basicBonus)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByBasicBonus(int basicBonus)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.BasicBonus == basicBonus)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByMultiple1(int multiple1)
        {
            foreach (DataBonus data in dataList)
            {
                if (data.Multiple1 == multiple1)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByMultiple1(int multiple1)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Multiple1 == multiple1)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByOdds1(int odds1)
        {
            foreach (DataBonus data in dataList)
            {
                // Compares the single Odds1 value, not the cumulative threshold that
                // GetRandomMultiple builds from it.
                if (data.Odds1 == odds1)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByOdds1(int odds1)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Odds1 == odds1)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByMultiple2(int multiple2)
        {
            foreach (DataBonus data in dataList)
            {
                if (data.Multiple2 == multiple2)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByMultiple2(int multiple2)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Multiple2 == multiple2)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByOdds2(int odds2)
        {
            foreach (DataBonus data in dataList)
            {
                // Matches the stored Odds2 alone; the cumulative bound Odds1 + Odds2 is not what
                // is searched here.
                if (data.Odds2 == odds2)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByOdds2(int odds2)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Odds2 == odds2)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByMultiple3(int multiple3)
        {
            foreach (DataBonus data in dataList)
            {
                if (data.Multiple3 == multiple3)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByMultiple3(int multiple3)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Multiple3 == multiple3)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByOdds3(int odds3)
        {
            foreach (DataBonus data in dataList)
            {
                if (data.Odds3 == odds3)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByOdds3(int odds3)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Odds3 == odds3)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByMultiple4(int multiple4)
        {
            foreach (DataBonus data in dataList)
            {
                // Plain column match; the fourth multiplier is the one GetRandomMultiple returns
                // when the roll is past all three thresholds.
                if (data.Multiple4 == multiple4)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByMultiple4(int multiple4)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                if (data.Multiple4 == multiple4)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }
        public DataBonus GetDataByOdds4(int odds4)
        {
            foreach (DataBonus data in dataList)
            {
                if (data.Odds4 == odds4)
                {
                    return data;
                }
            }
            return null;
        }
        public List<DataBonus> GetDataListByOdds4(int odds4)
        {
            List<DataBonus> returnList = new List<DataBonus>();
            foreach (DataBonus data in dataList)
            {
                // Odds4 is not read by GetRandomMultiple, so this value has no effect on which
                // multiplier is chosen.
                if (data.Odds4 == odds4)
                {
                    returnList.Add(data);
                }
            }
            return returnList;
        }

 

        /// <summary>
        /// 获得当前得分应获得的排名和分数
        /// </summary>
        /// <param name="score">当前分数</param>
        /// <param name="id">当前排名</param>
        /// <returns></returns>
        public uint GetBasicBonus(uint score, out int id)
        {
            // Throws on an empty list, because row 0 is read before the loop.
            uint bonus = (uint)dataList[0].BasicBonus;
            id = 0;
            foreach( DataBonus databonus in dataList)
            {
                // A score at or above the last row's cap selects the last row. With caps 100, 200
                // and 300, a score of 350 gives id 2 and the last row's bonus.
                if (score >= dataList[dataList.Count - 1].Max)
                {
                    id = dataList.Count - 1;
                    return (uint)dataList[dataList.Count - 1].BasicBonus;
                }
                // Takes the first row in list order whose cap is strictly greater than the score.
                // With caps 100, 200 and 300, a score of 150 gives id 1, and a score of exactly
                // 100 also gives id 1. The ranges follow this pattern only when rows are sorted by
                // ascending Max.
                if (score < databonus.Max)
                {
                    // id receives the row's position in the list, as GetRandomMultiple reads it.
                    id = dataList.IndexOf(databonus);
                    bonus = (uint)databonus.BasicBonus;
                    break;
                }   
            }
            return bonus;
        }

        /// <summary>
        /// 获得相应排名的倍数
        /// </summary>
        /// <param name="id"></param>
        /// <param name="rp"></param>
        /// <returns></returns>
        public int GetRandomMultiple(int id,int rp)
        {
            // The id is a list position, as returned by GetBasicBonus; an index outside the list
            // throws.
            DataBonus data = dataList[id];
            // The thresholds are cumulative. With odds 50, 30, 15 and 5, a roll up to 50 gives
            // Multiple1, 51 to 80 gives Multiple2, 81 to 95 gives Multiple3, and anything higher
            // gives Multiple4. A roll of 0 or below falls into the first band.
            if (rp <= data.Odds1)
                return data.Multiple1;
            else if (rp <= (data.Odds2 + data.Odds1))
                return data.Multiple2;
            else if (rp <= (data.Odds2+data.Odds1+data.Odds3))
                return data.Multiple3;
            else 
                return data.Multiple4;
        }

        /// <summary>
        /// 获取当前的排名名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetRankName(int id)
        {
            // ToLower uses the current culture, and a row with a null Remark throws here.
            return dataList[id].Remark.ToLower();
        }
       
        
        public static DataBonusManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Returns the live list, so changes a caller makes to it affect every lookup until the
        /// next Deserialize.
        /// </summary>
        public List<DataBonus> DataList
        {
            get { return dataList; }
        }

        public int Count
        {
            get
            {
                return dataList.Count;
            }
        }

        /// <summary>
        /// Empty until Deserialize runs; until then, GetBasicBonus, GetRandomMultiple and
        /// GetRankName throw.
        /// </summary>
        private List<DataBonus> dataList = new List<DataBonus>();
    }
}
