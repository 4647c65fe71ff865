/*
 * Links a game item's id and type to its scene behaviour. It also gives trigger-area components
 * empty enter and exit hooks for subclasses to override.
 */
using Utility.Export;
using Common;
using UnityEngine;
using Utility;
using Client;

namespace Client.Item
{
    class AreaBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Unity calls these hooks when another collider enters or leaves this object's trigger;
        /// both are empty here.
        /// </summary>
        public virtual void OnTriggerEnter(Collider other)
        {

        }

        public virtual void OnTriggerExit(Collider other)
        {

        }
    }
    public class Item
    {
        #region Field
        ItemBehaviour m_itemBehaviour = null;
        uint m_unTypeId = 0;
        uint m_unId = 0;
        #endregion

        #region Constructor
        /// <summary>
        /// The constructor writes itself into itemBehaviour.Item, so the behaviour must be non-null
        /// and afterwards points back at this item.
        /// </summary>
        public Item(uint unId, uint unTypeId, ItemBehaviour itemBehaviour)
        {
            m_unId = unId;
            m_unTypeId = unTypeId;
            m_itemBehaviour = itemBehaviour;
            m_itemBehaviour.Item = this;
        }
        #endregion

        #region Propertys
        public uint ID
        {
            get
            {
                return m_unId;
            }
        }
        public uint TypeId
        {
            get
            {
                return m_unTypeId;
            }
            set
            {
                m_unTypeId = value;
            }
        }

        public ItemBehaviour Behaviour
        {
            get
            {
                return m_itemBehaviour;
            }
        }
        #endregion
    }
}
