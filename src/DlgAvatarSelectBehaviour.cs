/*
 * Binds the avatar picture and the avatar list under "Anchor_Center/Root". Any object that is not
 * found is logged and replaced by a WidgetFactory widget, so both fields are non-null after Init.
 * DlgAvatarSelect fills m_List_Avatars and reacts to its selection.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

public class DlgAvatarSelectBehaviour : DlgBehaviourBase
{
    public  IXUIPicture m_Texture_Avatar = null;
    public  IXUIList m_List_Avatars = null;
    public override void Init()
    {
        base.Init();
        this.m_Texture_Avatar = (GetUIObject("Anchor_Center/Root/Texture_Avatar") as IXUIPicture);
        if (null == this.m_Texture_Avatar)
        {
            Debug.Log("Anchor_Center/Root/Texture_Avatar is null!");
            this.m_Texture_Avatar = WidgetFactory.CreateWidget<IXUIPicture>();
        }
        this.m_List_Avatars = (GetUIObject("Anchor_Center/Root/List_Avatars") as IXUIList);
        if (null == this.m_List_Avatars)
        {
            Debug.Log("Anchor_Center/Root/List_Avatars is null!");
            this.m_List_Avatars = WidgetFactory.CreateWidget<IXUIList>();
        }
    }
}
