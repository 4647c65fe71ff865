using UnityEngine;

namespace Client.UI
{
    /// <summary>
    /// The touch being handled: its screen position and how far it has been dragged since the press.
    /// </summary>
    public class TouchInfo
    {
        public Vector2 Pos { get; set; }

        public Vector2 TotalDelta { get; set; }
    }
}
