/*
 * Spawns and tracks pickup items on a grid of ground spots found by downward raycasts onto the
 * "ItemArea" layer, and applies picked-up items to players. Init reads the scene's quotas for
 * random items, coins and moving coins, builds the grid and fills it. While IsAllowUpdateItem is
 * true, Update then tops each quota up by at most one item every 0.2 s. Each created item gets a
 * new ID and is recorded in m_dicAllItem, in the coin or moving-coin dictionary by type, and in
 * m_dicItemIndex with its grid key, which keeps new items off taken spots. Removed items'
 * behaviours are pooled per type ID and handed out again by GetNewItemBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Common;
using Config;
using Game;
using Utility.Export;
using norleTia.Audio;
using Client.Player;
using Effect;
using Client.Scene;
using Client.UI;
using Client.UI.UICommon;
using UILib;
using Client.Common;
using Client.Tutorial;

namespace Client.Item
{
    class ItemManager : Singleton<ItemManager>
    {
        /// <summary>
        /// Spacing in world units between grid spots, also the divisor that turns a position into a
        /// grid key in the Lightbule case.
        /// </summary>
        private const int ITEM_GAP = 3;
        /// <summary>
        /// Type IDs checked against Item.TypeId: 301 and 300 both go into the coin dictionary, 302
        /// into the moving-coin one.
        /// </summary>
        private const uint COIN_ITEM_ID = 301;
        private const uint MOVECOIN_ITEM_ID = 302;
        private const uint DROP_COIN_ID = 300;
        /// <summary>
        /// Grid key to ground position; keys are built as lw * 10000 + lh in InitItemRange.
        /// </summary>
        private Dictionary<int, Vector3> itemRanges = new Dictionary<int, Vector3>();
        /// <summary>
        /// Copy of the keys so a spot can be drawn by a random list position.
        /// </summary>
        private List<int> itemRangeList = new List<int>();
        private bool m_bIsAllwoCreateItem = true;

        /// <summary>
        /// Quotas read from the scene data; Init and Update try to keep the live counts at these
        /// values.
        /// </summary>
        private int m_nItemCount = 0;
        private int m_nCoinCount = 0;
        private int m_nMoveCoinCount = 0;

        /// <summary>
        /// Advanced as (n + 1) % 3, so starting from 1 it runs 2, 0, 1, 2 and so on.
        /// </summary>
        private int curAudioIndex = 1;

        public void Init()
        {
            // Needs the scene index to be set on GameSceneManager first, since the quotas come
            // from that scene's data.
            DataScene dataScene = DataSceneManager.Instance.GetDataBySceneId(Singleton<GameSceneManager>.singleton.SceneIndex);
            m_nCoinCount = dataScene.CoinCount;
            m_nItemCount = dataScene.ItemCount;
            m_nMoveCoinCount = dataScene.MoveCoinCount;

            InitDataItem();
            // Creates at most one random item per grid spot. RandomCreateItem can still make none
            // on a weight roll that matches no entry.
            for (int i = 0; i < m_nItemCount; ++i )
            {
                if (i < itemRanges.Count)
                    RandomCreateItem();
            }

            // Coins and then moving coins are added only while free spots remain, so random items,
            // placed first, get priority when the grid is small.
            while (m_dicCoinItem.Count < m_nCoinCount)
            {
                if (m_dicAllItem.Count >= itemRanges.Count)
                    break;
                CreateCoinItem();
            }

            while (m_dicMoveCoinItem.Count < m_nMoveCoinCount)
            {
                if (m_dicAllItem.Count >= itemRanges.Count)
                    break;
                CreateMoveCoinItem();
            }
        }

        public void InitDataItem()
        {
            m_randomItemStartIndex = Singleton<ConfigManager>.singleton.GetRandomItemStartIndex();
            List<DataItem> dataList = DataItemManager.Instance.DataList;
            for (int i = 0; i < dataList.Count; i++)
            {
                // Only items with a positive Precent can be chosen by RandomCreateItem, and their
                // order here sets the order of the weight ranges.
                if (dataList[i].Precent > 0)
                {
                    m_randomDataItems.Add(dataList[i]);
                }
            }
            InitItemRange();
        }
        #region 获取金币在硬币掉落增益中的应用

        /// <summary>
        /// Returns the manager's own dictionary, not a copy, so callers see live additions and
        /// removals.
        /// </summary>
        public Dictionary<uint, Item> CoinItems
        {
            get
            {
                return m_dicCoinItem;
            }
        }

        public Dictionary<uint, Item> MoveCoinItems
        {
            get
            {
                return m_dicMoveCoinItem;
            }
        }
        #endregion 获取金币在硬币掉落增益中的应用

        /// <summary>
        /// Probes a 30 by 30 grid: 45 / 3 = 15, so lw and lh run from -15 to 14, and x and z run
        /// from -45 to 42 in steps of 3. A spot is kept only if the ray hits a collider on the
        /// "ItemArea" layer.
        /// </summary>
        private void InitItemRange()
        {
            itemRanges.Clear();
            itemRangeList.Clear();

            int length = 45;
            int height = 45;

            RaycastHit hit;
            Vector3 from = Vector3.zero;
            int index = 0;

            for (int lw = -length / ITEM_GAP; lw < length / ITEM_GAP; lw++)
            {
                for (int lh = -height / ITEM_GAP; lh < height / ITEM_GAP; lh++)
                {
                    from.x = lw * ITEM_GAP;
                    from.z = lh * ITEM_GAP;
                    // from.y keeps the height of the last hit, so after the first hit each ray
                    // starts 10 units above that height rather than above y = 0, and it reaches 30
                    // units down.
                    if (Physics.Raycast(from + Vector3.up * 10, -Vector3.up, out hit, 30))
                    {
                        if (hit.collider.gameObject.layer == LayerMask.NameToLayer("ItemArea"))
                        {
                            from.y = hit.point.y;
                            // For example, lw = -2 and lh = 5 give -20000 + 5 = -19995, and lw = 1
                            // and lh = -3 give 9997. Because |lh| is at most 15, each spot gets
                            // its own key.
                            index = lw * 10000 + lh;
                            itemRanges.Add(index, from);
                        }
                    }
                }
            }
            itemRangeList = itemRanges.Keys.ToList();

            m_log.Debug("item count " + itemRangeList.Count);
        }

        public void Update()
        {
            // Setting IsAllowUpdateItem to false stops top-ups but leaves existing items in place.
            if (!m_bIsAllwoCreateItem)
                return;

            // Throttle: one pass at most every 0.2 s, and each pass adds at most one coin, one
            // moving coin and one random item.
            if ((Time.time - m_fSpawnItemLastTime) < 0.2f)
                return;
            m_fSpawnItemLastTime = Time.time;

            CheckCoinItem();
            CheckRandomItem();
        }

        private void CheckRandomItem()
        {
            if (m_nItemCount == 0)
                return;
            // Random items are the live items that are neither coins nor moving coins. Nothing is
            // made once every grid spot is taken, or the spot search would spin forever.
            if (m_dicAllItem.Count - m_dicCoinItem.Count - m_dicMoveCoinItem.Count < m_nItemCount && m_dicAllItem.Count < itemRanges.Count)
            {
                RandomCreateItem();
            }
        }

        private void CheckCoinItem()
        {
            // Each check also needs a free grid spot, counting items of every kind.
            if (m_dicCoinItem.Count < m_nCoinCount && m_dicAllItem.Count < itemRanges.Count)
                CreateCoinItem();
            if (m_dicMoveCoinItem.Count < m_nMoveCoinCount && m_dicAllItem.Count < itemRanges.Count)
                CreateMoveCoinItem();
        }

        public void RandomCreateItem()
        {
            Vector3 pos = Vector3.zero;
            if (itemRangeList.Count == 0)
            {
                m_log.Debug("itemRangeList.Count is Zero");
                return;
            }

            // Draws spots at random until one is not among m_dicItemIndex's values. ContainsValue
            // scans every live item, so each draw costs one pass over them.
            int index = UnityEngine.Random.Range(0, itemRangeList.Count);
            index = itemRangeList[index];
            while (m_dicItemIndex.ContainsValue(index))
            {
                index = UnityEngine.Random.Range(0, itemRangeList.Count);
                index = itemRangeList[index];
            }
            if (itemRanges.ContainsKey(index))
            {
                pos = itemRanges[index];
            }
            // Range(-0.25, 0.25) * 2 shifts x and z by up to 0.5 either way inside the spot, while
            // y stays at the ground height found by the raycast.
            pos.x += UnityEngine.Random.Range(-0.25f, 0.25f) * 2;
            pos.z += UnityEngine.Random.Range(-0.25f, 0.25f) * 2;

            // rand is in 1..100 and the Precent values are summed until they reach it. For
            // example, Precents 30, 50 and 20 give 1-30 to the first item, 31-80 to the second and
            // 81-100 to the third. If the Precents add up to less than rand, no entry matches and
            // no item is made.
            int rand = UnityEngine.Random.Range(1, 101);
            int i = 0;
            int precent = 0;
            for (; i < m_randomDataItems.Count; ++i)
            {
                precent += m_randomDataItems[i].Precent;
                if (precent >= rand)
                {
                    // When no entry matches, rand still holds the roll, and the error log below
                    // reports it.
                    rand = i;
                    break;
                }
            }
            DataItem dataItem = i < m_randomDataItems.Count ? m_randomDataItems[i] : null;
            if (dataItem == null)
            {
                m_log.Error("dataItem == null:" + rand);
                return;
            }
            // The spot key is stored with the item, so the spot counts as taken until the item is
            // deleted.
            CreateNewItem((uint)dataItem.Id, pos, index);
        }

        public void CreateCoinItem()
        {
            // Same spot choice and jitter as RandomCreateItem, with the type fixed to the coin ID
            // 301.
            Vector3 pos = Vector3.zero;
            if (itemRangeList.Count == 0)
            {
                m_log.Debug("itemRangeList.Count is Zero");
                return;
            }

            int index = UnityEngine.Random.Range(0, itemRangeList.Count);
            index = itemRangeList[index];
            while (m_dicItemIndex.ContainsValue(index))
            {
                index = UnityEngine.Random.Range(0, itemRangeList.Count);
                index = itemRangeList[index];
            }
            if (itemRanges.ContainsKey(index))
            {
                pos = itemRanges[index];
            }
            pos.x += UnityEngine.Random.Range(-0.25f, 0.25f) * 2;
            pos.z += UnityEngine.Random.Range(-0.25f, 0.25f) * 2;
            CreateNewItem(COIN_ITEM_ID, pos, index);
        }

        public void CreateMoveCoinItem()
        {
            // Same as CreateCoinItem with the moving-coin ID 302, which puts the item in
            // m_dicMoveCoinItem.
            Vector3 pos = Vector3.zero;
            if (itemRangeList.Count == 0)
            {
                m_log.Debug("itemRangeList.Count is Zero");
                return;
            }

            int index = UnityEngine.Random.Range(0, itemRangeList.Count);
            index = itemRangeList[index];
            while (m_dicItemIndex.ContainsValue(index))
            {
                index = UnityEngine.Random.Range(0, itemRangeList.Count);
                index = itemRangeList[index];
            }
            if (itemRanges.ContainsKey(index))
            {
                pos = itemRanges[index];
            }
            pos.x += UnityEngine.Random.Range(-0.25f, 0.25f) * 2;
            pos.z += UnityEngine.Random.Range(-0.25f, 0.25f) * 2;
            CreateNewItem(MOVECOIN_ITEM_ID, pos, index);
        }

        public void CreateCoinItemInPosition(Vector3 pos)
        {
            // A free grid key is drawn only to register the coin. The coin itself is placed at
            // pos, not at that spot.
            int index = UnityEngine.Random.Range(0, itemRangeList.Count);
            index = itemRangeList[index];
            while (m_dicItemIndex.ContainsValue(index))
            {
                index = UnityEngine.Random.Range(0, itemRangeList.Count);
                index = itemRangeList[index];
            }


            GetNewItem(COIN_ITEM_ID, pos, index);
        }

        // 创建带偏移量的物品掉落
        public void CreateCoinsItemInPosition(int nNumber, Vector3 playerPos)
        {
            // All nNumber coins share this one key, so m_dicItemIndex holds it once per coin and
            // the spot stays taken until every one of them is deleted.
            int tmpIndex = UnityEngine.Random.Range(0, itemRangeList.Count);
            tmpIndex = itemRangeList[tmpIndex];
            while (m_dicItemIndex.ContainsValue(tmpIndex))
            {
                tmpIndex = UnityEngine.Random.Range(0, itemRangeList.Count);
                tmpIndex = itemRangeList[tmpIndex];
            }

            // Each coin's landing point is offset from playerPos by a uniform value in [-range,
            // range] on x and on z.
            float dropGoldRange = Singleton<ConfigManager>.singleton.GetDropGoldRange();
            // 这里生成金币是从玩家的位置飞出来。
            for (int i = 0; i < nNumber; ++i)
            {
                Vector3 pos = playerPos + new Vector3(UnityEngine.Random.Range(-dropGoldRange, dropGoldRange), 0, UnityEngine.Random.Range(-dropGoldRange, dropGoldRange));
                RaycastHit hit;
                if (Physics.Raycast(pos + Vector3.up * 10, -Vector3.up, out hit, 30))
                {
                    // A ray that hits another layer skips this coin. A ray that hits nothing keeps
                    // the coin with playerPos's height.
                    if (hit.collider.gameObject.layer == LayerMask.NameToLayer("ItemArea"))
                    {
                        pos.y = hit.point.y;
                    }
                    else
                    {
                        continue;
                    }
                }
                // The cast delay passed below is i * 0.005 + 0.2 + i * 0.02 = 0.2 + 0.025i, so
                // coin 4 starts at 0.3 s. The collider stays off for 1 s through GetNewItem's
                // delay argument.
                float delayTime = 0.2f + i * 0.02f;
                // The coin is created at playerPos with its mesh hidden, and
                // ItemCastBehaviour.PlayCast receives the landing point. A null result means
                // CheckDisapearPosition returned true, but the coin is still registered.
                ItemBehaviour itemBehaviour = GetNewItem(DROP_COIN_ID, playerPos, tmpIndex, 1);
                if (itemBehaviour != null)
                {
                    itemBehaviour.SetMeshVisible(false);
                    ItemCastBehaviour itemCastBehaviour = itemBehaviour.gameObject.GetComponent<ItemCastBehaviour>();
                    if (null == itemCastBehaviour)
                    {
                        itemCastBehaviour = itemBehaviour.gameObject.AddComponent<ItemCastBehaviour>();
                    }

                    if (null != itemCastBehaviour)
                    {
                        itemCastBehaviour.PlayCast(i * 0.005f + delayTime, pos);
                    }
                }
            }
        }

        private IEnumerator DelayCreateItem(int i, Vector3 rayPosition, Vector3 playerPos, int index, float Delaytime)
        {
            yield return new WaitForSeconds(Delaytime);
        }

        public void DeleteAll()
        {
            // Every live item is deactivated and pooled under its type ID, then all four
            // dictionaries are cleared. m_unAllocItemId is not reset, so new IDs keep rising.
            foreach (var item in m_dicAllItem.Values)
            {
                ItemBehaviour itemBehaviour = item.Behaviour;
                itemBehaviour.GameObjectCached.SetActive(false);
                if(m_cachedItemBehaviour.ContainsKey(item.TypeId))
                    m_cachedItemBehaviour[item.TypeId].AddLast(itemBehaviour);
                else
                {
                    LinkedList<ItemBehaviour> list = new LinkedList<ItemBehaviour>();
                    list.AddLast(itemBehaviour);
                    m_cachedItemBehaviour[item.TypeId] = list;
                }
            }
            m_dicAllItem.Clear();
            m_dicCoinItem.Clear();
            m_dicMoveCoinItem.Clear();
            m_dicItemIndex.Clear();
        }

        public void DeleteItem(Item item)
        {
            DeleteItem(item, null);
        }

        /// <summary>
        /// Both forms unregister the item and free its spot; removing absent keys has no effect.
        /// With a player, the behaviour goes to SetGameObjectDisapear and is not pooled here.
        /// Without one, it is hidden and pooled at once.
        /// </summary>
        public void DeleteItem(Item item, PlayerBase player)
        {
            if (null == item)
                return;
            m_dicAllItem.Remove(item.ID);
            m_dicItemIndex.Remove(item.ID);

            if (item.TypeId == COIN_ITEM_ID || item.TypeId == DROP_COIN_ID)
            {
                m_dicCoinItem.Remove(item.ID);
            }
            if (item.TypeId == MOVECOIN_ITEM_ID)
            {
                m_dicMoveCoinItem.Remove(item.ID);
            }
            ItemBehaviour itemBehaviour = item.Behaviour;
            if (null != player)
                itemBehaviour.SetGameObjectDisapear(player);
            else
            {
                itemBehaviour.GameObjectCached.SetActive(false);
                //将物品加入缓存
                AddToCacheItem(item.TypeId, itemBehaviour);
            }            
            
        }

        /// <summary>
        /// Pooled behaviours are queued per type, and GetNewItemBehaviour takes from the front, so
        /// the oldest is reused first.
        /// </summary>
        public void AddToCacheItem(uint typeId, ItemBehaviour itemBehaviour)
        {
            if (m_cachedItemBehaviour.ContainsKey(typeId))
                m_cachedItemBehaviour[typeId].AddLast(itemBehaviour);
            else
            {
                LinkedList<ItemBehaviour> list = new LinkedList<ItemBehaviour>();
                list.AddLast(itemBehaviour);
                m_cachedItemBehaviour[typeId] = list;
            }
        }

        //立即创建（随机刷新）
        public void CreateNewItem(uint unId, Vector3 localPos, int index, float delay = 0)
        {
            // An unknown ID returns without creating or registering anything. IDs start at 1000
            // and the post-increment hands out each value once.
            DataItem dataItem = DataItemManager.Instance.GetDataById((int)unId);
            if (null == dataItem)
                return;
            ItemBehaviour itemBehaviour = GetNewItemBehaviour(dataItem);
            itemBehaviour.TransCached.localPosition = localPos;
            itemBehaviour.gameObject.SetActive(true);
            itemBehaviour.GameObjectCached.SetActive(true);

            // A positive delay turns the collider off and re-enables it delay seconds later
            // through a coroutine on GameBehaviour, so the item cannot be picked up sooner.
            if (delay > 0)
            {
                itemBehaviour.EnableCollider(false);
                GameBehaviour.Instance.StartCoroutine(DelayEnable(itemBehaviour, delay));
            }
            Item item = new Item(m_unAllocItemId++, unId, itemBehaviour);
            m_dicAllItem.Add(item.ID, item);
            if (item.TypeId == COIN_ITEM_ID || item.TypeId == DROP_COIN_ID)
            {
                m_dicCoinItem.Add(item.ID, item);
            }
            if (item.TypeId == MOVECOIN_ITEM_ID)
            {
                m_dicMoveCoinItem.Add(item.ID, item);
            }
            m_dicItemIndex.Add(item.ID, index);
            itemBehaviour.PlayAnim("SKILL01", false);
            itemBehaviour.CheckDisapearPosition();
        }

        //创建同等的物品
        public ItemBehaviour GetNewItem(uint unId, Vector3 localPos, int index, float delay = 0)
        {
            // Works like CreateNewItem but returns the behaviour. It returns null for an unknown
            // ID, and also when CheckDisapearPosition returns true, in which case the item is
            // already registered.
            DataItem dataItem = DataItemManager.Instance.GetDataById((int)unId);
            if (null == dataItem)
                return null;
            ItemBehaviour itemBehaviour = GetNewItemBehaviour(dataItem);
            itemBehaviour.TransCached.localPosition = localPos;
            itemBehaviour.gameObject.SetActive(true);
            itemBehaviour.GameObjectCached.SetActive(true);
            if (delay > 0)
            {
                itemBehaviour.EnableCollider(false);
                GameBehaviour.Instance.StartCoroutine(DelayEnable(itemBehaviour, delay));
            }
            Item item = new Item(m_unAllocItemId++, unId, itemBehaviour);
            m_dicAllItem.Add(item.ID, item);
            if (item.TypeId == COIN_ITEM_ID || item.TypeId == DROP_COIN_ID)
            {
                m_dicCoinItem.Add(item.ID, item);
            }
            if (item.TypeId == MOVECOIN_ITEM_ID)
            {
                m_dicMoveCoinItem.Add(item.ID, item);
            }
            m_dicItemIndex.Add(item.ID, index);
            itemBehaviour.PlayAnim("SKILL01", false);
            if (itemBehaviour.CheckDisapearPosition()) 
            {
                return null;
            }
            else
            { 
                return itemBehaviour;
            }
        }

        private IEnumerator DelayEnable(ItemBehaviour itemBehaviour, float delay)
        {
            yield return new WaitForSeconds(delay);
            itemBehaviour.EnableCollider(true);
        }

        public void EnableItems(bool enabled)
        {
            // Only live items are affected; pooled behaviours keep whatever state they had.
            foreach (KeyValuePair<uint, Item> item in m_dicAllItem)
            {
                item.Value.Behaviour.SetEnable(enabled);
            }
        }

        public void ProcessPlayerItem(Item item, PlayerBase player)
        {
            if (item == null || player == null)
                return;

            // Dead players cannot pick up items.
            if (player.IsDead)
            {
                return;
            }    
            DataItem dataItem = DataItemManager.Instance.GetDataById((int)item.TypeId);
            if (null == dataItem)
                return;
            ProcessPlayerItem(dataItem, player, false);
            // Items without Disappear stay in the world and can be picked up again.
            if(dataItem.Disappear)
                DeleteItem(item, player);
        }

        /// <summary>
        /// ExtraPoint is always added first. A Pickable item reached through a pickup, with isUse
        /// false, replaces the player's CurrentItem. Otherwise the item's effect is applied
        /// according to its TypeID.
        /// </summary>
        public void ProcessPlayerItem(DataItem dataItem, PlayerBase player, bool isUse = false)
        {
            //拾取增加的分数
            player.Point += dataItem.ExtraPoint;
            //统计分数
            player.LastPoint += dataItem.ExtraPoint;
            if (dataItem.Pickable && !isUse)
            {
                player.CurrentItem = dataItem;
                if (player.IsRole)
                {
                    DlgBase<DlgControl, DlgControlBehaviour>.singleton.RefreshItem();

                    Singleton<AudioManager>.singleton.Play("item_pickup");
                }
            }
            else
            {
                int val;
                switch ((EnumFightItemType)dataItem.TypeID)
                {
                    case EnumFightItemType.SteadyWonderLand:
                        val = dataItem.Param;
                        if (val == PlayerBase.PLAYER_TYPE_RANDOM)
                        {
                            // Int Random.Range excludes the upper bound, so the new type is 1, 2
                            // or 3.
                            val = UnityEngine.Random.Range(1, 4);
                        }
                        else if (val == PlayerBase.PLAYER_TYPE_WUDI)
                        {
                            // Returns early, so the effect and audio steps at the end are skipped
                            // for this type.
                            player.ChangePlayerTypeDuration(val, dataItem.Duration);
                            return;
                        }
                        player.ChangePlayerType(val); 
                        break;
                    case EnumFightItemType.Velocity:
                        // Range 0 applies the speed change to the picker. Otherwise the nearest
                        // player within Range gets it after 0.3 s, and nothing happens if no one
                        // is near.
                        if (dataItem.Range == 0)
                            player.ChangeAddedSpeed(dataItem.Param, dataItem.Duration);
                        else
                        {
                            PlayerBase enemy = player.GetNearestPlayer(dataItem.Range);
                            if (enemy != null)
                            {
                                enemy.DealyChangeAddedSpeed(dataItem.Param, dataItem.Duration, 0.3f);
                            }
                        }
                        break;
                    case EnumFightItemType.ReverseCoordinate:
                        // With Range 0 this type has no effect.
                        if (dataItem.Range != 0)
                        {
                            PlayerBase enemy = player.GetNearestPlayer(dataItem.Range);
                            if (enemy != null)
                            {
                                enemy.DealyChangeReverseDir(dataItem.Duration);
                            }
                        }
                        break;
                    case EnumFightItemType.RestrictMovement:
                        int tempSpeed = player.RealSpeed * dataItem.Param / 100;
                        // Stops the picker's own movement for Duration.
                        player.StopMoveImmediately(dataItem.Duration);
                        break;
                    case EnumFightItemType.Coin:
                        //加分统计
                        player.Point += dataItem.Param;
                        // Param is added on top of the ExtraPoint already added above.
                        player.LastPoint += dataItem.Param;

                        // The config value is read as a percentage; for example, 50 adds 0.5 to
                        // AddedSpeedSkillTime.
                        player.AddedSpeedSkillTime += Singleton<ConfigManager>.singleton.GetRecoverAddSpeedValue() / 100.0f;
                        if (dataItem.Id != CommonDefine.COIN_ITEM_ID && dataItem.Id != CommonDefine.DROP_COIN_ID)
                        {
                            if (player.IsRole)
                            {
                                Singleton<AudioManager>.singleton.Play("pickup_moneyman");
                            }
                        }
                        if (Singleton<TutorialManager>.singleton.IsTutorialState)
                        {
                            if (Singleton<TutorialManager>.singleton.IsCurrentTutorialState(EnumTutorialState.GotCoin))
                            {
                                // The picked coin is still in m_dicCoinItem here, because
                                // DeleteItem runs after this call, so a count of 1 means the last
                                // coin is being picked up.
                                if (m_dicCoinItem.Count == 1)
                                    Singleton<TutorialManager>.singleton.ChangeTutorialState(EnumTutorialState.ShowMove);
                            }
                        }
                        break;
                    case EnumFightItemType.ProtectionWithinSeconds:
                        player.EnterProtect(dataItem.Duration);
                        break;
                    case EnumFightItemType.BreakWall:
                        List<PlayerBase> plsCache = player.GetPlayersInRange(dataItem.Range);
                        for (int i = 0; i < plsCache.Count; i++)
                        {
                            // Each player in range receives the direction from the picker to that
                            // player.
                            plsCache[i].OnBeAttack(plsCache[i].Pos - player.Pos);
                        }
                        break;
                    case EnumFightItemType.Lightbule:
                        {
                            Vector3 pos = player.Pos;
                            // Uses the same key scheme as the grid. For example, pos (7.5, 0, -4)
                            // gives floor(2.5) = 2 and floor(-1.33) = -2, so the key is 20000 - 2
                            // = 19998. The item of type Param has its collider off for Duration.
                            int index = Mathf.FloorToInt(pos.x / ITEM_GAP) * 10000 + Mathf.FloorToInt(pos.z / ITEM_GAP);
                            CreateNewItem((uint)dataItem.Param, pos, index, dataItem.Duration);
                        }
                        break;
                    case EnumFightItemType.PickupItem:
                        DealRandomItem(dataItem.Param, player);
                        break;
                }

                // An effect is played only when the ID is positive and DataEffectManager has data
                // for it.
                if (dataItem.UsingEffectId > 0 && DataEffectManager.Instance.GetDataById(dataItem.UsingEffectId) != null)
                {
                    Singleton<EffectManager>.singleton.PlayEffect(dataItem.UsingEffectId, player, 0);
                }
                if (player.IsRole && !string.IsNullOrEmpty(dataItem.UsingAudioId))
                {
                    // For coin ID 301 only the counter advances here and no sound plays.
                    if (dataItem.Id == COIN_ITEM_ID)
                    {
                        curAudioIndex = (curAudioIndex + 1) % 3;
                    }
                    else
                        Singleton<AudioManager>.singleton.Play(dataItem.UsingAudioId);
                }
            }
        }

        private IEnumerator DelayPlayCoinItem(DataItem dataItem,float delay)
        {
            yield return new UnityEngine.WaitForSeconds(delay);
            // The counter is appended to the audio ID, so with curAudioIndex 2 an ID "x" plays
            // "x2".
            Singleton<AudioManager>.singleton.Play(dataItem.UsingAudioId + curAudioIndex);
        }

        //处理随机物品
        private void DealRandomItem(int count, PlayerBase player)
        {
            // The ID is uniform over [start, start + count), because the upper bound is excluded;
            // for example, start 10 and count 3 give 10, 11 or 12. The result is applied with
            // isUse false, so a Pickable result becomes CurrentItem.
            int randId = UnityEngine.Random.Range(m_randomItemStartIndex, m_randomItemStartIndex + count);
            DataItem randDataItem = DataItemManager.Instance.GetDataById(randId);
            if (null == randDataItem)
                return;
            ProcessPlayerItem(randDataItem, player, false);
        }

        //节省性能和道具加载消耗。将物品生成之后缓存，如果有已经缓存的内容就直接取出使用
        private ItemBehaviour GetNewItemBehaviour(DataItem item)
        {
            // A pooled behaviour is returned as it is, and the caller sets its position and
            // activates it. Otherwise the prefab is loaded from Resources.
            ItemBehaviour itemBehaviour = null;
            uint itemId = (uint)item.Id;
            if (m_cachedItemBehaviour.ContainsKey(itemId))
            {
                LinkedList<ItemBehaviour> list = m_cachedItemBehaviour[itemId];
                if (list.Count > 0)
                {
                    itemBehaviour = list.First.Value;
                    list.RemoveFirst();
                    return itemBehaviour;
                }
            }
            string path = string.Format(m_strItemModelPath, item.ModelFile);
            GameObject itemPrefab = Resources.Load(path) as GameObject;
            if (null == itemPrefab)
            {
                m_log.Error(string.Format("null == itemPrefab:{0}", path));
            }
            GameObject go = new GameObject(item.ModelFile);
            // The instance is wrapped in a new GameObject named after ModelFile and placed under
            // ItemsRoot. ItemBehaviour is added to the instance, not to the wrapper.
            GameObject content = GameObject.Instantiate(itemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            content.transform.parent = go.transform;
            Transform goTrans = go.transform;
            goTrans.parent = GameBehaviour.Instance.ItemsRoot;
            goTrans.localPosition = Vector3.zero;
            goTrans.localScale = Vector3.one;
            goTrans.localEulerAngles = Vector3.zero;
            itemBehaviour = content.AddComponent<ItemBehaviour>();
			return itemBehaviour;
		}

        public void LoadConfig()
        {

        }

        #region 属性

        /// <summary>
        /// Only Update checks this flag; Init and the direct create methods ignore it.
        /// </summary>
        public bool IsAllowUpdateItem
        {
            get { return m_bIsAllwoCreateItem; }
            set { m_bIsAllwoCreateItem = value; }
        }

        #endregion

        #region 字段

        /// <summary>
        /// Resources path format; {0} is the item's ModelFile.
        /// </summary>
        private string m_strItemModelPath = "Model/Item/{0}";
        /// <summary>
        /// First data ID of the range that DealRandomItem draws from, read from config in
        /// InitDataItem.
        /// </summary>
        private int m_randomItemStartIndex = 0;

        private List<DataItem> m_randomDataItems = new List<DataItem>();

        // 缓存道具Behaviour
        private Dictionary<uint, LinkedList<ItemBehaviour>> m_cachedItemBehaviour = new Dictionary<uint, LinkedList<ItemBehaviour>>();
        //所有道具
        private Dictionary<uint, Item> m_dicAllItem = new Dictionary<uint,Item>();
        //只有硬币
        private Dictionary<uint, Item> m_dicCoinItem = new Dictionary<uint, Item>();
        //只有移动硬币
        private Dictionary<uint, Item> m_dicMoveCoinItem = new Dictionary<uint, Item>();
        /// <summary>
        /// Item ID to grid key. Its values are scanned to find free spots, and
        /// CreateCoinsItemInPosition can store the same key several times.
        /// </summary>
        private Dictionary<uint, int> m_dicItemIndex = new Dictionary<uint, int>();
        private uint m_unAllocItemId = 1000;

        //专门的道具创建刷新时间
        private bool m_hasSuperLaser = false;
        /// <summary>
        /// Time of the last Update pass that was not throttled.
        /// </summary>
        private float m_fSpawnItemLastTime = 0;
        private float m_fSpawnSuperLaserLastTime = 0;

        #endregion

        private IXLog m_log = XLog.GetLog<ItemManager>();
    }
}
