/*
 * Finds every dialog type by reflection and loads each one's singleton on the host's start scene,
 * then checks that its widgets were bound and that nothing printed a null-widget message. A second
 * test shows dialogs before closing by group. Both tests call StartGame first.
 */
using System;
using System.Linq;
using System.Reflection;
using Client.UI;
using Client.UI.UICommon;
using Xunit;
using static Tests.InProcess;

namespace Tests
{
    /// <summary>
    /// The UI framework on the host's start scene: every dialog's prefab and closing dialogs by type.
    /// </summary>
    public class UiTests
    {
        [Fact]
        public void EveryDialogPrefabHoldsEveryWidgetItsBehaviourLooksUp()
        {
            StartGame();
            // The count of 26 has to be updated whenever a dialog class is added or removed.
            Type[] dialogs = typeof(DlgQuit).Assembly.GetTypes().Where(IsDialog).ToArray();
            Assert.Equal(26, dialogs.Length);

            string output = Printed(() =>
            {
                foreach (Type type in dialogs)
                {
                    // FlattenHierarchy lets a static singleton declared on the generic base be
                    // found through the derived type.
                    object dlg = type.GetProperty("singleton", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
                    try
                    {
                        type.GetMethod("Load").Invoke(dlg, null);
                    }
                    catch (TargetInvocationException)
                    {
                        // a dialog's own Init may need a battle or a chosen store item; the widgets are bound before it
                    }
                    // Prepared must be true even when Load threw.
                    Assert.True((bool)type.GetProperty("Prepared").GetValue(dlg), type.Name);
                }
            });
            // Any "is null!" message printed during the loading loop fails the test.
            Assert.DoesNotContain("is null!", output);
        }

        [Fact]
        public void CloseAllDlgOneClosesTheMenuDialogsAndLeavesTheBattleOnes()
        {
            StartGame();
            DlgGameStart.singleton.SetVisible(true);
            DlgGameEnd.singleton.SetVisible(true);

            // Group 1u must hide DlgGameStart but leave DlgGameEnd visible.
            UIManager.singleton.CloseAllDlg(1u);

            Assert.False(DlgGameStart.singleton.IsVisible());
            Assert.True(DlgGameEnd.singleton.IsVisible());
        }

        private static bool IsDialog(Type type)
        {
            // Only a direct DlgBase<,> base counts, so a type that derives from it through another
            // class is not counted.
            return !type.IsAbstract && null != type.BaseType && type.BaseType.IsGenericType
                && type.BaseType.GetGenericTypeDefinition() == typeof(DlgBase<,>);
        }
    }
}
