/*
 * Binds each widget of the continue dialog by its path under the dialog's root and holds them in
 * public fields that DlgContinue reads and writes. When a path lookup returns nothing or a
 * different widget type, the path is logged and a widget made by WidgetFactory is used instead.
 * This lets DlgContinue call SetText and register handlers without null checks. A renamed or moved
 * object in the dialog therefore shows up only as a log line and a label or button that is not
 * part of the dialog's layout. Init must run before DlgContinue uses any field, because the fields
 * start out null.
 */
using UnityEngine;
using Common;
using Client;
using Client.GameMain;
using Client.UI.UICommon;
using UILib;
using UILib.Export;

public class DlgContinueBehaviour : DlgBehaviourBase {

    public override void Init()
    {
        // The base Init runs first, before any GetUIObject lookup.
        base.Init();
        m_Button_Reborn = GetUIObject("Button_Reborn") as IXUIButton;
        if (null == m_Button_Reborn)
        {
            Debug.Log("Button_Reborn is null!");
            m_Button_Reborn = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The revive label is looked up under the reborn button, so moving that label out of the
        // button breaks this path.
        m_Label_revive = GetUIObject("Button_Reborn/Label_revive") as IXUILabel;
        if (null == m_Label_revive)
        {
            Debug.Log("Button_Reborn/Label_revive is null!");
            m_Label_revive = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The score, kill, time and remaining-time widgets are each grouped under a child of
        // "Labels"; their paths include that group name.
        m_Label_Desc = GetUIObject("Labels/Label_Desc") as IXUILabel;
        if (null == m_Label_Desc)
        {
            Debug.Log("Labels/Label_Desc is null!");
            m_Label_Desc = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Score = GetUIObject("Labels/Score/Label_Score") as IXUILabel;
        if (null == m_Label_Score)
        {
            Debug.Log("Labels/Score/Label_Score is null!");
            m_Label_Score = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Score_Title = GetUIObject("Labels/Score/Label_Score_Title") as IXUILabel;
        if (null == m_Label_Score_Title)
        {
            Debug.Log("Labels/Score/Label_Score_Title is null!");
            m_Label_Score_Title = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_KillCount = GetUIObject("Labels/Kill/Label_KillCount") as IXUILabel;
        if (null == m_Label_KillCount)
        {
            Debug.Log("Labels/Kill/Label_KillCount is null!");
            m_Label_KillCount = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Kill_Title = GetUIObject("Labels/Kill/Label_Kill_Title") as IXUILabel;
        if (null == m_Label_Kill_Title)
        {
            Debug.Log("Labels/Kill/Label_Kill_Title is null!");
            m_Label_Kill_Title = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Time = GetUIObject("Labels/Time/Label_Time") as IXUILabel;
        if (null == m_Label_Time)
        {
            Debug.Log("Labels/Time/Label_Time is null!");
            m_Label_Time = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Time_Title = GetUIObject("Labels/Time/Label_Time_Title") as IXUILabel;
        if (null == m_Label_Time_Title)
        {
            Debug.Log("Labels/Time/Label_Time_Title is null!");
            m_Label_Time_Title = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_TimeRemain = GetUIObject("Labels/RemainTime/Label_TimeRemain") as IXUILabel;
        if (null == m_Label_TimeRemain)
        {
            Debug.Log("Labels/RemainTime/Label_TimeRemain is null!");
            m_Label_TimeRemain = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_TimeRemain_Title = GetUIObject("Labels/RemainTime/Label_TimeRemain_Title") as IXUILabel;
        if (null == m_Label_TimeRemain_Title)
        {
            Debug.Log("Labels/RemainTime/Label_TimeRemain_Title is null!");
            m_Label_TimeRemain_Title = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The exit button sits under the top-left anchor object, not under "Labels".
        m_Button_Exit = GetUIObject("Anchor_TopLeft/Button_Exit") as IXUIButton;
        if (null == m_Button_Exit)
        {
            Debug.Log("Anchor_TopLeft/Button_Exit is null!");
            m_Button_Exit = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The field name and the object path differ here: the object in the dialog is
        // "Label_Defeat".
        m_Label_Defeated = GetUIObject("Label_Defeat") as IXUILabel;
        if (null == m_Label_Defeated)
        {
            Debug.Log("Label_Defeat is null!");
            m_Label_Defeated = WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
	
	/// <summary>
	/// Filled by Init and read by DlgContinue, which writes the texts and registers the click
	/// handlers on these fields.
	/// </summary>
	public IXUIButton m_Button_Reborn = null;
	
	public IXUILabel m_Label_revive = null;
	
	public IXUILabel m_Label_Desc = null;
	
	public IXUILabel m_Label_Score = null;
	
	public IXUILabel m_Label_Score_Title = null;
	
	public IXUILabel m_Label_KillCount = null;
	
	public IXUILabel m_Label_Kill_Title = null;
	
	public IXUILabel m_Label_Time = null;
	
	public IXUILabel m_Label_Time_Title = null;
	
	public IXUILabel m_Label_TimeRemain = null;
	
	public IXUILabel m_Label_TimeRemain_Title = null;
	
	public IXUIButton m_Button_Exit = null;
	
	public IXUILabel m_Label_Defeated = null;
}
