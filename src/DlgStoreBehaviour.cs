/*
 * Binds the store screen's widgets by looking each one up by its path in the dialog hierarchy and
 * casting it to the expected widget interface. The widgets are a list, four skin-category tab
 * buttons with their background sprites and three icons, a quit button, a tickets-count label, a
 * gain button and a scroll bar. A path that isn't found, or an object of the wrong type, makes the
 * `as` cast yield null. That case is logged and the field gets a widget from WidgetFactory, so
 * every public field is non-null once Init has run. Other code reaches the widgets through these
 * public fields.
 */
using Client.UI.UICommon;
using UnityEngine;
using UILib.Export;

public class DlgStoreBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// base.Init is called before any lookup. Each later lookup only assigns its own field, so
    /// their order doesn't matter.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Every widget follows the same pattern: GetUIObject by path, an `as` cast, and on null a
        // log line plus a WidgetFactory-created replacement so callers can use the field without
        // null checks.
        m_List_Info = GetUIObject("Anchor_Center/Root/List_Info") as IXUIList;
        if (null == m_List_Info)
        {
            Debug.Log("Anchor_Center/Root/List_Info is null!");
            m_List_Info = WidgetFactory.CreateWidget<IXUIList>();
        }
        m_Button_AllSkin = GetUIObject("Anchor_TopLeft/Button_AllSkin") as IXUIButton;
        if (null == m_Button_AllSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_AllSkin is null!");
            m_Button_AllSkin = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The All tab is the only one whose label gets a field here.
        m_Label_AllSkin = GetUIObject("Anchor_TopLeft/Button_AllSkin/Label_AllSkin") as IXUILabel;
        if (null == m_Label_AllSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_AllSkin/Label_AllSkin is null!");
            m_Label_AllSkin = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_StoneSkin = GetUIObject("Anchor_TopLeft/Button_StoneSkin") as IXUIButton;
        if (null == m_Button_StoneSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_StoneSkin is null!");
            m_Button_StoneSkin = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_ClipperSkin = GetUIObject("Anchor_TopLeft/Button_ClipperSkin") as IXUIButton;
        if (null == m_Button_ClipperSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_ClipperSkin is null!");
            m_Button_ClipperSkin = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_ClothSkin = GetUIObject("Anchor_TopLeft/Button_ClothSkin") as IXUIButton;
        if (null == m_Button_ClothSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_ClothSkin is null!");
            m_Button_ClothSkin = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_Quit = GetUIObject("Anchor_TopRight/Button_Quit") as IXUIButton;
        if (null == m_Button_Quit)
        {
            Debug.Log("Anchor_TopRight/Button_Quit is null!");
            m_Button_Quit = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Label_TicketsCount = GetUIObject("Anchor_TopRight/gold/Label_TicketsCount") as IXUILabel;
        if (null == m_Label_TicketsCount)
        {
            Debug.Log("Anchor_TopRight/gold/Label_TicketsCount is null!");
            m_Label_TicketsCount = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The tab backgrounds are numbered 1 to 4 in the order All, Stone, Clipper, Cloth.
        m_Sprite_AllSkin = GetUIObject("Anchor_TopLeft/Button_AllSkin/Background1") as IXUISprite;
        if (null == m_Sprite_AllSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_AllSkin/Background is null!");
            m_Sprite_AllSkin = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Sprite_StoneSkin = GetUIObject("Anchor_TopLeft/Button_StoneSkin/Background2") as IXUISprite;
        if (null == m_Sprite_StoneSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_StoneSkin/Background is null!");
            m_Sprite_StoneSkin = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Sprite_ClipperSkin = GetUIObject("Anchor_TopLeft/Button_ClipperSkin/Background3") as IXUISprite;
        if (null == m_Sprite_ClipperSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_ClipperSkin/Background is null!");
            m_Sprite_ClipperSkin = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Sprite_ClothSkin = GetUIObject("Anchor_TopLeft/Button_ClothSkin/Background4") as IXUISprite;
        if (null == m_Sprite_ClothSkin)
        {
            Debug.Log("Anchor_TopLeft/Button_ClothSkin/Background is null!");
            m_Sprite_ClothSkin = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // Icons are bound only for the Stone, Clipper and Cloth tabs; the All tab has none here.
        m_Sprite_StoneIcon = GetUIObject("Anchor_TopLeft/Button_StoneSkin/Sprite2") as IXUISprite;
        if (null == m_Sprite_StoneIcon)
        {
            Debug.Log("Anchor_TopLeft/Button_StoneSkin/Sprite2 is null!");
            m_Sprite_StoneIcon = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Sprite_ClipperIcon = GetUIObject("Anchor_TopLeft/Button_ClipperSkin/Sprite3") as IXUISprite;
        if (null == m_Sprite_ClipperIcon)
        {
            Debug.Log("Anchor_TopLeft/Button_ClipperSkin/Sprite3 is null!");
            m_Sprite_ClipperIcon = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Sprite_ClothIcon = GetUIObject("Anchor_TopLeft/Button_ClothSkin/Sprite4") as IXUISprite;
        if (null == m_Sprite_ClothIcon)
        {
            Debug.Log("Anchor_TopLeft/Button_ClothSkin/Sprite4 is null!");
            m_Sprite_ClothIcon = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Button_Gain = GetUIObject("Anchor_TopRight/Button_Gain") as IXUIButton;
        if (null == m_Button_Gain)
        {
            Debug.Log("Anchor_TopRight/Button_Gain is null!");
            m_Button_Gain = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The scroll bar is looked up under Anchor_TopRight/Root, a different anchor from the
        // list's Anchor_Center/Root.
        m_ScrollBar = GetUIObject("Anchor_TopRight/Root/Scroll Bar") as IXUIScrollBar;
        if (null == m_ScrollBar)
        {
            Debug.Log("Anchor_TopRight/Root/Scroll Bar is null!");
            m_ScrollBar = WidgetFactory.CreateWidget<IXUIScrollBar>();
        }
    }

    /// <summary>
    /// All 17 fields start null and are filled only by Init, so reading them earlier returns null.
    /// </summary>
    public IXUIList m_List_Info = null;
    public IXUIButton m_Button_AllSkin = null;
    public IXUILabel m_Label_AllSkin = null;
    public IXUIButton m_Button_StoneSkin = null;
    public IXUIButton m_Button_ClipperSkin = null;
    public IXUIButton m_Button_ClothSkin = null;
    public IXUISprite m_Sprite_AllSkin = null;
    public IXUISprite m_Sprite_StoneSkin = null;
    public IXUISprite m_Sprite_ClipperSkin = null;
    public IXUISprite m_Sprite_ClothSkin = null;
    public IXUIButton m_Button_Quit = null;
    public IXUILabel m_Label_TicketsCount = null;
    public IXUISprite m_Sprite_StoneIcon = null;
    public IXUISprite m_Sprite_ClipperIcon = null;
    public IXUISprite m_Sprite_ClothIcon = null;
    public IXUIButton m_Button_Gain = null;
    public IXUIScrollBar m_ScrollBar = null;
}
