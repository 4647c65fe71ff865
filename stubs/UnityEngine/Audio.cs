// Stand-in for Unity's engine: AudioSource and AudioClip, silent, recording what is played.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A sound asset; holds its name only.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays nothing aloud. It records every clip it was asked to play (playedClips, oldest first).
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public List<string> playedClips { get; private set; } = new List<string>();

        public void Play()
        {
            if (null != clip)
            {
                playedClips.Add(clip.name);
            }
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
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
        }
    }
}
