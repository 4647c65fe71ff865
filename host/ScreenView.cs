/*
 * Prints each active dialog under the UI root, then walks its active descendants depth first.
 * Children without an XUIObjectBase are not printed; their names go into the path prefix of the
 * next widget below them, and the depth stays the same, so indentation counts only widgets. For
 * example, a plain Anchor_CenterFrist holding the button Button_StartPlay prints "
 * Anchor_CenterFrist/Button_StartPlay (button)" at depth 1.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using Client.UI.UICommon;

namespace Host
{
    /// <summary>
    /// Prints what the screen shows: each visible dialog and, indented by depth, its visible widgets.
    /// A widget's name is its path from the widget printed above it, so joined names give UI paths.
    /// </summary>
    public static class ScreenView
    {
        public static void Print(Transform uiRoot)
        {
            foreach (Transform dlg in uiRoot)
            {
                // Only direct children of the root that carry a DlgBehaviourBase count as dialogs,
                // and activeSelf hides the closed ones.
                if (dlg.gameObject.activeSelf && null != dlg.GetComponent<DlgBehaviourBase>())
                {
                    Console.WriteLine(dlg.name);
                    PrintChildren(dlg, "", 1);
                }
            }
        }

        private static void PrintChildren(Transform parent, string strPath, int depth)
        {
            foreach (Transform child in parent)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                XUIObjectBase widget = child.GetComponent<XUIObjectBase>();
                if (null == widget)
                {
                    PrintChildren(child, strPath + child.name + "/", depth);
                    continue;
                }
                Console.WriteLine(new string(' ', 2 * depth) + strPath + child.name + Describe(widget));
                // The path starts empty again here, because the printed line above already names
                // this widget.
                PrintChildren(child, "", depth + 1);
            }
        }

        private static string Describe(XUIObjectBase widget)
        {
            StringBuilder sb = new StringBuilder();
            // The type checks run in order and the first match wins. A list item whose id is 0
            // falls through to the button check.
            if (widget is XUILabel)
            {
                sb.Append(" \"" + ((XUILabel)widget).text + "\"");
            }
            else if (widget is XUISprite)
            {
                sb.Append(" [" + ((XUISprite)widget).spriteName + "]");
            }
            else if (widget is XUIProgress)
            {
                // a scroll bar too
                sb.Append(" " + ((XUIProgress)widget).value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            else if (widget is XUIInput)
            {
                sb.Append(" (input \"" + ((XUIInput)widget).text + "\")");
            }
            else if (widget is XUICheckBox)
            {
                sb.Append(((XUICheckBox)widget).bChecked ? " [x]" : " [ ]");
            }
            else if (widget is XUIListItem && 0 != ((XUIListItem)widget).id)
            {
                sb.Append(" #" + ((XUIListItem)widget).id);
            }
            else if (widget is XUIButton)
            {
                sb.Append(" (button)");
            }
            // Any widget kind, even one with no description, can end with " (disabled)".
            if (!widget.IsEnable)
            {
                sb.Append(" (disabled)");
            }
            return sb.ToString();
        }
    }
}
