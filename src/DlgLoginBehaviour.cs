/*
 * Binds the login screen's name input, play button, appraise button and sound checkbox. The first
 * two are looked up at the dialog root, the others under Anchor_TopRight. A missing or wrongly
 * typed widget is logged by its path and replaced with one from WidgetFactory, so DlgLogin can
 * register handlers and read text without checking for null.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib.Export;


public class DlgLoginBehaviour : DlgBehaviourBase
{
    public IXUIInput m_Input_Name = null;
    public IXUIButton m_Button_Appraise = null;
    public IXUICheckBox m_Checkbox_Sound = null;
    public IXUIButton m_Button_Play = null;

    public override void Init()
    {
        base.Init();
        m_Input_Name = GetUIObject("Input_Name") as IXUIInput;
        if (null == m_Input_Name)
        {
            Debug.Log("Input_Name is null!");
            m_Input_Name = WidgetFactory.CreateWidget<IXUIInput>();
        }
        m_Button_Appraise = GetUIObject("Anchor_TopRight/Button_Appraise") as IXUIButton;
        if (null == m_Button_Appraise)
        {
            Debug.Log("Anchor_TopRight/Button_Appraise is null!");
            m_Button_Appraise = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Checkbox_Sound = GetUIObject("Anchor_TopRight/Checkbox_Sound") as IXUICheckBox;
        if (null == m_Checkbox_Sound)
        {
            Debug.Log("Anchor_TopRight/Checkbox_Sound is null!");
            m_Checkbox_Sound = WidgetFactory.CreateWidget<IXUICheckBox>();
        }
        m_Button_Play = GetUIObject("Button_Play") as IXUIButton;
        if (null == m_Button_Play)
        {
            Debug.Log("Button_Play is null!");
            m_Button_Play = WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
