/*
 * Places hit effects from a pool kept in a linked list. ShotOnce takes an instance, puts it at the
 * head, then positions, activates and aims it. GetBulletEffectInstance first drops destroyed
 * entries from the tail. It then reuses the tail when the list is too long or the tail is
 * inactive; otherwise it loads the prefab at the configured path and instantiates a new one.
 * BulletEffectBehaviour's lifetime check handles deactivation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility.Export;
using Common;
namespace Client.GameMain
{
    class BulletEffectController : Singleton<BulletEffectController>
    {
        private string                                  m_strBulletEffectPath = string.Empty;
        private LinkedList<BulletEffectBehaviour>       m_linkedListBulletEffect = new LinkedList<BulletEffectBehaviour>();

        private IXLog m_log = XLog.GetLog<BulletEffectController>();

        public BulletEffectController()
        {
            SetBulletEffect("Effect/Explosions/Fire_Hit");
        }

        public void SetBulletEffect(string strBulletEffect)
        {
            m_strBulletEffectPath = strBulletEffect;
        }

        //------------------------------------------------
        // 子弹命中效果
        //------------------------------------------------

        public void ShotOnce(Vector3 pos, Vector3 direction)
        {
            BulletEffectBehaviour bullet = GetBulletEffectInstance();
            // A reused instance is also put at the head, so the tail holds the effect shot longest
            // ago.
            m_linkedListBulletEffect.AddFirst(bullet);

            bullet.TransformCached.position = pos;
            // Activating an inactive instance runs its OnEnable, which restarts its lifetime.
            bullet.GameObjectCached.SetActive(true);
            bullet.Direction = direction;
        }

        private BulletEffectBehaviour GetBulletEffectInstance()
        {
            // A scene change destroys the effects; they are the oldest, so they leave from the tail.
            while (null != m_linkedListBulletEffect.Last && null == m_linkedListBulletEffect.Last.Value)
            {
                m_linkedListBulletEffect.RemoveLast();
            }

            // Null only before the first shot, or when a scene change destroyed every effect.
            LinkedListNode<BulletEffectBehaviour> node = m_linkedListBulletEffect.Last;

            //如果总的量过大，则循环利用
            if (m_linkedListBulletEffect.Count > 20)
            {
                BulletEffectBehaviour bullet = node.Value;
                m_linkedListBulletEffect.RemoveLast();
                return bullet;
            }

            if (null != node)
            {
                var bullet = node.Value;
                // An inactive tail has finished its lifetime and can be reused; an active tail
                // leads to a new instance.
                if (!bullet.GameObjectCached.activeSelf)
                {
                    m_linkedListBulletEffect.RemoveLast();
                    return bullet;
                }
            }

            GameObject bulletEffectPrefab = Resources.Load(m_strBulletEffectPath) as GameObject;

            if (null == bulletEffectPrefab)
            {
                m_log.Error(string.Format("null == bulletEffectPrefab:{0}", m_strBulletEffectPath));
            }

            GameObject bulleteffectGameObject = UnityEngine.Object.Instantiate(bulletEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            bulleteffectGameObject.transform.localScale = Vector3.one;
            return bulleteffectGameObject.AddComponent<BulletEffectBehaviour>();
        }
    }
}
