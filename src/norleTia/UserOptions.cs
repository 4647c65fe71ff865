/*
 * Per-user options held in a lazily created singleton and persisted as XML under
 * Application.persistentDataPath. The first access to Singleton builds the instance and loads the
 * file; any exception while loading is logged as fatal, leaving the values read so far and the
 * defaults for the rest. SaveUserConfig writes every option back as an element with id and value
 * attributes, the same layout LoadUserConfig reads. Callers change options through the properties
 * and must call SaveUserConfig themselves to keep them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Xml;

namespace norleTia
{
    public class UserOptions
    {
        private static UserOptions s_instance = null;
        public static UserOptions Singleton
        {
            get
            {
                // Creation is not locked, so the singleton assumes single-threaded access.
                if (s_instance == null)
                {
                    s_instance = new UserOptions();
                    s_instance.Init();
                }
                return s_instance;
            }
        }

        private const string UserConfigFile = "config/user/useroptionscfg.xml";

        /// <summary>
        /// True once a config file exists and has been opened, even if no element in it is read.
        /// </summary>
        private bool m_bHasSet = false;
        public bool HasSet
        {
            get { return m_bHasSet; }
        }

        private string m_strUserId;
        public string UserId
        {
            get { return m_strUserId; }
            set { m_strUserId = value;}
        }

		private bool m_bMuteSound = false;
        public bool MuteSound
        {
            get { return m_bMuteSound; }
            set { m_bMuteSound = value; }
        }

        private Utility.Export.IXLog m_log = XLog.GetLog<UserOptions>();

        private int m_nPlayerId = 0;
        public int PlayerId
        {
            get { return m_nPlayerId; }
            set { m_nPlayerId = value; }
        }

        /// <summary>
        /// Defaults to the time this object was created, which is kept when the file has no
        /// firstlogintime entry.
        /// </summary>
        private DateTime m_dateTimeFirstLogin = DateTime.Now;
        public DateTime FirstLoginTime
        {
            get { return m_dateTimeFirstLogin; }
            set { m_dateTimeFirstLogin = value; }
        }

        /// <summary>
        /// The returned set is the live one, so callers add reached steps to it directly and they
        /// are written on the next save.
        /// </summary>
        private HashSet<int> m_hashSetStepId = new HashSet<int>();
        public HashSet<int> ReachedStepId
        {
            get { return m_hashSetStepId; }
        }

        public void Init()
        {
            try
            {
                LoadUserConfig();
            }
            catch (System.Exception e)
            {
                m_log.Fatal(e.ToString());
            }
        }

        //将设置好的用户信息保存至XML文件
        public void SaveUserConfig()
        {
            // For example, with a persistent path of /data this becomes
            // /data/config/user/useroptionscfg.xml.
            string strFileName = string.Format("{0}/{1}", Application.persistentDataPath, UserConfigFile);
            string strDirectoryPath = Path.GetDirectoryName(strFileName);
            if (!Directory.Exists(strDirectoryPath))
            {
                Directory.CreateDirectory(strDirectoryPath);
            }

            XmlDocument xmlDoc = new XmlDocument();
            XmlDeclaration decl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            xmlDoc.AppendChild(decl);

            //创建子元素<root></root>
            XmlElement xmlEle = xmlDoc.CreateElement("root");
            xmlDoc.AppendChild(xmlEle);

            //创建子子元素<element id="" value=""></element>
            XmlElement userIdNode = xmlDoc.CreateElement("element");
            userIdNode.SetAttribute("id", "userid");
            userIdNode.SetAttribute("value", m_strUserId);
            xmlEle.AppendChild(userIdNode);

            XmlElement muteSoundNode = xmlDoc.CreateElement("element");
            muteSoundNode.SetAttribute("id", "mutesound");
            // The flag is stored as 0 or 1, matching the integer check in LoadUserConfig.
            muteSoundNode.SetAttribute("value", (!m_bMuteSound ? 0 : 1).ToString());
            xmlEle.AppendChild(muteSoundNode); 

            XmlElement playerIdNode = xmlDoc.CreateElement("element");
            playerIdNode.SetAttribute("id", "playerid");
            playerIdNode.SetAttribute("value", m_nPlayerId.ToString());
            xmlEle.AppendChild(playerIdNode);

            XmlElement firstLoginTimeNode = xmlDoc.CreateElement("element");
            firstLoginTimeNode.SetAttribute("id", "firstlogintime");
            // Written as local time without an offset, e.g. 2000-01-02 03:04:05, which
            // DateTime.Parse reads back in LoadUserConfig.
            firstLoginTimeNode.SetAttribute("value", m_dateTimeFirstLogin.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
            xmlEle.AppendChild(firstLoginTimeNode);

            XmlElement stepIdsNode = xmlDoc.CreateElement("element");
            stepIdsNode.SetAttribute("id", "stepids");

            string stepIds = string.Empty;
            // Ids are joined with commas in set order, so a set holding 3 and 7 becomes "3,7"; an
            // empty set writes an empty value.
            foreach (int stepId in m_hashSetStepId)
            {
                if (string.IsNullOrEmpty(stepIds))
                {
                    stepIds += stepId.ToString();
                }
                else
                {
                    stepIds = string.Format("{0},{1}", stepIds, stepId.ToString());
                }
            }
            stepIdsNode.SetAttribute("value", stepIds);
            xmlEle.AppendChild(stepIdsNode);

            // Save replaces any existing file at this path.
            xmlDoc.Save(strFileName);
        }

        //解析XML文件中的用户信息
        private void LoadUserConfig()
        {
            string strFileName = string.Format("{0}/{1}", Application.persistentDataPath, UserConfigFile);
            // Without a file nothing is loaded and HasSet stays false.
            if (false == File.Exists(strFileName)) return;

            using (XmlReader reader = XmlReader.Create(strFileName))
            {
                if (null == reader)
                {
                    return;
                }
                m_bHasSet = true;
                while (reader.Read())
                {
                    if (reader.Name == "element" && reader.NodeType == XmlNodeType.Element)
                    {
                        // Id matching ignores case because the id is lowered; unknown ids fall
                        // through to the default branch.
                        string key = reader.GetAttribute("id").ToLower();
                        string strValue = reader.GetAttribute("value");
                        switch (key)
                        {
                            case "userid":
                                m_strUserId = strValue;
                                break;
                            case "mutesound":
                                // Any non-zero number counts as muted; a value that is not a
                                // number throws and stops the load at this element.
                                m_bMuteSound = (Convert.ToInt32(strValue) == 0 ? false : true);
                                break;
                            case "playerid":
                                m_nPlayerId = Convert.ToInt32(strValue);
                                break;
                            case "firstlogintime":
                                m_dateTimeFirstLogin = DateTime.Parse(strValue);
                                break;
                            case "stepids":
                                // Empty entries are dropped, so an empty value or a trailing comma
                                // adds no step; ids are added to what the set already holds.
                                foreach (string stepId in strValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    m_hashSetStepId.Add(Convert.ToInt32(stepId));
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }
}
