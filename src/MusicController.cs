/*
 * Loads three background music files asynchronously at Start and polls each frame until each clip
 * is available. It then chooses the betting track from the round number and passes playback to
 * GameEngine. The volume and mute setters only store values on this component.
 */
using System;
using System.Diagnostics;
using SicBo3D;
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public enum musicName
    {
        BGM1,
        BGM2,
        BGM3,
    }

    private float volume = 0;
    private bool isMute = false;
    public float defaultVolume;
    public bool defaultMute;

    public AudioClip[] music;

    AudioSource m_MusicAudioSource;

    void Awake()
    {
        // m_MusicAudioSource stays null when no object named "musicAudioSource" exists.
        if (GameObject.Find("musicAudioSource") != null)
        {
            m_MusicAudioSource = GameObject.Find("musicAudioSource").GetComponent<AudioSource>();
        }
    }

    bool isPlayBettingMusic = false;
    void Start()
    {
        // Replaces any clips assigned in the inspector with three empty slots filled by the
        // downloads.
        music = new AudioClip[3];
        for (int i = 0; i < music.Length; i++)
        {
            string path;

            if (Application.isWebPlayer == false)
            {
                path = @"file://" + Application.dataPath + @"/Sound/background" + (i + 1) + @".ogg";
            }
            else
            {
                path = Application.dataPath + @"/Sound/background" + (i + 1) + @".ogg";
            }

            wwwList[i] = new WWW(path);
        }
    }

    WWW[] wwwList = new WWW[3];
    int PlayMusicCount = -1;

    void Update()
    {
        for (int i = 0; i < music.Length; i++)
        {
            // A slot is filled only once its download has finished without error. A ready clip is
            // re-fetched as non-3D and non-streaming, and its WWW is disposed and cleared. A clip
            // that is not ready stays in the slot, which is then no longer polled because it is
            // non-null.
            if (music[i] == null && wwwList[i] != null && wwwList[i].isDone && wwwList[i].error == null)
            {
                music[i] = wwwList[i].audioClip;

                if (music[i] != null && music[i].isReadyToPlay)
                {
                    music[i] = wwwList[i].GetAudioClip(false, false);
                    wwwList[i].Dispose();
                    wwwList[i] = null;
                }
            }
        }

        if (PlayMusicCount != -1)
        {
            try
            {
            }
            catch
            {
                UnityEngine.Debug.Log("Music Error");
                m_MusicAudioSource.volume = 0.4f;
                m_MusicAudioSource.Stop();
                GameEngine.Instance().PlayMusic(music[PlayMusicCount]);
            }
        }
    }

    private void SetMusicPause(bool bKind)
    {
        GameEngine.Instance().SetMusicPause(bKind);
    }

    public void PlayMusicBetting()
    {
        // Nothing happens until a GameEngine instance exists.
        if (GameEngine.Instance() == null)
            return;

        // Rounds cycle through the tracks two at a time: round 7 gives 7 % 6 / 2 = 0, and round 10
        // gives 4 / 2 = 2.
        UInt32 index = SicBo3DGameClient.SicBo_Game_Betting.m_uiRoundNo % 6 / 2;

        // The track changes only when it differs from the current one and its clip has loaded.
        // Otherwise the current music keeps playing.
        if (index != PlayMusicCount && music[index] != null)
        {
            if (GameEngine.Instance() != null)
            {
                GameEngine.Instance().PlayFadeMusic(music[index], 4f, 2f);
            }

            PlayMusicCount = (int)index;
            isPlayBettingMusic = true;
        }
    }

    public void PlayMusicNoMoreBet()
    {
        // Acts only after betting music has started. Clearing the flag makes repeated calls do
        // nothing until the next betting track.
        if (isPlayBettingMusic == false)
            return;

        isPlayBettingMusic = false;

        if (GameEngine.Instance() != null)
        {
            GameEngine.Instance().PlayMusic(music[(int)musicName.BGM2]);
        }
    }

    public void SetDefaultAudioParameters()
    {
        this.volume = defaultVolume;
        this.isMute = defaultMute;
    }

    public void SetAudioParameters(float volume, bool isMute)
    {
        this.volume = volume;
        this.isMute = isMute;
    }

    public void SetVolume(float volume)
    {
        this.volume = volume;
    }

    public void SetMute(bool isMute)
    {
        this.isMute = isMute;
    }
}
