/*
 * Wraps the platform screen recording plugin in a singleton that tracks whether recording is under
 * way, so repeated StartRecord calls issue only one start. Init resets the flags.
 * StopAndDelayShowRecord stops at once and then, through a coroutine run on GameBehaviour's
 * instance, opens the share view one second later.
 */
using System.Collections;
using Client.Common;
using Common;
using norleTia.Platform;
using UnityEngine;

namespace Client.Game.LogicMoudle.ReplayKit
{
   
    class ReplayKitManager : Singleton<ReplayKitManager>
    {
        public bool IsSupportReplayKit
        {
            get { return m_isSupportReplayKit; }
        }

        public bool IsRecording
        {
            get { return m_isRecording; }
        }
        
        public void Init()
        {
            m_isSupportReplayKit = PluginToolWrapper.singleton.ReplayKit_IsSupport();
            m_isSupportReplayKit = false;
            m_isRecording = false;
        }

        public void StartRecord()
        {
            // A second start while recording returns without calling the plugin.
            if (m_isRecording)
                return;
            PluginToolWrapper.singleton.ReplayKit_StartRecord();
            m_isRecording = true;
        }

        public void StopRecord()
        {
            // Unlike StartRecord, this calls the plugin even when not recording.
            PluginToolWrapper.singleton.ReplayKit_StopRecord();
            m_isRecording = false;
        }

        public void ShowAndShareRecord()
        {
            PluginToolWrapper.singleton.ReplayKit_ShowAndShareRecord();
        }

        public void StopAndDelayShowRecord()
        {
            StopRecord();
            GameBehaviour.Instance.StartCoroutine(DelayShowAndShareRecord(1.0f));
        }

        private IEnumerator DelayShowAndShareRecord(float delaytime)
        {
            // WaitForSeconds uses scaled time, so the delay stretches or stalls if Time.timeScale
            // changes.
            yield return new WaitForSeconds(delaytime);
            ShowAndShareRecord();
        }


        
        //平台是否支持录制
        private bool m_isSupportReplayKit = false;
        //是否正在录制
        private bool m_isRecording = false;   
    }
}
