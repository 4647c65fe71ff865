using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// Marks the UI root; GameBehaviour finds it there and hands it to UIManager.
    /// </summary>
    public class XUITool : MonoBehaviour, IXUITool
    {
    }
}
