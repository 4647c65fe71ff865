using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// The component a dialog adds to its loaded prefab; its subclasses bind the widgets by path.
    /// </summary>
    public class DlgBehaviourBase : MonoBehaviour
    {
        private Transform m_cachedTransform = null;

        public Transform CachedTransform
        {
            get { return m_cachedTransform; }
        }

        public virtual void Init()
        {
            m_cachedTransform = transform;
        }

        /// <summary>
        /// The widget on the child at strPath ("a/b/c" under the dialog root), or null.
        /// </summary>
        public IXUIObject GetUIObject(string strPath)
        {
            Transform child = m_cachedTransform.Find(strPath);
            if (null == child)
            {
                return null;
            }
            return child.GetComponent<XUIObjectBase>();
        }
    }
}
