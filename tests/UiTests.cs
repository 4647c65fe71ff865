using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Client.UI;
using Client.UI.UICommon;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The UI framework on the host's start scene: the quit prompt, every dialog's prefab and closing
    /// dialogs by type.
    /// </summary>
    public class UiTests
    {
        [Fact]
        public void EscapeOpensTheQuitPromptAndNoClosesIt()
        {
            StartGame();

            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Step();
            Assert.True(DlgQuit.singleton.IsVisible());

            DlgQuit.singleton.uiBehaviour.m_Button_No.CachedGameObject.SendMessage("OnClick");
            Assert.False(DlgQuit.singleton.IsVisible());
        }

        [Fact]
        public void EveryDialogPrefabHoldsEveryWidgetItsBehaviourLooksUp()
        {
            StartGame();
            Type[] dialogs = typeof(DlgQuit).Assembly.GetTypes().Where(IsDialog).ToArray();
            Assert.Equal(26, dialogs.Length);

            TextWriter stdout = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                foreach (Type type in dialogs)
                {
                    object dlg = type.GetProperty("singleton", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null);
                    try
                    {
                        type.GetMethod("Load").Invoke(dlg, null);
                    }
                    catch (TargetInvocationException)
                    {
                        // a dialog's own Init may need a battle or a chosen store item; the widgets are bound before it
                    }
                    Assert.True((bool)type.GetProperty("Prepared").GetValue(dlg), type.Name);
                }
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.DoesNotContain("is null!", output.ToString());
        }

        [Fact]
        public void CloseAllDlgOneClosesTheMenuDialogsAndLeavesTheBattleOnes()
        {
            StartGame();
            DlgGameStart.singleton.SetVisible(true);
            DlgGameEnd.singleton.SetVisible(true);

            UIManager.singleton.CloseAllDlg(1u);

            Assert.False(DlgGameStart.singleton.IsVisible());
            Assert.True(DlgGameEnd.singleton.IsVisible());
        }

        private static void StartGame()
        {
            EngineHost.Reset();
            GameScene.Build();
            EngineHost.Steps(5);
        }

        private static bool IsDialog(Type type)
        {
            return !type.IsAbstract && null != type.BaseType && type.BaseType.IsGenericType
                && type.BaseType.GetGenericTypeDefinition() == typeof(DlgBase<,>);
        }
    }
}
