/*
 * Binds the tutorial dialog's widgets by their path under the dialog and keeps them in public
 * fields that DlgTutorial reads through uiBehaviour. Init looks up each widget in turn; when a
 * path is not found it logs the path and creates a standalone widget from WidgetFactory instead.
 * Every field therefore holds an object after Init, so calls such as SetVisible or SetText on a
 * missing widget reach a detached widget rather than failing on null.
 */
using UnityEngine;
using Common;
using UILib.Export;
using UILib;
using Client.UI.UICommon;
using Client.Data.User;

public class DlgTutorialBehaviour : DlgBehaviourBase
{
	/// <summary>
	/// All fields start null and are only filled in Init, so they must not be used before Init has
	/// run.
	/// </summary>
	public IXUISprite	 m_Sprite_StartBg	= null;
	public IXUIButton	 m_Button_StartTutorial	= null;
	public IXUISprite	 m_Sprite_GuideBG	= null;
	public IXUILabel	 m_Label_GuideContent	= null;
	public IXUISprite	 m_Sprite_BlackMask	= null;
	public IXUILabel	 m_Label_continue	= null;
	public IXUILabel	 m_Label_gesture	= null;
	public IXUISprite	 m_Sprite_left	= null;
	public IXUILabel	 m_Label_left	= null;
	public IXUISprite	 m_Sprite_Right	= null;
	public IXUILabel	 m_Label_right	= null;
	public IXUISprite	 m_Sprite_popTip	= null;
	public IXUILabel	 m_Label_popContinue	= null;
	public IXUILabel	 m_Label_popBefore	= null;
	public IXUILabel	 m_Label_popAfter	= null;
	public IXUILabel	 m_Label_popDesc	= null;
	public IXUILabel	 m_Label_popEnemy	= null;
	public IXUISprite	 m_Sprite_modeBasis	= null;
	public IXUILabel	 m_Label_modeContinue	= null;
	public IXUILabel	 m_Label_modeDesc	= null;

	/// <summary>
	/// base.Init runs before any lookup; each field then gets the result of GetUIObject cast to its
	/// widget interface, which is null both when the path is missing and when the object is of
	/// another type.
	/// </summary>
	public override void Init()
	{
		base.Init();
		// Paths without a prefix name direct children of the dialog, such as Sprite_StartBg and
		// Sprite_BlackMask.
		m_Sprite_StartBg = GetUIObject("Sprite_StartBg") as IXUISprite;
		if (null == m_Sprite_StartBg)
		{
			Debug.Log("Sprite_StartBg is null!");
			// The fallback widget is not placed in the dialog, so it shows nothing; the log line
			// is the only sign the path was wrong.
			m_Sprite_StartBg = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Button_StartTutorial = GetUIObject("Button_StartTutorial") as IXUIButton;
		if (null == m_Button_StartTutorial)
		{
			Debug.Log("Button_StartTutorial is null!");
			m_Button_StartTutorial = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// Anchor_Top, Anchor_Bottom, Anchor_TopLeft, Anchor_TopRight and Anchor_Center prefixes
		// name the anchor object each widget lives under; moving a widget to another anchor
		// requires changing its path here.
		m_Sprite_GuideBG = GetUIObject("Anchor_Top/Sprite_GuideBG") as IXUISprite;
		if (null == m_Sprite_GuideBG)
		{
			Debug.Log("Anchor_Top/Sprite_GuideBG is null!");
			m_Sprite_GuideBG = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Label_GuideContent = GetUIObject("Anchor_Top/Label_GuideContent") as IXUILabel;
		if (null == m_Label_GuideContent)
		{
			Debug.Log("Anchor_Top/Label_GuideContent is null!");
			m_Label_GuideContent = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Sprite_BlackMask = GetUIObject("Sprite_BlackMask") as IXUISprite;
		if (null == m_Sprite_BlackMask)
		{
			Debug.Log("Sprite_BlackMask is null!");
			m_Sprite_BlackMask = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Label_continue = GetUIObject("Anchor_Bottom/Label_continue") as IXUILabel;
		if (null == m_Label_continue)
		{
			Debug.Log("Anchor_Bottom/Label_continue is null!");
			m_Label_continue = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_gesture = GetUIObject("Anchor_Bottom/Label_gesture") as IXUILabel;
		if (null == m_Label_gesture)
		{
			Debug.Log("Anchor_Bottom/Label_gesture is null!");
			m_Label_gesture = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Sprite_left = GetUIObject("Anchor_TopLeft/Sprite_left") as IXUISprite;
		if (null == m_Sprite_left)
		{
			Debug.Log("Anchor_TopLeft/Sprite_left is null!");
			m_Sprite_left = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Label_left = GetUIObject("Anchor_TopLeft/Label_left") as IXUILabel;
		if (null == m_Label_left)
		{
			Debug.Log("Anchor_TopLeft/Label_left is null!");
			m_Label_left = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Sprite_Right = GetUIObject("Anchor_TopRight/Sprite_Right") as IXUISprite;
		if (null == m_Sprite_Right)
		{
			Debug.Log("Anchor_TopRight/Sprite_Right is null!");
			m_Sprite_Right = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Label_right = GetUIObject("Anchor_TopRight/Label_right") as IXUILabel;
		if (null == m_Label_right)
		{
			Debug.Log("Anchor_TopRight/Label_right is null!");
			m_Label_right = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// The pop tip widgets all sit under Anchor_Center; of these, DlgTutorial fills
		// popContinue, popDesc and popEnemy with localized text.
		m_Sprite_popTip = GetUIObject("Anchor_Center/Sprite_popTip") as IXUISprite;
		if (null == m_Sprite_popTip)
		{
			Debug.Log("Anchor_Center/Sprite_popTip is null!");
			m_Sprite_popTip = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Label_popContinue = GetUIObject("Anchor_Center/Label_popContinue") as IXUILabel;
		if (null == m_Label_popContinue)
		{
			Debug.Log("Anchor_Center/Label_popContinue is null!");
			m_Label_popContinue = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_popBefore = GetUIObject("Anchor_Center/Label_popBefore") as IXUILabel;
		if (null == m_Label_popBefore)
		{
			Debug.Log("Anchor_Center/Label_popBefore is null!");
			m_Label_popBefore = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_popAfter = GetUIObject("Anchor_Center/Label_popAfter") as IXUILabel;
		if (null == m_Label_popAfter)
		{
			Debug.Log("Anchor_Center/Label_popAfter is null!");
			m_Label_popAfter = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_popDesc = GetUIObject("Anchor_Center/Label_popDesc") as IXUILabel;
		if (null == m_Label_popDesc)
		{
			Debug.Log("Anchor_Center/Label_popDesc is null!");
			m_Label_popDesc = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_popEnemy = GetUIObject("Anchor_Center/Label_popEnemy") as IXUILabel;
		if (null == m_Label_popEnemy)
		{
			Debug.Log("Anchor_Center/Label_popEnemy is null!");
			m_Label_popEnemy = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// The mode widgets live under Panel rather than an anchor; DlgTutorial fills the continue
		// and description labels with localized text.
		m_Sprite_modeBasis = GetUIObject("Panel/Sprite_modeBasis") as IXUISprite;
		if (null == m_Sprite_modeBasis)
		{
			Debug.Log("Panel/Sprite_modeBasis is null!");
			m_Sprite_modeBasis = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Label_modeContinue = GetUIObject("Panel/Label_modeContinue") as IXUILabel;
		if (null == m_Label_modeContinue)
		{
			Debug.Log("Panel/Label_modeContinue is null!");
			m_Label_modeContinue = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_modeDesc = GetUIObject("Panel/Label_modeDesc") as IXUILabel;
		if (null == m_Label_modeDesc)
		{
			Debug.Log("Panel/Label_modeDesc is null!");
			m_Label_modeDesc = WidgetFactory.CreateWidget<IXUILabel>();
		}
	}
}
