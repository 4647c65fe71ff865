/*
 * Shows a floating label above each player that PlayerManager reports, holding the name, level,
 * nation flag and relation colours. A dictionary keyed by player ID ties each player to one item
 * in the list widget. OnRefresh, which OnShow calls, adds items for new IDs and deletes items for
 * IDs that have gone. Update then runs every frame while the dialog is prepared and visible: it
 * moves each item toward its player's projected head and recomputes visibility, the hostile mark
 * and the colours. Refresh fills in the text and the flag, and it is called here when an item is
 * created.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UILib.Export;
using Client.UI.UICommon;
using Utility.Export;
using Common;
using System;
using System.Security.Cryptography;
using Client.Player;

namespace Client.UI
{
	public class DlgHeadInfo : DlgBase<DlgHeadInfo, DlgHeadInfoBehaviour>
	{
        /// <summary>
        /// Maps each player ID to the entity that owns its item in m_List_HeadInfo. OnRefresh adds
        /// and deletes entries together with their widgets, and OnUnLoad clears both, so the
        /// dictionary and the list stay in step.
        /// </summary>
        private Dictionary<uint, HeadInfoEntity> m_dicPlayerHeadInfo = new Dictionary<uint, HeadInfoEntity>();

        private IXLog m_log = XLog.GetLog<DlgHeadInfo>();

        /// <summary>
        /// Colour pairs: the dark one goes to Level_bg and the light one to Level_ProgressBG. Blue
        /// is used for the local role and for fight result 0, red for -1 and green for 1.
        /// </summary>
        private Color colorBlueLight = new Color(71f / 255f, 134f / 255f, 1.0f);
        private Color colorBlue = new Color(34f / 255f, 80f / 255f, 1.0f);
        private Color colorRedLight = new Color(205f / 255f, 65f / 255f, 94f / 255f);
        private Color colorRed = new Color(115f / 255f, 27f / 255f, 49f / 255f);
        private Color colorGreenLight = new Color(91f / 255f, 217f / 255f, 71f / 255f);
        private Color colorGreen = new Color(39f / 255f, 115f / 255f, 24f / 255f);

        /// <summary>
        /// Pairs a player ID with its list item. It stores the ID rather than the player, so Player
        /// looks the player up again on each access.
        /// </summary>
        public class HeadInfoEntity
        {
            private IXUIListItem m_uiHeadInfoItem;
            private uint m_unPlayerId;
            public HeadInfoEntity(uint unPlayerId, IXUIListItem uiHeadInfo)
            {
                m_unPlayerId = unPlayerId;
                m_uiHeadInfoItem = uiHeadInfo;

                // The player must already exist here. If GetPlayer returns null, reading Id
                // throws, and the catch in OnRefresh logs the exception.
                var player = Singleton<PlayerManager>.singleton.GetPlayer(unPlayerId);

                uiHeadInfo.id = player.Id;
            }

            public IXUIListItem HeadInfoItem
            {
                get { return m_uiHeadInfoItem; }
            }

            public Player.PlayerBase Player
            {
                get
                {
                    return Singleton<PlayerManager>.singleton.GetPlayer(m_unPlayerId);
                }
            }

        }

        public override string fileName
		{
			get
			{
                return "DlgHeadInfo";
			}
		}

		public override void Init()
		{
			// Empties the list so items exist only for dictionary entries.
			uiBehaviour.m_List_HeadInfo.Clear();
		}

        public override void RegisterEvent()
        {
        }

        public override void Reset()
		{
        }

        #region override
        protected override void OnShow()
		{
			base.OnShow();
            // Syncs the items with the current players as soon as the dialog appears.
            this.OnRefresh();

        }

		protected override void OnRefresh()
        {
            base.OnRefresh();

            // Example: the dictionary holds {1,2} and the players are {2,3}. The leftover copy
            // starts as [1,2] and 2 is struck off; 3 is new, so it gets an item; the 1 that is
            // left over is deleted in the second loop.
            List<uint> alllPlayerId = Singleton<PlayerManager>.singleton.GetAllPlayerId();
            // The keys are copied to a list so the second loop can remove entries from the
            // dictionary without enumerating it.
            List<uint> allPlayerHeadInfoId = m_dicPlayerHeadInfo.Keys.ToList() ;
            for (int i = 0; i < alllPlayerId.Count; ++i)
            {
                uint playerId = alllPlayerId[i];
                allPlayerHeadInfoId.Remove(playerId);

                if (!m_dicPlayerHeadInfo.ContainsKey(playerId))
                {
                    // A failure while creating one player's item is logged as fatal, and the loop
                    // moves on to the next player.
                    try
                    {
                        IXUIListItem uiListItem = uiBehaviour.m_List_HeadInfo.AddListItem();
                        HeadInfoEntity headInfoEntity = new HeadInfoEntity(playerId, uiListItem);
                        // The entry must be in the dictionary before Refresh runs, because Refresh
                        // finds the item by player.Id. The first Translate is already smoothed, so
                        // it moves the item 60% of the way from where it starts.
                        m_dicPlayerHeadInfo.Add(playerId, headInfoEntity);
                        Translate(headInfoEntity.Player, uiListItem, true);
                        Refresh(headInfoEntity.Player);
                    }
                    catch (Exception e)
                    {
                        m_log.Fatal(e.ToString());
                    }
                    
                }
            }

            for (int i = 0; i < allPlayerHeadInfoId.Count; ++i)
            {
                uint headInfoId = allPlayerHeadInfoId[i];
                HeadInfoEntity headInfo = null;
                if (m_dicPlayerHeadInfo.TryGetValue(headInfoId, out headInfo))
                {
                    if (null == headInfo)
                    {
                        continue;
                    }

                    // The widget is deleted before the dictionary entry, while the entity is still
                    // reachable.
                    uiBehaviour.m_List_HeadInfo.DelItem(headInfo.HeadInfoItem);
                    m_dicPlayerHeadInfo.Remove(headInfoId);
                }
            }
        }
        
		protected override void OnUnLoad()
        {
            // Clears both the dictionary and the list, so a later OnRefresh rebuilds every item.
            m_dicPlayerHeadInfo.Clear();

            uiBehaviour.m_List_HeadInfo.Clear();
        }

        #endregion

        /// <summary>
        /// Hides the whole item while the player is invisible or dead. GetFightResult, taken from
        /// the local role toward this player, then decides the Level_Mark state and the background
        /// colours. Results other than -1, 0 or 1 leave the colours as they were.
        /// </summary>
        public void UpdateHeadeInfoVisible(HeadInfoEntity headInfo,PlayerBase player)
        {
            if (player == null)
                return;

            if (!player.IsVisible() || player.IsDead)
            {
                headInfo.HeadInfoItem.SetVisible(false);
            }
            else
            {
                headInfo.HeadInfoItem.SetVisible(true);
            }


            int iResult = Singleton<PlayerRole>.singleton.PlayerBase.GetFightResult(player);
            IXUISprite sprite_levelMark = headInfo.HeadInfoItem.GetUIObject("Level_Mark") as IXUISprite;
            if (null != sprite_levelMark)
            {

                if (!player.IsRole)
                {
                    // If the tween helper is missing or reports an error, the mark keeps its
                    // current state.
                    var color = sprite_levelMark.CachedGameObject.GetComponent<ITweenHelper>();
                    if (color != null && !color.IsError())
                    {
                        // 战斗信息判断
                        if (iResult == -1)
                        {
                            // A hostile player 5 units away shows the pulsing mark, and one 7
                            // units away hides it; the threshold is 6 world units.
                            if (Vector3.Distance(player.Pos, Singleton<PlayerRole>.singleton.PlayerBase.Pos) < 6f)
                            {
                                color.SetEnable(true);
                                sprite_levelMark.SetVisible(true);
                            }
                            else
                            {
                                color.SetEnable(false);
                                sprite_levelMark.SetVisible(false);
                            }
                        }
                        else
                        {
                            color.SetEnable(false);
                            sprite_levelMark.SetVisible(false);
                        }
                    }
                }
                else
                {
                    sprite_levelMark.SetVisible(false);
                }
            }

            IXUILabel label_ID = headInfo.HeadInfoItem.GetUIObject("Label_ID") as IXUILabel;
            IXUISprite level_National = headInfo.HeadInfoItem.GetUIObject("Level_National") as IXUISprite;
            IXUISprite sprite_Level_bg = headInfo.HeadInfoItem.GetUIObject("Level_bg") as IXUISprite;
            IXUISprite sprite_Level_ProgressBG = headInfo.HeadInfoItem.GetUIObject("Level_ProgressBG") as IXUISprite;
            // The colouring below is skipped when Label_ID or Level_National cannot be found.
            if (null == label_ID || null == level_National)
            {
                return;
            }

            // The local role is always blue, whatever its fight result.
            if (player.IsRole)
            {
                sprite_Level_bg.Color = colorBlue;
                sprite_Level_ProgressBG.Color = colorBlueLight;
            }
            else
            {
                if (iResult == -1)// 敌对
                {
                    sprite_Level_bg.Color = colorRed;
                    sprite_Level_ProgressBG.Color = colorRedLight;
                }
                else if (iResult == 0) // 我方
                {
                    sprite_Level_bg.Color = colorBlue;
                    sprite_Level_ProgressBG.Color = colorBlueLight;
                }
                else if (iResult == 1) // 中立
                {
                    sprite_Level_bg.Color = colorGreen;
                    sprite_Level_ProgressBG.Color = colorGreenLight;
                }
            }
        }

        /// <summary>
        /// Does nothing unless the player already has an entry. It calls UpdateHeadeInfoVisible
        /// first, then writes the name, level and flag.
        /// </summary>
        public void Refresh(PlayerBase player)
		{
			if (null == player)
				return;

            HeadInfoEntity headInfo = null;
            if (!m_dicPlayerHeadInfo.TryGetValue(player.Id, out headInfo))
            {
                return;
            }

            if (null == headInfo)
            {
                return;
            }

			if (null != headInfo.HeadInfoItem)
			{
                UpdateHeadeInfoVisible(headInfo, player);

                IXUISprite sprite_levelMark = headInfo.HeadInfoItem.GetUIObject("Level_Mark") as IXUISprite;
                IXUILabel label_ID = headInfo.HeadInfoItem.GetUIObject("Label_ID") as IXUILabel;
                IXUISprite level_National = headInfo.HeadInfoItem.GetUIObject("Level_National") as IXUISprite;
                
                // An empty nation name hides the flag; a name shows it again.
                if(headInfo.Player.NationalName.Equals(""))
                {
                    level_National.SetVisible(false);
                }
                else
                {
                    level_National.SetVisible(true);
                    level_National.SetSprite(headInfo.Player.NationalName);
                }

                label_ID.SetText(player.Name);

                headInfo.HeadInfoItem.SetText("Label_Level", player.Level.ToString());

                // Places the flag at the label's width minus 10, so it follows the end of the
                // name. A name 80 units wide puts the flag at x = 70.
                float xvalue = label_ID.RelativeSize.x;
                level_National.CachedTransform.localPosition = new Vector3(xvalue-10, level_National.CachedTransform.localPosition.y, 0.0f);

                // Only the local role's item gets a progress fill, set from LevelProgress.
                if (player.IsRole)
                {
                    IXUISprite sprite_Level_Progress = headInfo.HeadInfoItem.GetUIObject("Level_Progress") as IXUISprite;
                    sprite_Level_Progress.SetFillAmount(player.LevelProgress);
                }
            }
		}

		/// <summary>
		/// Lifts the head point by Height + 1.5 above MovingPos and projects it with the main
		/// camera. It then shifts the result up by HeadUIHeight screen pixels and maps it into the
		/// UI camera's world space. With smoothing, a target x of 10 from an old x of 0 gives 6,
		/// then 8.4, then 9.36, closing in on the target.
		/// </summary>
		private void Translate(PlayerBase player, IXUIListItem uiListItem, bool bSmooth)
		{
			if (null != player && null != uiListItem)
			{
				IXUIListItem uiListItemHeadInfo = uiListItem;

				if (null == uiListItemHeadInfo)
				{
					XLog.Log.Debug("null == uiListItemHeadInfo");
					return;
				}

				Vector3 headpos = player.MovingPos;
				headpos.y += (player.Height + 1.5f);

				Vector3 screenPoint = UnityEngine.Camera.main.WorldToScreenPoint(headpos);
				Vector3 angularPos = UIManager.singleton.UICamera.ScreenToWorldPoint(screenPoint + new Vector3(0.0f, player.HeadUIHeight, 0.0f));
				Vector3 oldPos = uiListItemHeadInfo.CachedGameObject.transform.position;
				Vector3 currentPos = bSmooth ? Vector3.Lerp(oldPos, angularPos, 0.6f) : angularPos;

				uiListItemHeadInfo.CachedTransform.position = currentPos;

                Vector3 localPosition = uiListItemHeadInfo.CachedTransform.localPosition;
                // Local z is the projected depth divided by 100, so it changes with the player's
                // distance from the main camera.
                localPosition.z = angularPos.z / 100;
                uiListItemHeadInfo.CachedTransform.localPosition = localPosition;

                // Hides every item while the local role is dead. In Update, UpdateHeadeInfoVisible
                // runs right after this and sets visibility again from each player's own state.
                if (Singleton<PlayerRole>.singleton.PlayerBase.IsDead)
                {
                    uiListItem.SetVisible(false);
                }
                else
                {
                    uiListItem.SetVisible(true);
                }
            }
		}

		public override void Update()
		{
			if(!Prepared || !IsVisible())
				return;
			// Iterates the dictionary directly, so nothing in this loop may add or remove entries.
			foreach (HeadInfoEntity item in m_dicPlayerHeadInfo.Values)
			{
				Translate(item.Player, item.HeadInfoItem, true);
                UpdateHeadeInfoVisible(item, item.Player);
			}
		}
	}
}
