/*
 * Binds the rule tip dialog's widgets by their path in the UI hierarchy when the behaviour
 * initialises. Each failed lookup is logged and replaced with a widget from WidgetFactory, so
 * every field is non-null after Init and DlgRuleTip can use them without checks. A wrong path only
 * shows up in the log.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

public class DlgRuleTipBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// The paths place the three icons under one RoundCenter node; DlgRuleTip rotates the palm
    /// sprite's parent to turn the ring.
    /// </summary>
    public IXUISprite m_Sprite_palm = null;

    public IXUISprite m_Sprite_rock = null;

    public IXUISprite m_Sprite_shear = null;

    /// <summary>
    /// Its screen position is the centre DlgRuleTip uses for placing the icons; its path lies
    /// outside RoundCenter.
    /// </summary>
    public IXUISprite m_Sprite_Round = null;

    public IXUILabel m_Label_Enemy = null;

    public IXUILabel m_Label_Now = null;

    public IXUILabel m_Label_Free = null;

    public override void Init()
    {
        base.Init();

        m_Sprite_palm = this.GetUIObject(@"Anchor_Left/Anchor_Offset/RoundCenter/Sprite_palm") as IXUISprite;
        if (null == m_Sprite_palm)
        {
            Debug.Log(@"Anchor_Left/Anchor_Offset/RoundCenter/Sprite_palm is null!");
            // The field is set from WidgetFactory instead, so later code never meets null here.
            m_Sprite_palm = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_Sprite_rock = this.GetUIObject(@"Anchor_Left/Anchor_Offset/RoundCenter/Sprite_rock") as IXUISprite;
        if (null == m_Sprite_rock)
        {
            Debug.Log(@"Anchor_Left/Anchor_Offset/RoundCenter/Sprite_rock is null!");
            m_Sprite_rock = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_Sprite_shear = this.GetUIObject(@"Anchor_Left/Anchor_Offset/RoundCenter/Sprite_shear") as IXUISprite;
        if (null == m_Sprite_shear)
        {
            Debug.Log(@"Anchor_Left/Anchor_Offset/RoundCenter/Sprite_shear is null!");
            m_Sprite_shear = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_Sprite_Round = this.GetUIObject(@"Anchor_Left/Anchor_Offset/Sprite_Round") as IXUISprite;
        if (null == m_Sprite_Round)
        {
            Debug.Log(@"Anchor_Left/Anchor_Offset/Sprite_Round is null!");
            m_Sprite_Round = WidgetFactory.CreateWidget<IXUISprite>();
        }

        // The labels sit directly under Anchor_Offset; DlgRuleTip fills them from the language
        // table.
        m_Label_Enemy = this.GetUIObject(@"Anchor_Left/Anchor_Offset/Label_Enemy") as IXUILabel;
        if (null == m_Label_Enemy)
        {
            Debug.Log(@"Anchor_Left/Anchor_Offset/Label_Enemy is null!");
            m_Label_Enemy = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Now = this.GetUIObject(@"Anchor_Left/Anchor_Offset/Label_Now") as IXUILabel;
        if (null == m_Label_Now)
        {
            Debug.Log(@"Anchor_Left/Anchor_Offset/Label_Now is null!");
            m_Label_Now = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Free = this.GetUIObject(@"Anchor_Left/Anchor_Offset/Label_Free") as IXUILabel;
        if (null == m_Label_Free)
        {
            Debug.Log(@"Anchor_Left/Anchor_Offset/Label_Free is null!");
            m_Label_Free = WidgetFactory.CreateWidget<IXUILabel>();
        }

    }
}
