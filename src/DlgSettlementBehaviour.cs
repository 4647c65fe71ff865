/*
 * Binds the settlement dialog's widgets to fields by their path in the dialog hierarchy, for
 * DlgSettlement to use. Init looks up each path with GetUIObject and casts the result to the
 * expected widget type. When the lookup or the cast yields null, it logs the path and stores a
 * widget made by WidgetFactory instead. The fields stay null until Init runs.
 */
using Client.UI.UICommon;
using UnityEngine;

public class DlgSettlementBehaviour : DlgBehaviourBase
{
    public IXUILabel m_Label_Result = null;
    public IXUILabel m_Label_Score = null;
    public IXUILabel m_Label_Rank = null;
    public IXUILabel m_Label_Kill = null;
    public IXUILabel m_Label_ScoreValue = null;
    public IXUILabel m_Label_RankValue = null;
    public IXUILabel m_Label_KillValue = null;
    /// <summary>
    /// Shows the basic coin count-up; it is bound to the Label_CoinValue node.
    /// </summary>
    public IXUILabel m_Label_Coin = null;
    /// <summary>
    /// The two bonus labels sit under ClipPanel, and DlgSettlement.Update scrolls them as a slot
    /// reel.
    /// </summary>
    public IXUILabel m_Label_Bonus = null;
    public IXUILabel m_Label_Bonus1 = null;
    public IXUILabel m_Label_Continue = null;
    public IXUIButton m_Button_Continue = null;
    public IXUIButton m_Button_Gain = null;
    public IXUIButton m_Button_AD = null;
    public IXUILabel m_Label_TotalCoin = null;
    public IXUILabel m_Label_Gain = null;



    /// <summary>
    /// Shows the rank tier image chosen from the bonus data; its Animation component is played when
    /// the dialog is shown.
    /// </summary>
    public IXUISprite m_Sprite_Rank = null;


    /// <summary>
    /// Every block follows one shape, so adding a widget takes a field, a path, and a fallback
    /// block written the same way.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Paths are relative to the dialog root: Anchor_Center holds most widgets, and
        // Anchor_Bottom holds the continue label.
        m_Label_Result = GetUIObject("Anchor_Center/Label_Result") as IXUILabel;
        if (null == m_Label_Result)
        {
            Debug.Log("Anchor_Center/Label_Result is null!");
            // The log names the missing path, and the created widget is stored in place of the
            // failed lookup.
            m_Label_Result = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Score = GetUIObject("Anchor_Center/Label_Score") as IXUILabel;
        if (null == m_Label_Score)
        {
            Debug.Log("Anchor_Center/Label_Score is null!");
            m_Label_Score = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Rank = GetUIObject("Anchor_Center/Label_Rank") as IXUILabel;
        if (null == m_Label_Rank)
        {
            Debug.Log("Anchor_Center/Label_Rank is null!");
            m_Label_Rank = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Kill = GetUIObject("Anchor_Center/Label_Kill") as IXUILabel;
        if (null == m_Label_Kill)
        {
            Debug.Log("Anchor_Center/Label_Kill is null!");
            m_Label_Kill = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_ScoreValue = GetUIObject("Anchor_Center/Label_ScoreValue") as IXUILabel;
        if (null == m_Label_ScoreValue)
        {
            Debug.Log("Anchor_Center/Label_ScoreValue is null!");
            m_Label_ScoreValue = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_RankValue = GetUIObject("Anchor_Center/Label_RankValue") as IXUILabel;
        if (null == m_Label_RankValue)
        {
            Debug.Log("Anchor_Center/Label_RankValue is null!");
            m_Label_RankValue = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_KillValue = GetUIObject("Anchor_Center/Label_KillValue") as IXUILabel;
        if (null == m_Label_KillValue)
        {
            Debug.Log("Anchor_Center/Label_KillValue is null!");
            m_Label_KillValue = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Coin = GetUIObject("Anchor_Center/Label_CoinValue") as IXUILabel;
        if (null == m_Label_Coin)
        {
            Debug.Log("Anchor_Center/Label_CoinValue is null!");
            m_Label_Coin = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Bonus = GetUIObject("Anchor_Center/ClipPanel/Label_BonusValue") as IXUILabel;
        if (null == m_Label_Bonus)
        {
            Debug.Log("Anchor_Center/ClipPanel/Label_BonusValue is null!");
            m_Label_Bonus = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Bonus1 = GetUIObject("Anchor_Center/ClipPanel/Label_BonusValue1") as IXUILabel;
        if (null == m_Label_Bonus1)
        {
            Debug.Log("Anchor_Center/ClipPanel/Label_BonusValue1 is null!");
            m_Label_Bonus1 = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_Continue = GetUIObject("Anchor_Bottom/Label_Continue") as IXUILabel;
        if (null == m_Label_Continue)
        {
            Debug.Log("Anchor_Bottom/Label_Continue is null!");
            m_Label_Continue = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Button_Continue = GetUIObject("Anchor_Center/Button_Continue") as IXUIButton;
        if (null == m_Button_Continue)
        {
            Debug.Log("Anchor_Center/Button_Continue is null!");
            m_Button_Continue = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_Gain = GetUIObject("Anchor_Center/Button_Gain") as IXUIButton;
        if (null == m_Button_Gain)
        {
            Debug.Log("Anchor_Center/Button_Gain is null!");
            m_Button_Gain = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Button_AD = GetUIObject("Anchor_Center/Button_AD") as IXUIButton;
        if (null == m_Button_AD)
        {
            Debug.Log("Anchor_Center/Button_AD is null!");
            m_Button_AD = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // A child of Button_Gain, so its path runs through the button.
        m_Label_Gain = GetUIObject("Anchor_Center/Button_Gain/Label_Gain") as IXUILabel;
        if (null == m_Label_Gain)
        {
            Debug.Log("Anchor_Center/Button_Gain/Label_Gain is null!");
            m_Label_Gain = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Label_TotalCoin = GetUIObject("Anchor_Center/Label_TotalCoin") as IXUILabel;
        if (null == m_Label_TotalCoin)
        {
            Debug.Log("Anchor_Center/Label_TotalCoin is null!");
            m_Label_TotalCoin = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // A sprite, so the lookup is cast to IXUISprite rather than to a label or button.
        m_Sprite_Rank = GetUIObject("Anchor_Center/Sprite_Rank") as IXUISprite;
        if (null == m_Sprite_Rank)
        {
            Debug.Log("Anchor_Center/Sprite_Rank is null!");
            m_Sprite_Rank = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
    }
}
