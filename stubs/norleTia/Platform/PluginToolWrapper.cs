// Stand-in for the phone SDK plug-in (ads, analytics, store rating, share sheet, screen recording, file reads), answering as a phone without a store account.
using System;
using System.IO;
using Common;
using Utility.Export;

namespace norleTia.Platform
{
    /// <summary>
    /// Analytics, rating and sharing are only logged; a rewarded video is always ready and counts
    /// as watched on the next frame; screen recording is not supported.
    /// </summary>
    public class PluginToolWrapper : Singleton<PluginToolWrapper>
    {
        private IXLog m_log = XLog.GetLog<PluginToolWrapper>();
        private Action m_watchRewardVideoAdSuccess = null;
        private bool m_bRewardVideoAdShown = false;

        public bool Init()
        {
            return true;
        }

        public void Update()
        {
            if (m_bRewardVideoAdShown)
            {
                m_bRewardVideoAdShown = false;
                if (null != m_watchRewardVideoAdSuccess)
                {
                    m_watchRewardVideoAdSuccess();
                }
            }
        }

        public bool FileExist(string path)
        {
            return File.Exists(path);
        }

        public byte[] OpenFile(string path)
        {
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        public void ToggleUMEvent(string eventId)
        {
            m_log.Debug("ToggleUMEvent:" + eventId);
        }

        public void ToggleUMEvent(string eventId, int value)
        {
            m_log.Debug("ToggleUMEvent:" + eventId + "," + value);
        }

        public void ToggleUMEventInFirst(string key, string eventId)
        {
            m_log.Debug("ToggleUMEventInFirst:" + key + "," + eventId);
        }

        public void LogBehaviour(int behaviourType)
        {
            m_log.Debug("LogBehaviour:" + behaviourType);
        }

        public bool HeyzapSDK_IsRewardVideoAdReady()
        {
            return true;
        }

        public void HeyzapSDK_LoadRewardVideoAd()
        {
        }

        public void HeyzapSDK_ShowRewardVideoAd()
        {
            m_log.Debug("HeyzapSDK_ShowRewardVideoAd");
            m_bRewardVideoAdShown = true;
        }

        public void RegisterHeyzapSDKWatchRewardVideoAdSuccessCallBack(Action callback)
        {
            m_watchRewardVideoAdSuccess = callback;
        }

        public void ShowRewardedInterstitial()
        {
            m_log.Debug("ShowRewardedInterstitial");
        }

        public void ShowSharePlatformList()
        {
            m_log.Debug("ShowSharePlatformList");
        }

        public void AppraiseInStore()
        {
            m_log.Debug("AppraiseInStore");
        }

        public bool ReplayKit_IsSupport()
        {
            return false;
        }

        public void ReplayKit_StartRecord()
        {
            m_log.Debug("ReplayKit_StartRecord");
        }

        public void ReplayKit_StopRecord()
        {
            m_log.Debug("ReplayKit_StopRecord");
        }

        public void ReplayKit_ShowAndShareRecord()
        {
            m_log.Debug("ReplayKit_ShowAndShareRecord");
        }
    }
}
