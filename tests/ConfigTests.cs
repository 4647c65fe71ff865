/*
 * Checks that config loading turns elements under Root/Config of the shipped config file into the
 * matching ConfigData fields, comparing them with values the test reads itself through
 * XmlDocument. One test runs the shared singleton's Init twice, the second time under a German
 * culture, so a decimal-comma locale must parse floats the same way. The other test loads a copy
 * with a bad number through its own ConfigManager. It expects the error in stdout, with fields
 * read before the bad value kept and later ones left at their defaults.
 */
using System.Globalization;
using System.IO;
using System.Xml;
using Config;
using UnityAssetEx.Export;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ConfigManager reads config/config.xml into MyConfigData.
    /// </summary>
    public class ConfigTests
    {
        /// <summary>
        /// Resolved once; both tests read the same shipped file that ConfigManager loads.
        /// </summary>
        private static readonly string s_configFile = ResourceManager.GetFullPath("config/config.xml");

        [Fact]
        public void InitReadsEachKindOfValue()
        {
            ConfigManager.singleton.Init();
            ConfigData data = ConfigManager.singleton.MyConfigData;
            XmlDocument doc = new XmlDocument();
            doc.Load(s_configFile);
            XmlNode config = doc.SelectSingleNode("Root/Config");

            Assert.Equal(uint.Parse(config["playeraicount"].InnerText), data.PlayerAICount);
            Assert.Equal(int.Parse(config["gametime"].InnerText), data.GameTime);
            // Expected floats are parsed with the invariant culture, so they do not depend on the
            // test machine's locale.
            Assert.Equal(float.Parse(config["attackturndurarion"].InnerText, CultureInfo.InvariantCulture), data.AttackTurnDuration);
            Assert.Equal(float.Parse(config["recovervalue"].InnerText, CultureInfo.InvariantCulture), data.RecoverAddSpeedValue);
            // These two are compared as raw strings, so the loader must keep their text unparsed.
            Assert.Equal(config["watchadcoinduration"].InnerText, data.WatchADCoinDuration);
            Assert.Equal(config["winnamecolor"].InnerText, data.winNameColor);

            // a device whose locale writes a decimal comma reads the same values
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                ConfigManager.singleton.Init();
            }
            finally
            {
                // Restored in finally so a throwing Init cannot leave later tests running under
                // de-DE.
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal(float.Parse(config["flyduration"].InnerText, CultureInfo.InvariantCulture), ConfigManager.singleton.MyConfigData.FlyDuration);
        }

        [Fact]
        public void MalformedNumberIsLoggedAndStopsTheLoad()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(s_configFile);
            doc.SelectSingleNode("Root/Config/flyduration").InnerText = "fast";
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            doc.Save(file);

            // A fresh manager rather than the singleton, so the broken load cannot change the
            // config other tests read.
            ConfigManager manager = new ConfigManager();
            string output = InProcess.Printed(() => manager.LoadXml(file));
            // Deleted before the asserts, so a failing assert still leaves no temporary file
            // behind.
            File.Delete(file);

            Assert.Contains("ERROR ConfigManager: System.FormatException", output);
            // gametime is expected loaded, while flyduration, afterflyduration and
            // watchadcoinduration are expected untouched (0, 0 and null), so the load must stop at
            // the bad value rather than skip it.
            Assert.Equal(int.Parse(doc.SelectSingleNode("Root/Config/gametime").InnerText), manager.MyConfigData.GameTime);
            Assert.Equal(0f, manager.MyConfigData.FlyDuration);
            Assert.Equal(0f, manager.MyConfigData.AfterFlyDuration);
            Assert.Null(manager.MyConfigData.WatchADCoinDuration);
        }
    }
}
