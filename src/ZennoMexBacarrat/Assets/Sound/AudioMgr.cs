/*
 * Keeps one audio component with three AudioSource objects, one for each eAudioType value, created
 * under the main entry object the first time Instance is read. Clips are looked up by name through
 * ResourceManager using the filePath pattern, and each result is cached in audioList. Short
 * effects go through PlayOneShot on the sound or special channel. Background music goes through
 * SetMusicPlay, which stores the request in a CAudioContent and passes it to the waitMusicPlay
 * coroutine; that coroutine then sets up and starts the background source. Mute, stop and pause
 * work directly on the source array, indexed by the enum.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;

public class AudioMgr : MonoBehaviour
{
	private static AudioMgr instance;
	public enum eAudioType
	{
		eAT_Sound,
		eAT_BGSource,
		eAT_Special
	};
	/// <summary>
	/// The index is the eAudioType cast to int: 0 for sound, 1 for background music, 2 for special
	/// effects, so the length must stay equal to the enum's three values.
	/// </summary>
	public static AudioSource[] SoundSource = new AudioSource[3];
	public static AudioListener Listener;

	//　Create Instance
	public static void CreateInstance()
	{
		// Returning early stops a repeated call from adding another set of source objects.
		if(instance != null)
		{
			DebugConsole.LogWarning("WARNING: AudioMgr already has an instance! " + "METHOD: " + MethodBase.GetCurrentMethod());
			return;
		}

		GameObject AssembleManager = SetMainEntryName.GetMainEntryObj();

		// An AudioMgr already on the main entry object is reused before a new one is added.
		instance = AssembleManager.GetComponent<AudioMgr>();
		if (instance == null)
		{
			instance = AssembleManager.AddComponent<AudioMgr>();
		}

		//Default Source
		GameObject DefaultParent = new GameObject("AudioSource");
		DefaultParent.transform.parent = AssembleManager.transform;
		SoundSource[0] = DefaultParent.AddComponent<AudioSource>();
		DefaultParent.tag = "AudioSource";
		Listener = DefaultParent.GetComponent<AudioListener>();
		if (Listener == null)
		{
			Listener = DefaultParent.AddComponent<AudioListener>();
		}

		//BG
		GameObject BackGroundSource = new GameObject("BackGroundMusic");
		BackGroundSource.transform.parent = AssembleManager.transform;
		SoundSource[1] = BackGroundSource.AddComponent<AudioSource>();

		//Special FX
		GameObject SPAudioSource = new GameObject("SPAudioSource");
		SPAudioSource.transform.parent = AssembleManager.transform;
		SoundSource[2] = SPAudioSource.AddComponent<AudioSource>();
		DefaultParent.tag = "AudioSource";

		if (instance == null)
		{
			DebugConsole.LogError("ERROR: AudioMgr failed to create an instance! "  + "METHOD: " + MethodBase.GetCurrentMethod());
		}
	}

	/// <summary>
	/// The component and its sources are built on the first read.
	/// </summary>
	public static AudioMgr Instance
	{
		get
		{
			if (instance == null)
			{
				AudioMgr.CreateInstance ();
			}

			return instance;
		}
	}

	private WWW downloadMusic = null;

	public string path; //resources path

	public AudioClip myMusicClip = null;
	public Dictionary<string,AudioClip> audioList = new Dictionary<string,AudioClip>();


	CAudioContent _ac = new CAudioContent();
	public string filePath = "Audio/{0}";
	public string fileListName = "Audio";

	/// <summary>
	/// On a macOS player the path goes two folders above the data folder, and on a Windows player
	/// one folder above; other platforms keep the data path unchanged.
	/// </summary>
	void Start()
	{
		audioList = new Dictionary<string,AudioClip>();
		//get path
		path = Application.dataPath;
		if (Application.platform == RuntimePlatform.OSXPlayer) {
			path += "/../../";
		} else if (Application.platform == RuntimePlatform.WindowsPlayer) {
			path += "/../";
		}
		Debug.Log("path:" + path);
	}

	// Register with ViewModel
	public void RegisterWithViewModel()
	{

	}

	public void PreLoadMusic()
	{

	}

	public void TestPlayMusicByLoad()
	{

	}

	//背景音樂
	public void SetMusicPlay(string oMusicName, float _fStartTime,bool bLoop)
	{
        // This works because the coroutine is started by its string name. Stopping it first means
        // only the latest music request gets applied.
        StopCoroutine("waitMusicPlay");

		_ac._fStartTime = _fStartTime;
        _ac._oName = oMusicName;
        _ac._loop = bLoop;
		
		// For example, "lobby" becomes "Audio/lobby".
		string filePatha = String.Format(filePath, oMusicName);
	

		AudioClip bgmCli = null;

		// Whatever LoadResource returns is stored under the name. Add runs only after ContainsKey
		// is false, so it never hits a duplicate key.
		if(audioList.ContainsKey(oMusicName))
		{
			bgmCli = audioList[oMusicName];
		}
		else
		{
			bgmCli = ResourceManager.LoadResource<AudioClip>(fileListName,filePatha);
			audioList.Add(oMusicName,bgmCli);
		}
		
		// The coroutine reads its clip from this field, not from its argument.
		myMusicClip = bgmCli;

        StartCoroutine("waitMusicPlay",_ac);
	}

	public float GetNowPlayTime(eAudioType _type)
	{
		return SoundSource[(int)_type].time;
	}

	IEnumerator waitMusicPlay(CAudioContent ac)
	{
		
		AudioClip clip = null;
		
		clip = myMusicClip; 
		
		Debug.Log("waitMusicPlay clip:" + clip);

        while (clip == null)
		{
			yield return null;
		}
		
		float fWaitTime = 0.0f;
		
		if(ac._fStartTime == 0.0f)
		{
			fWaitTime = 0.0f;
		}
        // The wait time works out to the requested start offset, so 12.5 starts the track 12.5
        // seconds in.
        fWaitTime = ac._fStartTime + fWaitTime;

		// This path always uses the background channel.
		SetMusicPlay (eAudioType.eAT_BGSource, clip, ac._loop, fWaitTime);

		yield return null;
	}

	public void PlayOneShot(string audioName,eAudioType channel = eAudioType.eAT_Sound)
	{
		string filePatha = String.Format(filePath, audioName);
		AudioClip bgmCli = null;
		
		if(audioList.ContainsKey(audioName))
		{
			bgmCli = audioList[audioName];
		}
		else
		{
			bgmCli = ResourceManager.LoadResource<AudioClip>(fileListName,filePatha);
			audioList.Add(audioName,bgmCli);
		}
		
		PlayOneShot(bgmCli, channel);
	}

	public void PlayOneShot(AudioClip _clip,eAudioType channel = eAudioType.eAT_Sound)
	{	
		// A null clip is ignored without a message. The background channel is refused and only
		// logged.
		if(_clip != null)
		{
			if(channel == eAudioType.eAT_Sound)
			{
				SoundSource[(int)eAudioType.eAT_Sound].PlayOneShot(_clip);
			}
			else if(channel == eAudioType.eAT_Special)
			{
				SoundSource[(int)eAudioType.eAT_Special].PlayOneShot(_clip);
			}
			else
			{
				Debug.Log("PlayOneShot - Wrong Channel : " + channel); 
			}			
		}
	}

	public void PlayPokerDeal()
	{
		PlayOneShot("BJ_Pokor_Start",eAudioType.eAT_Sound);
	}

	public void PlaySingleChip()
	{
		PlayOneShot("BJ_one chip",eAudioType.eAT_Sound);
	}

	public void PlayMutipleChip()
	{
		PlayOneShot("BJ_All_chips",eAudioType.eAT_Sound);
	}

	//背景音樂
	public void SetMusicPlay(eAudioType _type,AudioClip _clip, bool _loop, float _fStartTime)
	{
		// The offset is set after the clip, so it applies to the new clip when Play starts.
		SoundSource[(int)_type].clip = _clip;
		SoundSource[(int)_type].loop = _loop;
        SoundSource[(int)_type].time = _fStartTime;

		SoundSource[(int)_type].Play();
	}

	public AudioClip GetSound(string oSoundID)
	{
		return downloadMusic.audioClip;
	}

	public void SetMuteSound(bool flag)
	{
		// Sound and special effects share one mute switch; music has its own.
		SoundSource[(int)eAudioType.eAT_Sound].mute = flag;
		SoundSource[(int)eAudioType.eAT_Special].mute = flag;
	}	
	public void SetMuteMusic(bool flag)
	{
		SoundSource[(int)eAudioType.eAT_BGSource].mute = flag;
	}
		
	public void StopMusic(eAudioType _type)
	{
		// Casting to bool is Unity's existence check, so a destroyed source is skipped.
		if ((bool)SoundSource[(int)_type])
			SoundSource[(int)_type].Stop();
	}

	public void PauseMusic(eAudioType _type,bool bPause)
	{
		if ((bool)SoundSource[(int)_type])
		{
			if(bPause)
			{
				SoundSource[(int)_type].Pause();
			}
			else
			{
				SoundSource[(int)_type].Play();
			}
		}
	}
}
