/*
 * Attached to a child of an item's root object, this component drives one scene item. Awake caches
 * the parent object, renderers, animation, rigidbody and box collider, then builds an ItemAI
 * around this component. Each FixedUpdate deletes the item once it sinks below y -2, then ticks
 * that AI. Physical or trigger contact with a player hands the item to
 * ItemManager.ProcessPlayerItem, while a move coin touching the Block or Jinbi layers gets a new
 * random direction instead. SetGameObjectDisapear pulls the item onto the player along an arc or
 * by easing, then hides the root and returns this component to the ItemManager cache; Item must be
 * set beforehand since these paths read its TypeId.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.Common;
using Client.UI.UICommon;
using Config;
using Client.Scene;
using Client.Player;
using Client.UI;
using norleTia.Audio;
using Client.Effect;
using System.Collections;
using Client.Data;
namespace Client.Item
{
    //道具行为处理器
    public class ItemBehaviour : MonoBehaviour
    {
        // 自己模型的Animation组建
        Animation m_anim = null;
        //到达目的地的速度
        float m_fMoveCoinSpeed = 0;
        Rigidbody m_rigidBody = null;
        //模型显示方向
        Vector2 m_vec2ModelShowDir = Vector2.up;
        //角色操作方向
        Vector2 m_vec2Direction = Vector2.left;
        ItemAI m_coinItemAI;
        #region 缓存组建
        Transform m_transformCached = null;
        GameObject m_gameObjectCached = null;
        Renderer[] m_renderers = null;
        IXUISprite m_xuiSprite = null;
        IXUISprite m_xuiSpriteFly = null;
        IXUILabel m_xuiLabel = null;
        BoxCollider m_boxCollider = null;

        void Awake()
        {
            // The root is the parent, not this component's own GameObject; deactivation,
            // disappearance checks and renderer lookup all go through it, so this component must
            // sit on a child.
            m_gameObjectCached = transform.parent.gameObject;
            m_transformCached = transform;
            // Passing true also collects renderers on inactive children, so SetMeshVisible can
            // toggle every one of them later.
            m_renderers = GameObjectCached.GetComponentsInChildren<Renderer>(true);
            m_anim = GetComponentInChildren<Animation>();
            // Read once here; UpdatePositionAndDir divides it by 100 to turn it into world units
            // per second.
            m_fMoveCoinSpeed = ConfigManager.singleton.GetMoveCoinSpeed();
            m_rigidBody = m_transformCached.GetComponent<Rigidbody>();
            m_boxCollider = m_transformCached.GetComponentInChildren<BoxCollider>();
            m_coinItemAI = new ItemAI(this);
        }
        #endregion
        #region  public property
        public Transform TransCached { get { return m_transformCached; } }
        public GameObject GameObjectCached { get { return m_gameObjectCached; } }
        #endregion
        #region Collider
        //Get EnableColliderState
        public bool GetColliderEnable()
        {
            return m_boxCollider.enabled;
        }
        //Set EnableColliderState
        public void EnableCollider(bool bEnable)
        {
            if (null != m_boxCollider)
            {
                m_boxCollider.enabled = bEnable;
            }
        }
        #endregion
        #region Set ItemDisplay
        //SetLabel
        public void SetLabel(string strInfo)
        {
            if (null == m_xuiLabel) return;
            m_xuiLabel.SetText(strInfo);
        }
        string m_strSpriteName;
        //SetSprite   
        public void SetSprite(string strSpriteName)
        {
            // Kept so SetEnable can later switch between this base name and its "_gray" variant.
            m_strSpriteName = strSpriteName;
            if (null != m_xuiSprite)
            {
                m_xuiSprite.SetSprite(strSpriteName);
            }
            if (null == m_xuiSpriteFly) return;
            m_xuiSpriteFly.SetSprite("Fly_big");

        }
        //Set ItemEnable
        public void SetEnable(bool enabled)
        {
            if (null == m_xuiSprite) return;
            if (!enabled)
            {
                // For example "coin" becomes "coin_gray"; SetSprite must have run first or only
                // "_gray" is sent.
                m_xuiSprite.SetSprite(m_strSpriteName + "_gray");
            }
            else
            {
                m_xuiSprite.SetSprite(m_strSpriteName);
            }
        }
        //Set Model Visible
        public void SetMeshVisible(bool isVisible)
        {
            for (int i = 0; i < m_renderers.Length; ++i)
            {
                m_renderers[i].enabled = isVisible;
            }
        }

        #endregion
        #region  相关逻辑
        void FixedUpdate()
        {
            //如果在地面下面，消灭
            if (TransCached.position.y < -2)
            {
                Singleton<ItemManager>.singleton.DeleteItem(Item);
            }
            if (m_coinItemAI != null)
                m_coinItemAI.Update();
        }
        /// <summary>
        /// get direction
        /// </summary>
        public Vector2 GetDirection()
        {
            return m_vec2Direction;
        }
        /// <summary>
        /// get model show direction
        /// </summary>
        public Vector2 GetModelDirection()
        {
            return m_vec2ModelShowDir;
        }

        public void SetDirection(Vector2 direction)
        {
            m_vec2Direction = direction;
        }

        void UpdateDirection()
        {
            //转向时间系数
            m_vec2ModelShowDir = Vector2.Lerp(m_vec2ModelShowDir.normalized, m_vec2Direction.normalized, Time.deltaTime * Mathf.PI * ConfigManager.singleton.GetTurnDuration()).normalized;

            Vector2 modelShowDirection = m_vec2ModelShowDir;
            // The 2D facing maps x to world x and y to world z, so the item turns only on the
            // ground plane.
            TransCached.LookAt(TransCached.position + new Vector3(modelShowDirection.x, 0f, modelShowDirection.y));
        }

        public void UpdatePositionAndDir()
        {
            // Horizontal velocity is cleared but vertical kept, so gravity still acts while
            // sideways motion comes only from the position change below.
            if (m_rigidBody != null)    m_rigidBody.velocity = new Vector3(0f, m_rigidBody.velocity.y, 0f);

            //特殊的逻辑,当掉落金币的时候飞向角色
            UpdateDirection();

            float pixel2Unit = 100f;
            Vector3 pos = TransCached.position;
            // Moves along the smoothed facing, not the raw direction; e.g. a configured speed of
            // 300 moves 3 units per second.
            Vector2 dis = m_vec2ModelShowDir * Time.deltaTime * (m_fMoveCoinSpeed / pixel2Unit);
            pos.x += dis.x;
            pos.z += dis.y;
            TransCached.position = pos;
        }
        /// <summary>
        /// IsDangerArea
        /// </summary>
        public bool IsDangerArea()
        {
            RaycastHit hit;
            // Starts 2 units ahead along the item's forward (TransformVector also applies scale)
            // and 1 unit up, then casts 100 units down; only the first hit's layer decides the
            // result.
            if (Physics.Raycast(TransCached.position + (TransCached.TransformVector(Vector3.forward) * 2) + Vector3.up, -Vector3.up, out hit, 100f))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("DangerArea"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        void OnCollisionEnter(Collision collisionInfo)
        {
            // A move coin bouncing off Block or Jinbi only turns randomly, and that contact never
            // reaches the player check.
            if (Item.TypeId == CommonDefine.MOVECOIN_ITEM_ID)
            {
                if (collisionInfo.transform.gameObject.layer == LayerMask.NameToLayer("Block") || collisionInfo.transform.gameObject.layer == LayerMask.NameToLayer("Jinbi"))
                {
                    m_coinItemAI.SetRandomDir();
                    return;
                }
            }
            // Any other contact counts only if the other object carries PlayerBehaviour.
            PlayerBehaviour play = collisionInfo.gameObject.GetComponent<PlayerBehaviour>();
            if (null == play) return;
            Singleton<ItemManager>.singleton.ProcessPlayerItem(Item, play.PlayerBase);
        }

        /// <summary>
        /// Same rules as OnCollisionEnter, applied to trigger colliders.
        /// </summary>
        void OnTriggerEnter(Collider collisionInfo)
        {
            if (Item.TypeId == CommonDefine.MOVECOIN_ITEM_ID)
            {
                if (collisionInfo.transform.gameObject.layer == LayerMask.NameToLayer("Block") || collisionInfo.transform.gameObject.layer == LayerMask.NameToLayer("Jinbi"))
                {
                    m_coinItemAI.SetRandomDir();
                    return;
                }
            }
            PlayerBehaviour play = collisionInfo.gameObject.GetComponent<PlayerBehaviour>();
            if (null == play) return;
            Singleton<ItemManager>.singleton.ProcessPlayerItem(Item, play.PlayerBase);
        }

        public bool CheckDisapearPosition()
        {
            // An inactive root means the item is already gone, so it counts as disappeared without
            // a raycast.
            if (!GameObjectCached.activeSelf)
            {
                return true;
            }
            RaycastHit hit;
            // Casts down from 10 units above the item; if the first hit is on DangerArea, the item
            // is deleted and true returned.
            if (Physics.Raycast(TransCached.position + new Vector3(0f, 10f, 0f), -Vector3.up, out hit, 100f))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("DangerArea"))
                {
                    Singleton<ItemManager>.singleton.DeleteItem(Item);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// when consume this Item ,the scene  
        /// </summary>
        /// <param name="player"></param>
        public void SetGameObjectDisapear(PlayerBase player)
        {
            // Stops any earlier pull so two coroutines never move the same item.
            StopAllCoroutines();
            // Checks this component's own object, not the cached root.
            if (gameObject.activeSelf)
            {
                // The collider stays off during the pull so the same item cannot be picked up
                // again; ResetItemObject turns it back on at the end.
                EnableCollider(false);
                StartCoroutine(ResetItemObject(player));
            }
        }
        static byte m_currentCoinSoundId;
        /// <summary>
        /// Every read advances the shared counter through 1..5: starting from 0, reads give 1, 2,
        /// 3, 4, 5, 1, …
        /// </summary>
        static byte CurrentCoinSoundId
        {
            get
            {
                if (m_currentCoinSoundId < 5)
                    m_currentCoinSoundId++;
                else
                    m_currentCoinSoundId = 1;
                return m_currentCoinSoundId;
            }
        }
        IEnumerator ResetItemObject(PlayerBase player)
        {
            var item = gameObject.transform;
            var DropGoldSpeed = ConfigManager.singleton.GetDropGoldSpeed();
            var DropGoldHigh = ConfigManager.singleton.GetDropGoldHigh();
            Vector3 oldPos = m_transformCached.position;//初始位置   

            // Frame counter; divided by DropGoldSpeed it gives the curve parameter, so e.g. a
            // value of 20 puts the parameter at 1 on the twentieth frame.
            int i = 0; //用于记录循环次数
            //播放出道具的声音
            if (Item.TypeId == CommonDefine.COIN_ITEM_ID && player.IsRole)
            {
                Singleton<AudioManager>.singleton.Play("candy1");
            }
            else if (Item.TypeId == CommonDefine.DROP_COIN_ID && player.IsRole)
            {
                Singleton<AudioManager>.singleton.Play("candy2");
            }

            //Item是抛物线运动吸收的
            if (IsBezierChangeType())
            {
                Transform Shadow = transform.FindChild("Shadow");
                if (Shadow != null) Shadow.gameObject.SetActive(false);
                while (true)
                {
                    float DurationPro = i / DropGoldSpeed;
                    // The control point is the midpoint of start and player.Pos raised by
                    // DropGoldHigh; the curve aims at player.Pos while the exit test uses
                    // RealPos3D.
                    transform.position = BezierUtil.CalculateCubicBezierPoint(DurationPro, oldPos, (oldPos + player.Pos) / 2 + new Vector3(0f, DropGoldHigh, 0f), player.Pos);
                    i++;
                    // The arc ends only once the item is within 0.1 units of the player's real
                    // position.
                    if (Vector3.Distance(player.RealPos3D, m_transformCached.position) < 0.1f) break;
                    yield return new WaitForEndOfFrame();
                }
                if (Shadow != null) Shadow.gameObject.SetActive(true);
            }
            else
            {
                PlayAnim("SKILL02");
                //Item是慢慢移动到角色身上的移动
                while (true)
                {
                    // Each frame covers a fifth of the remaining gap: from 10 units away it goes
                    // 8, 6.4, 5.12 …, dropping under 0.1 after about 21 frames.
                    if (Vector3.Distance(player.RealPos3D, m_transformCached.position) < 0.1f) break;
                    Vector3 distance = player.RealPos3D - m_transformCached.position;
                    m_transformCached.position += distance / 5f;
                    yield return new WaitForEndOfFrame();
                }
                // After arriving, the item stays visible for another half second before it is
                // hidden.
                yield return new WaitForSeconds(0.5f);
            }

            // Collider and scale are restored so the cached object can be reused as is.
            EnableCollider(true);
            item.localScale = Vector3.one;
            GameObjectCached.SetActive(false);
            Singleton<ItemManager>.singleton.AddToCacheItem(Item.TypeId, this);
        }
        public Item Item
        { get; set; }

        /// <summary>
        /// Only STOPMOVE items take the eased path with animation; a null Item or any other type
        /// uses the arc.
        /// </summary>
        public bool IsBezierChangeType()
        {
            if (Item == null)
            {
                return true;
            }
            else if (Item.TypeId == CommonDefine.STOPMOVE_ITEM_ID)//被有动画的道具吸收
            {
                return false;
            }
            return true;
        }
        public void PlayAnim(string animName, bool bLoop = false, float speed = 1f)
        {
            // Only STOPMOVE items animate; Item must be non-null here because its TypeId is read
            // first.
            if (Item.TypeId != CommonDefine.STOPMOVE_ITEM_ID) return;
            if (null == m_anim)
            {
                return;
            }
            try
            {
                AnimationState state = null;
                state = m_anim[animName];
                // An unknown clip name yields a null state, and then nothing plays.
                if (state != null)
                {
                    state.speed = speed;
                    m_anim.Play(animName);
                    Debug.Log("播放");
                }
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        #endregion
    }
}
