/*
 * Runs the builder steps for a coin item in the order ItemBuilderDirector calls them:
 * InitBuildData, ResLoad, then position, scale and behaviour. ResLoad loads a prefab from
 * Resources, instantiates it at the origin and stores the instance for the later steps to check.
 * Those later steps return false until ResLoad has succeeded, and they do not change the object.
 */
using Utility;
using UnityEngine;
using Common;
using Client.Data;
using LitJson;

namespace Client.Item.Builder
{
    class CoinItemBuilder : IItemBuilder
    {
        /// <summary>
        /// Only ResLoad sets this. Each successful call replaces the reference with a new instance,
        /// and the earlier instance stays in the scene.
        /// </summary>
        UnityEngine.GameObject m_currentBuilderItemObj = null;
        private Utility.Export.IXLog m_log = XLog.GetLog<CoinItemBuilder>();

        public bool InitBuildData() 
        {
            return true;
        }
        /// <summary>
        /// 资源加载
        /// </summary>
        /// <returns></returns>
        public bool ResLoad() 
        {
            UnityEngine.GameObject itemPrefab = UnityEngine.Resources.Load("") as UnityEngine.GameObject;
            // The prefab path is fixed, so whether this fails depends only on what the project's
            // Resources folder holds.
            if (null == itemPrefab)
            {
                m_log.Error(string.Format("null == itemPrefab:{0}", ""));
                return false;
            }
            
            //实例化道具对象
            UnityEngine.GameObject parent = new UnityEngine.GameObject("name");
            // The instance is placed at the world origin with no rotation, and SetPosition does
            // not move it afterwards.
            m_currentBuilderItemObj = UnityEngine.GameObject.Instantiate(itemPrefab, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;

            return true;
        }

        /// <summary>
        /// 位置设置
        /// </summary>
        /// <returns></returns>
        public bool SetPosition() 
        {
            if (m_currentBuilderItemObj != null)
            {
               
                return true;
            }
            return false;
        }
        /// <summary>
        /// 缩放设置
        /// </summary>
        /// <returns></returns>
        public bool SetScale() 
        {
            if(m_currentBuilderItemObj != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 行为添加
        /// </summary>
        /// <returns></returns>
        public bool AddBehaviour() 
        {
            if (m_currentBuilderItemObj != null)
            {
                return true;
            }
            return false;
        }
    }
}
