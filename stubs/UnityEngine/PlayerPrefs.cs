// Stand-in for Unity's engine: PlayerPrefs, kept in memory and in persistentDataPath/PlayerPrefs.xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace UnityEngine
{
    /// <summary>
    /// Saved key/value pairs. The file is read on first use and written on Save and when the application quits:
    /// &lt;PlayerPrefs&gt;&lt;Int key="…" value="…"/&gt;&lt;String …/&gt;&lt;/PlayerPrefs&gt;.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;

        private static string FilePath
        {
            // Unity keeps PlayerPrefs outside persistentDataPath in a per-platform store, such as
            // the registry on Windows or a plist on macOS; this stub reads and writes this single
            // XML file on every platform instead.
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.xml"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (null == s_values)
                {
                    s_values = new Dictionary<string, object>();
                    string path = FilePath;
                    if (File.Exists(path))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(path);
                        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                        {
                            XmlElement e = node as XmlElement;
                            if (null == e)
                            {
                                continue;
                            }
                            string key = e.GetAttribute("key");
                            string value = e.GetAttribute("value");
                            if (e.Name == "Int")
                            {
                                s_values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                s_values[key] = value;
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            if (Values.TryGetValue(key, out value) && value is T)
            {
                return (T)value;
            }
            return defaultValue;
        }

        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("PlayerPrefs");
            doc.AppendChild(root);
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string kind = pair.Value is int ? "Int" : "String";
                XmlElement e = doc.CreateElement(kind);
                e.SetAttribute("key", pair.Key);
                e.SetAttribute("value", Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
                root.AppendChild(e);
            }
            doc.Save(FilePath);
        }
    }
}
