/*
 * Keeps a lazily built list of XUIListItem components and a selected index into it. Each method
 * that reads the list runs Prepare first, which collects the template and the prefab's items once.
 * AddListItem clones the template, DelItem and Clear destroy items, and every removal drops the
 * selection. Items report clicks back through OnItemClick, which moves the selection before
 * calling the select handler.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// A list. Its first child is the item template, kept inactive; AddListItem clones it. The other
    /// children holding an XUIListItem are the prefab's own items. A click on an item selects it and
    /// calls the select handler; setting the selection from code calls nothing.
    /// </summary>
    public class XUIList : XUIObjectBase, IXUIList
    {
        private List<XUIListItem> m_listItem = null;
        private Transform m_template = null;
        /// <summary>
        /// Counter used to name new items. Prepare starts it at the child count minus the template,
        /// so with a template and two prefab items the next clone is named Item2.
        /// </summary>
        private int m_nSerial = 0;
        /// <summary>
        /// -1 means no selection; the value is an index into m_listItem, not an item id.
        /// </summary>
        private int m_nSelectedIndex = -1;
        private ListSelectEventHandler m_selectEventHandler = null;

        public int Count
        {
            get
            {
                Prepare();
                return m_listItem.Count;
            }
        }

        public IXUIListItem AddListItem()
        {
            Prepare();
            // Without a template (a list object with no children) a bare GameObject is created,
            // and the XUIListItem is added to it below.
            GameObject go = null == m_template ? new GameObject() : GameObject.Instantiate(m_template.gameObject) as GameObject;
            go.name = "Item" + m_nSerial++;
            Transform trans = go.transform;
            // The clone is parented under the list, takes the template's local position and has
            // its scale reset to one.
            trans.parent = transform;
            trans.localPosition = null == m_template ? Vector3.zero : m_template.localPosition;
            trans.localScale = Vector3.one;
            // The template is kept inactive, so the clone must be switched on here.
            go.SetActive(true);
            XUIListItem item = go.GetComponent<XUIListItem>();
            if (null == item)
            {
                item = go.AddComponent<XUIListItem>();
            }
            item.List = this;
            m_listItem.Add(item);
            return item;
        }

        public bool DelItem(IXUIListItem item)
        {
            Prepare();
            XUIListItem listItem = item as XUIListItem;
            if (null == listItem || !m_listItem.Remove(listItem))
            {
                return false;
            }
            // Deactivated first because Destroy takes effect later in the frame, and the item
            // would otherwise still show until then.
            listItem.gameObject.SetActive(false);
            Destroy(listItem.gameObject);
            // Any successful removal drops the selection, since the indexes after the removed item
            // shift.
            m_nSelectedIndex = -1;
            return true;
        }

        public void Clear()
        {
            Prepare();
            foreach (XUIListItem item in m_listItem)
            {
                item.gameObject.SetActive(false);
                Destroy(item.gameObject);
            }
            m_listItem.Clear();
            m_nSelectedIndex = -1;
        }

        public IXUIListItem GetItemByIndex(int index)
        {
            Prepare();
            if (index < 0 || index >= m_listItem.Count)
            {
                return null;
            }
            return m_listItem[index];
        }

        public IXUIListItem GetItemById(uint id)
        {
            Prepare();
            foreach (XUIListItem item in m_listItem)
            {
                if (item.id == id)
                {
                    return item;
                }
            }
            return null;
        }

        public int GetSelectedIndex()
        {
            // Reads the field without Prepare, so the result is -1 before the list is first used.
            return m_nSelectedIndex;
        }

        public void SetSelectedIndex(int index)
        {
            // An out-of-range index, for example 5 on a three-item list, leaves no selection (-1),
            // and no handler is called.
            m_nSelectedIndex = null == GetItemByIndex(index) ? -1 : index;
        }

        public IXUIListItem GetSelectedItem()
        {
            return GetItemByIndex(m_nSelectedIndex);
        }

        public void SetSelectedItemById(uint id)
        {
            // An unknown id gives a null item, and IndexOf(null) returns -1, which clears the
            // selection.
            m_nSelectedIndex = IndexOf(GetItemById(id) as XUIListItem);
        }

        public void RegisterListSelectEventHandler(ListSelectEventHandler handler)
        {
            m_selectEventHandler = handler;
        }

        public int IndexOf(XUIListItem item)
        {
            Prepare();
            return m_listItem.IndexOf(item);
        }

        public void OnItemClick(XUIListItem item)
        {
            // The selection is set before the handler runs, so a handler calling GetSelectedItem
            // sees the clicked item.
            m_nSelectedIndex = IndexOf(item);
            if (null != m_selectEventHandler)
            {
                m_selectEventHandler(item);
            }
        }

        /// <summary>
        /// Finds the template and the prefab's items on first use, as the dialog may still be hidden.
        /// </summary>
        private void Prepare()
        {
            if (null != m_listItem)
            {
                return;
            }
            m_listItem = new List<XUIListItem>();
            if (0 == transform.childCount)
            {
                return;
            }
            m_template = transform.GetChild(0);
            m_template.gameObject.SetActive(false);
            for (int i = 1; i < transform.childCount; ++i)
            {
                XUIListItem item = transform.GetChild(i).GetComponent<XUIListItem>();
                if (null != item)
                {
                    item.List = this;
                    m_listItem.Add(item);
                }
            }
            // This counts every child after the template, including children that have no
            // XUIListItem.
            m_nSerial = transform.childCount - 1;
        }
    }
}
