/*
 * Binds the quit dialog's five widgets by path under Anchor_Center. Any lookup that fails logs its
 * path and gets a widget from WidgetFactory instead, so DlgQuit can call SetText and
 * RegisterClickEventHandler on every field.
 */
using Client.UI.UICommon;


public class DlgQuitBehaviour : DlgBehaviourBase
{

    public IXUIButton m_Button_Yes = null;
    public IXUILabel m_Label_Yes = null;
    public IXUIButton m_Button_No = null;
    public IXUILabel m_Label_No = null;
    public IXUILabel m_Label_QuitTip = null;

    /// <summary>
    /// base.Init runs before the lookups, and GetUIObject is inherited from DlgBehaviourBase.
    /// </summary>
    public override void Init()
    {
        base.Init();
        #region ***** Auto Generate
        m_Button_Yes = (GetUIObject("Anchor_Center/Button_Yes"))as IXUIButton;
        if(null == m_Button_Yes)
        {
            UnityEngine.Debug.Log("Anchor_Center/Button_Yes is null!");
            m_Button_Yes = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Each caption label's path nests under its button, as with Button_Yes/Label_Yes here, so
        // moving a button in the hierarchy also changes its label's path.
        m_Label_Yes = (GetUIObject("Anchor_Center/Button_Yes/Label_Yes"))as IXUILabel;
        if(null == m_Label_Yes)
        {
            UnityEngine.Debug.Log("Anchor_Center/Button_Yes/Label_Yes is null!");
            m_Label_Yes = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_No = (GetUIObject("Anchor_Center/Button_No"))as IXUIButton;
        if(null == m_Button_No)
        {
            UnityEngine.Debug.Log("Anchor_Center/Button_No is null!");
            m_Button_No = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Label_No = (GetUIObject("Anchor_Center/Button_No/Label_No"))as IXUILabel;
        if(null == m_Label_No)
        {
            UnityEngine.Debug.Log("Anchor_Center/Button_No/Label_No is null!");
            m_Label_No = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // DlgQuit.OnShow sets this label's text according to the current game state.
        m_Label_QuitTip = (GetUIObject("Anchor_Center/Label_QuitTip"))as IXUILabel;
        if(null == m_Label_QuitTip)
        {
            UnityEngine.Debug.Log("Anchor_Center/Label_QuitTip is null!");
            m_Label_QuitTip = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        #endregion
    }
}
