/*
 * Changes a player's added speed while the player is inside this area. Entering sets it to the
 * configured jungle speed and plays a sound only when IsRole is set, and leaving sets it to 0.
 */
using UnityEngine;
using Client.Player;
using Common;
using Config;
using norleTia.Audio;

namespace Client.Item
{
    class JungleArea : AreaBehaviour
    {
        public override void OnTriggerEnter(Collider other)
        {
            base.OnTriggerEnter(other);

            // Colliders without a PlayerBehaviour are ignored once the base handling has run.
            PlayerBehaviour player = other.transform.GetComponent<PlayerBehaviour>();
            if (null == player)
            {
                return;
            }

            if (player.PlayerBase.IsRole)
            {
                AudioManager.singleton.Play("area_speed");
            }
            player.PlayerBase.ChangeAddedSpeed(ConfigManager.singleton.GetJungleSpeed(), 0.0f);
        }

        public override void OnTriggerExit(Collider other)
        {
            base.OnTriggerExit(other);

            PlayerBehaviour player = other.transform.GetComponent<PlayerBehaviour>();
            if (null == player)
            {
                return;
            }

            player.PlayerBase.ChangeAddedSpeed(0, 0.0f);
        }
    }
}
