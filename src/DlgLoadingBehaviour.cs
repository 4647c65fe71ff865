/*
 * Binds the loading screen's logo, caption, percent label and progress bar by their paths under
 * the center and bottom anchors. Any lookup that returns nothing, or a widget of the wrong type,
 * is logged by path and replaced with a WidgetFactory widget. This keeps DlgLoading's per-frame
 * writes to the bar and percent label working without extra checks.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib.Export;


public class DlgLoadingBehaviour : DlgBehaviourBase
{
    public IXUISprite m_Sprite_logo = null;
    public IXUILabel m_Label_loading = null;
    public IXUILabel m_Label_loadingProgress = null;
    public IXUIProgress m_Progress_loading = null;

    public override void Init()
    {
        base.Init();
        m_Sprite_logo = GetUIObject("Anchor_Center/Sprite_logo") as IXUISprite;
        if (null == m_Sprite_logo)
        {
            Debug.Log("Anchor_Center/Sprite_logo is null!");
            m_Sprite_logo = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Label_loading = GetUIObject("Anchor_Center/Label_loading") as IXUILabel;
        if (null == m_Label_loading)
        {
            Debug.Log("Anchor_Center/Label_loading is null!");
            m_Label_loading = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_loadingProgress = GetUIObject("Anchor_Bottom/Label_LoadingProgress") as IXUILabel;
        if (null == m_Label_loadingProgress)
        {
            Debug.Log("Anchor_Bottom/Label_LoadingProgress is null!");
            m_Label_loadingProgress = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Progress_loading = GetUIObject("Anchor_Bottom/Progress_Loading") as IXUIProgress;
        if (null == m_Progress_loading)
        {
            Debug.Log("Anchor_Bottom/Progress_Loading is null!");
            m_Progress_loading = WidgetFactory.CreateWidget<IXUIProgress>();
        }
    }
}
