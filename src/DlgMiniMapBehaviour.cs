/*
 * Binds the minimap's icon list and two kill-count labels under Anchor_TopRight/Root. Each lookup
 * that fails, or that finds a widget of another type, logs the path and substitutes a
 * WidgetFactory widget in its place.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib.Export;


public class DlgMiniMapBehaviour : DlgBehaviourBase
{
    public IXUIList m_List_Info = null;
    public IXUILabel m_Label_KillTitle = null;
    public IXUILabel m_Label_KillCount = null;

    public override void Init()
    {
        base.Init();
        m_List_Info = GetUIObject("Anchor_TopRight/Root/List_Info") as IXUIList;
        if (null == m_List_Info)
        {
            Debug.Log("Anchor_TopRight/Root/List_Info is null!");
            m_List_Info = WidgetFactory.CreateWidget<IXUIList>();
        }
        m_Label_KillTitle = GetUIObject("Anchor_TopRight/Root/KillCount/Label_KillTitle") as IXUILabel;
        if (null == m_Label_KillTitle)
        {
            Debug.Log("Anchor_TopRight/Root/KillCount/Label_KillTitle is null!");
            m_Label_KillTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_KillCount = GetUIObject("Anchor_TopRight/Root/KillCount/Label_KillCount") as IXUILabel;
        if (null == m_Label_KillCount)
        {
            Debug.Log("Anchor_TopRight/Root/KillCount/Label_KillCount is null!");
            m_Label_KillCount = WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
