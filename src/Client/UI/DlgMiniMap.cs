/*
 * Draws one icon per player on a minimap list, keyed by player id, and keeps the set of icons in
 * step with PlayerManager. OnRefresh, which also runs on show, adds icons for new ids and deletes
 * icons whose ids are gone. Refresh picks each icon's sprite and scale from the local role's
 * relation to that player. Update moves every icon and shows or hides it each frame.
 * MiniMapInfoEntity pairs a player id with its list item, and the dictionary is emptied on unload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Data;
using Client.Player;
using Client.UI.UICommon;
using Common;
using Config;
using UnityEngine;
using Utility.Export;
using Object = System.Object;

namespace Client.UI
{
    public class DlgMiniMap : DlgBase<DlgMiniMap, DlgMiniMapBehaviour>
    {
        /// <summary>
        /// Maps player id to minimap entry. Entries are added and removed only in OnRefresh, apart
        /// from the clear in OnUnLoad.
        /// </summary>
        private Dictionary<uint, MiniMapInfoEntity> m_dicPlayerInfo = new Dictionary<uint, MiniMapInfoEntity>();
        private IXLog m_log = XLog.GetLog<DlgHeadInfo>();

        public override string fileName
        {
            get { return "DlgMiniMap"; }
        }

        /// <summary>
        /// Stores only the id, so Player looks the player up again on every access instead of
        /// keeping a reference.
        /// </summary>
        public class MiniMapInfoEntity
        {
            private IXUIListItem m_uiPlayerInfoItem;

            private uint m_unPlayerId;

            public MiniMapInfoEntity(uint unPlayerId, IXUIListItem uiPlayerInfo)
            {
                m_unPlayerId = unPlayerId;
                m_uiPlayerInfoItem = uiPlayerInfo;

                PlayerBase player = PlayerManager.singleton.GetPlayer(unPlayerId);
                // The list item takes the player's id; the constructor reads the player straight
                // away, so the id must already be known to PlayerManager.
                uiPlayerInfo.id = player.Id;
            }

            public IXUIListItem PlayerInfoItem
            {
                get { return m_uiPlayerInfoItem; }
            }

            public PlayerBase Player
            {
                get
                {
                    return PlayerManager.singleton.GetPlayer(m_unPlayerId);
                }
            }
        }

        public override void Init()
        {
            uiBehaviour.m_List_Info.Clear();
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();
            OnRefresh();
        }

        protected override void OnRefresh()
        {
            base.OnRefresh();

            List<uint> playerIdList = PlayerManager.singleton.GetAllPlayerId();
            // Starts as every id already shown. Each id still present in PlayerManager is struck
            // off below, so what remains is the players who have left.
            List<uint> removeList = m_dicPlayerInfo.Keys.ToList();

            for (int i = 0; i < playerIdList.Count; i++)
            {
                uint playerId = playerIdList[i];
                removeList.Remove(playerId);

                if (!m_dicPlayerInfo.ContainsKey(playerId))
                {
                    // A failure while building one icon is logged, and the loop moves on to the
                    // next player.
                    try
                    {
                        IXUIListItem uiItem = uiBehaviour.m_List_Info.AddListItem();
                        IXUISprite uiSprite = uiItem.GetUIObject("Sprite_Player") as IXUISprite;
                        if (null != uiSprite)
                        {
                            // The sprite sits at the item's origin, so the position Translate
                            // gives the item is where the icon appears.
                            uiSprite.CachedTransform.localPosition = Vector3.zero;
                        }

                        MiniMapInfoEntity mapInfo = new MiniMapInfoEntity(playerId, uiItem);
                        m_dicPlayerInfo.Add(playerId, mapInfo);

                        Translate(mapInfo.Player, uiItem, false);
                        // Positions and colors the new icon at once rather than waiting for the
                        // next Update.
                        Refresh(mapInfo.Player);
                    }
                    catch (Exception ex)
                    {
                        m_log.Fatal(ex.ToString());
                    }
                }
            }

            for (int i = 0; i < removeList.Count; i++)
            {
                uint removePlayerId = removeList[i];
                MiniMapInfoEntity playerInfoEntity = null;
                if (m_dicPlayerInfo.TryGetValue(removePlayerId, out playerInfoEntity))
                {
                    if (null == playerInfoEntity)
                    {
                        continue;
                    }
                    uiBehaviour.m_List_Info.DelItem(playerInfoEntity.PlayerInfoItem);
                    m_dicPlayerInfo.Remove(removePlayerId);
                }
            }
        }

        protected override void OnUnLoad()
        {
            m_dicPlayerInfo.Clear();
        }

        public void UpdateHeadeInfoVisible(MiniMapInfoEntity mapPlayerInfo, PlayerBase player)
        {
            if (player == null)
                return;

            // An icon is hidden while its player is invisible or dead, and shown again once
            // neither holds; a null player leaves the icon unchanged.
            if (!player.IsVisible() || player.IsDead)
            {
                mapPlayerInfo.PlayerInfoItem.SetVisible(false);
            }
            else
            {
                mapPlayerInfo.PlayerInfoItem.SetVisible(true);
            }
        }


        public void Refresh(PlayerBase player)
        {
            if (null == player)
                return;

            MiniMapInfoEntity info = null;
            if (!m_dicPlayerInfo.TryGetValue(player.Id, out info))
            {
                return;
            }

            if (null == info)
            {
                return;
            }

            if (null != info.PlayerInfoItem)
            {
                UpdateHeadeInfoVisible(info, player);

                IXUISprite uiSprite = info.PlayerInfoItem.GetUIObject("Sprite_Player") as IXUISprite;
                // Every icon first gets the other-player size; the role and enemy branches below
                // replace it.
                uiSprite.CachedTransform.localScale = new Vector3(ConfigManager.singleton.GetOtherMapIconSize(), ConfigManager.singleton.GetOtherMapIconSize());
                if (player.IsRole)
                {
                    uiSprite.SetSprite("xing");
                    uiSprite.CachedTransform.localScale = new Vector3(ConfigManager.singleton.GetSelfMapIconSize(), ConfigManager.singleton.GetSelfMapIconSize());
                    // Once the role's icon is set, every other icon is refreshed, because their
                    // colors depend on the role's fight result against each of them.
                    foreach (MiniMapInfoEntity entity in m_dicPlayerInfo.Values)
                    {
                        // Skips the role so the recursion cannot loop back into this branch, and a
                        // player who has left.
                        if (null == entity.Player || entity.Player.IsRole)continue;
                        Refresh(entity.Player);
                    }
                }
                else if (Singleton<PlayerRole>.singleton.PlayerBase.GetFightResult(player) < 0)
                {
                    uiSprite.SetSprite("huang");
                }
                else if (Singleton<PlayerRole>.singleton.PlayerBase.GetFightResult(player) == 0)
                {
                    uiSprite.SetSprite("hong");
                }
                else
                {
                    uiSprite.SetSprite("lv");
                }

                // These checks come last so they override the color. The top-point player gets
                // "wang", and the role's current enemy gets "enemy" at its own size, which wins
                // even over "wang".
                if (player.Id == PlayerManager.singleton.TopPointPlayerId && !player.IsRole)
                {
                    uiSprite.SetSprite("wang");
                }
                if (player.Id == Singleton<PlayerRole>.singleton.PlayerBase.EnemiesId)
                {
                    uiSprite.CachedTransform.localScale = new Vector3(ConfigManager.singleton.GetEnemyMapIconSize(), ConfigManager.singleton.GetEnemyMapIconSize());
                    uiSprite.SetSprite("enemy");
                }
            }
        }

        private void Translate(PlayerBase player, IXUIListItem uiListItem, bool bSmooth)
        {
            if (null == player || null == uiListItem)
                return;

            IXUIListItem uiListItemPlayerInfo = uiListItem;
            if (null == uiListItemPlayerInfo)
            {
                XLog.Log.Debug("null == uiListItemPlayerInfo");
                return;
            }

            Vector3 pos = player.Pos;
            Vector3 currPos = uiListItemPlayerInfo.CachedTransform.localPosition;
            // World x and z become minimap x and y at double scale, and the item's own z is kept:
            // a player at (10, 0, -5) lands at (20, -10).
            currPos.x = 2*pos.x;
            currPos.y = 2*pos.z;

            uiListItemPlayerInfo.CachedTransform.localPosition = currPos;
        }

        public override void Update()
        {
            base.Update();

            // Nothing moves until the dialog is prepared, and nothing moves while it is hidden.
            if (!Prepared || !IsVisible())
            {
                return;
            }

            // Each frame changes only position and visibility; sprites and sizes change only
            // through Refresh.
            foreach (MiniMapInfoEntity mapInfo in m_dicPlayerInfo.Values)
            {
                Translate(mapInfo.Player, mapInfo.PlayerInfoItem, false);
                UpdateHeadeInfoVisible(mapInfo, mapInfo.Player);
            }
        }
    }
}
