using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace Tests
{
    /// <summary>
    /// Starts the game as a player would: the host as a child process, with a save folder of its own
    /// and a command script, returning what it printed.
    /// </summary>
    internal static class HostRun
    {
        /// <summary>
        /// A new empty save folder: a fresh player.
        /// </summary>
        public static string NewSave()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A save folder whose PlayerPrefs hold these values (int or string), as an earlier play left them.
        /// </summary>
        public static string NewSave(Dictionary<string, object> prefs)
        {
            string dir = NewSave();
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("PlayerPrefs");
            doc.AppendChild(root);
            foreach (KeyValuePair<string, object> pair in prefs)
            {
                XmlElement e = doc.CreateElement(pair.Value is int ? "Int" : "String");
                e.SetAttribute("key", pair.Key);
                e.SetAttribute("value", pair.Value.ToString());
                root.AppendChild(e);
            }
            doc.Save(Path.Combine(dir, "PlayerPrefs.xml"));
            return dir;
        }

        /// <summary>
        /// Runs the host on the save folder with the script (one command a line) and returns its output.
        /// </summary>
        public static string Run(string saveDir, string script)
        {
            string host = typeof(Host.GameScene).Assembly.Location;
            ProcessStartInfo info = new ProcessStartInfo("dotnet");
            info.ArgumentList.Add(host);
            info.WorkingDirectory = Path.GetDirectoryName(host);
            info.Environment["GAME_DATA_DIR"] = saveDir;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
                process.StandardInput.Close();
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error.Result;
            }
        }
    }
}
