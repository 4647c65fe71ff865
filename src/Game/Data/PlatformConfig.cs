/*
 * Reads the platform identifiers AppleAppId and GameId from config/platform.xml and keeps them as
 * strings. Init opens and parses the file, then hands the document to OnLoadFinishEventHandler.
 * That handler scans the direct children of the Root element and stores the text of the matching
 * tags. Both values stay empty strings until a load succeeds, and errors are logged as fatal
 * rather than thrown.
 */
using Common;
using System;
using System.Xml;
using Utility;

namespace Game.Data
{
    public class PlatformConfig : Singleton<PlatformConfig>
    {
        #region 成员变量
        /// <summary>
        /// Stays empty until Init finds the matching tag, so readers get an empty string before or
        /// without a successful load.
        /// </summary>
        private string m_strAppleAppId = string.Empty;                    // AppleAppId
        private string m_strGameId = string.Empty;                        // GameId

        private Utility.Export.IXLog m_log = XLog.GetLog<PlatformConfig>();
        #endregion

        #region 属性
        /// <summary>
        /// AppleAppId
        /// </summary>
        public string AppleAppId
        {
            get
            {
                return m_strAppleAppId;
            }
        }

        /// <summary>
        /// GameId
        /// </summary>
        public string GameId
        {
            get
            {
                return m_strGameId;
            }
        }
        #endregion        

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            string file = "config/platform.xml";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                //将配置文件从Resources包中移到Download包
                using (System.IO.Stream stream = Client.Data.CustomFileReader.OpenFile(UnityAssetEx.Export.ResourceManager.GetFullPath(file)))
                {
                    xmlDoc.Load(stream);
                }

                // Runs only when parsing succeeded; a load error jumps to the catch and skips it.
                OnLoadFinishEventHandler(xmlDoc);
            }
            catch (Exception ex)
            {
                m_log.Fatal(ex.ToString());
            }
        }

        #region OnLoadFinishEventHandler   加载成功的回调
        private void OnLoadFinishEventHandler(XmlDocument xmlDoc)
        {
            if (null == xmlDoc)
            {
                return;
            }

            try
            {
                // If the document has no Root element, xRoot is null and the loop throws; the
                // catch below logs it.
                XmlNode xRoot = xmlDoc.SelectSingleNode("Root");

                foreach (XmlNode xConfigNode in xRoot.ChildNodes)
                {
                    // Tag names are lower-cased, so AppleAppId, appleappid and APPLEAPPID all
                    // match. Comment and text nodes have names such as #comment and #text, so they
                    // fall to default.
                    string xmlTag = xConfigNode.Name.ToLower();
                    switch (xmlTag)
                    {
                        case "appleappid":
                            // A repeated tag overwrites the earlier value, so the last one in the
                            // file wins.
                            m_strAppleAppId = xConfigNode.InnerText;
                            break;
                        case "gameid":
                            m_strGameId = xConfigNode.InnerText;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_log.Fatal(ex.ToString());
            }
        }
        #endregion
    }
}
