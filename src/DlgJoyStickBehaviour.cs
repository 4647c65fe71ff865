/*
 * Resolves the stick's four sprites by path under Anchor_BottomLeft/Group_Joy. Each one that is
 * missing is logged and replaced with a factory-made sprite, so DlgJoyStick can use all four
 * without null checks.
 */
using UnityEngine;

using UILib.Export;
using Client.UI.UICommon;
using Client;
using Utility.Export;

public class DlgJoyStickBehaviour : DlgBehaviourBase
{
	#region building mode widgets
	public IXUISprite m_Sprite_Arrow = null;
	public IXUISprite m_Sprite_Joy = null;
	public IXUISprite m_Sprite_Mask = null;
	public IXUISprite m_Sprite_BG = null;
	#endregion

	public override void Init()
	{
		base.Init();
		#region write your code after here: initialize widgets, Variable initialization & function calling!!
		// The arrow sits under Sprite_ArrowParent. DlgJoyStick positions and rotates that parent
		// rather than the arrow itself.
		m_Sprite_Arrow = GetUIObject("Anchor_BottomLeft/Group_Joy/Sprite_ArrowParent/Sprite_Arrow") as IXUISprite;
		if (null == m_Sprite_Arrow)
		{
			UnityEngine.Debug.Log("Anchor_BottomLeft/Group_Joy/Sprite_ArrowParent/Sprite_Arrow is null!");
			m_Sprite_Arrow = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Sprite_Joy = GetUIObject("Anchor_BottomLeft/Group_Joy/Sprite_Joy") as IXUISprite;
		if (null == m_Sprite_Joy)
		{
			UnityEngine.Debug.Log("Anchor_BottomLeft/Group_Joy/Sprite_Joy is null!");
			m_Sprite_Joy = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Sprite_Mask = GetUIObject("Anchor_BottomLeft/Group_Joy/Sprite_Mask") as IXUISprite;
		if (null == m_Sprite_Mask)
		{
			UnityEngine.Debug.Log("Anchor_BottomLeft/Group_Joy/Sprite_Mask is null!");
			m_Sprite_Mask = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Sprite_BG = GetUIObject("Anchor_BottomLeft/Group_Joy/Sprite_BG") as IXUISprite;
		if (null == m_Sprite_BG)
		{
			UnityEngine.Debug.Log("Anchor_BottomLeft/Group_Joy/Sprite_BG is null!");
			m_Sprite_BG = WidgetFactory.CreateWidget<IXUISprite>();
		}
		#endregion
	}
}
