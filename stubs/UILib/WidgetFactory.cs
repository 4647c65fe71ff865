// Stand-in for the maker's UI library: the factory of detached widgets the dialogs fall back on.
using System;
using System.Collections.Generic;
using UnityEngine;
using Client.UI.UICommon;

namespace UILib.Export
{
    /// <summary>
    /// Makes a widget that no prefab holds: a new inactive object with the component that implements
    /// the asked interface, so a dialog whose widget is missing still runs.
    /// </summary>
    public static class WidgetFactory
    {
        private static readonly Dictionary<Type, Type> s_dicWidgetType = new Dictionary<Type, Type>
        {
            { typeof(IXUIButton), typeof(XUIButton) },
            { typeof(IXUILabel), typeof(XUILabel) },
            { typeof(IXUISprite), typeof(XUISprite) },
            { typeof(IXUIInput), typeof(XUIInput) },
            { typeof(IXUICheckBox), typeof(XUICheckBox) },
            { typeof(IXUIList), typeof(XUIList) },
            { typeof(IXUIListItem), typeof(XUIListItem) },
            { typeof(IXUIProgress), typeof(XUIProgress) },
            { typeof(IXUIScrollBar), typeof(XUIScrollBar) },
            { typeof(IXUIPicture), typeof(XUIPicture) },
        };

        public static T CreateWidget<T>() where T : IXUIObject
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            return (T)(object)go.AddComponent(s_dicWidgetType[typeof(T)]);
        }
    }
}
