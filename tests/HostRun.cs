using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the game as a player would: the host as a child process, with a save folder of its own
    /// and a command script, returning what it printed.
    /// </summary>
    internal static class HostRun
    {
        public static readonly string Dir = Path.GetDirectoryName(typeof(Host.GameScene).Assembly.Location);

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
            using (Process process = Start(saveDir))
            {
                process.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
                process.StandardInput.Close();
                System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output + error.Result;
            }
        }

        public static Process Start(string saveDir)
        {
            ProcessStartInfo info = new ProcessStartInfo("dotnet");
            info.ArgumentList.Add(typeof(Host.GameScene).Assembly.Location);
            info.WorkingDirectory = Dir;
            info.Environment["GAME_DATA_DIR"] = saveDir;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            return Process.Start(info);
        }
    }

    /// <summary>
    /// The host kept open: commands go in as the player decides them from what it last showed.
    /// </summary>
    internal sealed class Session : IDisposable
    {
        private readonly Process m_process;

        public Session(string save)
        {
            m_process = HostRun.Start(save);
            m_process.StandardError.ReadToEndAsync();
        }

        /// <summary>
        /// Runs the commands and returns what they printed (an empty `frames 0` marks the end).
        /// </summary>
        public string Do(params string[] commands)
        {
            m_process.StandardInput.WriteLine(string.Join("\n", commands) + "\nframes 0");
            m_process.StandardInput.Flush();
            List<string> lines = new List<string>();
            while (true)
            {
                System.Threading.Tasks.Task<string> read = m_process.StandardOutput.ReadLineAsync();
                Assert.True(read.Wait(60000) && null != read.Result, "the host stopped answering");
                if (read.Result == "> frames 0")
                {
                    return string.Join("\n", lines) + "\n";
                }
                lines.Add(read.Result);
            }
        }

        public World World()
        {
            string[] parts = Do("world", "screen").Split("> screen\n");
            return Tests.World.Parse(parts[0], parts[1]);
        }

        /// <summary>
        /// Runs what the step gives for the world seen until done holds (at most 400 times); returns that world.
        /// </summary>
        public World Until(Func<World, bool> done, Func<World, string> step)
        {
            for (int i = 0; i < 400; ++i)
            {
                World w = World();
                if (done(w))
                {
                    return w;
                }
                Do(step(w).Split('\n'));
            }
            throw new Xunit.Sdk.XunitException("never came: " + Do("world", "screen"));
        }

        public void Dispose()
        {
            m_process.StandardInput.WriteLine("quit");
            m_process.StandardInput.Close();
            if (!m_process.WaitForExit(30000))
            {
                m_process.Kill();
            }
            m_process.Dispose();
        }
    }

    /// <summary>
    /// What the host's `world` printed (and `screen` with it, from a Session).
    /// </summary>
    internal class World
    {
        public List<Player> Players;
        public int Coins;
        public string Screen;
        public Player Role { get { return Players.Single(p => p.Role); } }

        public static World Parse(string world, string screen = null)
        {
            return new World
            {
                Players = Regex.Matches(world, "  (\\d+) \"(.*)\"( role)? form=(\\d) point=(\\d+) level=\\d+ state=(\\w+) pos=\\(([-\\d.]+),[-\\d.]+,([-\\d.]+)\\) scale=[\\d.]+ speed=(-?\\d+) kills=(\\d+) stamina=[\\d.]+ item=\\d+ model=(\\S*)")
                    .Select(m => new Player
                    {
                        Id = int.Parse(m.Groups[1].Value), Name = m.Groups[2].Value, Role = m.Groups[3].Success, Form = int.Parse(m.Groups[4].Value),
                        Point = int.Parse(m.Groups[5].Value), State = m.Groups[6].Value, X = float.Parse(m.Groups[7].Value, CultureInfo.InvariantCulture),
                        Z = float.Parse(m.Groups[8].Value, CultureInfo.InvariantCulture), Speed = int.Parse(m.Groups[9].Value),
                        Kills = int.Parse(m.Groups[10].Value), Model = m.Groups[11].Value,
                    }).ToList(),
                Coins = int.Parse(Regex.Match(world, "\\(coins (\\d+)\\)").Groups[1].Value),
                Screen = screen,
            };
        }
    }

    /// <summary>
    /// One player's line in `world`.
    /// </summary>
    internal class Player
    {
        public int Id;
        public string Name;
        public bool Role;
        public int Form;
        public int Point;
        public string State;
        public float X;
        public float Z;
        public int Speed;
        public int Kills;
        public string Model;
    }

    /// <summary>
    /// Reads what the host's `screen` command printed.
    /// </summary>
    internal static class Screen
    {
        /// <summary>
        /// The output of each `screen` command, in order.
        /// </summary>
        public static string[] All(string output)
        {
            return output.Replace("\r", "").Split("> screen\n").Skip(1).Select(s => s.Split("\n> ")[0] + "\n").ToArray();
        }

        /// <summary>
        /// The lines of one visible dialog, or null when it is not shown.
        /// </summary>
        public static string Dialog(string screen, string name)
        {
            Match match = Regex.Match(screen, "^" + name + "\n(  .*\n)*", RegexOptions.Multiline);
            return match.Success ? match.Value : null;
        }

        /// <summary>
        /// The text of the last visible label or input at a path ending in the widget's name, or null.
        /// </summary>
        public static string Text(string lines, string widget)
        {
            MatchCollection matches = Regex.Matches(lines, "\\b" + widget + " (?:\\(input )?\"([^\"]*)\"");
            return matches.Count == 0 ? null : matches[matches.Count - 1].Groups[1].Value;
        }
    }
}
