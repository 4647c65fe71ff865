/*
 * Scene entry point that keeps a static instance alive across scene loads and forwards Unity's
 * lifecycle calls (Awake, Start, FixedUpdate, Update, level load and quit) to GameMain. Start
 * resolves child transforms that other code reaches through the root properties, logs each missing
 * one as fatal, sets up UIManager when a UI root is assigned, and only then starts GameMain. Input
 * callbacks for double click and drop are passed to InputManager.
 */
using UnityEngine;
using Utility.Export;
using Client.UI.UICommon;
using Client.GameMain;
using Client.UI;
using Common;


public class GameBehaviour : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector; when left null, UIManager is not initialised in Start.
    /// </summary>
    public Transform m_objUIRoot = null;
    public Transform m_transPluginToolRoot=null;

    private Utility.Export.IXLog m_log = XLog.GetLog<GameBehaviour>();

    private static GameBehaviour s_instance = null;
    public static GameBehaviour Instance
    {
        get { return s_instance; }
    }

    private Transform m_transPlayerRoot = null;
    public Transform PlayerRoot
    {
        get { return m_transPlayerRoot; }
    }

    private Transform m_transItemRoot = null;
    public Transform ItemsRoot
    {
        get { return m_transItemRoot; }
    }

    private Transform m_transStarRoot = null;
    /// <summary>
    /// Despite its name, this returns the child named Stars.
    /// </summary>
    public Transform PetsRoot
    {
        get { return m_transStarRoot; }
    }

    private Transform m_RenderStoreModel = null;
    public Transform RenderStoreModel
    {
        get { return m_RenderStoreModel; }
    }

    private Transform m_RenderStoreUserModel = null;
    public Transform RenderStoreUserModel
    {
        get { return m_RenderStoreUserModel; }
    }

    private Transform m_RenderStoreAIModel = null;
    public Transform RenderStoreAIModel
    {
        get { return m_RenderStoreAIModel; }
    }

    void Awake()
    {
        // The instance is set in Awake so it is available before any Start runs, including
        // coroutine starts from other classes.
        s_instance = this;
        DontDestroyOnLoad(gameObject);

        GameMain.singleton.Awake();
    }

    void Start()
    {
        // Children are looked up by name directly under this object; each property returns null
        // until Start has run or when the child is missing.
        m_transPlayerRoot = this.transform.FindChild("Players");
        m_transItemRoot = this.transform.FindChild("Items");
        m_transStarRoot = this.transform.FindChild("Stars");
        m_RenderStoreModel = this.transform.FindChild("RenderStoreModel");
        m_RenderStoreUserModel = this.transform.FindChild("RenderStoreUserModel");
        m_RenderStoreAIModel = this.transform.FindChild("RenderStoreAIModel");

        // A missing child is only logged as fatal; Start carries on and GameMain still starts.
        if (null == m_transPlayerRoot)
        {
            m_log.Fatal("null == m_transPlayerRoot");
        }
        if (null == m_transItemRoot)
        {
            m_log.Fatal("null == m_transItemRoot");
        }
        if (null == m_transStarRoot)
        {
            m_log.Fatal("null == m_transStarRoot");
        }
        if (null == m_RenderStoreModel)
        {
            m_log.Fatal("null == m_RenderStoreModel");
        }
        if (null == m_RenderStoreUserModel)
        {
            m_log.Fatal("null == m_RenderStoreUserModel");
        }
        if (null == m_RenderStoreAIModel)
        {
            m_log.Fatal("null == m_RenderStoreAIModel");
        }
        if (null != m_objUIRoot)
        {
            IXUITool uitool = m_objUIRoot.GetComponent("XUITool") as IXUITool;
            UIManager.singleton.Init(uitool, m_objUIRoot);
        }

        if (null == m_transPluginToolRoot)
        {
            m_log.Fatal("null == m_transPluginToolRoot");
        }

        // GameMain starts last so the roots and UIManager are already set up when it runs.
        GameMain.singleton.Start();
    }

    void FixedUpdate()
    {
        GameMain.singleton.FixedUpdate();
    }

    void Update()
    {
        GameMain.singleton.Update();
    }

    void OnDoubleClick()
    {
        bool bRes = InputManager.singleton.OnDoubleClick();
        // The InputManager result is stored so UIManager knows whether the double click was
        // handled.
        UIManager.singleton.IsEventProcessed = bRes;
    }

    void OnDrop(GameObject obj)
    {
        // Dropped objects without an XUIObjectBase component are ignored.
        XUIObjectBase uiObject = obj.GetComponent<XUIObjectBase>();
        if (null != uiObject)
        {
            InputManager.singleton.OnDrop(uiObject);
        }
    }

    /// <summary>
    /// Outside the editor the process is killed straight after GameMain.Exit and closing the log,
    /// so Unity's normal shutdown never runs after this point.
    /// </summary>
    void OnApplicationQuit()
    {
        try
        {
            GameMain.singleton.Exit();
            // remember: not call here if in editor
            if (!Application.isEditor)
            {
                XLog.Close();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
        catch (System.Exception e)
        {
            //just in case
            XLog.Log.Error(e.ToString());
        }

        //call Close
        XLog.Close();
    }

    public void OnLevelWasLoaded(int level)
    {
        GameMain.singleton.OnLevelWasLoaded(level);
    }
}
