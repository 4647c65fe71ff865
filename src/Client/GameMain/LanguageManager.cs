/*
 * Returns localized text from DataStringManager, looked up either by numeric id or by description
 * key. When no entry exists, both lookups log an error and return the empty string. The Chinese
 * text is returned only on Simplified Chinese systems. Every other system language gets the
 * English text, Traditional Chinese included.
 */
using Common;
using Game;
using UnityEngine;
using Utility.Export;

namespace Client.GameMain
{
    class LanguageManager : Singleton<LanguageManager>
    {
       private IXLog m_log = XLog.GetLog<LanguageManager>();

        public string GetLabelById(int labelId)
        {
            DataString labelData = DataStringManager.Instance.GetDataById(labelId);

            if (null == labelData)
            {
                m_log.Error("标签ID: " + labelId + " 未填写。");
                return string.Empty;
            }

            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseSimplified:
                    return labelData.Chinese;
            
                case SystemLanguage.ChineseTraditional:
                    return labelData.English;
            
                case SystemLanguage.English:
                    return labelData.English;
            }

            //默认返回英文
            return labelData.English;
        }

        /// <summary>
        /// The cast does not check its range, so ids above int.MaxValue wrap to negative ints
        /// before the lookup.
        /// </summary>
        public string GetLabelById(uint labelId)
        {
            return GetLabelById((int)labelId);
        }

        /// <summary>
        /// 通过描述ID得到其内容
        /// </summary>
        /// <param name="desc">描述ID</param>
        public string GetLabelByDesc(string desc)
        {
            DataString labelData = DataStringManager.Instance.GetDataByDesc(desc);

            if (null == labelData)
            {
                m_log.Error("描述ID: " + desc + "内容 未填写。");
                return string.Empty;
            }

            switch (Application.systemLanguage)
            {
                case SystemLanguage.ChineseSimplified:
                    return labelData.Chinese;

                case SystemLanguage.ChineseTraditional:
                    return labelData.English;

                case SystemLanguage.English:
                    return labelData.English;
            }

            //默认返回英文
            return labelData.English;
        }
    }
}
