/*
 * Looks up the crown and skiller sprites by name at initialisation. It logs any missing one and
 * substitutes a sprite from WidgetFactory, so DlgSign always finds non-null fields.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

public class DlgSignBehaviour : DlgBehaviourBase
{
    public IXUISprite m_Sprite_Crown = null;

    public IXUISprite m_Sprite_Skiller = null;

    public override void Init()
    {
        base.Init();

        m_Sprite_Crown = this.GetUIObject(@"Sprite_Crown") as IXUISprite;
        if (null == m_Sprite_Crown)
        {
            Debug.Log(@"Sprite_Crown is null!");
            m_Sprite_Crown = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_Sprite_Skiller = this.GetUIObject(@"Sprite_Skiller") as IXUISprite;
        if (null == m_Sprite_Skiller)
        {
            Debug.Log(@"Sprite_Skiller is null!");
            m_Sprite_Skiller = WidgetFactory.CreateWidget<IXUISprite>();
        }
    }
}
