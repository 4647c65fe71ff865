/*
 * Finds the List_HeadInfo widget when Init runs. If it is missing, this logs the fact and
 * substitutes a factory-made list, so DlgHeadInfo can always call list methods on it.
 */
using UnityEngine;

using UILib.Export;
using Client.UI.UICommon;
using Client;
using Utility.Export;

public class DlgHeadInfoBehaviour : DlgBehaviourBase
{
	#region building mode widgets
	public IXUIList m_List_HeadInfo = null;
	#endregion

	public override void Init()
	{
		base.Init();
		#region write your code after here: initialize widgets, Variable initialization & function calling!!
		m_List_HeadInfo = GetUIObject("List_HeadInfo") as IXUIList;
		if (null == m_List_HeadInfo)
		{
			UnityEngine.Debug.Log("List_HeadInfo is null!");
			m_List_HeadInfo = WidgetFactory.CreateWidget<IXUIList>();
		}
		#endregion
	}
}
