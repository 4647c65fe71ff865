/*
 * Binds the recording toggle button and its two icon sprites, which sit beneath the button's path
 * under Anchor_TopLeft. Missing objects are logged and replaced with factory widgets.
 */
using Client.UI.UICommon;


public class DlgReplayKitBehaviour : DlgBehaviourBase
{

    public IXUIButton m_Button_Handler = null;
    public IXUISprite m_Sprite_Record = null;
    public IXUISprite m_Sprite_Stop = null;

    public override void Init()
    {
        base.Init();
        #region ***** Auto Generate
        m_Button_Handler = (GetUIObject("Anchor_TopLeft/Button_Handler"))as IXUIButton;
        if(null == m_Button_Handler)
        {
            UnityEngine.Debug.Log("Anchor_TopLeft/Button_Handler is null!");
            m_Button_Handler = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // DlgReplayKit keeps exactly one of these two sprites visible at a time.
        m_Sprite_Record = (GetUIObject("Anchor_TopLeft/Button_Handler/Sprite_Record"))as IXUISprite;
        if(null == m_Sprite_Record)
        {
            UnityEngine.Debug.Log("Anchor_TopLeft/Button_Handler/Sprite_Record is null!");
            m_Sprite_Record = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Sprite_Stop = (GetUIObject("Anchor_TopLeft/Button_Handler/Sprite_Stop"))as IXUISprite;
        if(null == m_Sprite_Stop)
        {
            UnityEngine.Debug.Log("Anchor_TopLeft/Button_Handler/Sprite_Stop is null!");
            m_Sprite_Stop = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        #endregion
    }
}
