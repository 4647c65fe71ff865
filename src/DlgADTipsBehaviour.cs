/*
 * Holds the widgets of the ad-tips dialog. Init looks each one up by its name in the dialog
 * layout. If a widget is missing, Init logs its name and puts in a widget made by the factory, so
 * DlgADTips can call methods on every field without null checks. The coin-gain label is looked up
 * under the name Label_AddGain, not a name that matches its field.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib.Export;
using Common;

public class DlgADTipsBehaviour : DlgBehaviourBase
{
	public IXUIButton m_Button_Close = null;
	public IXUIButton m_Button_WatchAD = null;
	public IXUILabel m_Label_Des = null;
	public IXUILabel m_Label_Remain = null;
	public IXUILabel m_Label_GainValue = null;
	/// <summary>
	/// Shows the "+coins" gain text, and its Animation component is played after each reward.
	/// </summary>
	public IXUILabel m_Label_CoinGain = null;

	public override void Init()
	{
		base.Init(); 
		m_Button_Close = GetUIObject("Button_Close") as IXUIButton;
		if (null == m_Button_Close)
		{
			Debug.Log("Button_Close is null!");
			m_Button_Close = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_Button_WatchAD = GetUIObject("Button_WatchAD") as IXUIButton;
		if (null == m_Button_WatchAD)
		{
			Debug.Log("Button_WatchAD is null!");
			m_Button_WatchAD = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_Label_Des = GetUIObject("Label_Des") as IXUILabel;
		if (null == m_Label_Des)
		{
			Debug.Log("Label_Des is null!");
			m_Label_Des = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_Remain = GetUIObject("Label_Remain") as IXUILabel;
		if (null == m_Label_Remain)
		{
			Debug.Log("Label_Remain is null!");
			m_Label_Remain = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_GainValue = GetUIObject("Label_GainValue") as IXUILabel;
		if (null == m_Label_GainValue)
		{
			Debug.Log("Label_GainValue is null!");
			m_Label_GainValue = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_CoinGain = GetUIObject("Label_AddGain") as IXUILabel;
		if (null == m_Label_CoinGain)
		{
			Debug.Log("Label_AddGain is null!");
			m_Label_CoinGain = WidgetFactory.CreateWidget<IXUILabel>();
		}
	}
}
