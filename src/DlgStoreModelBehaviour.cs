/*
 * Binds the eleven widgets that DlgStoreModel drives, looking each one up by path under
 * Anchor_Center and casting it to the expected interface. Any lookup that returns null is logged
 * and replaced with a WidgetFactory widget, so the fields DlgStoreModel reads are non-null once
 * Init has run.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib.Export;

public class DlgStoreModelBehaviour : DlgBehaviourBase
{
    public override void Init()
    {
        base.Init();
        m_Button_Quit = GetUIObject("Anchor_Center/Button_Quit") as IXUIButton;
        if (null == m_Button_Quit)
        {
            Debug.Log("Anchor_Center/Button_Quit is null!");
            m_Button_Quit = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_Model = GetUIObject("Anchor_Center/Button_Model") as IXUIButton;
        if (null == m_Button_Model)
        {
            Debug.Log("Anchor_Center/Button_Model is null!");
            m_Button_Model = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // This label's path is a sibling of Button_Model, not a child, so it stays visible when
        // btnstate 3 hides the button.
        m_Label_ModelBtn = GetUIObject("Anchor_Center/Label_ModelBtn") as IXUILabel;
        if (null == m_Label_ModelBtn)
        {
            Debug.Log("Anchor_Center/Label_ModelBtn is null!");
            m_Label_ModelBtn = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // DlgStoreModel uses this sprite as the action-button background, swapping its sprite and
        // colour by btnstate.
        m_Sprite_btnbg = GetUIObject("Anchor_Center/BackGround") as IXUISprite;
        if (null == m_Sprite_btnbg)
        {
            Debug.Log("Anchor_Center/BackGround is null!");
            m_Sprite_btnbg = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The names ending these two paths are the GameObject names OnRotateButtonPressed compares
        // to pick the rotation direction.
        m_Button_ArrowLeft = GetUIObject("Anchor_Center/Button_ArrowLeft") as IXUIButton;
        if (null == m_Button_ArrowLeft)
        {
            Debug.Log("Anchor_Center/Button_ArrowLeft is null!");
            m_Button_ArrowLeft = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_ArrowRight = GetUIObject("Anchor_Center/Button_ArrowRight") as IXUIButton;
        if (null == m_Button_ArrowRight)
        {
            Debug.Log("Anchor_Center/Button_ArrowRight is null!");
            m_Button_ArrowRight = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Sprite_Gold sits under Button_Model; DlgStoreModel shows it only when a nonzero price is
        // displayed.
        m_Sprite_Icon = GetUIObject("Anchor_Center/Button_Model/Sprite_Gold") as IXUISprite;
        if (null == m_Sprite_Icon)
        {
            Debug.Log("Anchor_Center/Button_Model/Sprite_Gold is null!");
            m_Sprite_Icon = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Label_Name = GetUIObject("Anchor_Center/NameLabel") as IXUILabel;
        if (null == m_Label_Name)
        {
            Debug.Log("Anchor_Center/NameLabel is null!");
            m_Label_Name = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Tips = GetUIObject("Anchor_Center/Tips/Label_Tips") as IXUILabel;
        if (null == m_Label_Tips)
        {
            Debug.Log("Anchor_Center/Tips/Label_Tips is null!");
            m_Label_Tips = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // Return sits inside the Tips panel that DlgStoreModel activates after a purchase.
        m_Button_Return = GetUIObject("Anchor_Center/Tips/Button_Return") as IXUIButton;
        if (null == m_Button_Return)
        {
            Debug.Log("Anchor_Center/Tips/Button_Return is null!");
            m_Button_Return = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Sprite_Equiped = GetUIObject("Anchor_Center/Sprite_Equiped") as IXUISprite;
        if (null == m_Sprite_Equiped)
        {
            Debug.Log("Anchor_Center/Sprite_Equiped is null!");
            m_Sprite_Equiped = WidgetFactory.CreateWidget<IXUISprite>();
        }
    }

    /// <summary>
    /// Public so DlgStoreModel can reach them through uiBehaviour.
    /// </summary>
    public IXUIButton m_Button_Quit = null;
    public IXUIButton m_Button_Model = null;
    public IXUILabel m_Label_ModelBtn = null;
    public IXUISprite m_Sprite_btnbg = null;
    public IXUIButton m_Button_ArrowLeft = null;
    public IXUIButton m_Button_ArrowRight = null;
    public IXUISprite m_Sprite_Icon = null;
    public IXUILabel m_Label_Name = null;
    public IXUILabel m_Label_Tips = null;
    public IXUIButton m_Button_Return = null;
    public IXUISprite m_Sprite_Equiped = null;
}
