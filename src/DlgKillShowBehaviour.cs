/*
 * Binds the kill-show dialog's list and its three tip labels by their paths under Anchor_Top/Root.
 * A lookup can find nothing, or a widget of another type, since the as-cast then yields null. In
 * that case Init logs the path and falls back to a widget made by WidgetFactory, so DlgKillShow
 * always has an object in each field to call.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib.Export;


public class DlgKillShowBehaviour : DlgBehaviourBase
{
    public IXUIList m_List_Show = null;
    public IXUILabel m_RunSkillTipLabel = null;
    public IXUILabel m_FireSkillTipLabel = null;
    public IXUILabel m_UnUseTipLabel = null;
    

    public override void Init()
    {
        base.Init();
        m_List_Show = GetUIObject("Anchor_Top/Root/List_Show") as IXUIList;
        if (null == m_List_Show)
        {
            Debug.Log("Anchor_Top/Root/List_Show is null!");
            m_List_Show = WidgetFactory.CreateWidget<IXUIList>();
        }
        m_RunSkillTipLabel = GetUIObject("Anchor_Top/Root/RunSkillTipLabel") as IXUILabel;
        if (null == m_RunSkillTipLabel)
        {
            Debug.Log("Anchor_Top/Root/RunSkillTipLabel is null!");
            m_RunSkillTipLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_FireSkillTipLabel = GetUIObject("Anchor_Top/Root/FireSkillTipLabel") as IXUILabel;
        if (null == m_FireSkillTipLabel)
        {
            Debug.Log("Anchor_Top/Root/FireSkillTipLabel is null!");
            m_FireSkillTipLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_UnUseTipLabel = GetUIObject("Anchor_Top/Root/UnUseTipLabel") as IXUILabel;
        if (null == m_UnUseTipLabel)
        {
            Debug.Log("Anchor_Top/Root/UnUseTipLabel is null!");
            m_UnUseTipLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
