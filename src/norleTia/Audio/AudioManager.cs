/*
 * Plays looping music on one AudioSource and one-shot sounds on a second; Init creates both on one
 * object kept across scene loads. Clips load by name from Resources under Audio/. A clip that
 * fails to load is logged the first time its name is seen, and that play call then does nothing.
 * Before Init the play calls do nothing, but a mute setting is stored and applied when Init runs.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;
using Utility.Export;

namespace norleTia.Audio
{
    /// <summary>
    /// Plays music (looped) and sound effects from Resources "Audio/&lt;name&gt;". A missing clip is
    /// logged once per name and nothing is played.
    /// </summary>
    public class AudioManager : Singleton<AudioManager>
    {
        private const string AudioPath = "Audio/";

        private AudioSource m_music = null;
        private AudioSource m_sound = null;
        private bool m_bIsMuted = false;
        /// <summary>
        /// HashSet.Add returns false for a name it already holds, so each missing clip is logged
        /// once.
        /// </summary>
        private HashSet<string> m_missingClips = new HashSet<string>();
        private IXLog m_log = XLog.GetLog<AudioManager>();

        public bool IsMuted
        {
            get { return m_bIsMuted; }
            set
            {
                m_bIsMuted = value;
                // Checking m_music alone is enough because Init creates both sources together.
                if (null != m_music)
                {
                    m_music.mute = value;
                    m_sound.mute = value;
                }
            }
        }

        public void Init()
        {
            GameObject go = new GameObject("AudioManager");
            Object.DontDestroyOnLoad(go);
            m_music = go.AddComponent<AudioSource>();
            m_music.loop = true;
            m_sound = go.AddComponent<AudioSource>();
            IsMuted = m_bIsMuted;
        }

        public void PlayMusic(string name)
        {
            AudioClip clip = LoadClip(name);
            if (null == clip || null == m_music)
            {
                return;
            }
            m_music.clip = clip;
            m_music.Play();
        }

        public void StopMusic()
        {
            if (null != m_music)
            {
                m_music.Stop();
            }
        }

        public void Play(string name)
        {
            AudioClip clip = LoadClip(name);
            if (null == clip || null == m_sound)
            {
                return;
            }
            // PlayOneShot lets sounds overlap on one source, while PlayMusic replaces the music
            // clip.
            m_sound.PlayOneShot(clip);
        }

        private AudioClip LoadClip(string name)
        {
            AudioClip clip = Resources.Load<AudioClip>(AudioPath + name);
            if (null == clip && m_missingClips.Add(name))
            {
                m_log.Debug("No audio clip: " + name);
            }
            return clip;
        }
    }
}
