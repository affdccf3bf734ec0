/*
 * Runs a scene-persistent manager with one AudioSource for one-shot effects and one looping
 * AudioSource for music. It stores its own volume and mute values and copies them into
 * SoundPlayer's static globals, which pushes them to every SoundUnit. PlayFadeMusic only records a
 * target clip and fade durations. Update then advances the fade each frame: first a fade-out, then
 * the clip switch, then a fade-in. Update also drives SoundPlayer.Update so that finished units
 * get cleaned up. Weak, pause and activation changes act on the music source directly and leave
 * the stored volumes untouched.
 */
using UnityEngine;

//首先，您要处于游戏的开始场景。
//特别是给游戏引入了背景音乐后，背景音乐（都是长音乐）
//应该是由程序自销毁，这样背景音乐就不会突兀的中断了。
//第二，背景音乐，特殊音效多引入几个SoundMagager
namespace lannelio
{
    public class SoundManager : MonoBehaviour
    {
        float m_fSoundVolume;
        bool m_bSoundIsMute;
        private AudioSource m_SoundAudioSource;


        float m_fMusicVolume;
        bool m_bMusicIsMute;
        private AudioSource m_MusicAudioSource;

        float m_fFadeOutTime;
        float m_fFadeOutCountTime;
        float m_fFadeInTime;
        float m_fFadeInCountTime;
        float m_OldMusicVolume;
        AudioClip WantPlayAudio;
        bool m_bPause;
        const float m_bWeakTimeVolume = 0.3f;

        /// <summary>
        /// Looks the object up by name on every call and returns null, with a warning, when no
        /// object named SoundManager exists.
        /// </summary>
        static public SoundManager Instance()
        {
            GameObject SoundManangerobj = GameObject.Find("SoundManager");

            if (SoundManangerobj != null)
            {
                return SoundManangerobj.GetComponent<SoundManager>();
            }

            Debug.LogWarning("Error! can not find SoundMagager GameObject");
            return null;
        }

        /// <summary>
        /// Needs scene objects named soundAudioSource and musicAudioSource, each carrying an
        /// AudioSource. The volume and mute values they start with become this manager's stored
        /// values.
        /// </summary>
        void Awake()
        {
            DontDestroyOnLoad(this);
            m_SoundAudioSource = GameObject.Find("soundAudioSource").GetComponent<AudioSource>();
            m_SoundAudioSource.loop = false;
            m_SoundAudioSource.playOnAwake = false;
            m_fSoundVolume = m_SoundAudioSource.volume;
            m_bSoundIsMute = m_SoundAudioSource.mute;

            m_MusicAudioSource = GameObject.Find("musicAudioSource").GetComponent<AudioSource>();

            m_MusicAudioSource.loop = true;
            m_MusicAudioSource.playOnAwake = false;
            m_fMusicVolume = m_MusicAudioSource.volume;
            m_bMusicIsMute = m_MusicAudioSource.mute;

            // Adds the template AudioSource that SoundPlayer clones. The soundAudioSource object
            // is the one that gets cloned for every unit played without its own source.
            SoundPlayer.Initialize(GameObject.Find("soundAudioSource"));

            SoundPlayer.globalMusicMute = m_MusicAudioSource.mute;
            SoundPlayer.globalSoundMute = m_SoundAudioSource.mute;
            SoundPlayer.globalSoundVolumn = m_fSoundVolume;
            SoundPlayer.globalMusicVolumn = m_fMusicVolume;
        }

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Replaces both sources with new ones added to the listener's object and carries over the
        /// stored volume and mute. The old sources stay where they were and are no longer driven by
        /// this manager.
        /// </summary>
        public void SetAudioListener(AudioListener audioListener)
        {
            m_SoundAudioSource = null;
            m_MusicAudioSource = null;
            m_SoundAudioSource = audioListener.gameObject.AddComponent<AudioSource>();

            m_SoundAudioSource.loop = false;
            m_SoundAudioSource.playOnAwake = false;
            m_SoundAudioSource.volume = m_fSoundVolume;
            m_SoundAudioSource.mute = m_bSoundIsMute;

            m_MusicAudioSource = audioListener.gameObject.AddComponent<AudioSource>();

            m_MusicAudioSource.loop = true;
            m_MusicAudioSource.playOnAwake = false;
            m_MusicAudioSource.volume = m_fMusicVolume;
            m_MusicAudioSource.mute = m_bMusicIsMute;

            // Initialize returns at once when a template source already exists, as it does after
            // Awake.
            SoundPlayer.Initialize(GameObject.Find("soundAudioSource"));

            SoundPlayer.globalMusicMute = m_MusicAudioSource.mute;
            SoundPlayer.globalSoundMute = m_SoundAudioSource.mute;
            SoundPlayer.globalSoundVolumn = m_fSoundVolume;
            SoundPlayer.globalMusicVolumn = m_fMusicVolume;
        }

        public void PlaySound(AudioClip audioClip)
        {
            if (audioClip && m_SoundAudioSource != null)
            {
                m_SoundAudioSource.PlayOneShot(audioClip);
            }
        }

        //设为弱音状态
        public void SetWeak(bool bKind)
        {
            // With a stored music volume of 0 there is nothing to lower. Otherwise weak mode plays
            // at 30 percent, for example 0.8 becomes 0.24. m_fMusicVolume is not changed, so
            // SetWeak(false) restores the full level.
            if (m_fMusicVolume == 0)
            {
                return;
            }
            if (m_MusicAudioSource != null)
            {
                if (bKind)
                {
                    m_MusicAudioSource.volume = m_fMusicVolume * m_bWeakTimeVolume;
                }
                else
                {
                    m_MusicAudioSource.volume = m_fMusicVolume;
                }
            }
        }

        /// <summary>
        /// Pauses only when music is playing and not already paused here. It resumes only what this
        /// method paused, tracked by m_bPause.
        /// </summary>
        public void SetPause(bool bKind)
        {
            if (m_MusicAudioSource != null)
            {

                if (bKind && m_MusicAudioSource.isPlaying)
                {
                    if (bKind && !m_bPause)
                    {
                        m_MusicAudioSource.Pause();
                        m_bPause = true;
                    }
                }
                else if (!bKind && m_bPause)
                {
                    m_bPause = false;
                    m_MusicAudioSource.Play();
                }

            }
        }

        //渐变播放声乐,例如进入两个界面时渐变切换声乐
        public void PlayFadeMusic(AudioClip audioClip, float fFadeOutTime, float fFadeInTime)
        {
            // With no clip loaded yet there is nothing to fade out, so the new clip starts at once
            // at the current volume.
            if (audioClip != null && m_MusicAudioSource != null)
            {
                if (m_MusicAudioSource.clip == null)
                {
                    PlayMusic(audioClip);
                    return;
                }

                WantPlayAudio = audioClip;
                m_fFadeOutTime = fFadeOutTime;
                m_fFadeInTime = fFadeInTime;
                // The level to return to is saved only when above 0, so a call made while the
                // volume sits at 0 keeps the earlier saved level.
                if (m_MusicAudioSource.volume > 0)
                {
                    m_OldMusicVolume = m_MusicAudioSource.volume;
                }
                // A fade-out time of 0 switches the clip now. Update then runs only the fade-in,
                // if a fade-in time was set.
                if (m_fFadeOutTime == 0)
                {
                    PlayMusic(WantPlayAudio);
                }

            }
        }
        /// <summary>
        /// Asking for the clip already loaded does nothing, so the track keeps playing instead of
        /// restarting. Loop is forced on for every music clip.
        /// </summary>
        public void PlayMusic(AudioClip audioClip)
        {
            if (audioClip && m_MusicAudioSource != null)
            {
                if (m_MusicAudioSource.clip == audioClip)
                {
                    return;
                }

                if (m_MusicAudioSource.isPlaying)
                {
                    m_MusicAudioSource.Stop();
                }
                m_MusicAudioSource.clip = audioClip;
                m_MusicAudioSource.loop = true;
                m_MusicAudioSource.Play();


            }
        }


        public void StopSound()
        {
            if (m_SoundAudioSource != null)
            {
                m_SoundAudioSource.Stop();
            }
        }

        //在场景切换时，例如游戏界面
        public void RemoveMusic()
        {
            // Clearing the clip makes the next PlayFadeMusic start its clip directly, without a
            // fade.
            if (m_MusicAudioSource != null && m_MusicAudioSource.clip != null)
            {
                m_MusicAudioSource.Stop();
                m_MusicAudioSource.clip = null;
            }
        }

        /// <summary>
        /// Clamps the value to the range 0 to 1, so 1.5 is stored as 1 and -0.2 as 0. Setting the
        /// SoundPlayer global recomputes every unit's volume.
        /// </summary>
        public void SetSoundVolume(float volume)
        {
            if (volume < 0)
            {
                volume = 0;
            }
            if (volume > 1)
            {
                volume = 1;
            }

            m_fSoundVolume = volume;
            if (m_SoundAudioSource != null)
            {
                m_SoundAudioSource.volume = volume;
            }

            SoundPlayer.globalSoundVolumn = volume;
        }

        public float GetSoundVolume()
        {
            return m_fSoundVolume;
        }

        /// <summary>
        /// The stored flag changes only while a sound source exists, so with no source this call
        /// does not change what GetSoundIsMute returns.
        /// </summary>
        public void SetSoundMute(bool isMute)
        {
            if (m_SoundAudioSource != null)
            {
                m_bSoundIsMute = isMute;
                m_SoundAudioSource.mute = isMute;
                SoundPlayer.globalSoundMute = isMute;
            }
        }
        public bool GetSoundIsMute()
        {
            return m_bSoundIsMute;
        }

        public void SetMusicVolume(float volume)
        {
            if (volume < 0)
            {
                volume = 0;
            }
            if (volume > 1)
            {
                volume = 1;
            }

            m_fMusicVolume = volume;
            if (m_MusicAudioSource != null)
            {
                m_MusicAudioSource.volume = volume;
            }

            SoundPlayer.globalMusicVolumn = volume;
        }

        public float GetMusicVolume()
        {
            return m_fMusicVolume;
        }

        public void SetMusicMute(bool isMute)
        {
            if (m_MusicAudioSource != null)
            {
                m_bMusicIsMute = isMute;
                m_MusicAudioSource.mute = isMute;
                SoundPlayer.globalMusicMute = isMute;
            }
        }

        public bool GetMusicIsMute()
        {
            return m_bMusicIsMute;
        }

        /// <summary>
        /// Restores the stored mute choices that OnDeActive overrode, because OnDeActive mutes both
        /// sources without touching m_bMusicIsMute or m_bSoundIsMute.
        /// </summary>
        public void OnActive()
        {
            if (m_MusicAudioSource != null && m_SoundAudioSource != null)
            {
                m_MusicAudioSource.mute = m_bMusicIsMute;
                m_SoundAudioSource.mute = m_bSoundIsMute;

                SoundPlayer.globalMusicMute = m_MusicAudioSource.mute;
                SoundPlayer.globalSoundMute = m_SoundAudioSource.mute;
            }
        }
        public void OnDeActive()
        {
            if (m_MusicAudioSource != null && m_SoundAudioSource != null)
            {
                m_MusicAudioSource.mute = true;
                m_SoundAudioSource.mute = true;

                SoundPlayer.globalMusicMute = m_MusicAudioSource.mute;
                SoundPlayer.globalSoundMute = m_SoundAudioSource.mute;
            }

        }

        // Update is called once per frame
        public void Update()
        {
            // Removes finished auto-destroy units. The two volume assignments after it each re-run
            // the volume update over all units on every frame.
            SoundPlayer.Update();

            SoundPlayer.globalSoundVolumn = m_fSoundVolume;
            SoundPlayer.globalMusicVolumn = m_fMusicVolume;

            // A fade-out takes precedence, and a fade-in begins only once the fade-out has
            // finished.
            if (m_fFadeOutTime != 0)
            {
                m_fFadeOutCountTime += Time.deltaTime;
                if (m_fFadeOutCountTime >= m_fFadeOutTime)
                {//渐变outTime阶段已经过去

                    m_fFadeOutTime = 0;
                    m_fFadeOutCountTime = 0;
                    if (m_MusicAudioSource != null)
                    {
                        // At the end of the fade-out the volume drops to 0.1 when a fade-in will
                        // follow, or goes straight back to the saved level. PlayMusic then swaps
                        // the clip, and does nothing if the target equals the current clip.
                        m_MusicAudioSource.volume = m_fFadeInTime != 0 ? 0.1f : m_OldMusicVolume;
                    }

                    PlayMusic(WantPlayAudio);

                }
                else
                {
                    if (m_MusicAudioSource != null)
                    {
                        // Linear fade: with a saved level of 0.8 and a 2 s fade-out, after 0.5 s
                        // the volume is 0.8 - 0.8*0.5/2 = 0.6.
                        m_MusicAudioSource.volume = m_OldMusicVolume - m_OldMusicVolume * m_fFadeOutCountTime / m_fFadeOutTime;

                    }
                }
            }
            else
            {
                if (m_fFadeInTime != 0)
                {
                    m_fFadeInCountTime += Time.deltaTime;
                    if (m_fFadeInCountTime >= m_fFadeInTime)
                    {//渐变inTime阶段已经过去

                        m_fFadeInTime = 0;
                        m_fFadeInCountTime = 0;

                        if (m_MusicAudioSource != null)
                        {
                            m_MusicAudioSource.volume = m_OldMusicVolume;
                        }


                    }
                    else
                    {
                        if (m_MusicAudioSource != null)
                        {

                            // Linear rise from 0: with a saved level of 0.8 and a 1 s fade-in,
                            // after 0.25 s the volume is 0.2, and at the end it is set to exactly
                            // 0.8.
                            m_MusicAudioSource.volume = (m_OldMusicVolume * m_fFadeInCountTime / m_fFadeInTime);
                        }
                    }
                }

            }
        }

    }
}
