/*
 * Finds the start screen's 28 widgets by hierarchy path when Init runs and stores them in public
 * fields for the dialog code. Every lookup follows one pattern: GetUIObject by path, cast with as,
 * and on null log the path and create a placeholder through WidgetFactory. Paths are grouped by
 * anchor: Anchor_CenterFrist, Anchor_Center, Anchor_BottomLeft, Anchor_BottomRight, Anchor_TopLeft
 * and Anchor_TopRight.
 */
using Client.UI.UICommon;


public class DlgGameStartBehaviour : DlgBehaviourBase
{

    /// <summary>
    /// Fields start null and stay null until Init runs. After Init each holds either the scene
    /// widget or a placeholder.
    /// </summary>
    public IXUIButton m_Button_RandomName = null;
    public IXUIInput m_Input_Name = null;
    public IXUILabel m_Label_UserName = null;
    public IXUIButton m_Button_StartPlay = null;
    public IXUIScrollBar m_Scroll_Bar_Level = null;
    public IXUIList m_List_Level = null;
    public IXUIButton m_Button_LeftSwitch = null;
    public IXUIButton m_Button_RightSwitch = null;
    public IXUISprite m_Sprite_LockTips = null;
    public IXUILabel m_Label_Locked = null;
    public IXUILabel m_Label_BestScore = null;
    public IXUILabel m_Label_BestKill = null;
    public IXUILabel m_Label_BestScoreValue = null;
    public IXUILabel m_Label_BestKillValue = null;
    public IXUIButton m_Button_fankui = null;
    public IXUIButton m_Button_fblike = null;
    public IXUIButton m_Button_GoShop = null;
    public IXUISprite m_Sprite_logo = null;
    public IXUIButton m_Button_AddCoin = null;
    public IXUILabel m_Label_FreeCoin = null;
    public IXUILabel m_Label_Coin = null;
    public IXUIButton m_Button_FreeCoin = null;
    public IXUILabel m_Label_CanReceive = null;
    public IXUILabel m_Label_Tomorrow = null;
    public IXUISprite m_Sprite_CanReceive = null;
    public IXUILabel m_Label_FreeCoinTime = null;
    public IXUISprite m_Sprite_NoReceive = null;
    public IXUILabel m_Label_NextInFreeCoin = null;

    /// <summary>
    /// Every field is assigned here in declaration order. A failed lookup does not stop the rest,
    /// because its fallback assigns a widget and execution moves on to the next path.
    /// </summary>
    public override void Init()
    {
        base.Init();
        #region ***** Auto Generate
        // The as cast yields null both when nothing is found at the path and when the object there
        // does not implement IXUIButton, so either case takes the fallback branch.
        m_Button_RandomName = (GetUIObject("Anchor_CenterFrist/Button_RandomName"))as IXUIButton;
        if(null == m_Button_RandomName)
        {
            // Debug.Log writes an ordinary log entry rather than a warning or error, so a broken
            // path appears only among regular messages.
            UnityEngine.Debug.Log("Anchor_CenterFrist/Button_RandomName is null!");
            // CreateWidget receives only the interface type, so nothing from the failed path
            // reaches the placeholder.
            m_Button_RandomName = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Each field name repeats the last segment of its path, and the path literal appears
        // twice, once in the lookup and once in the log message. Renaming an object in the
        // hierarchy means changing both strings.
        m_Input_Name = (GetUIObject("Anchor_CenterFrist/Input_Name"))as IXUIInput;
        if(null == m_Input_Name)
        {
            UnityEngine.Debug.Log("Anchor_CenterFrist/Input_Name is null!");
            m_Input_Name = UILib.Export.WidgetFactory.CreateWidget<IXUIInput>();
        }
        // This label's path nests under Input_Name, so renaming or moving that input breaks both
        // this lookup and the one above.
        m_Label_UserName = (GetUIObject("Anchor_CenterFrist/Input_Name/Label_UserName"))as IXUILabel;
        if(null == m_Label_UserName)
        {
            UnityEngine.Debug.Log("Anchor_CenterFrist/Input_Name/Label_UserName is null!");
            m_Label_UserName = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_StartPlay = (GetUIObject("Anchor_CenterFrist/Button_StartPlay"))as IXUIButton;
        if(null == m_Button_StartPlay)
        {
            UnityEngine.Debug.Log("Anchor_CenterFrist/Button_StartPlay is null!");
            m_Button_StartPlay = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Lookups switch here to Anchor_Center, which holds the level scroll bar, the level list,
        // the two switch buttons and the lock indicators.
        m_Scroll_Bar_Level = (GetUIObject("Anchor_Center/Scroll_Bar_Level"))as IXUIScrollBar;
        if(null == m_Scroll_Bar_Level)
        {
            UnityEngine.Debug.Log("Anchor_Center/Scroll_Bar_Level is null!");
            m_Scroll_Bar_Level = UILib.Export.WidgetFactory.CreateWidget<IXUIScrollBar>();
        }
        m_List_Level = (GetUIObject("Anchor_Center/List_Level"))as IXUIList;
        if(null == m_List_Level)
        {
            UnityEngine.Debug.Log("Anchor_Center/List_Level is null!");
            m_List_Level = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
        }
        m_Button_LeftSwitch = (GetUIObject("Anchor_Center/Button_LeftSwitch"))as IXUIButton;
        if(null == m_Button_LeftSwitch)
        {
            UnityEngine.Debug.Log("Anchor_Center/Button_LeftSwitch is null!");
            m_Button_LeftSwitch = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_RightSwitch = (GetUIObject("Anchor_Center/Button_RightSwitch"))as IXUIButton;
        if(null == m_Button_RightSwitch)
        {
            UnityEngine.Debug.Log("Anchor_Center/Button_RightSwitch is null!");
            m_Button_RightSwitch = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The lock sprite and lock label are separate objects looked up independently, so one can
        // be found while the other falls back to a placeholder.
        m_Sprite_LockTips = (GetUIObject("Anchor_Center/Sprite_LockTips"))as IXUISprite;
        if(null == m_Sprite_LockTips)
        {
            UnityEngine.Debug.Log("Anchor_Center/Sprite_LockTips is null!");
            m_Sprite_LockTips = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Label_Locked = (GetUIObject("Anchor_Center/Label_Locked"))as IXUILabel;
        if(null == m_Label_Locked)
        {
            UnityEngine.Debug.Log("Anchor_Center/Label_Locked is null!");
            m_Label_Locked = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The four Anchor_BottomLeft labels come in name and value pairs, for example
        // Label_BestScore and Label_BestScoreValue. Each is its own object with its own path and
        // fallback.
        m_Label_BestScore = (GetUIObject("Anchor_BottomLeft/Label_BestScore"))as IXUILabel;
        if(null == m_Label_BestScore)
        {
            UnityEngine.Debug.Log("Anchor_BottomLeft/Label_BestScore is null!");
            m_Label_BestScore = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_BestKill = (GetUIObject("Anchor_BottomLeft/Label_BestKill"))as IXUILabel;
        if(null == m_Label_BestKill)
        {
            UnityEngine.Debug.Log("Anchor_BottomLeft/Label_BestKill is null!");
            m_Label_BestKill = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_BestScoreValue = (GetUIObject("Anchor_BottomLeft/Label_BestScoreValue"))as IXUILabel;
        if(null == m_Label_BestScoreValue)
        {
            UnityEngine.Debug.Log("Anchor_BottomLeft/Label_BestScoreValue is null!");
            m_Label_BestScoreValue = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_BestKillValue = (GetUIObject("Anchor_BottomLeft/Label_BestKillValue"))as IXUILabel;
        if(null == m_Label_BestKillValue)
        {
            UnityEngine.Debug.Log("Anchor_BottomLeft/Label_BestKillValue is null!");
            m_Label_BestKillValue = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_fankui = (GetUIObject("Anchor_BottomLeft/Button_fankui"))as IXUIButton;
        if(null == m_Button_fankui)
        {
            UnityEngine.Debug.Log("Anchor_BottomLeft/Button_fankui is null!");
            m_Button_fankui = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_fblike = (GetUIObject("Anchor_BottomLeft/Button_fblike"))as IXUIButton;
        if(null == m_Button_fblike)
        {
            UnityEngine.Debug.Log("Anchor_BottomLeft/Button_fblike is null!");
            m_Button_fblike = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Button_GoShop is the only object looked up under Anchor_BottomRight.
        m_Button_GoShop = (GetUIObject("Anchor_BottomRight/Button_GoShop"))as IXUIButton;
        if(null == m_Button_GoShop)
        {
            UnityEngine.Debug.Log("Anchor_BottomRight/Button_GoShop is null!");
            m_Button_GoShop = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // Sprite_logo is the only object looked up under Anchor_TopLeft.
        m_Sprite_logo = (GetUIObject("Anchor_TopLeft/Sprite_logo"))as IXUISprite;
        if(null == m_Sprite_logo)
        {
            UnityEngine.Debug.Log("Anchor_TopLeft/Sprite_logo is null!");
            m_Sprite_logo = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The Anchor_TopRight group starts here. Label_FreeCoin is a child of Button_AddCoin,
        // whereas Label_Coin sits directly under the anchor.
        m_Button_AddCoin = (GetUIObject("Anchor_TopRight/Button_AddCoin"))as IXUIButton;
        if(null == m_Button_AddCoin)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_AddCoin is null!");
            m_Button_AddCoin = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Label_FreeCoin = (GetUIObject("Anchor_TopRight/Button_AddCoin/Label_FreeCoin"))as IXUILabel;
        if(null == m_Label_FreeCoin)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_AddCoin/Label_FreeCoin is null!");
            m_Label_FreeCoin = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Coin = (GetUIObject("Anchor_TopRight/Label_Coin"))as IXUILabel;
        if(null == m_Label_Coin)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Label_Coin is null!");
            m_Label_Coin = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // Button_FreeCoin is the parent of the next six lookups: four labels and two sprites.
        m_Button_FreeCoin = (GetUIObject("Anchor_TopRight/Button_FreeCoin"))as IXUIButton;
        if(null == m_Button_FreeCoin)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_FreeCoin is null!");
            m_Button_FreeCoin = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Label_CanReceive = (GetUIObject("Anchor_TopRight/Button_FreeCoin/Label_CanReceive"))as IXUILabel;
        if(null == m_Label_CanReceive)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_FreeCoin/Label_CanReceive is null!");
            m_Label_CanReceive = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Tomorrow = (GetUIObject("Anchor_TopRight/Button_FreeCoin/Label_Tomorrow"))as IXUILabel;
        if(null == m_Label_Tomorrow)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_FreeCoin/Label_Tomorrow is null!");
            m_Label_Tomorrow = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // Sprite_CanReceive and Label_CanReceive share a suffix but are distinct objects with
        // different interface types, each cast and replaced on its own.
        m_Sprite_CanReceive = (GetUIObject("Anchor_TopRight/Button_FreeCoin/Sprite_CanReceive"))as IXUISprite;
        if(null == m_Sprite_CanReceive)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_FreeCoin/Sprite_CanReceive is null!");
            m_Sprite_CanReceive = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Label_FreeCoinTime = (GetUIObject("Anchor_TopRight/Button_FreeCoin/Label_FreeCoinTime"))as IXUILabel;
        if(null == m_Label_FreeCoinTime)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_FreeCoin/Label_FreeCoinTime is null!");
            m_Label_FreeCoinTime = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Sprite_NoReceive = (GetUIObject("Anchor_TopRight/Button_FreeCoin/Sprite_NoReceive"))as IXUISprite;
        if(null == m_Sprite_NoReceive)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_FreeCoin/Sprite_NoReceive is null!");
            m_Sprite_NoReceive = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // This is the last lookup, so code reading these fields after Init needs no null checks.
        m_Label_NextInFreeCoin = (GetUIObject("Anchor_TopRight/Button_FreeCoin/Label_NextInFreeCoin"))as IXUILabel;
        if(null == m_Label_NextInFreeCoin)
        {
            UnityEngine.Debug.Log("Anchor_TopRight/Button_FreeCoin/Label_NextInFreeCoin is null!");
            m_Label_NextInFreeCoin = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        #endregion
    }
}
