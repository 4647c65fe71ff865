/*
 * Steers a moving coin item away from danger areas and players. Update acts only on items with the
 * move-coin type id whose collider is enabled. It moves the item on every call but makes decisions
 * at most once per 0.1 s. Every 2 s it checks for a danger area and picks either a random
 * direction or a reversed one. At most once per second it turns away from a nearby living player,
 * and every change goes through SetDirection.
 */
using Client.Common;
using Common;
using Client.Player;
using UnityEngine;

namespace Client.Item
{
    class ItemAI
    {
        private ItemBehaviour m_itemBehaviour;
        /// <summary>
        /// Players are sought within twice this value, 10 units with the default of 5.
        /// </summary>
        private int m_aiWarningRange = 5;
        /// <summary>
        /// Starting at 3 means the first avoidance check can run only once Time.time passes 4
        /// seconds.
        /// </summary>
        private float m_fChangeDirLastTime = 3;
        /// <summary>
        /// Time of the last decision pass, which gates everything below UpdatePositionAndDir to
        /// once per 0.1 s.
        /// </summary>
        private float m_fUpdateLastTime = 0f;

        private float m_aiWarningDuration = 2f;    //ai预警范围搜索的时间
        private float m_fUpdateWarningRangeTime = 0f;

        public ItemAI(ItemBehaviour itemBehaviour)
        {
            m_itemBehaviour = itemBehaviour;
        }

        public void Update()
        {
            if (null == m_itemBehaviour || m_itemBehaviour.Item.TypeId != CommonDefine.MOVECOIN_ITEM_ID)
                return;
            
            //第一次投入场景的移动币 不移动
            if (!m_itemBehaviour.GetColliderEnable())
            {
                return;
            }

            m_itemBehaviour.UpdatePositionAndDir();

            if (Time.time - m_fUpdateLastTime < 0.1f)
            {
                return;
            }

            m_fUpdateLastTime = Time.time;

            //在特定时间之后更新预警范围
            if (Time.time - m_fUpdateWarningRangeTime > m_aiWarningDuration)
            {
                if (m_itemBehaviour.IsDangerArea())
                {
                    // The integer Range returns 0 to 10, so 5 of 11 outcomes pick a fully random
                    // direction and 6 of 11 pick a reversed one.
                    if (Random.Range(0, 11) < 5)
                    {
                        SetRandomDir();
                    }
                    else
                    {
                        SetRandomReverseDir();
                    }
                }
                m_fUpdateWarningRangeTime = Time.time;
            }

            if (Time.time - m_fChangeDirLastTime > 1)
            {
                AutoMove();
                m_fChangeDirLastTime = Time.time;
            }
        }

        private void AutoMove()
        {
            var players = global::Common.Singleton<PlayerManager>.singleton.ListAllPlayer;
            PlayerBase aiTarget = null;
            float dist = 0;
            foreach (var player in players)
            {
                if (player.IsDead)
                    continue;

                dist = (player.Pos - m_itemBehaviour.TransCached.position).magnitude;

                // No break, so the last qualifying player in list order becomes the target, not
                // the nearest one.
                if (dist < m_aiWarningRange * 2)
                {
                    aiTarget = player;
                }
            }

            if (null != aiTarget)
            {
                if (aiTarget.IsError || aiTarget.IsDead)
                    return;

                SetAovidPlayerDir(aiTarget);
            }
        }

        // 设置一个随机的方向
        public void SetRandomDir()
        {
            Vector2 vectorDir = Vector2.up;
            vectorDir.x = Random.Range(-1f, 1);
            vectorDir.y = Random.Range(-1f, 1);
            SetDirection(vectorDir.normalized);
        }

        //设置一个随机的反方向
        public void SetRandomReverseDir()
        {
            Vector2 vectorDir = m_itemBehaviour.GetDirection();
            // Each component is multiplied by a factor in [-1, 0], which flips and shrinks it;
            // normalizing afterwards keeps only the direction, and a zero direction stays zero.
            vectorDir.x = vectorDir.x * Random.Range(-1f, 0);
            vectorDir.y = vectorDir.y * Random.Range(-1f, 0);
            SetDirection(vectorDir.normalized);
        }

        // 设置一个避开玩家的方向
        public void SetAovidPlayerDir(PlayerBase player)
        {
            // Negates the difference of the two directions; item (1,0) and player (0,1) give
            // (-1,1), normalized to about (-0.71,0.71).
            Vector2 vectorDir = -(m_itemBehaviour.GetDirection() - player.GetDirection());
            SetDirection(vectorDir.normalized);
        }

        /// <summary>
        /// 设置方向（通过ItemBehaviour来控制静态物件和物品）
        /// </summary>
        public void SetDirection(Vector2 direction)
        {
            if (null != m_itemBehaviour)
            {
                m_itemBehaviour.SetDirection(direction);
            }
        }
    }
}
