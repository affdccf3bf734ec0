/*
 * Loads every sound effect at Start by downloading one file per soundsName entry, matched by
 * position. Update polls until each clip is available. PlaySoundName passes the named clip to
 * GameEngine, except the two chip-move sounds, which play inspector-assigned WavSounds.
 */
using System.Diagnostics;
using SicBo3D;
using UnityEngine;

public class SoundsController : MonoBehaviour
{
    //名稱對應的音效列舉
    public enum soundsName
    {
        /// <summary>
        /// Each value is an index into sounds, wwwList and the name table in Start, so the order
        /// here must match that table.
        /// </summary>
        PlaceYourBet,		//*00 開始下注			0
        ChipAdd,				//*01 籌碼投下				1
        ChipHeap,			//*02 籌碼疊起			2
        ChipReduce,		//*03 籌碼投下（退回）				3
        ChipSelect1,			//*04 選取籌碼				4
        ChipSelect2,			//*05 選取籌碼				5
        ChipSelect3,	    //*06 選取籌碼				6
        Select,				//*07 Button　Click	  7
        ChipClear,			//*08 清除籌碼				8
        Time5,				//*09 剩餘時間5秒			9
        Time0,				//*10 下注時間結束		10
        NoMoreBet,		//*11 Nomorebet			11
        YouWin,      //*12 玩家中獎						12
        Win,			   //*13 Win					      13
        BigWin,		   //*14 獲得大獎						14
        MoneySound,//*15 贏得金幣						15
        SpinGentle, //*16 輕聲招財9秒（骰骰子） 16
        SpinNormal, //*17 正常招財12秒（骰骰子） 17
        SpinHeavy,  //*18 大聲招財15秒（骰骰子） 18
        Bet,				//*19 押注			         19
        Bet2,				//*20 押注			         20
        DecisionBet,				//*21 押定				21
        SpinButton,					//*22 Spin Button			22
        InfoButton,					//*23 訊息Button
        TakeScore,					//*24 拿下分數
        ChipResult,				    //*25 本局結果
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        TripleOne,	//遊戲過程的熱烈掌聲
        TripleTwo,	//遊戲過程的熱烈掌聲
        TripleThree,//遊戲過程的熱烈掌聲
        TripleFour,	//遊戲過程的熱烈掌聲
        TripleFive,	//遊戲過程的熱烈掌聲
        TripleSix,	//遊戲過程的熱烈掌聲
        s_normal,
        s_power,
        s_weak,
        ChipOne,    //籌碼移動的音效(單一格子)
        ChipMore,   //籌碼移動的音效(1~一個以上的格子)

        /// <summary>
        /// Sets the size of both arrays. A new sound must go before Total, with its file name at
        /// the same position in the table.
        /// </summary>
        Total,      //陣列要求的數量... 
    }

    private float volume = 0;
    private bool isMute = false;
    public float defaultVolume;
    public bool defaultMute;

    public AudioClip[] sounds;

    public AudioClip[] WavSounds = new AudioClip[2];


    WWW[] wwwList = new WWW[(int)soundsName.Total];
    void Start()
    {
        // Files are matched by position, not by the number in their names: YouWin (12) loads
        // 17_youwin.ogg.
        string[] name = { 
                                            "00_startbet.ogg","01_chip1.ogg","02_chip2.ogg","03_chipremove.ogg","04_selectbet1.ogg",
                                            "05_selectbet2.ogg", "06_selectbet3.ogg","07_select.ogg" ,"08_clear.ogg","09_time5s.ogg",
                                            "10_time0s.ogg","11_nomorebet.ogg", "17_youwin.ogg", "13_win.ogg", "19_bigwin.ogg",
                                            "14_money.ogg","18_OPEN3.ogg" ,"18_OPEN2.ogg", "18_OPEN1.ogg" , "36_bet.ogg", 
											"36_bet2.ogg", "36_coin.ogg", "36_key.ogg","36_setting_select.ogg" ,"36_takescore.ogg","CHIPS.ogg",
                                            "v_one.ogg","v_two.ogg","v_three.ogg","v_four.ogg", "v_five.ogg",
                                            "v_six.ogg",
											  "v_triple_one.ogg","v_triple_two.ogg","v_triple_three.ogg",//遊戲過程的熱烈掌聲
                                                "v_triple_four.ogg","v_triple_five.ogg","v_triple_six.ogg","s-normal.ogg","s-power.ogg","s-weak.ogg",
                                                "ChipOne.ogg","ChipMore.ogg"
		};

        // A mismatch is only logged. A shorter table leaves the trailing slots null; a longer one
        // would run past wwwList.
        if (name.Length != (int)soundsName.Total)
            UnityEngine.Debug.Log("Sound Name Table Size Error");

        sounds = new AudioClip[(int)soundsName.Total];

        for (int i = 0; i < name.Length; i++)
        {
            string path;

            if (Application.isWebPlayer == false)
            {
                path = "file://" + Application.dataPath + "/Sound/" + name[i];
            }
            else
            {
                path = Application.dataPath + "/Sound/" + name[i];
            }

            wwwList[i] = new WWW(path);

        }
    }

    void Update()
    {
        for (int i = 0; i < (int)soundsName.Total; i++)
        {
            // Same polling as for music, but each ready clip is re-fetched with streaming on. A
            // filled slot is not polled again.
            if (sounds[i] == null && wwwList[i] != null && wwwList[i].isDone && wwwList[i].error == null)
            {
                sounds[i] = wwwList[i].audioClip;

                if (sounds[i] != null && sounds[i].isReadyToPlay)
                {
                    sounds[i] = wwwList[i].GetAudioClip(false, true);
                }
            }
        }
    }

    public void PlaySoundName(soundsName name)
    {
        // The sounds entry must have loaded even for ChipOne and ChipMore. Their .ogg must load
        // before the WavSounds clip will play.
        if (sounds[(int)name] && GameEngine.Instance() != null)
        {
            if (name == soundsName.ChipOne)
            {
                GameEngine.Instance().PlaySound(WavSounds[0]);
            }
            else if (name == soundsName.ChipMore)
            {
                GameEngine.Instance().PlaySound(WavSounds[1]);
            }
            else
            {
                GameEngine.Instance().PlaySound(sounds[(int)name]);
            }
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
