using UnityEngine;
using Utility.Export;

namespace Client.Avatar
{
    /// <summary>
    /// Shows the avatar picked in DlgAvatarSelect under GameBehaviour's RenderStoreAIModel; each
    /// load replaces the model shown before.
    /// </summary>
    public class AvatarDisplayBehaviour : MonoBehaviour
    {
        private static AvatarDisplayBehaviour s_instance = null;
        public static AvatarDisplayBehaviour Instance
        {
            get { return s_instance; }
        }

        private GameObject m_objAvatar = null;
        private IXLog m_log = XLog.GetLog<AvatarDisplayBehaviour>();

        void Awake()
        {
            s_instance = this;
        }

        /// <summary>
        /// strFile is the Resources path of the model, e.g. "Model/Player/bu".
        /// </summary>
        public void LoadAvatar(string strFile)
        {
            Object prefab = Resources.Load(strFile);
            if (null == prefab)
            {
                m_log.Error("null == prefab:" + strFile);
                return;
            }
            if (null != m_objAvatar)
            {
                Destroy(m_objAvatar);
            }
            m_objAvatar = Instantiate(prefab) as GameObject;
            Transform trans = m_objAvatar.transform;
            trans.parent = GameBehaviour.Instance.RenderStoreAIModel;
            trans.localPosition = Vector3.zero;
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;
        }
    }
}
