// Stand-in for the Unity engine: Animator and Animation (keep parameters and played names; animate nothing but the registered events)
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public WrapMode wrapMode { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length;
        public bool IsName(string name) { return m_Name != null && (m_Name == name || m_Name.EndsWith("." + name)); }
        /// <summary>
        /// Always 1 here, unlike Unity, where this gives the progress through the current state.
        /// </summary>
        public float normalizedTime { get { return 1f; } }
        public float length { get { return m_Length; } }
        internal static readonly Dictionary<int, string> s_Hashes = new Dictionary<int, string>();
        public int fullPathHash
        {
            get
            {
                if (m_Name == null) return 0;
                // Built with string.GetHashCode, so these numbers do not match Unity's
                // Animator.StringToHash values. The table lets Play by hash find the name again.
                int h = ("Base Layer." + m_Name).GetHashCode();
                s_Hashes[h] = m_Name;
                return h;
            }
        }
        public int shortNameHash { get { return m_Name == null ? 0 : m_Name.GetHashCode(); } }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    // Animation events by state or clip name: playing one sends its messages to the animated object, unless it plays something else first.
    static class AnimationEvents
    {
        static readonly Dictionary<string, List<KeyValuePair<string, float>>> s_Events = new Dictionary<string, List<KeyValuePair<string, float>>>();
        static readonly Dictionary<Component, int> s_Plays = new Dictionary<Component, int>();

        internal static void Register(string stateOrClip, string method, float time)
        {
            if (!s_Events.ContainsKey(stateOrClip)) s_Events[stateOrClip] = new List<KeyValuePair<string, float>>();
            s_Events[stateOrClip].RemoveAll(e => e.Key == method);
            s_Events[stateOrClip].Add(new KeyValuePair<string, float>(method, time));
        }

        internal static void Reset() { s_Plays.Clear(); }

        internal static void Played(Component animated, string name)
        {
            int play;
            s_Plays.TryGetValue(animated, out play);
            s_Plays[animated] = ++play;
            List<KeyValuePair<string, float>> events;
            if (name == null || !s_Events.TryGetValue(name, out events)) return;
            foreach (KeyValuePair<string, float> e in events)
            {
                Engine.After(e.Value, () =>
                {
                    if (Object.Alive(animated) && s_Plays[animated] == play && animated.gameObject.activeInHierarchy)
                        animated.SendMessage(e.Key, SendMessageOptions.DontRequireReceiver);
                });
            }
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        readonly HashSet<string> m_Triggers = new HashSet<string>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public string lastState { get; private set; }

        public void Play(string stateName) { Enter(stateName); }
        /// <summary>
        /// The layer and normalized time are ignored here. Unity starts the state on that layer at
        /// that time.
        /// </summary>
        public void Play(string stateName, int layer) { Enter(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }
        /// <summary>
        /// Only a hash that fullPathHash returned earlier plays anything here. Unity accepts any
        /// state hash.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            string n;
            if (AnimatorStateInfo.s_Hashes.TryGetValue(stateNameHash, out n)) Enter(n);
        }
        public void CrossFade(string stateName, float transitionDuration) { Enter(stateName); }
        public void SetTrigger(string name)
        {
            m_Triggers.Add(name);
            AnimationEvents.Played(this, name);
        }
        void Enter(string stateName)
        {
            lastState = stateName;
            AnimationEvents.Played(this, stateName);
        }
        public void ResetTrigger(string name) { m_Triggers.Remove(name); }
        public bool IsTriggerSet(string name) { return m_Triggers.Contains(name); }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        /// <summary>
        /// The layer index is ignored and the length is fixed at 1, unlike Unity, which reports the
        /// state on that layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = lastState, m_Length = 1f }; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// Always false here, unlike Unity, which reports true while a clip plays. IsPlaying below
        /// does the same.
        /// </summary>
        public bool isPlaying { get { return false; } }
        public string lastPlayed { get; private set; }

        /// <summary>
        /// An unknown name adds a new state here, where Unity returns null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = m_States.Find(x => x.name == name);
                if (s == null)
                {
                    s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                    m_States.Add(s);
                }
                return s;
            }
        }

        public bool Play() { return Play(clip != null ? clip.name : lastPlayed); }
        /// <summary>
        /// Returns true for any non-null name, where Unity returns false when no such clip exists.
        /// </summary>
        public bool Play(string animation)
        {
            if (animation == null) return false;
            lastPlayed = animation;
            this[animation].enabled = true;
            AnimationEvents.Played(this, animation);
            return true;
        }
        public bool Play(string animation, PlayMode mode) { return Play(animation); }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { foreach (AnimationState s in m_States) s.enabled = false; }
        public void Stop(string name) { this[name].enabled = false; }
        public bool IsPlaying(string name) { return false; }
        /// <summary>
        /// Rewind and Sample do nothing here, while Unity resets and applies the animation.
        /// </summary>
        public void Rewind() { }
        public void Sample() { }
        public AnimationClip GetClip(string name) { return this[name].clip; }
        public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
        public int GetClipCount() { return m_States.Count; }
        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
    }
}

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public sealed class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float t = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
        }

        // cubic Hermite between the surrounding keys; clamped outside them
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            Keyframe last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
                    + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }
    }
}
