// Stand-in for Unity's engine: AudioSource and AudioClip, silent, recording what is played.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A sound asset; holds its name and length only.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    /// <summary>
    /// Plays nothing aloud. It records every clip it was asked to play (playedClips, oldest first);
    /// a clip that does not loop counts as playing for its length.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float m_fStartTime;
        private bool m_bPlaying = false;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public List<string> playedClips { get; private set; } = new List<string>();

        public bool isPlaying
        {
            get
            {
                if (m_bPlaying && !loop && null != clip && Time.time >= m_fStartTime + clip.length)
                {
                    m_bPlaying = false;
                }
                return m_bPlaying && null != clip;
            }
        }

        public void Play()
        {
            if (null == clip)
            {
                return;
            }
            playedClips.Add(clip.name);
            m_bPlaying = true;
            m_fStartTime = Time.time;
        }

        public void Stop()
        {
            m_bPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (null != clip)
            {
                playedClips.Add(clip.name);
            }
        }

        internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
        {
            base.CopyFrom(original, map);
            playedClips = new List<string>();
            m_bPlaying = false;
        }
    }
}
