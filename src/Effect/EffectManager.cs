/*
 * Pools particle effect instances by effect id. Each play method first takes the oldest pooled
 * instance for that id, or else loads and instantiates the prefab named by the effect data. It
 * then places and activates the instance and may schedule StopEffect. StopEffect hides and
 * unparents an instance and appends it to its id's pool for reuse. PlayEffect attaches to a hero,
 * PlayUIEffect to a UI transform, and GetEffectGameObject leaves placement to the caller; delayed
 * stops run as coroutines on GameBehaviour.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game;
using Client.Player;

namespace Effect
{
    class EffectManager : Common.Singleton<EffectManager>
    {
        /// <summary>
        /// Resource path template; an effect named Fire loads "Effects_new/Fire".
        /// </summary>
        private string effectPath = "Effects_new/{0}";

        /// <summary>
        /// Per-id queue of inactive instances: AddToCacheEffect appends at the tail and the play
        /// methods take from the head, so the oldest returned instance is reused first.
        /// </summary>
        private Dictionary<int, LinkedList<GameObject>> m_cachedEffects = new Dictionary<int, LinkedList<GameObject>>();

        private Utility.Export.IXLog m_log = XLog.GetLog<EffectManager>();
        /// <summary>
        /// Returns null when the id has no data, when the prefab cannot be loaded, or when the
        /// effect needs an anchor and the hero no longer exists.
        /// </summary>
        public GameObject PlayEffect(int id, IHero targetHero, float duration = 0)
        {
            DataEffect dataEffect = DataEffectManager.Instance.GetDataById(id);
            if (dataEffect == null)
            {
                m_log.Error("dataEffect is null");
                return null;
            }

            GameObject effect = null;
            // A pooled instance is removed from its list here, so it cannot be handed out twice
            // while in use.
            if (m_cachedEffects.ContainsKey(id))
            {
                LinkedList<GameObject> list = m_cachedEffects[id];
                if (list.Count > 0)
                {
                    effect = list.First.Value;
                    list.RemoveFirst();
                }
            }


            if (effect == null)
            {
                string path = string.Format(effectPath, dataEffect.Name);
                GameObject prefab = Resources.Load(path) as GameObject;
                if (prefab != null)
                {
                    effect = GameObject.Instantiate(prefab) as GameObject;
                }
                else
                {
                    m_log.Error("Cant find effect " + path);
                }
            }

            if (effect != null)
            {
                // An effect with an anchor point is parented to that named child of the hero's
                // body and centred on it. When the child is not found, the instance keeps its
                // current parent and position.
                if (!string.IsNullOrEmpty(dataEffect.AnchorPoint))
                {
                    if (!targetHero.IsPlayerExist())
                    {
                        // The instance just taken from the pool or created is returned to the pool
                        // before null is returned.
                        StopEffect(id, effect);
                        return null;
                    }
                    Transform anchorTransform = targetHero.Body.FindChild(dataEffect.AnchorPoint);
                    if (anchorTransform != null)
                    {
                        effect.transform.parent = anchorTransform;
                        effect.transform.localPosition = Vector3.zero;
                    }

                }
                else
                {
                    // Without an anchor the effect is only placed at the body's world position and
                    // keeps whatever parent it has; a pooled instance has none after StopEffect.
                    effect.transform.position = targetHero.Body.position;
                }

                effect.transform.localEulerAngles = Vector3.zero;
                effect.transform.localScale = Vector3.one;

                // Particle sizes follow the hero's scale through the ParticlesScaler found in the
                // instance, including inactive children; targetHero is treated as a PlayerBase
                // here.
                ParticlesScaler pScaler = effect.GetComponentInChildren<ParticlesScaler>(true);
                pScaler.Scale = (targetHero as PlayerBase).Scale;
                effect.SetActive(true);

                // The data's Duration wins over the duration argument; if neither is positive, the
                // effect stays active until the caller calls StopEffect.
                if (dataEffect.Duration > 0)
                {
                    GameBehaviour.Instance.StartCoroutine(DelayStopEffect(id, effect, dataEffect.Duration));
                }
                else if (duration > 0)
                {
                    GameBehaviour.Instance.StartCoroutine(DelayStopEffect(id, effect, duration));
                }
            }

            return effect;
        }
        IEnumerator DelayStopEffect(int typeId, GameObject effect, float delay)
        {
            yield return new WaitForSeconds(delay);
            StopEffect(typeId, effect);
        }
        //ui的特效
        public GameObject PlayUIEffect(int id, Transform uiBody, float duration = 0)
        {
            // UI variant: the effect becomes a sibling of uiBody, under the same parent at
            // uiBody's world position, with no scaling.
            DataEffect dataEffect = DataEffectManager.Instance.GetDataById(id);
            if (dataEffect == null)
            {
                m_log.Error("dataEffect is null");
                return null;
            }

            GameObject effect = null;
            if (m_cachedEffects.ContainsKey(id))
            {
                LinkedList<GameObject> list = m_cachedEffects[id];
                if (list.Count > 0)
                {
                    effect = list.First.Value;
                    list.RemoveFirst();
                }
            }


            if (effect == null)
            {
                string path = string.Format(effectPath, dataEffect.Name);
                GameObject prefab = Resources.Load(path) as GameObject;
                if (prefab != null)
                {
                    effect = GameObject.Instantiate(prefab) as GameObject;
                }
                else
                {
                    m_log.Error("Cant find effect " + path);
                }
            }

            if (effect != null)
            {
                effect.transform.parent = uiBody.parent;
                effect.transform.position = uiBody.position;
                effect.SetActive(true);

                if (dataEffect.Duration > 0)
                {
                    GameBehaviour.Instance.StartCoroutine(DelayStopEffect(id, effect, dataEffect.Duration));
                }
                else if (duration > 0)
                {
                    GameBehaviour.Instance.StartCoroutine(DelayStopEffect(id, effect, duration));
                }
            }
            return effect;
        }

        /// <summary>
        /// Uses the same pooling and timed stop as the other play methods, but only activates the
        /// instance, leaving its position, parent and scale as they were.
        /// </summary>
        public GameObject GetEffectGameObject(int id, float duration = 0)
        {
            DataEffect dataEffect = DataEffectManager.Instance.GetDataById(id);
            if (dataEffect == null)
            {
                m_log.Error("dataEffect is null");
                return null;
            }

            GameObject effect = null;
            if (m_cachedEffects.ContainsKey(id))
            {
                LinkedList<GameObject> list = m_cachedEffects[id];
                if (list.Count > 0)
                {
                    effect = list.First.Value;
                    list.RemoveFirst();
                }
            }


            if (effect == null)
            {
                string path = string.Format(effectPath, dataEffect.Name);
                GameObject prefab = Resources.Load(path) as GameObject;
                if (prefab != null)
                {
                    effect = GameObject.Instantiate(prefab) as GameObject;
                }
                else
                {
                    m_log.Error("Cant find effect " + path);
                }
            }

            if (effect != null)
            {
                effect.SetActive(true);

                if (dataEffect.Duration > 0)
                {
                    GameBehaviour.Instance.StartCoroutine(DelayStopEffect(id, effect, dataEffect.Duration));
                }
                else if (duration > 0)
                {
                    GameBehaviour.Instance.StartCoroutine(DelayStopEffect(id, effect, duration));
                }
            }
            return effect;
        }
        /// <summary>
        /// Resets a reused effect's local scale to one and sets its particle scale to the player's
        /// Scale; null arguments make it a no-op.
        /// </summary>
        public void ResetPlayerEffectScale(GameObject effectObj, Client.Player.PlayerBase player)
        {
            if (null == effectObj || null == player)
                return;

            // 特效本地scale缩放重置
            effectObj.transform.localScale = Vector3.one;

            ParticlesScaler pScaler = effectObj.GetComponentInChildren<ParticlesScaler>(true);
            pScaler.Scale = player.Scale;       // 特效scale根据玩家scale缩放
        }
        public void StopAllEffect()
        {
        }

        public void StopEffect(int typeID, GameObject effect)
        {
            // Any exception while hiding or pooling the instance is logged as fatal instead of
            // propagating.
            try
            {
                if (effect == null)
                    return;

                effect.SetActive(false);
                // Detaching keeps a pooled instance from being destroyed or moved along with its
                // previous parent.
                effect.transform.parent = null;

                AddToCacheEffect(typeID, effect);
            }
            catch (System.Exception ex)
            {
                m_log.Fatal(ex.ToString());
            }
        }

        public void AddToCacheEffect(int typeId, GameObject effect)
        {
            if (m_cachedEffects.ContainsKey(typeId))
                m_cachedEffects[typeId].AddLast(effect);
            else
            {
                LinkedList<GameObject> list = new LinkedList<GameObject>();
                list.AddLast(effect);
                m_cachedEffects[typeId] = list;
            }
        }
    }
}
