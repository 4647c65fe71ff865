/*
 * Keeps one shared list of DataItem records and answers lookups against it. Deserialize fills the
 * list by replacing it with whatever the packet yields, and Clear empties it in place.
 * CorrectString hands a StringFileReader to each item so the items can adjust their text. Every
 * lookup is a linear scan in list order: the single-result form returns the first match or null,
 * and the list form returns a new list of all matches, which is empty when nothing matches.
 * Callers reach the data through the static Instance, so they all share the same list.
 */
using System.Collections.Generic;
using Utility.Export;

namespace Game
{
    public class DataItemManager : IDynamicData
    {
        /// <summary>
        /// Created once by the static constructor before the type is first used, so Instance never
        /// returns null.
        /// </summary>
        private static readonly DataItemManager instance;

        static DataItemManager() => instance = new DataItemManager();

        /// <summary>
        /// Empties the current list object in place, so a list taken earlier from DataList also
        /// becomes empty. Count then drops to 0, and every lookup returns null or an empty list.
        /// </summary>
        public void Clear()
        {
            dataList.Clear();
        }

        public void Serialize(IDynamicPacket packet)
        {
            packet.Write(dataList);
        }

        /// <summary>
        /// Swaps in the list the packet returns instead of filling the existing one. A reference
        /// taken earlier from DataList keeps pointing at the old contents and does not see the new
        /// data.
        /// </summary>
        public void Deserialize(IDynamicPacket packet)
        {
            dataList = packet.ReadList<DataItem>();
        }

        /// <summary>
        /// Passes the same reader to every item in list order, and does nothing when the list is
        /// empty. Run it after Deserialize, because items loaded later are not touched by an
        /// earlier call.
        /// </summary>
        public void CorrectString(StringFileReader reader)
        {
            foreach (var item in dataList)
            {
                item.CorrectString(reader);
            }
        }

        /// <summary>
        /// Id is not checked for uniqueness here. If two items share an Id, this returns whichever
        /// comes first in the list, while GetDataListById returns both.
        /// </summary>
        public DataItem GetDataById(int id)
        {
            foreach (var item in dataList)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListById(int id)
        {
            // Each call builds a new list, so adding to or removing from the result leaves the
            // shared data unchanged, although the items in it are the same objects.
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.Id == id)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByTypeID(int typeID)
        {
            foreach (var item in dataList)
            {
                if (item.TypeID == typeID)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByTypeID(int typeID)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.TypeID == typeID)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Floats are compared with exact equality. A stored 0.5 matches an argument of 0.5, but a
        /// value produced by arithmetic can differ in its last bit and miss. A NaN argument never
        /// matches, since NaN is not equal to itself.
        /// </summary>
        public DataItem GetDataByRange(float range)
        {
            foreach (var item in dataList)
            {
                if (item.Range == range)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByRange(float range)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.Range == range)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByParam(int param)
        {
            foreach (var item in dataList)
            {
                if (item.Param == param)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByParam(int param)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.Param == param)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByDuration(float duration)
        {
            foreach (var item in dataList)
            {
                if (item.Duration == duration)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same exact float match as Range, so a Duration of 2 matches an argument of 2f
        /// or 2.0f alike.
        /// </summary>
        public List<DataItem> GetDataListByDuration(float duration)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.Duration == duration)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByExtraPoint(int extraPoint)
        {
            foreach (var item in dataList)
            {
                if (item.ExtraPoint == extraPoint)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByExtraPoint(int extraPoint)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.ExtraPoint == extraPoint)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// String == compares contents ordinally and case-sensitively, so "Tree" does not match
        /// "tree". Passing null finds the first item whose ModelFile is null.
        /// </summary>
        public DataItem GetDataByModelFile(string modelFile)
        {
            foreach (var item in dataList)
            {
                if (item.ModelFile == modelFile)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByModelFile(string modelFile)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.ModelFile == modelFile)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByIcon(string icon)
        {
            foreach (var item in dataList)
            {
                if (item.Icon == icon)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByIcon(string icon)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.Icon == icon)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// With only two possible keys, GetDataByDisappear(false) returns the first item whose
        /// Disappear is false. The list results for true and for false together cover the whole
        /// list.
        /// </summary>
        public DataItem GetDataByDisappear(bool disappear)
        {
            foreach (var item in dataList)
            {
                if (item.Disappear == disappear)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByDisappear(bool disappear)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.Disappear == disappear)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByPickable(bool pickable)
        {
            foreach (var item in dataList)
            {
                if (item.Pickable == pickable)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByPickable(bool pickable)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.Pickable == pickable)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByPrecent(int precent)
        {
            foreach (var item in dataList)
            {
                if (item.Precent == precent)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByPrecent(int precent)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.Precent == precent)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByUsingEffectId(int usingEffectId)
        {
            foreach (var item in dataList)
            {
                if (item.UsingEffectId == usingEffectId)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByUsingEffectId(int usingEffectId)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.UsingEffectId == usingEffectId)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// UsingAudioId is a string, so matching here is exact and case-sensitive like ModelFile
        /// and Icon, unlike the integer effect id above.
        /// </summary>
        public DataItem GetDataByUsingAudioId(string usingAudioId)
        {
            foreach (var item in dataList)
            {
                if (item.UsingAudioId == usingAudioId)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByUsingAudioId(string usingAudioId)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.UsingAudioId == usingAudioId)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public DataItem GetDataByStringId(int stringId)
        {
            foreach (var item in dataList)
            {
                if (item.StringId == stringId)
                {
                    return item;
                }
            }
            return null;
        }

        public List<DataItem> GetDataListByStringId(int stringId)
        {
            List<DataItem> list = new List<DataItem>();
            foreach (var item in dataList)
            {
                if (item.StringId == stringId)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        public static DataItemManager Instance => instance;

        private List<DataItem> dataList = new List<DataItem>();

        /// <summary>
        /// Exposes the live list, not a copy. Adding or removing through it changes what every
        /// lookup sees, and the reference goes stale once Deserialize swaps in a new list.
        /// </summary>
        public List<DataItem> DataList => dataList;

        /// <summary>
        /// Reads the size of the current list, so it reflects Clear and Deserialize at once.
        /// </summary>
        public int Count => dataList.Count;
    }
}
