/*
 * Plays a frame animation on this object's renderer from up to 504 PNG frames in 19 actions, whose
 * frame counts are in tActPicTable. Awake marks which frames to load. The first Update builds
 * every frame's path, and later Updates fetch the marked frames into AnimSet through WWW, one
 * request at a time. While active, PlayAnim steps through the StartFrame..EndFrame range set by
 * SetInterval, SetOrderPlay or SetAndPlay, and shows only frames that have loaded.
 */
using UnityEngine;

public class Animation2DPlus : MonoBehaviour
{
    /// <summary>
    /// Equals the sum of tActPicTable (504) and sizes the path, load-flag and texture arrays, so
    /// the two must change together.
    /// </summary>
    public static uint nMaxPicSize = 504;
    /// <summary>
    /// Frame count of each action, in action order; an action's first frame index is the sum of the
    /// counts before it.
    /// </summary>
    public static uint[] tActPicTable = { 20, 23, 25, 25, 31, 18, 23, 22, 48, 27, 31, 22, 25, 26, 28, 22, 31, 31, 26 };

    // Step of Action(idle ~ Bonus)
    public enum womanState
    {
        Ready1 = 0,
        Ready2,
        PlaceYourBet,
        NoMoreBet, //Ready Animation
    }

    /// <summary>
    /// 1-based action numbers whose frames Awake marks for loading; frames of other actions are
    /// never fetched and stay null in AnimSet.
    /// </summary>
    public static uint[] tPriorityLoadPic = { 1, 5, 8, 11, 14, 15, 18, 19 };

    public int mFPS = 30;
    public bool loop = true;
    public int NowInterval;
    public Vector2[] IntervalSet = new Vector2[4];
    public Texture[] AnimSet;
    public womanState state;
    WWW wwwList;

    bool LoadText;
    string[] FileNameList = new string[nMaxPicSize];
    int EndFrame = 15;
    bool mLoop = true;
    bool[] bNeedLoad = new bool[nMaxPicSize];

    /// <summary>
    /// 1-based action numbers, cycled through by SetAndPlay and indexed directly by SetOrderPlay.
    /// </summary>
    public static int[] tShowActionTable = { 8, 14, 15, 18, 11 };
    private int m_nShowCount = 0;

    private float mDelta;
    private int mIndex;

    void Awake()
    {
        mActive = AutoPlay;
        mIndex = StartFrame;
        SetInterval(0);
        state = womanState.Ready1;

        LoadImageFinishCount = 0;
        ShowFinishTime = false;

        // All No
        for (int i = 0; i < nMaxPicSize; i++)
        {
            bNeedLoad[i] = false;
        }

        //Setting 
        for (int i = 0; i < tPriorityLoadPic.Length; i++)
        {
            uint nNowAct = tPriorityLoadPic[i];

            //Start Value
            uint nStartValue = 0;
            // Example: for action 5 this adds 20+23+25+25, so its frames start at index 93.
            for (int j = 0; j < nNowAct - 1; j++)
            {
                nStartValue += tActPicTable[j];
            }
            
            for (int j = 0;  j < tActPicTable[nNowAct - 1]; j++)
            {
                // Only odd offsets are marked, so every second frame is loaded; action 1 (start 0,
                // 20 frames) gets indices 1, 3, ... 19.
                int nOver = j % 2;
                if (nOver == 1)
                {
                    bNeedLoad[nStartValue + j] = true;
                }
            }
        }

        DebugConsole.Log("Load Image Start:" + Time.realtimeSinceStartup);
        Debug.Log("Load Image Start:" + Time.realtimeSinceStartup);
    }

    private uint LoadImageFinishCount;
    private bool ShowFinishTime;
    public bool LoadPicFinish;
    void Update()
    {
        if (LoadText == false)
        {
            LoadText = true;
            AnimSet = new Texture[nMaxPicSize]; // 다 할당하려면 많이 튕김.
            int nValue = 0;
            
            for (int i = 1; i <= tActPicTable.Length; i++)
            {
                for (int j = 1; j <= tActPicTable[i - 1]; j++)
                {
                    string FilmName = "";
                    // Frame numbers are padded to two digits and then get one more leading 0, so
                    // frame 7 of action 3 becomes folder "03/" and file "ACT_03_007.png".
                    if (j < 10)
                    {
                        FilmName = "0" + j.ToString();
                    }
                    else
                    {
                        FilmName = j.ToString();
                    }
                    
                    string FilePath = "file://" + Application.dataPath + "/SortPic";
                    string sPath = "";
                    string sForder = i.ToString();
                    if (i < 10)
                    {
                        sForder = "0" + i.ToString();
                    }
                    sForder += "/";
                    if (Application.isWebPlayer == false)
                    {
                        if (i < 10)
                        {
                            sPath = FilePath + "/" + sForder + "ACT_0" + i.ToString() + "_0" + FilmName + ".png";
                        }
                        else
                        {
                            sPath = FilePath + "/" + sForder + "ACT_" + i.ToString() + "_0" + FilmName + ".png";
                        }
                    }
                    else
                    {
                        if (i < 10)
                        {
                            sPath = Application.dataPath + "/SortPic/" + sForder + "ACT_0" + i.ToString() + "_0" + FilmName + ".png";
                        }
                        else
                        {
                            sPath = Application.dataPath + "/SortPic/" + sForder + "ACT_" + i.ToString() + "_0" + FilmName + ".png";
                        }
                    }
                    FileNameList[nValue] = sPath;
                    nValue += 1;
                }
            }         
        }
        else
        {
            if (LoadImageFinishCount != nMaxPicSize)
            {
                // Skips frames not marked in bNeedLoad, so the cursor rests on the next frame to
                // fetch, or reaches nMaxPicSize when none remain.
                while (true)
                {
                    if(bNeedLoad[LoadImageFinishCount] == false)
                    {
                        LoadImageFinishCount++;
                        if(LoadImageFinishCount >= nMaxPicSize)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // Load Image
            if (LoadImageFinishCount != nMaxPicSize)
            {
                // Load
                if (wwwList == null)
                {
                    wwwList = new WWW(FileNameList[LoadImageFinishCount]);
                }

		        // When the download is done without error, its texture goes into the slot with the
		        // same index, and the request is disposed and cleared so the next Update can start
		        // the following frame.
		        if (wwwList != null && wwwList.isDone && wwwList.error==null)
		        {
                    AnimSet[LoadImageFinishCount] = wwwList.texture;
                    wwwList.Dispose();
                    wwwList = null;
                    LoadImageFinishCount += 1;
                }
            }
            else if (ShowFinishTime == false)
            {
                DebugConsole.Log("Load Image Finish:" + Time.realtimeSinceStartup);
                Debug.Log("Load Image Finish:" + Time.realtimeSinceStartup);
                ShowFinishTime = true;
                LoadPicFinish = true;
            }
        }

        if (mActive)
        {
            PlayAnim();
        }
    }

    public void PlayAnim()
    {
        // Advances at most one frame per call and carries the leftover time: at 30 FPS the step is
        // about 0.033 s, so a 0.05 s delta moves one frame and keeps about 0.017 s.
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;

        if (rate < mDelta)
        {
            mDelta = (rate > 0f) ? mDelta - rate : 0f;
            // Passing EndFrame stops playback unless loop is set, in which case playback wraps to
            // StartFrame.
            if (++mIndex > EndFrame)
            {
                mActive = loop;
                if (loop)
                {
                    mIndex = StartFrame;
                }
            }
            if (mActive)
            {
                // Unloaded frames are null and leave the previous texture showing, so loaded
                // actions, which have every second frame, change picture at half the step rate.
                if ((mIndex < nMaxPicSize) && (AnimSet[mIndex] != null))
                {
                    GetComponent<Renderer>().material.mainTexture = AnimSet[mIndex];
                }
                else
                {
                    int nLast = mIndex - 1;
                    if ((nLast != 0) && (AnimSet[nLast] == null))
                    {
                        DebugConsole.Log(string.Format("Errorindex = {0}", mIndex));
                    }

                }
            }
        }

    }

    private bool mActive;
    public bool AutoPlay; // 스스로 회전하는지.
    public void Play()
    {
        mActive = true;
    }

    public void Replay()
    {
        mDelta = 0f;
        mIndex = StartFrame;
        mActive = true;
    }

    public void Stop()
    {
        mDelta = 0f;
        mIndex = StartFrame;
        mActive = false;
    }

    public void Pause()
    {
        mActive = false;
    }

    public void SetFrameSpeed(int speed)
    {
        mFPS = speed;
    }

    private int StartFrame;
    /// <summary>
    /// Turns a category into a 0-based action index and sets the frame range without restarting
    /// playback. Index 3 always becomes index 4, 1 and 0 pick randomly from their lists, and any
    /// other value is used directly as the action index.
    /// </summary>
    public void SetInterval(int index)
    {
        if (index == 3)
        {
            int[] nValue = { 5 };
            index = nValue[Random.Range(0, nValue.Length - 1)] - 1;
        }
        else if (index == 1)
        {
            int[] nValue = { 1, 8, 11, 14 };
            index = nValue[Random.Range(0, nValue.Length - 1)] - 1;
        }
        else if (index == 0)
        {
            int[] nValue = { 1, 15, 16, 18 };
            index = nValue[Random.Range(0, nValue.Length - 1)] - 1;
        }

        NowInterval = index;
        // Example: index 4 gives a start of 20+23+25+25 = 93 and an end of 93+31 = 124.
        uint nFindStartIndex = 0;
        for(int i  =0; i < index; i ++)
        {
            nFindStartIndex += tActPicTable[i];
        }

        StartFrame = (int)nFindStartIndex;
        EndFrame = (int) (nFindStartIndex +  tActPicTable[index]);
        state = (womanState)index;
    }

    /// <summary>
    /// Plays the action at this position of tShowActionTable from its start and ignores positions
    /// out of range. Example: position 0 is action 8, index 7, frames 165 to 186.
    /// </summary>
    public void SetOrderPlay(int index)
    {
        if(index >= tShowActionTable.Length)
        {
            return;
        }

        index = tShowActionTable[index] - 1;

        NowInterval = index;
        uint nFindStartIndex = 0;
        for (int i = 0; i < index; i++)
        {
            nFindStartIndex += tActPicTable[i];
        }

        StartFrame = (int)nFindStartIndex;
        EndFrame = (int)(nFindStartIndex + tActPicTable[index]) - 1;
        state = (womanState)index;

        Replay();
    }

    /// <summary>
    /// Chooses an action by category and restarts playback. 3 always gives index 4, 2 gives the
    /// last action (index 18, frames 478 to 503), 0 or 1 step through tShowActionTable, and any
    /// other value is used directly.
    /// </summary>
    public void SetAndPlay(int index)
    {
        //표현법과 확률이 다름.
        if (index == 3)
        {
            uint nRoundId = SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_uiRoundNo;
            int[] nValue = { 5 };
            index = nValue[nRoundId % nValue.Length] - 1;
        }
        else if (index == 2)
        {
            index = 18;
        }
        if (index == 1 || index == 0)
        {
            // When the table is used up, the cycle restarts at the current round number modulo 5;
            // round 12 restarts at position 2, which is action 15, index 14.
            if (m_nShowCount >= tShowActionTable.Length)
            {
                uint nRoundId = SicBo3D.SicBo3DGameClient.SicBo_Game_Betting.m_uiRoundNo;
                m_nShowCount = (int)nRoundId % tShowActionTable.Length;
            }

            index = tShowActionTable[m_nShowCount] - 1;
            m_nShowCount += 1;
        }

        NowInterval = index;
        uint nFindStartIndex = 0;
        for (int i = 0; i < index; i++)
        {
            nFindStartIndex += tActPicTable[i];
        }

        StartFrame = (int)nFindStartIndex;
        EndFrame = (int)(nFindStartIndex + tActPicTable[index]) - 1;
        state = (womanState)index;

        Replay();
    }

    public void SetLoop(bool isLoop)
    {
        loop = isLoop;
    }

    /// <summary>
    /// True only for a non-looping clip whose index has not yet reached EndFrame; looping playback
    /// always reports false.
    /// </summary>
    public bool isPlaying()
    {
        if (mIndex >= EndFrame || loop == true)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
