using System;
using System.Globalization;
using System.IO;
using Client.UI.UICommon;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start: builds the start scene, runs frames, and plays the commands read from standard input
    /// (or from the file named by the first argument), one a line, each echoed as "> command":
    /// frames N · click PATH · press PATH · release PATH · drag PATH DX DY · type PATH TEXT · axis H V ·
    /// key NAME · screen · world · quit. PATH is a path under the UI root, e.g. DlgGameStart/Anchor_CenterFrist/Button_StartPlay.
    /// The end of the input quits as `quit` does; so does the game calling Application.Quit. Exit code 0.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            GameScene.Build();
            EngineHost.Steps(2);
            string line;
            while (!EngineHost.QuitRequested && null != (line = input.ReadLine()))
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("command failed: " + e.Message);
                }
            }
            EngineHost.Quit();
            Console.Out.Flush();
            return 0;
        }

        private static void Run(string line)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string command = words[0];
            if (command == "frames")
            {
                EngineHost.Steps(int.Parse(words[1]));
            }
            else if (command == "axis")
            {
                EngineHost.SetAxis("Horizontal", Number(words[1]));
                EngineHost.SetAxis("Vertical", Number(words[2]));
            }
            else if (command == "key")
            {
                EngineHost.PressKey(Input.ParseKey(line.Substring(line.IndexOf(' ') + 1)));
                EngineHost.Step();
            }
            else if (command == "screen")
            {
                ScreenView.Print(GameScene.UIRoot);
            }
            else if (command == "world")
            {
                WorldView.Print();
            }
            else if (command == "quit")
            {
                EngineHost.Quit();
            }
            else if (command == "click" || command == "press" || command == "release" || command == "drag" || command == "type")
            {
                RunOnWidget(command, words, line);
            }
            else
            {
                Console.WriteLine("unknown command: " + command);
            }
        }

        /// <summary>
        /// Sends a widget the message NGUI would, with the mouse at the widget's screen position, then runs one frame.
        /// </summary>
        private static void RunOnWidget(string command, string[] words, string line)
        {
            string path = words[1];
            Transform target = GameScene.UIRoot.Find(path);
            if (null == target)
            {
                Console.WriteLine("no such object: " + path);
                return;
            }
            if (!target.gameObject.activeInHierarchy)
            {
                Console.WriteLine("object not active: " + path);
                return;
            }
            if (command != "drag")
            {
                EngineHost.SetMousePosition(GameScene.UICamera.WorldToScreenPoint(target.position));
            }
            if (command == "click")
            {
                // as NGUI: the button goes down one frame, OnClick comes with its release
                EngineHost.SetMouseButton(0, true);
                EngineHost.Step();
                EngineHost.SetMouseButton(0, false);
                target.gameObject.SendMessage("OnClick");
                EngineHost.Step();
            }
            else if (command == "press")
            {
                EngineHost.SetMouseButton(0, true);
                // a phone's finger: held while pressed
                EngineHost.SetTouches(new[] { new Touch { position = Input.mousePosition } });
                target.gameObject.SendMessage("OnPress", true);
                EngineHost.Step();
            }
            else if (command == "release")
            {
                EngineHost.SetMouseButton(0, false);
                EngineHost.SetTouches(null);
                target.gameObject.SendMessage("OnPress", false);
                EngineHost.Step();
            }
            else if (command == "drag")
            {
                Vector2 delta = new Vector2(Number(words[2]), Number(words[3]));
                EngineHost.SetMousePosition(Input.mousePosition + (Vector3)delta);
                target.gameObject.SendMessage("OnDrag", delta);
                EngineHost.Step();
            }
            else
            {
                string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                string text = parts.Length > 2 ? parts[2] : "";
                XUIInput input = target.GetComponent<XUIInput>();
                if (null == input)
                {
                    Console.WriteLine("no input field: " + path);
                    return;
                }
                input.SetText(text);
                EngineHost.Step();
            }
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
