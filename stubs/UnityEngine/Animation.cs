// Stand-in for the Unity engine: legacy Animation. The clips' states keep their time and speed and
// Play enables the named one; nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }

        /// <summary>Poses the object as the clip has it at the time: there is no pose to set here.</summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class AnimationState
    {
        internal AnimationState(AnimationClip clip) { this.clip = clip; }

        public AnimationClip clip { get; }
        public string name { get { return clip.name; } }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;

        public float normalizedTime
        {
            get { return clip.length > 0f ? time / clip.length : 0f; }
            set { time = value * clip.length; }
        }
    }

    public enum PlayMode { StopSameLayer, StopAll }

    public class Animation : Behaviour, IEnumerable
    {
        // The clips set on the component, as in the Animation inspector.
        [SerializeField] private AnimationClip[] m_animations = new AnimationClip[0];
        private List<AnimationState> m_states;

        private List<AnimationState> States
        {
            get
            {
                if (m_states == null)
                {
                    m_states = new List<AnimationState>();
                    foreach (AnimationClip clip in m_animations) m_states.Add(new AnimationState(clip));
                }
                return m_states;
            }
        }

        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip { get; set; }

        public AnimationState this[string name] { get { return States.Find(state => state.name == name); } }

        public bool Play() { return clip != null && Play(clip.name); }

        /// <summary>Stops the other states and enables the named one; false when there is no such clip.</summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (clip != null && animation == clip.name && !States.Exists(state => state.clip == clip)) States.Add(new AnimationState(clip));
            AnimationState played = this[animation];
            if (played == null) return false;
            foreach (AnimationState state in States) state.enabled = state == played;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in States)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public IEnumerator GetEnumerator() { return States.GetEnumerator(); }
    }
}
