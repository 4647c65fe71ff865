using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// Dialog type masks named by the dialogs.
    /// </summary>
    public enum EnumDialog
    {
        // The start screen is a login-state dialog, so leaving the menu (CloseAllDlg(1u)) closes it.
        dialog_top = (int)EnumDlgType.eDlgType_Login,
    }

    /// <summary>
    /// Dialog kinds.
    /// </summary>
    public enum DlgType
    {
        // The result box belongs to the battle: CloseAllDlg(2u) at the battle's end closes it, as it
        // does DlgSettlement (2u), even when the quit prompt leaves the battle over it.
        MESSAGEBOX = (int)EnumDlgType.eDlgType_GameMain,
    }

    public delegate bool ClickEventHandler(IXUIObject uiObject);

    public delegate bool PressEventHandler(IXUIObject uiObject);

    public delegate bool DragEventHandler(IXUIObject uiObject, Vector2 delta);

    public delegate bool CheckEventHandler(IXUICheckBox uiCheckBox);

    public delegate bool ListSelectEventHandler(IXUIListItem uiListItem);
}
