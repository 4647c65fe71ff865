using Common;
using UnityEngine;
using Utility.Export;

namespace Client.UI.UICommon
{
    /// <summary>
    /// Base of every dialog, one instance per class. Load instantiates the prefab UI/fileName under
    /// the UI root, adds TBehaviour and binds it, then runs Init and RegisterEvent once per load.
    /// SetVisible(true) loads when needed, shows and calls OnShow. UIManager updates the dialog
    /// while it is visible and closes it by Type.
    /// </summary>
    public abstract class DlgBase<TDlg, TBehaviour> : Singleton<TDlg>, IXUIDlg where TDlg : new() where TBehaviour : DlgBehaviourBase
    {
        private TBehaviour m_uiBehaviour = null;
        private IXLog m_log = XLog.GetLog<TDlg>();

        public TBehaviour uiBehaviour
        {
            get { return m_uiBehaviour; }
        }

        public abstract string fileName { get; }

        /// <summary>
        /// A persistent dialog is left open by UIManager.CloseAllDlg.
        /// </summary>
        public virtual bool IsPersist
        {
            get { return false; }
        }

        /// <summary>
        /// EnumDlgType bits; UIManager.CloseAllDlg(mask) closes the dialog when they meet the mask.
        /// </summary>
        public virtual uint Type
        {
            get { return (uint)EnumDlgType.eDlgType_AllState; }
        }

        /// <summary>
        /// Depth of the dialog: its root's local z under the UI root, so a smaller value sits nearer
        /// the UI camera.
        /// </summary>
        public virtual int layer
        {
            get { return 0; }
        }

        public bool Prepared
        {
            get { return null != m_uiBehaviour; }
        }

        public virtual void Init()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual void RegisterEvent()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void FixedUpdate()
        {
        }

        public virtual void SetVisible(bool bIsVisible)
        {
            if (bIsVisible)
            {
                Load();
                if (!Prepared)
                {
                    return;
                }
                m_uiBehaviour.gameObject.SetActive(true);
                OnShow();
            }
            else if (Prepared)
            {
                m_uiBehaviour.gameObject.SetActive(false);
            }
        }

        public bool IsVisible()
        {
            return Prepared && m_uiBehaviour.gameObject.activeSelf;
        }

        public void Load()
        {
            if (Prepared)
            {
                return;
            }
            GameObject prefab = Resources.Load("UI/" + fileName) as GameObject;
            if (null == prefab)
            {
                m_log.Error("no prefab UI/" + fileName);
                return;
            }
            GameObject go = GameObject.Instantiate(prefab) as GameObject;
            // UI paths such as "DlgGameStart/Anchor_CenterFrist/Button_StartPlay" name the dialog by its file name.
            go.name = fileName;
            go.SetActive(false);
            go.transform.parent = UIManager.singleton.UIRoot;
            go.transform.localPosition = new Vector3(0f, 0f, layer);
            go.transform.localScale = Vector3.one;
            m_uiBehaviour = go.AddComponent<TBehaviour>();
            m_uiBehaviour.Init();
            UIManager.singleton.AddDlg(this);
            Init();
            RegisterEvent();
        }

        public void UnLoad()
        {
            if (!Prepared)
            {
                return;
            }
            OnUnLoad();
            Reset();
            UIManager.singleton.RemoveDlg(this);
            m_uiBehaviour.gameObject.SetActive(false);
            Object.Destroy(m_uiBehaviour.gameObject);
            m_uiBehaviour = null;
        }

        public void Refresh()
        {
            if (Prepared)
            {
                OnRefresh();
            }
        }

        protected virtual void OnShow()
        {
        }

        protected virtual void OnRefresh()
        {
        }

        protected virtual void OnUnLoad()
        {
        }
    }
}
