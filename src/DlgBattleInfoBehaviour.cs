/*
 * Binds the battle HUD widgets by path. The leaderboard and the player's own stats sit under
 * "Anchor_TopRight/TweenRoot/Tweenobj". The network delay label and the settings button sit under
 * "Anchor_TopLeft/Root", and the timer sits under "Anchor_Top". Each lookup that fails is logged
 * and replaced by a WidgetFactory widget, so every field is non-null after Init. DlgBattleInfo
 * reads these fields to fill the leaderboard, own stats and timer and to wire the settings button.
 */
using Client.UI;
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

	public class DlgBattleInfoBehaviour : DlgBehaviourBase
	{
        /// <summary>
        /// Its row count sets how many top players DlgBattleInfo requests and shows.
        /// </summary>
        public IXUIList m_List_Info = null;
        public IXUILabel m_Label_MyInfo = null;
        public IXUILabel m_Label_MyRank = null;
        public IXUILabel m_Label_MyScore = null;
        public IXUILabel m_Label_KillTitle = null;
        public IXUILabel m_Label_KillCount = null;
        public IXUILabel m_Label_NetDelay = null;
        public IXUIButton m_Button_Setting = null;
        /// <summary>
        /// DlgBattleInfo.Init takes the first two ITweenHelper components from this label's
        /// GameObject, so the prefab must provide them in scale-then-colour order.
        /// </summary>
        public IXUILabel m_Label_TimeCount = null;
		public override void Init()
		{
			base.Init();
			// DlgBattleInfo.OnShow finds its slide target by child index rather than by this path,
			// so renaming and reordering here affect the two differently.
			this.m_List_Info = (GetUIObject("Anchor_TopRight/TweenRoot/Tweenobj/List_Info") as IXUIList);
			if (null == this.m_List_Info)
			{
				Debug.Log("Anchor_TopRight/TweenRoot/Tweenobj/List_Info is null!");
				this.m_List_Info = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
			}
			this.m_Label_MyInfo = (GetUIObject("Anchor_TopRight/TweenRoot/Tweenobj/Label_MyInfo") as IXUILabel);
			if (null == this.m_Label_MyInfo)
			{
				Debug.Log("Anchor_TopRight/TweenRoot/Tweenobj/Label_MyInfo is null!");
				this.m_Label_MyInfo = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
			}
			this.m_Label_MyRank = (GetUIObject("Anchor_TopRight/TweenRoot/Tweenobj/Label_MyRank") as IXUILabel);
			if (null == this.m_Label_MyRank)
			{
				Debug.Log("Anchor_TopRight/TweenRoot/Tweenobj/Label_MyRank is null!");
				this.m_Label_MyRank = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
			}
			this.m_Label_MyScore = (GetUIObject("Anchor_TopRight/TweenRoot/Tweenobj/Label_MyScore") as IXUILabel);
			if (null == this.m_Label_MyScore)
			{
				Debug.Log("Anchor_TopRight/TweenRoot/Tweenobj/Label_MyScore is null!");
				this.m_Label_MyScore = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
			}
			this.m_Label_KillTitle = (GetUIObject("Anchor_TopRight/TweenRoot/Tweenobj/KillCount/Label_KillTitle") as IXUILabel);
			if (null == this.m_Label_KillTitle)
			{
				Debug.Log("Anchor_TopRight/TweenRoot/Tweenobj/KillCount/Label_KillTitle is null!");
				this.m_Label_KillTitle = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
			}
			this.m_Label_KillCount = (GetUIObject("Anchor_TopRight/TweenRoot/Tweenobj/KillCount/Label_KillCount") as IXUILabel);
			if (null == this.m_Label_KillCount)
			{
				Debug.Log("Anchor_TopRight/TweenRoot/Tweenobj/KillCount/Label_KillCount is null!");
				this.m_Label_KillCount = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
			}
			this.m_Label_NetDelay = (GetUIObject("Anchor_TopLeft/Root/Label_NetDelay") as IXUILabel);
			if (null == this.m_Label_NetDelay)
			{
				Debug.Log("Anchor_TopLeft/Root/Label_NetDelay is null!");
				this.m_Label_NetDelay = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
			}
			// DlgBattleInfo.RegisterEvent wires this button's click to opening DlgContinue.
			this.m_Button_Setting = (GetUIObject("Anchor_TopLeft/Root/Button_Setting") as IXUIButton);
			if (null == this.m_Button_Setting)
			{
				Debug.Log("Anchor_TopLeft/Root/Button_Setting is null!");
				this.m_Button_Setting = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
			}
			// The timer label is shared by the countdown and SetKillShowInfo, and both write its
			// text.
			this.m_Label_TimeCount = (GetUIObject("Anchor_Top/Label_TimeCount") as IXUILabel);
			if (null == this.m_Label_TimeCount)
			{
				Debug.Log("Anchor_Top/Label_TimeCount is null!");
				this.m_Label_TimeCount = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
			}
		}
	}
