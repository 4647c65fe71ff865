using UnityEngine;

namespace Client.UI.UICommon
{
    /// <summary>
    /// What every widget offers the dialogs: its object, child lookup by path, visibility, enable
    /// state, alpha and the click, press and drag handlers.
    /// </summary>
    public interface IXUIObject
    {
        GameObject CachedGameObject { get; }
        Transform CachedTransform { get; }
        float Alpha { get; set; }
        IXUIObject GetUIObject(string strPath);
        void SetVisible(bool bVisible);
        bool IsVisible();
        void SetEnable(bool bEnable);
        void RegisterClickEventHandler(ClickEventHandler handler);
        void RegisterPressDownEventHandler(PressEventHandler handler);
        void RegisterPressUpEventHandler(PressEventHandler handler);
        void RegisterDragEventHandler(DragEventHandler handler);
    }

    /// <summary>
    /// A button: a widget that is clicked or pressed.
    /// </summary>
    public interface IXUIButton : IXUIObject
    {
    }

    /// <summary>
    /// A picture widget (a model render target or a texture).
    /// </summary>
    public interface IXUIPicture : IXUIObject
    {
    }

    /// <summary>
    /// A text label.
    /// </summary>
    public interface IXUILabel : IXUIObject
    {
        Color Color { get; set; }
        Vector2 RelativeSize { get; }
        void SetText(string strText);
        string GetText();
    }

    /// <summary>
    /// A sprite from the UI atlas.
    /// </summary>
    public interface IXUISprite : IXUIObject
    {
        Color Color { get; set; }
        Rect outer { get; }
        bool SetSprite(string strSpriteName);
        void SetFillAmount(float fValue);
    }

    /// <summary>
    /// A text input field.
    /// </summary>
    public interface IXUIInput : IXUIObject
    {
        void SetText(string strText);
        string GetText();
    }

    /// <summary>
    /// A check box; a click toggles it.
    /// </summary>
    public interface IXUICheckBox : IXUIObject
    {
        bool bChecked { get; set; }
        void RegisterOnCheckEventHandler(CheckEventHandler handler);
    }

    /// <summary>
    /// A bar whose value runs from 0 to 1.
    /// </summary>
    public interface IXUIProgress : IXUIObject
    {
        float value { get; set; }
    }

    /// <summary>
    /// A scroll bar whose value runs from 0 to 1.
    /// </summary>
    public interface IXUIScrollBar : IXUIObject
    {
        float value { get; set; }
    }

    /// <summary>
    /// A list of items cloned from one template, with one selected item.
    /// </summary>
    public interface IXUIList : IXUIObject
    {
        int Count { get; }
        IXUIListItem AddListItem();
        bool DelItem(IXUIListItem item);
        void Clear();
        IXUIListItem GetItemByIndex(int index);
        IXUIListItem GetItemById(uint id);
        int GetSelectedIndex();
        void SetSelectedIndex(int index);
        IXUIListItem GetSelectedItem();
        void SetSelectedItemById(uint id);
        void RegisterListSelectEventHandler(ListSelectEventHandler handler);
    }

    /// <summary>
    /// One item of a list; its children are reached by path.
    /// </summary>
    public interface IXUIListItem : IXUIObject
    {
        uint id { get; set; }
        int Index { get; }
        void SetText(string strId, string strText);
        bool SetSprite(string strId, string strSpriteName);
        void SetVisible(string strId, bool bVisible);
    }

    /// <summary>
    /// The UI root's tool component.
    /// </summary>
    public interface IXUITool
    {
    }
}
