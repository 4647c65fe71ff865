/*
 * Loads a pool of names from a text file, taking each non-blank trimmed line as one name. It hands
 * the names out at random and removes each name it returns.
 */
using Common;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Client.Data
{
    class NameConfigMgr : Singleton<NameConfigMgr>
    {              
        /// <summary>
        /// ReadFile is the only thing that fills this list and GetRandomName the only thing that
        /// shrinks it. ListName exposes this same list, so outside edits change the pool.
        /// </summary>
        private List<string> m_listNames = new List<string>();

        /// <summary>
        /// 读取名字列表配置
        /// </summary>
        public bool Init()
        {            
            //将配置文件从Resources包中移到Download包
            string file = UnityAssetEx.Export.ResourceManager.GetFullPath("config/names.txt");
            // Returns false when opening or reading the file throws; any lines read before the
            // failure stay in the pool.
            return ReadFile(file);
        }

        public List<string> ListName
        {
            get { return m_listNames; }
        }
        /// <summary>
        /// 随机一个人名并把人名移除
        /// </summary>
        /// <returns></returns>
        public string GetRandomName()
        {
            if (m_listNames.Count <= 0)
            {                
                return "";
            }

            // Random.Range with int bounds excludes the upper bound, so index runs from 0 to
            // Count-1. Example: with 3 names, index is 0, 1 or 2.
            int index = UnityEngine.Random.Range(0, m_listNames.Count);

            string name = m_listNames[index];
            // Remove deletes the first equal entry, so a name listed twice in the file can be
            // returned again later.
            m_listNames.Remove(name);

            return name;
        }

        // read file
        public bool ReadFile(string file)
        {
            bool result = true;
            try
            {
                using (Stream inStream = CustomFileReader.OpenFile(file))
                {
                    using (StreamReader reader = new StreamReader(inStream))
                    {
                        string line = null;
                        while ((line = reader.ReadLine()) != null)
                        {
                            line = line.Trim();

                            if (line.Length > 0)
                            {
                                // Names are appended, so calling Init or ReadFile again adds a
                                // second copy of each name.
                                m_listNames.Add(line);
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                XLog.Log.Fatal(e.ToString());
                result = false;
            }

            return result;
        }

    }
}
