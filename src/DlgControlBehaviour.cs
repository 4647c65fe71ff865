/*
 * Looks up each control-dialog widget by its hierarchy path when Init runs and stores it in a
 * public field for the dialog logic to use. Every lookup is followed by the same fallback: a
 * missing node is logged with its path and replaced by a widget from WidgetFactory.CreateWidget
 * rather than left null. Most paths sit under the bottom-right anchor group, while a few resolve
 * directly from the dialog root.
 */
using UnityEngine;
using UILib.Export;
using Client.UI;
using Client.UI.UICommon;

public class DlgControlBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// Must run before any field is read, since every field starts as null and is assigned only
    /// here.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The as cast also gives null when the node exists but holds a different widget type, so
        // that case takes the same fallback path as a missing node.
        m_Button_Fire = GetUIObject("Anchor_BottomRight/Anchor_Offset/Button_Fire") as IXUIButton;
        if(null == m_Button_Fire)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Button_Fire is null!");
            m_Button_Fire = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Progress_Duration = GetUIObject("Anchor_BottomRight/Anchor_Offset/Progress_Duration") as IXUIProgress;
        if(null == m_Progress_Duration)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Progress_Duration is null!");
            m_Progress_Duration = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        m_Progress_Cooldown = GetUIObject("Anchor_BottomRight/Anchor_Offset/Progress_Cooldown") as IXUIProgress;
        if(null == m_Progress_Cooldown)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Progress_Cooldown is null!");
            m_Progress_Cooldown = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        m_Button_Item = GetUIObject("Anchor_BottomRight/Anchor_Offset/Button_Item") as IXUIButton;
        if(null == m_Button_Item)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Button_Item is null!");
            m_Button_Item = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The icon and description label are children of the item button, so their paths extend
        // the button's path.
        m_Sprite_Item = GetUIObject("Anchor_BottomRight/Anchor_Offset/Button_Item/Sprite_Item") as IXUISprite;
        if(null == m_Sprite_Item)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Button_Item/Sprite_Item is null!");
            m_Sprite_Item = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Label_ItemDesc = GetUIObject("Anchor_BottomRight/Anchor_Offset/Button_Item/Label_ItemDesc") as IXUILabel;
        if(null == m_Label_ItemDesc)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Button_Item/Label_ItemDesc is null!");
            m_Label_ItemDesc = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_ChangeSpeed = GetUIObject("Anchor_BottomRight/Anchor_Offset/Button_ChangeSpeed") as IXUIButton;
        if(null == m_Button_ChangeSpeed)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Button_ChangeSpeed is null!");
            m_Button_ChangeSpeed = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Both speed sprites are looked up under the speed button's path rather than at the anchor
        // level.
        m_Sprite_ChangeSpeed = GetUIObject("Anchor_BottomRight/Anchor_Offset/Button_ChangeSpeed/Sprite_ChangeSpeed") as IXUISprite;
        if(null == m_Sprite_ChangeSpeed)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Button_ChangeSpeed/Sprite_ChangeSpeed is null!");
            m_Sprite_ChangeSpeed = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Sprite_ChangeSpeedStop = GetUIObject("Anchor_BottomRight/Anchor_Offset/Button_ChangeSpeed/Sprite_ChangeSpeedStop") as IXUISprite;
        if(null == m_Sprite_ChangeSpeedStop)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Button_ChangeSpeed/Sprite_ChangeSpeedStop is null!");
            m_Sprite_ChangeSpeedStop = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Sprite_NextType = GetUIObject("Anchor_BottomRight/Anchor_Offset/Sprite_NextType") as IXUISprite;
        if(null == m_Sprite_NextType)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Sprite_NextType is null!");
            m_Sprite_NextType = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // This path and Progress_Stamina have no anchor prefix, so they resolve from the dialog
        // root rather than the bottom-right group.
        m_Sprite_chongping = GetUIObject("Sprite_chongping") as IXUISprite;
        if(null == m_Sprite_chongping)
        {
            Debug.Log("Sprite_chongping is null!");
            m_Sprite_chongping = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Progress_Stamina = GetUIObject("Progress_Stamina") as IXUIProgress;
        if(null == m_Progress_Stamina)
        {
            Debug.Log("Progress_Stamina is null!");
            m_Progress_Stamina = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        // A second stamina bar, separate from Progress_Stamina, placed under the bottom-right
        // anchor alongside the buttons.
        m_Progress_Stamina_On_Button = GetUIObject("Anchor_BottomRight/Anchor_Offset/Progress_Stamina_On_Button") as IXUIProgress;
        if(null == m_Progress_Stamina_On_Button)
        {
            Debug.Log("Anchor_BottomRight/Anchor_Offset/Progress_Stamina_On_Button is null!");
            m_Progress_Stamina_On_Button = WidgetFactory.CreateWidget<IXUIProgress>();
        }
    }
    /// <summary>
    /// Public so the dialog class can read them directly; Init replaces each one, either with the
    /// found widget or with a factory widget.
    /// </summary>
    public IXUIButton m_Button_Fire = null;
    public IXUIProgress m_Progress_Duration = null;
    public IXUIProgress m_Progress_Cooldown = null;
    public IXUIButton m_Button_Item = null;
    public IXUISprite m_Sprite_Item = null;
    public IXUILabel m_Label_ItemDesc = null;
    public IXUIButton m_Button_ChangeSpeed = null;
    public IXUISprite m_Sprite_ChangeSpeed = null;
    public IXUISprite m_Sprite_ChangeSpeedStop = null;
    public IXUISprite m_Sprite_NextType = null;
    public IXUISprite m_Sprite_chongping = null;
    public IXUIProgress m_Progress_Stamina = null;
    public IXUIProgress m_Progress_Stamina_On_Button = null;
}
