using Client.UI.UICommon;
using Effect;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// What the start scene holds, built as a scene would load it, and the floor a battle scene adds.
    /// The UI root is scaled 2/Screen.height and its child UI camera is orthographic with size 1, so a
    /// widget's localPosition under the root is in pixels from the screen centre (NGUI's convention).
    /// The UI root, the plugin root and the main camera are kept through scene loads, as the game holds on to them.
    /// </summary>
    public static class GameScene
    {
        public const float UIScale = 2f / 640f;

        private static readonly string[] s_roots = { "Players", "Items", "Stars", "RenderStoreModel", "RenderStoreUserModel", "RenderStoreAIModel" };
        private static bool s_bHooked = false;

        public static Transform UIRoot { get; private set; }
        public static Camera UICamera { get; private set; }

        /// <summary>
        /// Builds the start scene. GameBehaviour gets its fields while its object is still inactive, so its Awake
        /// sees them; Start follows on the first frame.
        /// </summary>
        public static GameBehaviour Build()
        {
            if (!s_bHooked)
            {
                s_bHooked = true;
                EngineHost.SceneLoaded += OnSceneLoaded;
            }

            GameObject ui = new GameObject("UI Root");
            ui.layer = LayerMask.NameToLayer("UI");
            ui.transform.localScale = Vector3.one * UIScale;
            ui.AddComponent<XUITool>();
            GameObject uiCamera = AddChild(ui.transform, "Camera");
            uiCamera.layer = ui.layer;
            UICamera = uiCamera.AddComponent<Camera>();
            UICamera.orthographic = true;
            UICamera.orthographicSize = 1f;
            UICamera.nearClipPlane = -10f;
            UICamera.farClipPlane = 10f;
            UICamera.depth = 1f;
            UIRoot = ui.transform;
            Object.DontDestroyOnLoad(ui);

            GameObject plugin = new GameObject("PluginToolRoot");
            Object.DontDestroyOnLoad(plugin);

            GameObject mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            mainCamera.AddComponent<CameraFollow>();
            Object.DontDestroyOnLoad(mainCamera);

            GameObject root = new GameObject("GameBehaviour");
            root.SetActive(false);
            for (int i = 0; i < s_roots.Length; i++)
            {
                GameObject child = AddChild(root.transform, s_roots[i]);
                AddChild(child.transform, "Model");
                if (s_roots[i].StartsWith("RenderStore"))
                {
                    // the store's preview stages stand well away from the arena
                    child.transform.localPosition = new Vector3(1000f + 100f * i, 0f, 0f);
                }
            }
            GameBehaviour behaviour = root.AddComponent<GameBehaviour>();
            behaviour.m_objUIRoot = ui.transform;
            behaviour.m_transPluginToolRoot = plugin.transform;
            root.SetActive(true);
            return behaviour;
        }

        /// <summary>
        /// A battle scene (1 or 2) holds a floor: a thin box on layer ItemArea covering x and z from -45 to 42,
        /// its top at y 0, so the downward raycasts land on it. Under it lies a box on layer DangerArea reaching
        /// 3 units further each way, its top just below the floor's: the ray over the floor hits the floor, the
        /// one over the band around it the band, where the AI turns back, and players fall past the band's edge.
        /// Everything further out, 600 units each way, is a DangerArea trigger under the band, which no one stands
        /// on: a moving coin that crossed the band between two probes is still turned back.
        /// </summary>
        private static void OnSceneLoaded(int index)
        {
            if (index != 1 && index != 2)
            {
                return;
            }
            AddGround("Floor", "ItemArea", 0f, 87f);
            AddGround("DangerArea", "DangerArea", -0.001f, 93f);
            AddGround("DangerAreaBeyond", "DangerArea", -0.002f, 1200f).isTrigger = true;
        }

        /// <summary>
        /// A square box 1 unit thick around the floor's centre (-1.5, -1.5), width units across, its top at y top.
        /// </summary>
        private static BoxCollider AddGround(string name, string layer, float top, float width)
        {
            GameObject go = new GameObject(name);
            go.layer = LayerMask.NameToLayer(layer);
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(-1.5f, top - 0.5f, -1.5f);
            box.size = new Vector3(width, 1f, width);
            return box;
        }

        private static GameObject AddChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}
