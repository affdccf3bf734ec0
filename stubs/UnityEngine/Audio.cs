// Stand-in for the Unity engine: AudioSource and AudioListener keep their state; no sound is made.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_playing;
        float m_start;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool ignoreListenerPause { get; set; }
        public float time { get { return m_playing ? Time.time - m_start : 0f; } set { m_start = Time.time - value; } }

        /// <summary>True from Play until the clip's length has passed (for ever when it loops).</summary>
        public bool isPlaying
        {
            get { return m_playing && clip != null && (loop || Time.time - m_start < clip.length / (pitch == 0f ? 1f : pitch)); }
        }

        public void Play() { m_playing = true; m_start = Time.time; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { m_playing = false; }
        public void Pause() { m_playing = false; }
        public void UnPause() { m_playing = clip != null; }
        public void PlayOneShot(AudioClip oneShot) { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
