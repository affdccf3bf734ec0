/*
 * Plays one scripted monkey-versus-enemy fight animation on a FightGameFlow, and holds a
 * cheat-code panel handler. showFight starts the VS intro and turns on Update polling. When the
 * intro stops, _chkVSFinish plays the attacker's voice and starts _doFight, which waits for the
 * voice, queues the hits and the ending, then plays them. _chkFightFinish then runs the callback,
 * and fadeOut fades the panel before a final callback and clear(). m_callback and the enabled flag
 * are shared by these steps, so the order showFight, fight end, fadeOut is required.
 */
using UnityEngine;

public class LanraLix_FightMgr : MonoBehaviour
{
    public FightGameFlow    m_fightHnd;
    public UIPanel          m_panelFight;

    public delegate void    cbFunc();

    /// <summary>
    /// showFight doubles this with a shift, so 2 becomes 4 alternating exchanges before the final
    /// blow.
    /// </summary>
    readonly int            DEF_FIGHT_MAX_ROUND = 2;
    readonly float          DEF_FADE_OUT_TIME   = 1f;

    enum State
    { VS, FIGHTING, NONE }
    /// <summary>
    /// Chooses which check Update runs; NONE runs no check.
    /// </summary>
    State       m_sStu      = State.NONE;
    int         m_iRandom;
    int         m_iFightTimes;

    /// <summary>
    /// False only between showFight and the end of the fight; fadeOut ignores calls while it is
    /// false.
    /// </summary>
    bool        m_bFightFinish;
    bool        m_bMonkeyWin;
    State_OpenGameObject.ObjectName m_enemy;
    State_OpenGameObject.ObjectName m_AtkPeople;

    TweenAlpha  m_twAlpha;
    System.Collections.IEnumerator  m_delay;

    /// <summary>
    /// Shared by two phases: showFight stores the callback for the end of the fight, and fadeOut
    /// replaces it with the callback for the end of the fade.
    /// </summary>
    public cbFunc m_callback;

    void Awake()
    {
        if (m_fightHnd == null)
            Debug.LogError("請將FightGameFlow拖進來");

        if (m_panelFight == null)
            Debug.LogError("請將顯示Fight的UIPanel拖進來");

        // The existing tween is reused, or one is added. The configuration below makes it fade
        // alpha from 1 to 0 once, and it calls _onFadeOutOK on this object by name, so renaming
        // that method stops the fade from completing.
        m_twAlpha = m_panelFight.gameObject.GetComponent<TweenAlpha>();
        if (m_twAlpha == null)
        {
            m_twAlpha = m_panelFight.gameObject.AddComponent<TweenAlpha>();
        }
        m_twAlpha.enabled       = false;
        m_twAlpha.duration      = DEF_FADE_OUT_TIME;
        m_twAlpha.from          = 1f;
        m_twAlpha.to            = 0f;
        m_twAlpha.style         = UITweener.Style.Once;
        m_twAlpha.eventReceiver = this.gameObject;
        m_twAlpha.callWhenFinished = "_onFadeOutOK";
    }

    void Start()
    {
        // Update stays off until showFight turns it on, so no state is checked before a fight
        // starts.
        this.enabled = false;
    }

    void Update()
    {
        switch (m_sStu)
        {
            case State.VS:         _chkVSFinish();    break;
            case State.FIGHTING:   _chkFightFinish(); break;
        }
    }

    /// <summary>
    /// Restores the look before a fight: the fight object is hidden, the panel is fully opaque, and
    /// the finished flag is true, so fadeOut works when no fight is running.
    /// </summary>
    public void init()
    {
        m_fightHnd.gameObject.SetActive(false);
        
        m_twAlpha.enabled = false;
        m_panelFight.alpha = 1f;

        m_bFightFinish = true;
        m_bMonkeyWin = false;
    }

    public void clear()
    {
        // Polling is turned off first, and a pending _doFight is stopped, so a late coroutine
        // cannot queue actions onto a fight that was cleared.
        this.enabled = false;
        m_fightHnd.Stop();
        this.init();
        if(m_delay != null)
        {
            StopCoroutine(m_delay);
            m_delay = null;
        }
    }

    public void showFight (int enemyID, int iRandom, bool bMonkeyWin, cbFunc callback = null)
    {
        // An active fight object means a fight is running; a second call is ignored and keeps the
        // first callback.
        if (m_fightHnd.gameObject.activeInHierarchy)
            return;

        m_bFightFinish          = false;
        m_bMonkeyWin            = bMonkeyWin;

        m_fightHnd.gameObject.SetActive(true);
        m_callback  = callback;
        m_iRandom   = iRandom;

        // 2 << 1 = 4 passes of the loop in _doFight.
        m_iFightTimes           = DEF_FIGHT_MAX_ROUND << 1;
        // Parses the decimal text of enemyID, e.g. 3 becomes "3" and then the member whose value
        // is 3; Enum.Parse accepts a number even when no member has that value.
        m_enemy = (State_OpenGameObject.ObjectName)System.Enum.Parse(typeof(State_OpenGameObject.ObjectName), string.Empty + enemyID);
        // The parity of iRandom picks the first attacker: an even number gives enum value 0, an
        // odd one gives the enemy, e.g. iRandom 5 makes the enemy strike first.
        m_AtkPeople = (State_OpenGameObject.ObjectName)((iRandom % 2 == 0) ? 0 : m_enemy);

        m_fightHnd.ShowEnemyName = m_enemy;
        m_fightHnd.FightIn();
        m_fightHnd.Play();
        // Enabling this component lets Update poll _chkVSFinish each frame.
        m_sStu      = State.VS;
        this.enabled = true;
    }

    /// <summary>
    /// If the panel is inactive, the callback and clear() run at once. Otherwise the tween restarts
    /// from alpha 1 and fades to 0 over one second, and the callback runs from _onFadeOutOK.
    /// </summary>
    public void fadeOut(cbFunc callback)
    {
        // 動畫沒演完則先中斷
        if(!m_bFightFinish){ return; }

        if (!m_twAlpha.gameObject.activeInHierarchy)
        {
            if(callback != null)
            {callback();}
            clear();
        }
        else
        {
            m_callback  = callback;
            m_twAlpha.ResetToBeginning();
            m_twAlpha.enabled = true;
        }
    }

    /// <summary>
    /// Update is turned off while the coroutine waits, so nothing is checked until _doFight turns
    /// it back on in the FIGHTING state.
    /// </summary>
    void _chkVSFinish()
    {
        if (!m_fightHnd.IsPlay())
        {
            this.enabled = false;
            m_sStu       = State.FIGHTING;

            Monkey3D_SoundMgr pSM = LanraLix_GlobalResource.Instance.SndMgr;
            AudioClip pVoice = null;
            switch (m_AtkPeople)
            {
                // The monkey clip is chosen by m_iRandom modulo the clip count, e.g. 7 with 3
                // clips picks index 1.
                case State_OpenGameObject.ObjectName.Monkey:    pVoice = pSM.FT_VOICE_MONKEY[m_iRandom % pSM.FT_VOICE_MONKEY.Count]; break;
                case State_OpenGameObject.ObjectName.Spider:    pVoice = pSM.FT_VOICE_SPIDER; break;
                case State_OpenGameObject.ObjectName.Princess:  pVoice = pSM.FT_VOICE_PRINCESS; break;
                case State_OpenGameObject.ObjectName.Dragon:    pVoice = pSM.FT_VOICE_DRAGON; break;
                case State_OpenGameObject.ObjectName.ThreeEye:  pVoice = pSM.FT_VOICE_GOD; break;
            }
            pSM.Play(pVoice);

            // The clip length is the delay, so the hits start after the voice line ends.
            m_delay = _doFight(pVoice.length);
            StartCoroutine(m_delay);
        }
    }

    /// <summary>
    /// Queues all fight actions on FightGameFlow, then starts them with one Play call.
    /// </summary>
    System.Collections.IEnumerator _doFight(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Each pass queues a hit and a return pose for the current attacker, then switches: an
        // attacker equal to the enemy becomes Monkey, any other value becomes the enemy. Starting
        // from the enemy, the 4 passes go enemy, Monkey, enemy, Monkey.
        for (int i = 0; i < m_iFightTimes; ++i)
        {
            if (m_AtkPeople == State_OpenGameObject.ObjectName.Monkey)
            {
                m_fightHnd.MonkeyHit();
                m_fightHnd.Normal();
            }
            else
            {
                m_fightHnd.EnemyHit();
                m_fightHnd.EnemyNormal();
            }
            m_AtkPeople = (m_AtkPeople == m_enemy) ? State_OpenGameObject.ObjectName.Monkey : m_enemy;
        }

        if (m_bMonkeyWin)
        {
            m_fightHnd.MonkeyHit();
            m_fightHnd.MonkeyStickMore();

            m_fightHnd.EnemyGray();
            m_fightHnd.Lose();
        }
        else
        {
            m_fightHnd.EnemyHit();
            // Only these four enemies get a special effect; any other value gets just the hit.
            switch (m_enemy)
            {
                case (State_OpenGameObject.ObjectName.ThreeEye):    m_fightHnd.Fire();          break;
                case (State_OpenGameObject.ObjectName.Dragon):      m_fightHnd.Ice();           break;
                case (State_OpenGameObject.ObjectName.Princess):    m_fightHnd.ThreeWind();     break;
                case (State_OpenGameObject.ObjectName.Spider):      m_fightHnd.SpiderPoison();  break;
            }
            m_fightHnd.MonkeyGray();
            m_fightHnd.MonkeyLose();
        }
        
        m_fightHnd.Play();
        // Update now runs _chkFightFinish, because the state is already FIGHTING.
        this.enabled = true;

        StopCoroutine(m_delay);
        // The handle is cleared so that clear() has nothing to stop once the coroutine is done.
        m_delay = null;
    }

    void _chkFightFinish()
    {
        if (!m_fightHnd.IsPlay())
        {
            Debug.LogWarning("_chkFightFinish : Fight finish !");
            m_sStu = State.NONE;
            this.enabled = false;

            m_bFightFinish = true;
            // The win animation and its sound start after m_bFightFinish is set, and nothing waits
            // for them to stop.
            if (m_bMonkeyWin)
            {
                m_fightHnd.Win();
                m_fightHnd.Play();
                Monkey3D_SoundMgr pSM = LanraLix_GlobalResource.Instance.SndMgr;
                pSM.Play(pSM.FT_SE_MONKEY_WIN);
            }

            if(m_callback != null)
            { m_callback(); }
        }
    }

    /// <summary>
    /// The tween calls this by name when the fade ends; clear() then hides the fight and resets
    /// alpha to 1 for the next fight.
    /// </summary>
    void _onFadeOutOK()
    {
        if (m_callback != null)
        { m_callback(); }
        this.clear();
    }
}

/// <summary>
/// Adds labelled cheat items to IG_CheatPanel and forwards the chosen item's code through
/// Monkey3D_Join_Send.
/// </summary>
public class Monkey3D_CheatKeyHnd : MonoBehaviour
{
    public const int CHEAT_NONE  = -1;
    public const int CHEAT_NORMAL = 0;
    public const int CHEAT_HIGH_ODDS = 1;
    public const int CHEAT_SAME_PEOPLE = 2;
    public const int CHEAT_LAST_1 = 3;
    public const int CHEAT_LAST_2 = 4;
    public const int CHEAT_LAST_3 = 5;
    public const int CHEAT_RANDOM = 6;
    public const int CHEAT_FOUR_SIDE = 7;
    public const int CHEAT_FOUR_PEOPLE = 8;
    public const int CHEAT_ALL_BULL = 9;
	public const int CHEAT_ALL_MONK = 10;
	public const int CHEAT_ALL_PIG = 11;
    public const int CHEAT_ALL_MONKEY = 12;
    public const int CHEAT_ALL_RED = 13;
    public const int CHEAT_ALL_GREEN = 14;
    public const int CHEAT_ALL_YELLOW = 15;
    public const int CHEAT_ALL_LIGHT = 16;
	public const int CHEAT_BONUS = 17;
	/// <summary>
	/// The FAKE codes follow CHEAT_FAKE_GOD in order: 18, 19, 20 and 21.
	/// </summary>
	public const int CHEAT_FAKE_GOD = 18;
	public const int CHEAT_FAKE_DRAGON = CHEAT_FAKE_GOD + 1;
	public const int CHEAT_FAKE_PRINCESS = CHEAT_FAKE_GOD + 2;
	public const int CHEAT_FAKE_SPIDER = CHEAT_FAKE_GOD + 3;

    public IG_CheatPanel   m_cheatPanel;

    void Awake()
    {
        if (m_cheatPanel == null)
        {
            Debug.LogWarning("請把IG_CheatPanel拉進來喔!");
        }

        // Release builds hide the panel here.
        if (lannelio.VersionEx.IS_RELEASE_VERSION)
        {
            m_cheatPanel.gameObject.SetActive(false);
            return;
        }
    }

    void Start()
    {
        _init();
        this.enabled = false;
    }

    void _init()
    {
        // Each item key is the decimal text of its constant, which onCheatBtn turns back into a
        // number.
        m_cheatPanel.SetCheatItemBtnClickedCB(this.onCheatBtn);
        m_cheatPanel.AddItem("none", CHEAT_NONE.ToString());
        m_cheatPanel.AddItem("normal", CHEAT_NORMAL.ToString());
        m_cheatPanel.AddItem("72 bian", CHEAT_HIGH_ODDS.ToString());
        m_cheatPanel.AddItem("fong shen", CHEAT_SAME_PEOPLE.ToString());
        m_cheatPanel.AddItem("4 lian", CHEAT_LAST_3.ToString());
        m_cheatPanel.AddItem("sian nyu san hua", CHEAT_RANDOM.ToString());
        m_cheatPanel.AddItem("zong heng sih hai", CHEAT_FOUR_SIDE.ToString());
        m_cheatPanel.AddItem("sih da tian wang", CHEAT_FOUR_PEOPLE.ToString());
        m_cheatPanel.AddItem("all monkey", CHEAT_ALL_MONKEY.ToString());
        m_cheatPanel.AddItem("all yellow", CHEAT_ALL_YELLOW.ToString());
        m_cheatPanel.AddItem("all light", CHEAT_ALL_LIGHT.ToString());
        m_cheatPanel.AddItem("bonus", CHEAT_BONUS.ToString());
        m_cheatPanel.AddItem("lose god", CHEAT_FAKE_GOD.ToString());
        m_cheatPanel.AddItem("lose dragon", CHEAT_FAKE_DRAGON.ToString());
        m_cheatPanel.AddItem("lose princess", CHEAT_FAKE_PRINCESS.ToString());
		m_cheatPanel.AddItem("lose spider", CHEAT_FAKE_SPIDER.ToString());
    }

    public void onCheatBtn(string szCbKey)
    {
        // The key is parsed and narrowed to sbyte, e.g. "-1" is sent as -1 and "21" as 21.
        Monkey3D_Join_Send.Instance.Send_Cheat((sbyte)(int.Parse(szCbKey)));
    }
}
