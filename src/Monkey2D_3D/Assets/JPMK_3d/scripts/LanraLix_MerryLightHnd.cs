/*
 * Drives the ring of Merry lights by wrapping a LanraLix_RunLightMgr, built in Awake over
 * m_vecLightHnd, and pumping it from Update only while this component is enabled. StartSpin picks
 * the normal or award speed tables and enables pumping; StopSpin sets the target light and the
 * baccarat item to stop on. The manager calls back on each step: onRunning advances the baccarat
 * display and onStopping stops one of its three items in rotation. onFinish then disables pumping
 * and flashes the stop light before calling m_cbFlashEnd. A baccaratID of -1 skips the baccarat
 * steps and the flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanraLix_MerryLightHnd : MonoBehaviour {

    public delegate void cbFunc();

    public List<LanraLix_LightHnd> m_vecLightHnd;   // 會轉動的燈, 依序插入
    public List<float> m_vecfStartSpeed;        // 啟動速度-時間, e.g. , 0.3f , 0.05f , 0.01f , 0.001f ,  
    public List<float> m_vecfEndSpeed;          // 停止速度-時間, 最後兩位請為0.3 0.5, e.g. , 0.3f , 0.1f , 0.2f, 0.3f , 0.5f
    public List<float> m_vecfAwardStSpeed;      // Award的啟動速度-時間, e.g. , 0.3f , 0.05f , 0.01f , 0.001f ,  
    public List<float> m_vecfAwardEdSpeed;      // Award的停止速度-時間
    public float m_fRunSpeed;                   // 正常行進速度

    private LanraLix_GlobalResource GlobalResource;
    private LanraLix_BaccaratHnd m_BaccaratHnd;
    
    private LanraLix_RunLightMgr m_runLightMgr;

    private bool m_isAwardSpin;
    
    private int m_iStopIndex;       // 停止的位置
    private int m_iBaccaratID;      // 停在什麼項目上
    private int m_iFlashTurn;       // 閃電次數
    private float m_fWaitFlashTime; // 等待閃電時間

    public cbFunc m_cbFinish;
    public cbFunc m_cbFlashEnd;
    
    void Awake()
    {
        if (m_vecLightHnd.Count == 0)
        {
            Debug.LogError("請把瑪莉燈照(LanraLix_LightHnd)順序拖進陣列中");
        }

        if (m_runLightMgr == null)
        {
            m_runLightMgr = new LanraLix_RunLightMgr(m_vecLightHnd);
            m_runLightMgr.m_fRunSpeed = m_fRunSpeed;
            m_runLightMgr.m_cbPreStart = onRunning;
            m_runLightMgr.m_cbPreLoop = onRunning;
            m_runLightMgr.m_cbPreStop = onStopping;
            m_runLightMgr.m_cbFinish = onFinish;
        }
    }
    void Start()
    {
        GlobalResource = LanraLix_GlobalResource.Instance;
        m_BaccaratHnd = GlobalResource.BaccaratHnd;

        this.enabled = false;
    }

    public void init()
    {
        int iMax = m_vecLightHnd.Count;
        for (int i = 0; i < iMax; i++)
        {
            m_vecLightHnd[i].init(true);
        }
        m_runLightMgr.clear();
    }
    public void clear()
    {
        int iMax = m_vecLightHnd.Count;
        for (int i = 0; i < iMax; i++)
        {
            m_vecLightHnd[i].clear();
        }
        this.enabled = false;
        
        m_runLightMgr.clear();
    }
    
    void Update()
    {
        m_runLightMgr.update();
    }

    public void showPreResult(List<sbyte> vecHit)
    {
        int iMax = m_vecLightHnd.Count;
        for (int i = 0; i < iMax; i++)
        {
            // vecHit needs at least one entry per light; only entries equal to 1 mark a light as a
            // result.
            if (vecHit[i] == 1)
            {
                m_vecLightHnd[i].showIsResult(true);
            }
        }
    }

    public void showResult(int index)
    {
        m_vecLightHnd[index].showIsResult(true);
    }

    public void StartSpin(int startIndex, bool isAward = false)
    {
        m_isAwardSpin = isAward;

        int i = 0;
        int iMax = m_vecLightHnd.Count;
        // A normal spin clears the manager's list of earlier stop positions and resets every
        // light. An award spin keeps that list, so the manager holds those positions at level 0
        // while the run passes over them.
        if (!isAward)
        {
            m_runLightMgr.clear();
            m_runLightMgr.m_vecfStartSpeed = m_vecfStartSpeed;
            m_runLightMgr.m_vecfEndSpeed = m_vecfEndSpeed;

            for (i = 0; i < iMax; i++)
            {
                m_vecLightHnd[i].init(false);
            }
        }
        else
        {
            m_runLightMgr.m_vecfStartSpeed = m_vecfAwardStSpeed;
            m_runLightMgr.m_vecfEndSpeed = m_vecfAwardEdSpeed;
        }

        // The manager ignores this call unless its previous spin has reached NONE and startIndex
        // is within the ring.
        m_runLightMgr.StartSpin(startIndex);

        this.enabled = true;
    }
    public void StopSpin(int endIndex, int baccaratID, cbFunc cbFlashEnd, cbFunc cbLightFinish = null, int flashTurn = 4, float waitFlashTime = 0.5f)
    {
        m_iStopIndex = endIndex;
        m_iBaccaratID = baccaratID;
        m_cbFlashEnd = cbFlashEnd;
        m_cbFinish = cbLightFinish;

        m_runLightMgr.StopSpin(endIndex);

        // With -1, m_iBaccaratID stays -1, which onStopping and onFinish read as no baccarat stop.
        if (baccaratID == -1) return;

        m_iFlashTurn = flashTurn;
        m_fWaitFlashTime = waitFlashTime;

        int iMax = m_vecfEndSpeed.Count;
        // Picks the starting item so that, with one onStopping call per m_vecfEndSpeed entry, the
        // last call stops item baccaratID mod 3. For example, with 5 entries and baccaratID 0: (0
        // − 1) % 3 = −1, wrapped to 2, so the calls stop 2, 0, 1, 2, 0.
        m_iBaccaratID = (baccaratID - ((iMax % 3) - 1)) % 3;
        if (m_iBaccaratID < 0) m_iBaccaratID += 3;
    }

    public void onRunning()
    {
        if (!m_isAwardSpin)
        {
            m_BaccaratHnd.runUpdate();
        }
    }
    public void onStopping()
    {
        if (m_iBaccaratID != -1)
        {
            GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_LIGHT_STOPING, false, -1);
            m_BaccaratHnd.stopUpdate(m_iBaccaratID);
            m_iBaccaratID = (m_iBaccaratID + 1) % 3;
        }
    }
    public void onFinish()
    {
        this.enabled = false;

        if (m_iBaccaratID != -1)
        {
            AudioClip clip = GlobalResource.SndMgr.NOR_SE_LIGHT_STOP;
            GlobalResource.SndMgr.Play(clip, false, -1f);
            GlobalResource.SndMgr.setWaitPlayTime(clip.length);

            StartCoroutine(_waitToFlash());
            // m_cbFinish fires right away, before the flash that starts after m_fWaitFlashTime
            // seconds; m_cbFlashEnd comes only after the flash.
            if (m_cbFinish != null)
            {
                m_cbFinish();
            }
        }
        else
        {
            GlobalResource.SndMgr.Play(GlobalResource.SndMgr.NOR_SE_WIN_STOP, false, -1);
            StartCoroutine(_waitToEnd());
        }
    }
    public void onFlashEnd()
    {
        m_vecLightHnd[m_iStopIndex].showIsResult(true);
        
        if (m_cbFlashEnd != null)
        {
            m_cbFlashEnd();
        }
    }
    IEnumerator _waitToFlash()
    {
        yield return new WaitForSeconds(m_fWaitFlashTime);
        m_vecLightHnd[m_iStopIndex].showHit(m_iFlashTurn, onFlashEnd);
    }
    IEnumerator _waitToEnd()
    {
        yield return new WaitForSeconds(0.5f);
        onFlashEnd();
    }
}
