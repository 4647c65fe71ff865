/*
 * Binds the revive prompt's play sprite, countdown bar and close button at the dialog root. A
 * failed or wrongly typed lookup is logged by path and replaced with a WidgetFactory widget.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib.Export;


public class DlgReviveBehaviour : DlgBehaviourBase
{
    public IXUISprite m_Sprite_Play = null;
    public IXUIProgress m_ProgressBar_Time = null;
    public IXUIButton m_Button_Close = null;

    public override void Init()
    {
        base.Init();
        m_Sprite_Play = GetUIObject("Sprite_Play") as IXUISprite;
        if (null == m_Sprite_Play)
        {
            Debug.Log("Sprite_Play is null!");
            m_Sprite_Play = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_ProgressBar_Time = GetUIObject("ProgressBar_Time") as IXUIProgress;
        if (null == m_ProgressBar_Time)
        {
            Debug.Log("ProgressBar_Time is null!");
            m_ProgressBar_Time = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        m_Button_Close = GetUIObject("Button_Close") as IXUIButton;
        if (null == m_Button_Close)
        {
            Debug.Log("Button_Close is null!");
            m_Button_Close = WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
