/*
 * Keeps an in-memory list of T for each save type and moves it to and from FileManager's text
 * files as JSON through LitJson. LoadLocalData replaces a type's list from disk.
 * OperationLocalData creates an empty list when none exists and hands the list to a callback for
 * editing. SaveLocalData writes the list back. SaveLocalData reads the cache directly, so a type
 * needs an entry from one of the other two calls first or the lookup throws.
 */
using Common;
using System.Collections.Generic;
using Utility;
using LitJson;
using System;
using UnityEngine;

namespace Client.Data
{
    /// <summary>
    /// 本地数据存储工具
    /// </summary>
    public class LocalSaveDataTool<T>  : Singleton<LocalSaveDataTool<T>>
    {
        /// <summary>
        /// Holds one list per save type. Entries are added by InitDataList or replaced by
        /// LoadLocalData, and nothing here removes them.
        /// </summary>
        private Dictionary<EnumLocalSaveType, List<T>> m_dicSaveDataList = new Dictionary<EnumLocalSaveType, List<T>>();
        
        private Utility.Export.IXLog m_log = XLog.GetLog<LocalSaveDataTool<T>>();

        /// <summary>
        /// 初始化数据列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        private void InitDataList(EnumLocalSaveType saveType)
        {  
            // Add throws on a duplicate key, so this is only reached after OperationLocalData's
            // ContainsKey check.
            m_dicSaveDataList.Add(saveType, new List<T>());                        
        }

        /// <summary>
        /// 加载本地数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="loadEvent"></param>
        public bool LoadLocalData( EnumLocalSaveType saveType, Action<List<T>> loadEvent = null )
        {
            if (!FileManager.IsTextFileExit(saveType))            
            {
                m_log.Debug(saveType.ToString()+"不存在");
                return false;
            }

            // The file is read once for this log message and again below for parsing.
            m_log.Debug("加载缓存文件："+FileManager.LoadString(saveType));
            // The indexer adds or replaces the entry, which discards any unsaved edits to the
            // previous list for this type.
            m_dicSaveDataList[saveType] = JsonMapper.ToObject<List<T>>( FileManager.LoadString(saveType) );

            if (loadEvent != null)
                loadEvent(m_dicSaveDataList[saveType]);
            
            return true;
        }

        /// <summary>
        /// 保存本地数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="saveEvent"></param>
        public bool SaveLocalData( EnumLocalSaveType saveType, Action<List<T>> saveEvent = null )
        {
            // Throws KeyNotFoundException when no list exists yet for this type.
            string strJson = JsonMapper.ToJson(m_dicSaveDataList[saveType]);
            // A failed write returns false without calling saveEvent.
            if (!FileManager.SaveString(saveType,strJson))
                return false;
            if (saveEvent != null)
                saveEvent(m_dicSaveDataList[saveType]);            
            return true;
        }


        /// <summary>
        /// 操作本地数据，如果没有则初始化数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="operationEvent"></param>
        public void OperationLocalData( EnumLocalSaveType saveType, Action<List<T>> operationEvent = null )
        {
            if (!m_dicSaveDataList.ContainsKey(saveType))
            {
                InitDataList(saveType);                
            }

            if (operationEvent != null)
            {
                operationEvent(m_dicSaveDataList[saveType]);
            }
        }

        /// <summary>
        /// 清除本地数据
        /// </summary>
        public void DeleteLocalData( EnumLocalSaveType saveType, Action<List<T>> deleteEvent = null  )
        {
            // Nothing happens unless a file existed and was deleted. The cached list stays in the
            // dictionary and is only passed to deleteEvent.
            if (!FileManager.DeleteStringFile(saveType))
                return;

            if (!m_dicSaveDataList.ContainsKey(saveType))
            {
                return;
            }            

            if (deleteEvent != null)
            {
                deleteEvent(m_dicSaveDataList[saveType]);
            }
        }
    }
}
