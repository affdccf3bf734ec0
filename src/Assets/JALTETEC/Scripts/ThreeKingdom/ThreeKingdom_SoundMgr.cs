/*
 * Holds the game's audio clips as inspector fields and plays them through the
 * lannelio.SoundManager singleton. Each Sound_ method picks one clip and passes it to Play. Play
 * sends music to PlayMusic, sends everything else to PlaySound, and skips unassigned clips. Win
 * levels 1 to 3 and the fever and bonus BGMs take the music route, while win level 0, the voices
 * and the hit sounds play as one-shot sounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThreeKingdom_SoundMgr : MonoBehaviour
{
    public AudioClip acMain_StartSpinBGM;
    public AudioClip acMain_StartSpinVoice;
    public AudioClip acMain_SpinResultBonus;
    /// <summary>
    /// Indexed by the argument of Sound_WinLine; entry 0 also serves as the info-open sound.
    /// </summary>
    public List<AudioClip> acMain_LienSnd;
    public AudioClip acMain_EffBomBomBom;
    public AudioClip acMain_WinLevel_0;
    public AudioClip acMain_WinLevel_1;
    public AudioClip acMain_WinLevel_2;
    public AudioClip acMain_WinLevel_3;
    public AudioClip acMain_BigWinNumber;
    public AudioClip acMain_BigWinNumber2;// 取得高額獎項
    
    public AudioClip acFever_BGM;
    public AudioClip acFever_EntrySound;
    public AudioClip acFever_EntryWord;
    public AudioClip acFever_SameSymbol;

    public AudioClip acBonus_BGM;
    public AudioClip acBonus_EntrySound;
    public AudioClip acBonus_EntryWord;
    public AudioClip acBonus_MoveStepSnd;
    public AudioClip acBonus_MoveStepStop;
    public AudioClip acBonus_HitNormal;
    public AudioClip acBonus_HitExit;
    public AudioClip acBonus_HitStage1;
    public AudioClip acBonus_HitStage2;

    public AudioClip acInfo_Close;

    public AudioClip acBetSound;

    private int m_iWheelIndex = 0;

    /// <summary>
    /// A null clip is skipped, so leaving an inspector slot empty silences that sound without an
    /// error.
    /// </summary>
    public void Play(AudioClip clip, bool isBGM = false)
    {
        if (clip != null)
        {
            if (!isBGM)
            {
                lannelio.SoundManager.Instance().PlaySound(clip);
            }
            else
            {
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

    // Use this for initialization
    void Start()
    {
        // Turns off this component's per-frame callbacks; the public methods still work because
        // callers invoke them directly.
        enabled = false;
    }

    public void PlayWheelBGM()
    {
        ++m_iWheelIndex;
    }

    public void Sound_MainSpinBGM()
    {
        // Starts the spin music and the spin voice together, with the voice played as a one-shot
        // sound.
        Play(acMain_StartSpinBGM, true);
        Play(acMain_StartSpinVoice, false);
    }

    public void Sound_WinLine(int nAddTimes)
    {
        // nAddTimes must be 0..Count-1; outside that range the list indexer throws before Play's
        // null check is reached.
        Play(acMain_LienSnd[nAddTimes], false);
    }

    public void Sound_SpinToBonus()
    {
        Play(acMain_SpinResultBonus, false);
    }

    public void Sound_WinLevel0()
    {
        Play(acMain_WinLevel_0, false);
    }

    public void Sound_WinLevel1()
    {
        // Levels 1 to 3 go through PlayMusic, unlike level 0, which plays as a one-shot sound.
        Play(acMain_WinLevel_1, true);
    }

    public void Sound_WinLevel2()
    {
        Play(acMain_WinLevel_2, true);
    }

    public void Sound_WinLevel3()
    {
        Play(acMain_WinLevel_3, true);
    }

    public void Sound_AutoPlayMainWin()
    {
    }

    public void Sound_BigWinNumber()
    {
        Play(acMain_BigWinNumber, false);
    }
    public void Sound_BigWinNumber2()
    {
        Play(acMain_BigWinNumber2, false);
    }

    public void Sound_BomBomBom()
    {
        Play(acMain_EffBomBomBom, false);
    }

    public void Sound_EntryFeverSound()
    {
        Play(acFever_EntrySound, false);
    }

    public void Sound_EntryFeverWord()
    {
        Play(acFever_EntryWord, false);
    }

    public void Sound_FeverSameSymbol()
    {
        Play(acFever_SameSymbol, false);
    }

    public void Sound_FeverBGM()
    {
        Play(acFever_BGM, true);
    }

    public void Sound_EntryBonusSound()
    {
        Play(acBonus_EntrySound, false);
    }

    public void Sound_EntryBonusWord()
    {
        Play(acBonus_EntryWord, false);
    }

    public void Sound_BonusBGM()
    {
        Play(acBonus_BGM, true);
    }

    public void Sound_BonusMoveStep()
    {
        Play(acBonus_MoveStepSnd, false);
    }

    public void Sound_BonusMoveStop()
    {
        Play(acBonus_MoveStepStop, false);
    }

    public void Sound_BonusHitNormal()
    {
        Play(acBonus_HitNormal, false);
    }

    public void Sound_BonusHitExit()
    {
        Play(acBonus_HitExit, false);
    }

    public void Sound_BonusHitStage1()
    {
        Play(acBonus_HitStage1, false);
    }

    public void Sound_BonusHitStage2()
    {
        Play(acBonus_HitStage2, false);
    }

    public void Sound_Info_Enable()
    {
        // Reuses the first line-win clip, so acMain_LienSnd needs at least one entry or the
        // indexer throws.
        Play(acMain_LienSnd[0], false);
    }

    public void Sound_Info_Disable()
    {
        Play(acInfo_Close, false);
    }

    public void Sound_Bet()
    {
        Play(acBetSound, false);
    }
}
