/*
 * Holds the widget references for the prize draw dialog and fills them in Init by looking each one
 * up by its path in the dialog's hierarchy. When a lookup gives null, the path is logged and the
 * field is assigned a widget from WidgetFactory.CreateWidget instead. DlgStorePrizeDraw reads
 * these fields to register click handlers, toggle sprites and start tweens, so Init must run
 * before its RegisterEvent and OnShow use them.
 */
using UnityEngine;
using UILib.Export;
using Client.UI.UICommon;

public class DlgStorePrizeDrawBehaviour : DlgBehaviourBase 
{
      /// <summary>
      /// Picture showing the player model; DlgStorePrizeDraw rotates it on show and slides it
      /// across during the attack.
      /// </summary>
      public IXUIPicture m_UserModelRender = null;
      public IXUIButton m_Button_Quit = null;
      public IXUILabel m_Label_winGift = null;
      public IXUIButton m_Button_Cloth = null;
      /// <summary>
      /// Background sprite nested under the Cloth button; LoadUserModel shows only the chosen
      /// button's background and hides the other two.
      /// </summary>
      public IXUISprite m_Sprite_ClothBg = null;
      public IXUIButton m_Button_Clipper = null;
      public IXUISprite m_Sprite_ClipperBg = null;
      public IXUIButton m_Button_Stone = null;
      public IXUISprite m_Sprite_StoneBg = null;
      /// <summary>
      /// Its click handler starts the attack sequence, and it is itself tweened to a new spot when
      /// pressed.
      /// </summary>
      public IXUIButton m_Button_attack = null;
      public IXUILabel m_Label_btnattack = null;
      public IXUILabel m_Label_attack = null;
      public IXUILabel m_Label_attackslogan = null;
      /// <summary>
      /// Hidden by the attack handler when the opponent model is spawned.
      /// </summary>
      public IXUISprite m_Sprite_unknown = null;
      /// <summary>
      /// Picture showing the opponent model; rotated on show like the player's picture and slid the
      /// opposite way during the attack.
      /// </summary>
      public IXUIPicture m_AIModelRender = null;

	  /// <summary>
	  /// base.Init runs first, before any GetUIObject lookup. The as cast gives null both for a
	  /// missing path and for an object of another widget type, and the same log-and-substitute
	  /// fallback handles either case for each of the fifteen fields.
	  /// </summary>
	  public override void Init()
	  {
		  base.Init();
		  m_UserModelRender = GetUIObject("Anchor_Left/UserModelRender") as IXUIPicture;
		if (null == m_UserModelRender)
		{
		    Debug.Log("Anchor_Left/UserModelRender is null!");
		    m_UserModelRender = WidgetFactory.CreateWidget<IXUIPicture>();
		}

		  m_Button_Quit = GetUIObject("Anchor_TopRight/Button_Quit") as IXUIButton;
		if (null == m_Button_Quit)
		{
		    Debug.Log("Anchor_TopRight/Button_Quit is null!");
		    m_Button_Quit = WidgetFactory.CreateWidget<IXUIButton>();
		}

		  m_Label_winGift = GetUIObject("Anchor_TopLeft/WinsGift/Label_winGift") as IXUILabel;
		if (null == m_Label_winGift)
		{
		    Debug.Log("Anchor_TopLeft/WinsGift/Label_winGift is null!");
		    m_Label_winGift = WidgetFactory.CreateWidget<IXUILabel>();
		}

		  m_Button_Cloth = GetUIObject("Anchor_BottomRight/Button_Cloth") as IXUIButton;
		if (null == m_Button_Cloth)
		{
		    Debug.Log("Anchor_BottomRight/Button_Cloth is null!");
		    m_Button_Cloth = WidgetFactory.CreateWidget<IXUIButton>();
		}

		  // Child paths such as this one repeat the parent button's path, so moving a button in
		  // the hierarchy also requires changing the path of the sprite or label under it.
		  m_Sprite_ClothBg = GetUIObject("Anchor_BottomRight/Button_Cloth/Sprite_ClothBg") as IXUISprite;
		if (null == m_Sprite_ClothBg)
		{
		    Debug.Log("Anchor_BottomRight/Button_Cloth/Sprite_ClothBg is null!");
		    m_Sprite_ClothBg = WidgetFactory.CreateWidget<IXUISprite>();
		}

		  m_Button_Clipper = GetUIObject("Anchor_BottomRight/Button_Clipper") as IXUIButton;
		if (null == m_Button_Clipper)
		{
		    Debug.Log("Anchor_BottomRight/Button_Clipper is null!");
		    m_Button_Clipper = WidgetFactory.CreateWidget<IXUIButton>();
		}

		  m_Sprite_ClipperBg = GetUIObject("Anchor_BottomRight/Button_Clipper/Sprite_ClipperBg") as IXUISprite;
		if (null == m_Sprite_ClipperBg)
		{
		    Debug.Log("Anchor_BottomRight/Button_Clipper/Sprite_ClipperBg is null!");
		    m_Sprite_ClipperBg = WidgetFactory.CreateWidget<IXUISprite>();
		}

		  m_Button_Stone = GetUIObject("Anchor_BottomRight/Button_Stone") as IXUIButton;
		if (null == m_Button_Stone)
		{
		    Debug.Log("Anchor_BottomRight/Button_Stone is null!");
		    m_Button_Stone = WidgetFactory.CreateWidget<IXUIButton>();
		}

		  m_Sprite_StoneBg = GetUIObject("Anchor_BottomRight/Button_Stone/Sprite_StoneBg") as IXUISprite;
		if (null == m_Sprite_StoneBg)
		{
		    Debug.Log("Anchor_BottomRight/Button_Stone/Sprite_StoneBg is null!");
		    m_Sprite_StoneBg = WidgetFactory.CreateWidget<IXUISprite>();
		}

		  m_Button_attack = GetUIObject("Anchor_Bottom/Button_attack") as IXUIButton;
		if (null == m_Button_attack)
		{
		    Debug.Log("Anchor_Bottom/Button_attack is null!");
		    m_Button_attack = WidgetFactory.CreateWidget<IXUIButton>();
		}

		  m_Label_btnattack = GetUIObject("Anchor_Bottom/Button_attack/Label_btnattack") as IXUILabel;
		if (null == m_Label_btnattack)
		{
		    Debug.Log("Anchor_Bottom/Button_attack/Label_btnattack is null!");
		    m_Label_btnattack = WidgetFactory.CreateWidget<IXUILabel>();
		}

		  m_Label_attack = GetUIObject("Anchor_Top/Label_attack") as IXUILabel;
		if (null == m_Label_attack)
		{
		    Debug.Log("Anchor_Top/Label_attack is null!");
		    m_Label_attack = WidgetFactory.CreateWidget<IXUILabel>();
		}

		  m_Label_attackslogan = GetUIObject("Anchor_Top/Label_attackslogan") as IXUILabel;
		if (null == m_Label_attackslogan)
		{
		    Debug.Log("Anchor_Top/Label_attackslogan is null!");
		    m_Label_attackslogan = WidgetFactory.CreateWidget<IXUILabel>();
		}

		  m_Sprite_unknown = GetUIObject("Anchor_Right/Sprite_unknown") as IXUISprite;
		if (null == m_Sprite_unknown)
		{
		    Debug.Log("Anchor_Right/Sprite_unknown is null!");
		    m_Sprite_unknown = WidgetFactory.CreateWidget<IXUISprite>();
		}

		  m_AIModelRender = GetUIObject("Anchor_Right/AIModelRender") as IXUIPicture;
		if (null == m_AIModelRender)
		{
		    Debug.Log("Anchor_Right/AIModelRender is null!");
		    m_AIModelRender = WidgetFactory.CreateWidget<IXUIPicture>();
		}
	  }

}
