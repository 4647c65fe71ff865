using UnityEngine;

namespace Client.Player
{
    /// <summary>
    /// Something a pet can follow: where it is and which way it faces.
    /// </summary>
    public interface IFollowTarget
    {
        Vector3 GetCurrentLocation();
        Vector2 GetFaceDirection();
    }
}
