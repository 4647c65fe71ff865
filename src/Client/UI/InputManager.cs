using UnityEngine;
using Common;
using Client.UI.UICommon;

namespace Client.UI
{
    /// <summary>
    /// Input outside the widgets: the back key (Escape) opens the quit prompt, which quits in the
    /// menu and returns to it from a battle.
    /// </summary>
    public class InputManager : Singleton<InputManager>
    {
        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DlgQuit.singleton.SetVisible(true);
            }
        }

        public bool OnDoubleClick()
        {
            return false;
        }

        /// <summary>
        /// No widget of this game takes drops.
        /// </summary>
        public void OnDrop(XUIObjectBase uiObject)
        {
        }
    }
}
