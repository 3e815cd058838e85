// Stand-in for the Unity engine: AudioSource and AudioClip (play state only; no sound)
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int frequency { get { return 44100; } }
        public int samples { get { return (int)(length * 44100); } }
    }

    public sealed class AudioSource : Behaviour
    {
        bool m_Playing;
        float m_Started;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying
        {
            get
            {
                if (m_Playing && !loop && clip != null && Time.unscaledTime - m_Started >= clip.length / Mathf.Max(0.01f, Mathf.Abs(pitch))) m_Playing = false;
                return m_Playing && enabled;
            }
        }
        public AudioClip lastOneShot { get; private set; }

        public void Play() { m_Playing = clip != null; m_Started = Time.unscaledTime; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { m_Playing = false; time = 0f; }
        public void Pause() { m_Playing = false; }
        public void UnPause() { m_Playing = clip != null; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
