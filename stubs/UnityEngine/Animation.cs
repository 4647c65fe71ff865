// Stand-in for Unity's engine: legacy Animation, which records the clip now playing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// How a clip ends.
    /// </summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    /// <summary>
    /// When a queued clip starts.
    /// </summary>
    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 5,
    }

    /// <summary>
    /// A named clip; holds its length only.
    /// </summary>
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>
    /// The playback settings of one clip on one Animation.
    /// </summary>
    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get { return clip.name; } }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }
    }

    /// <summary>
    /// Plays named clips (from the prefab's comma list `clips`, the first being the default clip).
    /// There is no pose: it records which clip plays. A clip that does not loop ends after its length
    /// (1 s) divided by its speed, and the next queued clip then starts.
    /// </summary>
    public class Animation : Behaviour
    {
        private List<AnimationState> m_states = new List<AnimationState>();
        private List<string> m_queue = new List<string>();
        private AnimationState m_playing;
        private float m_fStartTime;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// The prefab's `clips` attribute: the clip names, comma separated.
        /// </summary>
        internal string[] clips
        {
            set
            {
                m_states.Clear();
                foreach (string name in value)
                {
                    AnimationClip c = new AnimationClip();
                    c.name = name;
                    AddClip(c, name);
                }
                clip = m_states.Count > 0 ? m_states[0].clip : null;
            }
        }

        /// <summary>
        /// The name of the clip playing now, or null.
        /// </summary>
        public string playingClip
        {
            get
            {
                Settle();
                return null == m_playing ? null : m_playing.name;
            }
        }

        public bool isPlaying { get { return null != playingClip; } }

        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in m_states)
                {
                    if (state.name == name)
                    {
                        return state;
                    }
                }
                return null;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = new AnimationState();
            state.clip = clip;
            m_states.Add(state);
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state = this[name];
            return null == state ? null : state.clip;
        }

        public bool Play()
        {
            return null != clip && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (null == state)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            m_queue.Clear();
            Start(state);
            return true;
        }

        public AnimationState PlayQueued(string animation)
        {
            return PlayQueued(animation, QueueMode.CompleteOthers);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue)
        {
            AnimationState state = this[animation];
            if (null == state)
            {
                return null;
            }
            if (queue == QueueMode.PlayNow || !isPlaying)
            {
                Start(state);
            }
            else
            {
                m_queue.Add(animation);
            }
            return state;
        }

        public void Stop()
        {
            m_queue.Clear();
            m_playing = null;
        }

        private void Start(AnimationState state)
        {
            m_playing = state;
            m_fStartTime = Time.time;
        }

        /// <summary>
        /// Ends the clips whose time is up and starts the queued ones in turn.
        /// </summary>
        private void Settle()
        {
            while (null != m_playing)
            {
                WrapMode mode = m_playing.wrapMode != WrapMode.Default ? m_playing.wrapMode : (wrapMode != WrapMode.Default ? wrapMode : m_playing.clip.wrapMode);
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever || m_playing.speed == 0f)
                {
                    return;
                }
                float end = m_fStartTime + m_playing.length / Math.Abs(m_playing.speed);
                if (Time.time < end)
                {
                    return;
                }
                m_playing = null;
                if (m_queue.Count > 0)
                {
                    AnimationState next = this[m_queue[0]];
                    m_queue.RemoveAt(0);
                    Start(next);
                    m_fStartTime = end;
                }
            }
        }

        internal override void OnActivated()
        {
            if (playAutomatically && null == m_playing && null != clip)
            {
                Play(clip.name);
            }
        }

        internal override void CopyFrom(Component original, Dictionary<Object, Object> map)
        {
            Animation from = (Animation)original;
            clip = from.clip;
            playAutomatically = from.playAutomatically;
            wrapMode = from.wrapMode;
            m_bEnabled = from.m_bEnabled;
            foreach (AnimationState s in from.m_states)
            {
                AnimationState state = new AnimationState();
                state.clip = s.clip;
                state.speed = s.speed;
                state.wrapMode = s.wrapMode;
                m_states.Add(state);
            }
        }
    }
}
