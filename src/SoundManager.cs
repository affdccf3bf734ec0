/*
 * Holds the game's audio clips and hands playback to lannelio.SoundManager. One-shot effects go to
 * PlaySound and background tracks go to PlayMusic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Dolphin_MainSoundMgr : MonoBehaviour
{
    //BETion
    public AudioClip BET_SE;

    //BGM
    public AudioClip MAIN_BGM;

    //Wheel Symbol
    public AudioClip WHEEL_START;
    public List<AudioClip> WHEEL_BGM;
    public List<AudioClip> WHEEL_STOP;

	//Symbol playing
	public AudioClip LINE;
	public AudioClip RESULT_BIG;
	public AudioClip RESULT_MEDIUM;
	public AudioClip RESULT_SMALL;

	public AudioClip BONUS_EFFECT;
	public AudioClip WILD_EFFECT;
    public AudioClip YOU_WIN;

    //Fever effect
    public AudioClip FEVER_APPEAR;
    public AudioClip FEVER_GET;
    public AudioClip FEVER_WIN;
	public AudioClip FEVER_BGM;
	public AudioClip FEVER_NUM_SHOW;
	public AudioClip FEVER_BTN;
    public AudioClip BONUS_GET;

	int m_iWheelIndex = 0;
	void Start()
	{
		enabled = false;
	}

	/// <summary>
	/// A null clip is ignored. volume is used only when isBGM is true, and it is set before the
	/// music starts.
	/// </summary>
	public void Play(AudioClip clip, bool isBGM = false, float volume = 0.5f)
	{
		if (clip != null)
		{
			if (!isBGM)
			{
				lannelio.SoundManager.Instance().PlaySound(clip);
			}
			else
			{
				lannelio.SoundManager.Instance().SetMusicVolume(volume);
				lannelio.SoundManager.Instance().PlayMusic(clip);
			}
		}
	}

	public void StopSound()
	{
		lannelio.SoundManager.Instance().StopSound();
	}

	public void StopMusic()
    {
        lannelio.SoundManager.Instance().RemoveMusic();
    }

	/// <summary>
	/// Each call plays the next WHEEL_BGM track in turn. With three clips, successive calls play 0,
	/// 1, 2, 0. The list needs at least one clip.
	/// </summary>
	public void PlayWheelBGM()
	{
		lannelio.SoundManager.Instance().PlayMusic(WHEEL_BGM[m_iWheelIndex]);
		// The volume is set after the track starts, unlike in Play.
		lannelio.SoundManager.Instance().SetMusicVolume(0.6f);
		m_iWheelIndex++;
		if (m_iWheelIndex >= WHEEL_BGM.Count) { m_iWheelIndex = 0; }
	}
}
