using UnityEngine;

namespace Client.Player
{
    /// <summary>
    /// A player that effects can be attached to.
    /// </summary>
    public interface IHero
    {
        Transform Body { get; }
        bool IsPlayerExist();
    }
}
