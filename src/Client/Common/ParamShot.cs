using UnityEngine;

namespace Client.Common
{
    /// <summary>
    /// What a hit passes to the struck player's state: the direction it is knocked.
    /// </summary>
    public class ParamShot
    {
        public Vector2 Direction;
    }
}
