/*
 * Plays each sound request on its own clone of a template GameObject, with a SoundUnit component
 * added to that clone. SoundPlayer keeps all live units in a static list. Its global volume and
 * mute setters recompute every unit's volume. Its Update removes units that have finished and are
 * marked auto-destroy. A SoundUnit's audible volume is its own volume times the matching global
 * volume times a fade scale, or 0 when muted. SoundPlayer.Initialize must run with a GameObject
 * before any request that gives no source of its own, because that template is what gets cloned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace lannelio
{
    /// <summary>
    /// Each unit wraps the AudioSource on its cloned object and remembers its key and clip, so
    /// SoundPlayer can find it by either one.
    /// </summary>
    public class SoundUnit : MonoBehaviour
    {
        private bool m_beAutoDestroy;
        private AudioSource m_audiSource;
        private AudioClip m_clip;

        private int m_key;
        private bool m_beMusic;
        private float m_volumn;
        private bool m_bePause;
        private float m_volumnScale;

        /// <summary>
        /// These values hold until Initialize. A volume and fade scale of 1 leave the global volume
        /// unchanged.
        /// </summary>
        public SoundUnit()
            : base()
        {
            m_key = -1;
            m_clip = null;
            m_audiSource = null;
            m_bePause = false;

            m_volumn = 1f;
            m_volumnScale = 1f;

            m_beAutoDestroy = true;
        }

        public void Initialize(bool beAutoDestroy, int key, AudioClip clip, AudioSource src,
            bool isMusic, float volumn)
        {
            // Only the first call takes effect, because the source is non-null afterwards.
            if (null != m_audiSource)
            {
                return;
            }
            m_key = key;
            m_clip = clip;
            m_audiSource = src;
            m_beMusic = isMusic;
            m_volumn = volumn;
            m_bePause = false;

            m_beAutoDestroy = beAutoDestroy;
        }

        public int key { get { return m_key; } }
        public AudioClip audioClip { get { return m_clip; } }
        public bool isPlaying
        {
            get
            {
                if (null == m_audiSource)
                {
                    return false;
                }
                // A paused unit counts as playing, so SoundPlayer.Update does not destroy it while
                // it waits to resume.
                if (m_bePause)
                {
                    return true;
                }
                return m_audiSource.isPlaying;
            }
        }
        public bool isAutoDestroy { get { return m_beAutoDestroy; } }

        /// <summary>
        /// Example: a unit volume of 0.5, a global volume of 0.9 and a fade scale of 1 give 0.45.
        /// The music globals are used for music units and the sound globals for the rest. The
        /// source must already be set.
        /// </summary>
        public void UpdateUnitVolumn()
        {
            float globalVolumn = m_beMusic ? SoundPlayer.globalMusicVolumn : SoundPlayer.globalSoundVolumn;
            bool globalMute = m_beMusic ? SoundPlayer.globalMusicMute : SoundPlayer.globalSoundMute;

            // Whenever beWindowFocus is true, every unit is set to 0 regardless of its own mute
            // flag.
            if (SoundPlayer.beWindowFocus)
            {
                globalMute = true;
            }

            if (globalMute)
            {
                m_audiSource.volume = 0;
            }
            else
            {
                m_audiSource.volume = m_volumn * globalVolumn * m_volumnScale;
            }
        }

        public void Play(bool beLoop)
        {
            if (null == m_audiSource || null == m_clip)
            {
                return;
            }
            // Starting playback cancels any partial fade scale and clamps the unit volume to the
            // range 0 to 1, for example 1.3 becomes 1.
            m_volumnScale = 1f;
            if (m_volumn > 1f)
            {
                m_volumn = 1f;
            }
            else if (m_volumn < 0f)
            {
                m_volumn = 0f;
            }
            m_audiSource.clip = m_clip;
            m_audiSource.loop = beLoop;
            UpdateUnitVolumn();

            m_audiSource.Play();
            m_bePause = false;
        }

        public void Pause()
        {
            if (null == m_audiSource)
            {
                return;
            }
            // Pauses only a source that is currently playing, so pausing a stopped unit leaves it
            // eligible for cleanup.
            if (m_audiSource.isPlaying)
            {
                m_audiSource.Pause();
                m_bePause = true;
            }
        }

        /// <summary>
        /// Needs an initialized source. The unit stays in SoundPlayer's list, and an auto-destroy
        /// unit is removed on the next SoundPlayer.Update because it no longer plays.
        /// </summary>
        public void Stop()
        {
            m_volumnScale = 1f;
            m_bePause = false;
            m_audiSource.Stop();
        }

        public void Fadeout(float durationSeconds)
        {
            // A duration of zero or less is ignored, so the sound keeps playing.
            if (durationSeconds <= 0f)
            {
                return;
            }
            StartCoroutine(FadeOutCoroutine(durationSeconds, true));
        }

        /// <summary>
        /// Waits one frame, then lowers the fade scale linearly. Lerp clamps t, so the scale
        /// reaches exactly 0 once the time elapsed covers the duration. Example: with a 2 s fade,
        /// after 0.5 s the scale is 0.75.
        /// </summary>
        IEnumerator FadeOutCoroutine(float duration, bool autoDestroy)
        {
            yield return null;
            float timeElapsed = 0;
            float initScale = 1f;
            while (true)
            {
                timeElapsed += Time.deltaTime;
                float t = timeElapsed / duration;
                float newScale = Mathf.Lerp(initScale, 0f, t);
                m_volumnScale = newScale;
                UpdateUnitVolumn();
                if (newScale <= 0)
                {
                    break;
                }
                yield return null;
            }
            Stop();
            if (autoDestroy)
            {
                Stop();
            }
        }
    }

    public class SoundPlayer
    {
        /// <summary>
        /// Key given to units by the overloads that take no key of their own.
        /// </summary>
        public const int DEFAULT_KEY = 0xFFFB;
    

        /// <summary>
        /// Holds every unit created by Play; SoundPlayer.Update is the only place that removes one.
        /// </summary>
        private static List<SoundUnit> m_unitList = new List<SoundUnit>();

        private static AudioSource m_defaultAudioSource;

        /// <summary>
        /// These globals start at 0.9 until SoundManager copies its own values into them.
        /// </summary>
        private static float m_globalSoundVolumn = 0.9f;
        private static float m_globalMusicVolumn = 0.9f;

        private static bool m_beGlobalSoundMute = false;
        private static bool m_beGlobalMusicMute = false;

        private static bool m_beWindowFocus = false;

        /// <summary>
        /// Throws on a null object. Only the first successful call adds the template source, set to
        /// full volume.
        /// </summary>
        public static void Initialize(GameObject obj)
        {
            if (null == obj)
            {
                throw new System.Exception(
                    "[EXCEPTION] SoundPlayer::Initailzie input obj is null!");
            }
            if (m_defaultAudioSource != null)
            {
                return;
            }

            m_defaultAudioSource = obj.AddComponent<AudioSource>();
            m_defaultAudioSource.volume = 1;
        }

        public static void Update()
        {
            // The loop runs backwards so RemoveAt does not shift unvisited entries. Units that are
            // not auto-destroy stay in the list for reuse.
            for (int i = m_unitList.Count - 1; i >= 0; --i)
            {
                if (!m_unitList[i].isPlaying &&
                    m_unitList[i].isAutoDestroy)
                {
                    SoundUnit unit = m_unitList[i];
                    m_unitList.RemoveAt(i);
                    Object.Destroy(unit.gameObject);
                }
            }
        }

        /// <summary>
        /// Uses the given source as the template and turns off auto-destroy. A repeat call for the
        /// same clip therefore restarts the existing unit instead of cloning a new one.
        /// </summary>
        public static void PlaySound(int key, AudioSource src)
        {
            if (src == null)
            {
                return;
            }
            Play(key, src.clip, src.volume, src.loop, false, src, false);

        }

        public static void PlaySound(AudioClip clip)
        {
            Play(DEFAULT_KEY, clip);
        }

        public static void PlaySound(AudioSource src)
        {

            if (src == null)
            {
                return;
            }
            Play(DEFAULT_KEY, src.clip, src.volume, src.loop, false, src, false);

        }

        public static void PlaySound(int key, AudioClip clip)
        {
            Play(key, clip);
        }

        public static void PlaySound(int key, AudioClip clip, float volumn)
        {
            Play(key, clip, volumn);
        }

        public static void PlaySound(int key, AudioClip clip, float volumn, bool beLoop)
        {
            Play(key, clip, volumn, beLoop);
        }

        public static void PlayMusic(AudioClip clip)
        {
            // Plays once on the default template, and the unit is removed after it ends.
            Play(DEFAULT_KEY, clip, 1f, false, true, null, true);
        }
        public static void PlayMusic(AudioSource src)
        {
            if (src == null)
            {
                return;
            }
            Play(DEFAULT_KEY, src.clip, src.volume, src.loop, true, src, false);
        }

        public static void PlayMusic(int key, AudioSource src)
        {
            if (src == null)
            {
                return;
            }
            Play(key, src.clip, src.volume, src.loop, true, src, false);
        }

        public static void PlayMusic(int key, AudioClip clip)
        {
            Play(key, clip, 1f, false, true);
        }

        public static void PlayMusic(int key, AudioClip clip, float volumn)
        {
            Play(key, clip, volumn, false, true, null, true);
        }
        public static void PlayMusic(int key, AudioClip clip, float volumn, bool beLoop)
        {
            Play(key, clip, volumn, beLoop, true);
        }
        public static void PlayMusic(int key, AudioClip clip, float volumn, bool beLoop, AudioSource audioSource)
        {
            Play(key, clip, volumn, beLoop, true, audioSource, false);
        }

        static private void Play(int key, AudioClip clip,
            float volumn = 1f, bool beLoop = false, bool isMusic = false,
            AudioSource audioSource = null, bool beAutoDestroy = true)
        {
            if(clip == null)
            {
                return;
            }
                
            // Reuse path: with an explicit source and auto-destroy off, the first unit holding the
            // same clip is stopped and replayed. It loops according to audioSource.loop, not
            // beLoop.
            if (null != audioSource)
            {
                if (false == beAutoDestroy)
                {
                    for (int i = 0; i < m_unitList.Count; ++i)
                    {
                        if (m_unitList[i].audioClip == clip)
                        {
                            m_unitList[i].Stop();
                            m_unitList[i].Play(audioSource.loop);
                            return;
                        }
                    }
                }
            }


            AudioSource srcSetting = (null == audioSource) ?
                m_defaultAudioSource : audioSource;

            // Clones the whole template GameObject at the origin. The new unit plays through the
            // AudioSource found on that clone.
            GameObject obj = Object.Instantiate(srcSetting.gameObject,
                Vector3.zero, Quaternion.identity) as GameObject;
            if (null == obj)
            {
                throw new System.Exception(
                    string.Format("[EXCEPTION] SoundPlayer::Play - Object.instantitate " +
                    "failed! key({0}), clip({1})", key, clip.ToString()));
            }
            // Caps non-looping copies of a clip. When more than 10 units already hold the clip,
            // for example an 11th still in the list, the new clone is destroyed and nothing plays.
            // Finished units still count until Update removes them.
            if (beLoop == false)
            {
                int num = 0;
                for (int i = 0; i < m_unitList.Count; ++i)
                {
                    if (m_unitList[i].audioClip == clip)
                    {
                        ++num;
                    }
                }
                if (num > 10)
                {
                    Object.Destroy(obj);
                    return;
                }
            }
            SoundUnit unit = obj.AddComponent<SoundUnit>();
            unit.Initialize(beAutoDestroy, key, clip, obj.GetComponent<AudioSource>(), isMusic, volumn);
            m_unitList.Add(unit);
            unit.Play(beLoop);


        }

        /// <summary>
        /// Pauses every unit with that key, not just the first one.
        /// </summary>
        static public void Pause(int key)
        {
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].key == key)
                {
                    m_unitList[i].Pause();
                }
            }
        }

        static public void Stop(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].audioClip == clip)
                {
                    m_unitList[i].Stop();
                }
            }
        }

        /// <summary>
        /// Matches units by the clip of the given source, not by the source itself.
        /// </summary>
        static public void Stop(AudioSource src)
        {
            if (src == null)
            {
                return;
            }
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].audioClip == src.clip)
                {
                    m_unitList[i].Stop();
                }
            }
        }

        static public void Stop(int key)
        {
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].key == key)
                {
                    m_unitList[i].Stop();
                }
            }
        }

        static public void StopAll()
        {
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                m_unitList[i].Stop();
            }
        }

        static public void Fadeout(int key, float durationSeconds)
        {
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].key == key)
                {
                    m_unitList[i].Fadeout(durationSeconds);
                }
            }
        }

        static public void Fadeout(AudioClip clip, float durationSeconds)
        {
            if (clip == null)
            {
                return;
            }
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].audioClip == clip)
                {
                    m_unitList[i].Fadeout(durationSeconds);
                }
            }
        }

        static public void Fadeout(AudioSource src, float durationSeconds)
        {
            if (src == null)
            {
                return;
            }
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].audioClip == src.clip)
                {
                    m_unitList[i].Fadeout(durationSeconds);
                }
            }
        }

        /// <summary>
        /// Reports only the first unit found with that clip.
        /// </summary>
        static public bool isPlaying(AudioClip clip)
        {
            if (clip == null)
            {
                return false;
            }
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].audioClip == clip)
                {
                    return m_unitList[i].audio.isPlaying;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the source of the first unit holding the clip, or null when no unit does.
        /// </summary>
        static public AudioSource GetAudioSource(AudioClip clip)
        {
            if (clip == null)
            {
                return null;
            }
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                if (m_unitList[i].audioClip == clip)
                {
                    return m_unitList[i].audio;
                }
            }
            return null;
        }

        /// <summary>
        /// Each global setter calls this, so every assignment walks the whole unit list once.
        /// </summary>
        private static void _UpdateAllVolumn()
        {
            for (int i = 0; i < m_unitList.Count; ++i)
            {
                m_unitList[i].UpdateUnitVolumn();
            }
        }

        // properties
        static public float globalSoundVolumn
        {
            get
            {
                return m_globalSoundVolumn;
            }
            set
            {
                m_globalSoundVolumn = value;
                _UpdateAllVolumn();
            }
        }

        static public float globalMusicVolumn
        {
            get
            {
                return m_globalMusicVolumn;
            }
            set
            {
                m_globalMusicVolumn = value;
                _UpdateAllVolumn();
            }
        }

        static public bool globalSoundMute
        {
            get
            {
                return m_beGlobalSoundMute;
            }
            set
            {
                m_beGlobalSoundMute = value;
                _UpdateAllVolumn();
            }
        }

        static public bool globalMusicMute
        {
            get
            {
                return m_beGlobalMusicMute;
            }
            set
            {
                m_beGlobalMusicMute = value;
                _UpdateAllVolumn();
            }
        }

        /// <summary>
        /// Setting this to true silences every unit through UpdateUnitVolumn.
        /// </summary>
        static public bool beWindowFocus
        {
            get
            {
                return m_beWindowFocus;
            }
            set
            {
                m_beWindowFocus = value;
                _UpdateAllVolumn();
            }
        }
    }

}
