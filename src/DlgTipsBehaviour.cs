/*
 * Binds the tips dialog's widgets to fields by path, for DlgTips to use. Init resolves each path
 * with GetUIObject and a cast to the expected type; on null it logs the path and substitutes a
 * widget from WidgetFactory. These paths have no anchor prefix, and the two labels sit inside
 * their buttons.
 */
using Client.UI.UICommon;
using UnityEngine;

public class DlgTipsBehaviour : DlgBehaviourBase
{
    public IXUILabel m_Label_Tips = null;
    public IXUIButton m_Button_Quit = null;
    public IXUIButton m_Button_OK = null;
    public IXUILabel m_Label_OK = null;
    public IXUIButton m_Button_Gain = null;
    public IXUILabel m_Label_Gain = null;

    public override void Init()
    {
        base.Init();

        // Every block below follows this lookup-then-fallback shape; a missing node is logged and
        // replaced rather than raised as an error.
        m_Label_Tips = GetUIObject("Label_Tips") as IXUILabel;
        if (null == m_Label_Tips)
        {
            Debug.Log("Label_Tips is null!");
            m_Label_Tips = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_Quit = GetUIObject("Button_Quit") as IXUIButton;
        if (null == m_Button_Quit)
        {
            Debug.Log("Button_Quit is null!");
            m_Button_Quit = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_OK = GetUIObject("Button_OK") as IXUIButton;
        if (null == m_Button_OK)
        {
            Debug.Log("Button_OK is null!");
            m_Button_OK = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Nested under Button_OK, so the path runs through the button.
        m_Label_OK = GetUIObject("Button_OK/Label_OK") as IXUILabel;
        if (null == m_Label_OK)
        {
            Debug.Log("Button_OK/Label_OK is null!");
            m_Label_OK = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_Gain = GetUIObject("Button_Gain") as IXUIButton;
        if (null == m_Button_Gain)
        {
            Debug.Log("Button_Gain is null!");
            m_Button_Gain = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Label_Gain = GetUIObject("Button_Gain/Label_Gain") as IXUILabel;
        if (null == m_Label_Gain)
        {
            Debug.Log("Button_Gain/Label_Gain is null!");
            m_Label_Gain = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
