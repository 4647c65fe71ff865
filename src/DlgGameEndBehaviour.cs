/*
 * Binds the widgets of an end-of-game dialog to typed public fields. Init first calls base.Init,
 * then looks up each widget by its hierarchy path with GetUIObject and casts it with `as`. When a
 * lookup fails, it logs the path and stores an object from WidgetFactory.CreateWidget instead of
 * leaving the field null. Other code works with the dialog only through these fields, so they hold
 * real widgets only after Init has run; until then every field is null. The lookups are
 * independent of each other, so one missing widget does not stop the rest from binding.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityAssetEx;
using UnityEngine;

public class DlgGameEndBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// Each field follows the same pattern: look up, cast, and fall back with a log line. A new
    /// widget needs its field, a lookup with its full path, and the matching fallback block, all
    /// added here.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The `as` cast gives null both when the path finds nothing and when the object there is
        // not an IXUIButton. Both cases take the fallback branch below.
        m_Button_Quit = GetUIObject("Anchor_Bottom/Button_Quit") as IXUIButton;
        if (null == m_Button_Quit)
        {
            // The log message repeats the exact lookup path. That makes it the place to check when
            // a dialog layout is renamed or moved.
            Debug.Log("Anchor_Bottom/Button_Quit is null!");
            m_Button_Quit = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The label's path runs through Button_Quit, but it is looked up with its full path. It
        // binds or falls back on its own, whatever happened to m_Button_Quit.
        m_Label_Home = GetUIObject("Anchor_Bottom/Button_Quit/Label_Home") as IXUILabel;
        if (null == m_Label_Home)
        {
            Debug.Log("Anchor_Bottom/Button_Quit/Label_Home is null!");
            m_Label_Home = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_Play = GetUIObject("Anchor_Bottom/Button_Play") as IXUIButton;
        if (null == m_Button_Play)
        {
            Debug.Log("Anchor_Bottom/Button_Play is null!");
            m_Button_Play = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_Rate = GetUIObject("Anchor_Bottom/Button_Rate") as IXUIButton;
        if (null == m_Button_Rate)
        {
            Debug.Log("Anchor_Bottom/Button_Rate is null!");
            m_Button_Rate = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The field name and the path differ: m_Button_Close holds the object found at
        // Anchor_TopLeft/Button_Exit. The log text uses the path, not the field name.
        m_Button_Close = GetUIObject("Anchor_TopLeft/Button_Exit") as IXUIButton;
        if (null == m_Button_Close)
        {
            Debug.Log("Anchor_TopLeft/Button_Exit is null!");
            m_Button_Close = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Label_GameOver = GetUIObject("Anchor_Center/Label_GameOver") as IXUILabel;
        if (null == m_Label_GameOver)
        {
            Debug.Log("Anchor_Center/Label_GameOver is null!");
            m_Label_GameOver = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // Despite its Progress_ prefix, this object is cast to IXUIScrollBar. A node of any other
        // widget type there yields null and is replaced by a new scroll bar.
        m_Progress_Rank = GetUIObject("Anchor_Center/Root/Progress_Rank") as IXUIScrollBar;
        if (null == m_Progress_Rank)
        {
            Debug.Log("Anchor_Center/Root/Progress_Rank is null!");
            m_Progress_Rank = UILib.Export.WidgetFactory.CreateWidget<IXUIScrollBar>();
        }
        // The info list is bound as an IXUIList. The row widgets are not looked up here.
        m_List_Info = GetUIObject("Anchor_Center/Root/List_Info") as IXUIList;
        if (null == m_List_Info)
        {
            Debug.Log("Anchor_Center/Root/List_Info is null!");
            m_List_Info = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
        }
        // The labels from here on all sit under Anchor_Center/Root/MyInfo. They bind one by one,
        // so a missing MyInfo node produces a separate log line for each of them.
        m_Label_MyInfo = GetUIObject("Anchor_Center/Root/MyInfo/Label_MyInfo") as IXUILabel;
        if (null == m_Label_MyInfo)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/Label_MyInfo is null!");
            m_Label_MyInfo = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_MyScore = GetUIObject("Anchor_Center/Root/MyInfo/Label_MyScore") as IXUILabel;
        if (null == m_Label_MyScore)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/Label_MyScore is null!");
            m_Label_MyScore = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_MyRank = GetUIObject("Anchor_Center/Root/MyInfo/Label_MyRank") as IXUILabel;
        if (null == m_Label_MyRank)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/Label_MyRank is null!");
            m_Label_MyRank = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Mykill = GetUIObject("Anchor_Center/Root/MyInfo/Label_Mykill") as IXUILabel;
        if (null == m_Label_Mykill)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/Label_Mykill is null!");
            m_Label_Mykill = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_MyHighScore = GetUIObject("Anchor_Center/Root/MyInfo/Label_MyHighScore") as IXUILabel;
        if (null == m_Label_MyHighScore)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/Label_MyHighScore is null!");
            m_Label_MyHighScore = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Sprite_nation = GetUIObject("Anchor_Center/Root/MyInfo/Sprite_nation") as IXUISprite;
        if (null == m_Sprite_nation)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/Sprite_nation is null!");
            m_Sprite_nation = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // Medal sprites sit under medal_group/medal_<name>. The 3kill, 4kill and 5kill medals have
        // only an _a sprite, while legendary, rich, killer and runer each have an _a and a _b
        // sprite. Field names keep the path's inconsistent "My" prefixes as they stand.
        m_My3kill_a = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_3kill/My3kill_a") as IXUISprite;
        if (null == m_My3kill_a)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_3kill/My3kill_a is null!");
            m_My3kill_a = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_My4kill_a = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_4kill/My4kill_a") as IXUISprite;
        if (null == m_My4kill_a)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_4kill/My4kill_a is null!");
            m_My4kill_a = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_My5kill_a = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_5kill/My5kill_a") as IXUISprite;
        if (null == m_My5kill_a)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_5kill/My5kill_a is null!");
            m_My5kill_a = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_legendary_a = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_legendary/legendary_a") as IXUISprite;
        if (null == m_legendary_a)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_legendary/legendary_a is null!");
            m_legendary_a = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_legendary_b = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_legendary/legendary_b") as IXUISprite;
        if (null == m_legendary_b)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_legendary/legendary_b is null!");
            m_legendary_b = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Myrich_a = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_rich/Myrich_a") as IXUISprite;
        if (null == m_Myrich_a)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_rich/Myrich_a is null!");
            m_Myrich_a = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_rich_b = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_rich/rich_b") as IXUISprite;
        if (null == m_rich_b)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_rich/rich_b is null!");
            m_rich_b = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Mykiller_a = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_killer/Mykiller_a") as IXUISprite;
        if (null == m_Mykiller_a)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_killer/Mykiller_a is null!");
            m_Mykiller_a = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_killer_b = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_killer/killer_b") as IXUISprite;
        if (null == m_killer_b)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_killer/killer_b is null!");
            m_killer_b = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_runer_a = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_runer/runer_a") as IXUISprite;
        if (null == m_runer_a)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_runer/runer_a is null!");
            m_runer_a = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_runer_b = GetUIObject("Anchor_Center/Root/MyInfo/medal_group/medal_runer/runer_b") as IXUISprite;
        if (null == m_runer_b)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/medal_group/medal_runer/runer_b is null!");
            m_runer_b = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The crown sprite is the last MyInfo lookup. It sits directly under MyInfo, not under
        // medal_group.
        m_Sprite_MyCrown = GetUIObject("Anchor_Center/Root/MyInfo/Sprite_MyCrown") as IXUISprite;
        if (null == m_Sprite_MyCrown)
        {
            Debug.Log("Anchor_Center/Root/MyInfo/Sprite_MyCrown is null!");
            m_Sprite_MyCrown = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The labels from here on are the column titles under Anchor_Center/Root/ListTitle, looked
        // up separately from the list itself.
        m_Label_TitleScore = GetUIObject("Anchor_Center/Root/ListTitle/Label_TitleScore") as IXUILabel;
        if (null == m_Label_TitleScore)
        {
            Debug.Log("Anchor_Center/Root/ListTitle/Label_TitleScore is null!");
            m_Label_TitleScore = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_TitleRank = GetUIObject("Anchor_Center/Root/ListTitle/Label_TitleRank") as IXUILabel;
        if (null == m_Label_TitleRank)
        {
            Debug.Log("Anchor_Center/Root/ListTitle/Label_TitleRank is null!");
            m_Label_TitleRank = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_TitleName = GetUIObject("Anchor_Center/Root/ListTitle/Label_TitleName") as IXUILabel;
        if (null == m_Label_TitleName)
        {
            Debug.Log("Anchor_Center/Root/ListTitle/Label_TitleName is null!");
            m_Label_TitleName = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_TitleHighScore = GetUIObject("Anchor_Center/Root/ListTitle/Label_TitleHighScore") as IXUILabel;
        if (null == m_Label_TitleHighScore)
        {
            Debug.Log("Anchor_Center/Root/ListTitle/Label_TitleHighScore is null!");
            m_Label_TitleHighScore = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // This is the final lookup. Any field added later must be bound after base.Init, like the
        // rest, to keep the same order.
        m_Label_TitleKill = GetUIObject("Anchor_Center/Root/ListTitle/Label_TitleKill") as IXUILabel;
        if (null == m_Label_TitleKill)
        {
            Debug.Log("Anchor_Center/Root/ListTitle/Label_TitleKill is null!");
            m_Label_TitleKill = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
    }

    public IXUIButton m_Button_Quit = null;

    public IXUILabel m_Label_Home = null;

    public IXUIButton m_Button_Play = null;

    public IXUIButton m_Button_Rate = null;

    /// <summary>
    /// Set from the Anchor_TopLeft/Button_Exit path, not from a path named Button_Close.
    /// </summary>
    public IXUIButton m_Button_Close = null;

    public IXUILabel m_Label_GameOver = null;

    /// <summary>
    /// Typed as a scroll bar although it is named as a progress widget. Code using it sees only the
    /// IXUIScrollBar members.
    /// </summary>
    public IXUIScrollBar m_Progress_Rank = null;

    public IXUIList m_List_Info = null;

    public IXUILabel m_Label_MyInfo = null;

    public IXUILabel m_Label_MyScore = null;

    public IXUILabel m_Label_MyRank = null;

    public IXUILabel m_Label_Mykill = null;

    public IXUILabel m_Label_MyHighScore = null;

    public IXUISprite m_Sprite_nation = null;

    /// <summary>
    /// The 3kill, 4kill and 5kill medals each have a single _a sprite field, with no _b
    /// counterpart.
    /// </summary>
    public IXUISprite m_My3kill_a = null;

    public IXUISprite m_My4kill_a = null;

    public IXUISprite m_My5kill_a = null;

    /// <summary>
    /// The legendary, rich, killer and runer medals each have two fields, an _a and a _b sprite,
    /// bound from the same parent node.
    /// </summary>
    public IXUISprite m_legendary_a = null;

    public IXUISprite m_legendary_b = null;

    public IXUISprite m_Myrich_a = null;

    public IXUISprite m_rich_b = null;

    public IXUISprite m_Mykiller_a = null;

    public IXUISprite m_killer_b = null;

    public IXUISprite m_runer_a = null;

    public IXUISprite m_runer_b = null;

    /// <summary>
    /// Bound from MyInfo/Sprite_MyCrown, outside the medal group.
    /// </summary>
    public IXUISprite m_Sprite_MyCrown = null;

    /// <summary>
    /// The Title labels below belong to the list header under ListTitle, not to the player's own
    /// MyInfo row.
    /// </summary>
    public IXUILabel m_Label_TitleScore = null;

    public IXUILabel m_Label_TitleRank = null;

    public IXUILabel m_Label_TitleName = null;

    public IXUILabel m_Label_TitleHighScore = null;

    public IXUILabel m_Label_TitleKill = null;
}
