/*
 * Queues and plays the battle animation sequences, such as the fight intro, the normal, fire, ice,
 * wind and poison attacks, hits, the stick combo, greying, and the win and lose endings. Public
 * request methods only append a ScheduleKind to m_PlayScheduleList. Update first steps through a
 * setup sequence: it adds FightResourceManager and State_Manager, waits until the resource manager
 * reports IsFinish, then builds shared states, helper scripts and one holder GameObject per
 * ScheduleKind. After setup, while Play has been called, Update takes the head of the queue on
 * each frame where the manager is idle and calls the matching Schedule_ method. That method adds
 * state components to its holder, configures them against UI objects from
 * FightResourceManager.Instance, and appends them to the manager in play order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Instance finds this component through a GameObject named FightScript, so the scene is expected
/// to hold it on an object with exactly that name.
/// </summary>
public class FightGameFlow : MonoBehaviour {
    /// <summary>
    /// Each member is both a request kind stored in m_PlayScheduleList and, cast to int, an index
    /// into m_ScriptBase. Reordering members therefore changes which holder object a schedule
    /// attaches its components to, as well as the holder names set in Update.
    /// </summary>
    public enum ScheduleKind
    {
        FightIn,
        Ice,
        Normal,
        EnemyNormal,
        ThreeWind,
        Wind,
        Fire,
        SpiderPoison,
        Fight,
        Lose,
        EnemyHit,
        MonkeyHit,
        MonkeyLose,
        Win,
        StickMore,
        Gray,
        MonkeyGray,

        /// <summary>
        /// Not a schedule. Its value equals the number of members above it, 17, and it sizes
        /// m_ScriptBase, so it must stay last.
        /// </summary>
        Total,
    }
    /// <summary>
    /// Curves are set in the Inspector and handed to state components as they are built. FadeIn and
    /// MoveIn/MoveStandby are read once during setup for the shared move states, while the VS
    /// curves are read each time Schedule_FightIn runs.
    /// </summary>
    public AnimationCurve FadeIn_Curve = null;
    public AnimationCurve VS_Scale_Curve = null;
    public AnimationCurve VS_FadeInAlpha_Curve = null;
    public AnimationCurve VS_FadeOutAlpha_Curve = null;
    public AnimationCurve MoveIn_Curve = null;
    public AnimationCurve MoveStandby_Curve = null;


    /// <summary>
    /// StickEffectFadeOut_Curve fades each stick's Effect child in Schedule_MonkeyStick.
    /// StickFadeOut_Curve fades the stick itself in both stick schedules.
    /// </summary>
    public AnimationCurve StickEffectFadeOut_Curve = null;
    public AnimationCurve StickFadeOut_Curve = null;

    /// <summary>
    /// PoisonMove_Curve is read only once, when setup builds m_PoisonFightSprite. The other three
    /// are read every time Schedule_SpiderPoison builds its states.
    /// </summary>
    public AnimationCurve PoisonScale_Curve = null;
    public AnimationCurve PoisonMove_Curve = null;
    public AnimationCurve PoisonFadeOut_Curve = null;
    public AnimationCurve PoisonChnageColor_Curve = null;

    /// <summary>
    /// All four wind curves are read by Schedule_Wind on each run: scale and fade-in together, then
    /// the move, then the fade-out.
    /// </summary>
    public AnimationCurve WindScale_Curve = null;
    public AnimationCurve WindFadeIn_Curve = null;
    public AnimationCurve WindMoveIn_Curve = null;
    public AnimationCurve WindFadeOut_Curve = null;

    /// <summary>
    /// Rock_Curve scales the enemy in Shock and in every stick strike, Shock_Curve moves the enemy
    /// in Rock, and Rotate_Curve turns the enemy, the win panel and the lose copies.
    /// </summary>
    public AnimationCurve Rock_Curve = null;
    public AnimationCurve Shock_Curve = null;
    public AnimationCurve Rotate_Curve = null;

    /// <summary>
    /// Shared by Lose and MonkeyLose. The turn, scale and move curves are grouped to act on the
    /// modification copy, not on the real sprite.
    /// </summary>
    public AnimationCurve Lose_Curve = null;
    public AnimationCurve LoseScale_Curve = null;
    public AnimationCurve LoseMove_Curve = null;

    /// <summary>
    /// Read only once during setup, when m_Growing is built. Later changes to these fields do not
    /// reach the shared State_Growing through this class.
    /// </summary>
    public AnimationCurve PoisonEffectMove_Curve = null;
    public AnimationCurve PoisonEffectScale_Curve = null;
    public AnimationCurve PoisonEffectFade_Curve = null;

    /// <summary>
    /// Used by Schedule_Fire: scale for both the State_Init and the State_Scale, move for the
    /// 400-unit travel, fade for the closing step.
    /// </summary>
    public AnimationCurve FireScale_Curve = null;
    public AnimationCurve FireMove_Curve = null;
    public AnimationCurve FireFade_Curve = null;

    public AnimationCurve StickRotate_Curve = null;

    /// <summary>
    /// Shared by Schedule_EnemyHit and Schedule_MonkeyHit. The mirror images come only from the
    /// signs of the distances passed alongside them (100/30 versus -100/-30).
    /// </summary>
    public AnimationCurve HitEnemyMove_Curve = null;
    public AnimationCurve HitCollision_Curve = null;
    public AnimationCurve HitEnemyBack_Curve = null;
    public AnimationCurve HitMonkey_Curve = null;


    /// <summary>
    /// ThreeWindMove_Curve also drives the monkey's -150 move in Schedule_Win.
    /// </summary>
    public AnimationCurve ThreeWindMove_Curve = null;
    public AnimationCurve ThreeWindScale_Curve = null;
    public AnimationCurve ThreeWindFade_Curve = null;
    /// <summary>
    /// Given to both FlashTool components when setup adds them.
    /// </summary>
    public AnimationCurve Flash_Curve = null;

    /// <summary>
    /// Used in both normal-attack schedules for every State_Init, State_Scale and flash
    /// State_FadeIn they build.
    /// </summary>
    public AnimationCurve NormalFight_Curve = null;
    public AnimationCurve NormalFightEffectFadeOut_Curve = null;
    /// <summary>
    /// Seconds spent in WaitScript, summed from Time.deltaTime. Once it reaches 10, an error line
    /// is logged on each further frame, but waiting goes on.
    /// </summary>
    float m_ScriptWorkTimeCount = 0.0f;


    /// <summary>
    /// Setup phases for Update: Initial and AddScript each last one frame, WaitScript repeats until
    /// resources are finished, and Finish is never left.
    /// </summary>
    enum WorkStatus
	{
		Initial,
		AddScript,
		WaitScript,
		Finish,
	}


    /// <summary>
    /// Chooses the enemy that FightIn opens, the petal name Normal passes on, and the sound and
    /// name Lose uses. It is read when a schedule is built, not when it was requested, so changing
    /// it while entries are queued changes those entries too.
    /// </summary>
    public State_OpenGameObject.ObjectName  ShowEnemyName = State_OpenGameObject.ObjectName.Spider;
    /// <summary>
    /// Added in AddScript and used only to poll IsFinish. All other resource access goes through
    /// the static FightResourceManager.Instance.
    /// </summary>
    FightResourceManager rc = null;
    /// <summary>
    /// Receives every built state through AddState. Its IsPlay result gates both dispatching in
    /// Update and most Schedule_ methods.
    /// </summary>
    State_Manager         m_SM = null;
    /// <summary>
    /// The four move states are created once in WaitScript and reused. Each FightIn adds the same
    /// instances to new State_Multi groups.
    /// </summary>
    State_Move            m_EnemyMoveSprite;
    State_Move            m_MonkeyMoveSprite;
    State_Move            m_EnemyStandbySprite;
    State_Move            m_MonkeyStandbySprite;
    /// <summary>
    /// Created once during setup and added to a new State_Multi on every SpiderPoison run.
    /// </summary>
    State_Move            m_PoisonFightSprite;
    /// <summary>
    /// One shared State_Growing, added directly by Growing() and also placed in the middle of the
    /// SpiderPoison flow.
    /// </summary>
    State_Growing         m_Growing;
    /// <summary>
    /// FlashTool components added to the EnemyFlash and MonkeyFlash objects during setup. ThreeWind
    /// sets the monkey one's stop time and plays it through a State_ScriptControl.
    /// </summary>
    FlashTool             m_EnemyFlashScript;
    FlashTool             m_MonkeyFlashScript;
    /// <summary>
    /// Objects returned by CreateZeroObject for the enemy and the monkey during setup. The lose
    /// sequences show and animate these while hiding the real sprites.
    /// </summary>
    GameObject            m_Enemymodification;
    GameObject            m_Monkeymodification;
    /// <summary>
    /// Indexed by the integer value of State_Sound.eSoundKind in PlaySound, so element order must
    /// follow that enum.
    /// </summary>
    public AudioClip [] AudioMusic;

    /// <summary>
    /// Static cache for Instance. Awake resets it, so a reloaded scene does not keep a reference to
    /// a destroyed component.
    /// </summary>
    static FightGameFlow  thisScript = null;
    /// <summary>
    /// Static so that the static Instance method can refuse to return the component before setup is
    /// done.
    /// </summary>
    static WorkStatus     m_WorkStatus = WorkStatus.Initial;

    /// <summary>
    /// FIFO queue of requests. Only index 0 is dispatched, at most one entry per frame.
    /// </summary>
    public List<ScheduleKind> m_PlayScheduleList = new List<ScheduleKind>();
    /// <summary>
    /// Set by Play and cleared by Update when the queue runs empty. While it is false, queued
    /// entries stay untouched.
    /// </summary>
    bool                      bPlayActive = false;

    /// <summary>
    /// Built once during setup and appended at the start of every stick schedule, both single and
    /// combo.
    /// </summary>
    State_StickInit m_State_StickInitScript;
    /// <summary>
    /// The IcePanel child of the Base UI object and its IceScript, found once at the end of setup.
    /// </summary>
    GameObject                  m_IcePanel;
    IceScript                   m_IceScript;

    /// <summary>
    /// One empty child GameObject per ScheduleKind (17 in all), created in WaitScript. Schedules
    /// add their state components to these instead of to this object.
    /// </summary>
    GameObject[] m_ScriptBase;
    static GameObject holder = null;
    /// <summary>
    /// Returns null until setup has reached Finish, even if the component already exists. After
    /// that it finds the FightScript object once, caches its FightGameFlow, and returns the cached
    /// one.
    /// </summary>
    public static FightGameFlow Instance()
    {
        if (m_WorkStatus == WorkStatus.Finish)
        {
            if (holder == null)
            {
                // If no object with that name exists, holder stays null and the search is repeated
                // on the next call.
                holder = GameObject.Find("FightScript");
            }
            if (holder != null)
            {
                if (thisScript == null)
                {
                    thisScript = holder.GetComponent<FightGameFlow>();
                }
                return thisScript;
            }
        }
        return null;
    }
    /// <summary>
    /// Clears every flow in the manager and hides the Base UI object. The request queue and
    /// bPlayActive are left as they are, so Update can still dispatch the next queued entry later.
    /// </summary>
    public void Stop()
    {
        if (m_SM != null)
        {
            m_SM.ClearAllGameFlow();
        }
        // Skipped when no resource manager instance exists, for example if Stop runs before setup
        // has added one.
        if (FightResourceManager.Instance != null)
            FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base).SetActive(false);
    }
    public State_Manager GetState_Manager()
    {
        return m_SM;
    }
    /// <summary>
    /// Resets the statics on every load of this component, so setup starts again from Initial and
    /// Instance returns null until it finishes.
    /// </summary>
    void Awake()
    {
        holder = null;
        thisScript = null;
        m_WorkStatus = WorkStatus.Initial;
    }
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// True from Play until Update finds the queue empty. A flow built from the last entry may
    /// still be playing when this turns false.
    /// </summary>
    public bool IsPlay()
    {
        return bPlayActive;
    }
    /// <summary>
    /// Like every request method, this only appends to the queue. The states are built later, on a
    /// Finish frame where Play is active, the manager is idle and this entry is at the head.
    /// </summary>
    public void Win()
    {
        m_PlayScheduleList.Add(ScheduleKind.Win);
    }
    /// <summary>
    /// Moves the monkey, hides it, shows the WinPanel and turns it, each step as its own manager
    /// entry in that order.
    /// </summary>
    void Schedule_Win()
    {
        // Builds nothing while the manager is playing. Update also checks IsPlay before
        // dispatching.
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.Win];

        // The string overload of AddComponent returns Component, hence the casts. Both
        // State_Enable instances are separate components on the Win holder.
        State_Move m_State_MoveScript = (State_Move)Work.AddComponent("State_Move");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
        State_Enable m_State_EnableScript1 = (State_Enable)Work.AddComponent("State_Enable");
        State_Turn m_State_TurnScript = (State_Turn)Work.AddComponent("State_Turn");

        // The monkey move gets distance -150 and the last argument true. The monkey is then
        // disabled, so the move plays before it vanishes.
        m_State_MoveScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), ThreeWindMove_Curve, -150.0f, true);

        m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), false, string.Empty);

        m_State_EnableScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.WinPanel), true, string.Empty);

        // Arguments 3.0 and 0.0 with RotateKind.Forward, the same values used for the first turn
        // of the lose copies.
        m_State_TurnScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.WinPanel), Rotate_Curve, 3.0f, 0.0f, State_Turn.RotateKind.Forward);




        m_SM.AddState(m_State_MoveScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_EnableScript1);
        m_SM.AddState(m_State_TurnScript);

    }
    public void EnemyNormal()
    {
        m_PlayScheduleList.Add(ScheduleKind.EnemyNormal);
    }
    void Schedule_EnemyNormal()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.EnemyNormal];
        // The sound entry is appended before the loop, so it comes first in the flow.
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.Normal);
        m_SM.AddState(m_State_SoundScript);

        // Seven People objects are animated one after another. People0 + i depends on People0 to
        // People6 being consecutive UIObjectList members; for example, i = 2 targets People0 + 2.
        // Each pass appends five entries (reset, show, show MonkeyFlash, scale-with-flash group,
        // hide), so the flow has 1 + 7 × 5 = 36 entries.
        for (int i = 0; i < 7; i++)
        {
            State_Init m_State_InitScript;
            State_Enable m_State_EnableScript;
            State_Enable m_State_EnableScript1;
            State_Scale m_State_ScaleScript;
            State_FadeIn m_State_FadeInScript;
            State_Multi m_State_MultiScript;
            State_Enable m_State_EnableScript2;

            m_State_InitScript = (State_Init)Work.AddComponent("State_Init");
            // The target position is the object's localPosition read now, at build time, not when
            // the state runs.
            m_State_InitScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.People0+i), FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.People0 + i).transform.localPosition, NormalFight_Curve, 1.0f);
            m_SM.AddState(m_State_InitScript);

            m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
            m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.People0 + i), true, string.Empty);
            m_SM.AddState(m_State_EnableScript);


            m_State_EnableScript1 = (State_Enable)Work.AddComponent("State_Enable");
            // MonkeyFlash is enabled on every pass and is not disabled anywhere in this schedule.
            m_State_EnableScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyFlash), true, string.Empty);
            m_SM.AddState(m_State_EnableScript1);

            m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
            m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.People0 + i), NormalFight_Curve, 1.0f);
            m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn");
            m_State_FadeInScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyFlash), NormalFight_Curve);

            // Scale of the current People object and MonkeyFlash fade go into one State_Multi,
            // which the manager receives as a single entry.
            m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
            m_State_MultiScript.AddState(m_State_ScaleScript);
            m_State_MultiScript.AddState(m_State_FadeInScript);

            m_SM.AddState(m_State_MultiScript);


            // Hides the People object again, so the next pass starts with only one of them
            // visible.
            m_State_EnableScript2 = (State_Enable)Work.AddComponent("State_Enable");
            m_State_EnableScript2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.People0 + i), false, string.Empty);
            m_SM.AddState(m_State_EnableScript2);
        }
    }








    /// <summary>
    /// Queues the Normal request; Schedule_Normal later builds the petal sequence.
    /// </summary>
    public void Normal()
    {
        m_PlayScheduleList.Add(ScheduleKind.Normal);
    }
    void Schedule_Normal()
    {
        if (m_SM.IsPlay() == true)
        {
            return ;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.Normal]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.Normal);
        m_SM.AddState(m_State_SoundScript);

		// Filled from ShowEnemyName and passed only to the EnemyFlash State_Enable in the loop.
		string petalname = string.Empty;
        // Only these four enemy names choose a petal name. Any other value leaves petalname as it
        // was initialised.
        switch (ShowEnemyName)
        {
            case State_OpenGameObject.ObjectName.Dragon:
				petalname = "people_04c";
                break;
            case State_OpenGameObject.ObjectName.Spider:
				petalname = "people_03c";
                break;
            case State_OpenGameObject.ObjectName.Princess:
				petalname = "people_05c";
                break;
            case State_OpenGameObject.ObjectName.ThreeEye:
				petalname = "people_02c";
                break;
        }

        // Same five-entry pattern as EnemyNormal but over Petal0 to Petal5, with EnemyFlash
        // instead of MonkeyFlash, giving 1 + 6 × 5 = 31 entries.
        for (int i = 0; i < 6; i++)
        {
            State_Init m_State_InitScript;
            State_Enable m_State_EnableScript;
            State_Enable m_State_EnableScript1;
            State_Scale m_State_ScaleScript;
            State_FadeIn m_State_FadeInScript;
            State_Multi m_State_MultiScript;
            State_Enable m_State_EnableScript2;

            m_State_InitScript = (State_Init)Work.AddComponent("State_Init");
            m_State_InitScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Petal0+i), FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Petal0 + i).transform.localPosition, NormalFight_Curve, 1.0f);
            m_SM.AddState(m_State_InitScript);

            m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
            m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Petal0 + i), true, string.Empty);
            m_SM.AddState(m_State_EnableScript);


            m_State_EnableScript1 = (State_Enable)Work.AddComponent("State_Enable");
            // The only State_Enable in this class given a non-empty name argument, taken from the
            // switch above.
            m_State_EnableScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyFlash), true, petalname);
            m_SM.AddState(m_State_EnableScript1);

            m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
            m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Petal0 + i), NormalFight_Curve, 1.0f);
            m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn");
            // EnemyFlash fades with NormalFight_Curve in the same group as the petal's scale.
            m_State_FadeInScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyFlash), NormalFight_Curve);

            m_State_MultiScript= (State_Multi)Work.AddComponent("State_Multi");
            m_State_MultiScript.AddState(m_State_ScaleScript);
            m_State_MultiScript.AddState(m_State_FadeInScript);

            m_SM.AddState(m_State_MultiScript);


            m_State_EnableScript2 = (State_Enable)Work.AddComponent("State_Enable");
            m_State_EnableScript2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Petal0 + i), false, string.Empty);
            m_SM.AddState(m_State_EnableScript2);
        }
    }
    /// <summary>
    /// Queues the ThreeWind request; Schedule_ThreeWind builds it later.
    /// </summary>
    public void ThreeWind()
    {
        m_PlayScheduleList.Add(ScheduleKind.ThreeWind);
    }
    /// <summary>
    /// Places the ThreeWindPanel, shows it, moves and scales it together, then shows and plays the
    /// monkey flash and fades the panel.
    /// </summary>
    void Schedule_ThreeWind()
    {
        if (m_SM.IsPlay() == true)
        {
            return ;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.ThreeWind]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
        State_Init m_State_InitScript = (State_Init)Work.AddComponent("State_Init");
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        State_Move m_State_MoveScript = (State_Move)Work.AddComponent("State_Move");
        State_Scale m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
        // These three components are added to this controller's own object, not to the ThreeWind
        // holder like the six above.
        State_FadeIn m_State_FadeInScript = (State_FadeIn)gameObject.AddComponent("State_FadeIn");
        State_ScriptControl m_State_ScriptControl = (State_ScriptControl)gameObject.AddComponent("State_ScriptControl");
        State_Enable m_State_EnableScript1 = (State_Enable)gameObject.AddComponent("State_Enable");

        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.ThreeWind);

        // Starts the panel at local position (-460, 0, 0), which the later move covers with a
        // distance of 460.
        m_State_InitScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel), new Vector3(-460.0f, 0.0f, 0.0f), ThreeWindScale_Curve, 0.0f);
        m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel), true, string.Empty);
        m_State_MoveScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel), ThreeWindMove_Curve, 460.0f, true);
        m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel), ThreeWindScale_Curve, 0.0f);
        m_State_MultiScript.AddState(m_State_MoveScript);
        m_State_MultiScript.AddState(m_State_ScaleScript);
        m_State_FadeInScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel), ThreeWindFade_Curve);

        m_State_EnableScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyFlash), true, string.Empty);

        // The ScriptControl entry plays m_MonkeyFlashScript. SetStopTime is called at build time,
        // before the flow reaches this entry.
        m_State_ScriptControl.SetInititalData(m_MonkeyFlashScript, State_ScriptControl.WorkKind.Play);
        m_MonkeyFlashScript.SetStopTime(2.0f);


        // Appended in play order, which differs from the order in which the components were
        // created above.
        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_InitScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_MultiScript);
        m_SM.AddState(m_State_EnableScript1);
        m_SM.AddState(m_State_ScriptControl);
        m_SM.AddState(m_State_FadeInScript);    
    }




    /// <summary>
    /// Queues the EnemyHit request; Schedule_EnemyHit builds it later.
    /// </summary>
    public void EnemyHit()
    {
        m_PlayScheduleList.Add(ScheduleKind.EnemyHit);
    }
    /// <summary>
    /// Enemy lunges, the monkey collision image appears, then the collision fades while the enemy
    /// moves back and the monkey is pushed, and finally the collision image is hidden.
    /// </summary>
    void Schedule_EnemyHit()
    {
        if (m_SM.IsPlay() == true)
        {
            return ;
        }
        // Components go on the MonkeyHit holder, the same object Schedule_MonkeyHit uses.
        GameObject Work = m_ScriptBase[(int)ScheduleKind.MonkeyHit]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_HitInit m_State_HitInitScript = (State_HitInit)Work.AddComponent("State_HitInit");
        State_Move m_State_MoveScript = (State_Move)Work.AddComponent("State_Move");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
        State_FadeIn m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn");
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        State_Move m_State_MoveScript1 = (State_Move)Work.AddComponent("State_Move");
        State_Move m_State_MoveScript2 = (State_Move)Work.AddComponent("State_Move");
        State_Enable m_State_EnableScript1 = (State_Enable)Work.AddComponent("State_Enable");


        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.EnemyHit);

        // Forward lunge of 100 with HitEnemyMove_Curve. The backward 100 below uses
        // HitEnemyBack_Curve with MoveKind.Left set on that state.
        m_State_MoveScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), HitEnemyMove_Curve, 100.0f, true);
        m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyCollision), true, string.Empty);
        m_State_FadeInScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyCollision), HitCollision_Curve);

        m_State_MoveScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), HitEnemyBack_Curve, 100.0f, true);
        m_State_MoveScript1.m_MoveKind = State_Move.MoveKind.Left;
        // The monkey is moved 30 with HitMonkey_Curve in the same group as the collision fade.
        m_State_MoveScript2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), HitMonkey_Curve, 30.0f, true);
        m_State_MoveScript1.m_MoveKind = State_Move.MoveKind.Left;
        m_State_EnableScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyCollision), false, string.Empty);
        m_State_MultiScript.AddState(m_State_FadeInScript);
        m_State_MultiScript.AddState(m_State_MoveScript1);
        m_State_MultiScript.AddState(m_State_MoveScript2);
        m_SM.AddState(m_State_SoundScript);
        // The same State_HitInit instance is appended here and again after the group, so it
        // appears twice in this flow.
        m_SM.AddState(m_State_HitInitScript);
        m_SM.AddState(m_State_MoveScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_MultiScript);
        m_SM.AddState(m_State_HitInitScript);
        m_SM.AddState(m_State_EnableScript1);
    }

    /// <summary>
    /// Queues the MonkeyHit request; Schedule_MonkeyHit builds it later.
    /// </summary>
    public void MonkeyHit()
    {
        m_PlayScheduleList.Add(ScheduleKind.MonkeyHit);
    }
    /// <summary>
    /// Mirror of Schedule_EnemyHit with roles swapped: the monkey lunges with -100, EnemyCollision
    /// is shown and faded, the monkey moves back -100 and the enemy is pushed -30.
    /// </summary>
    void Schedule_MonkeyHit()
    {
        if (m_SM.IsPlay() == true)
        {
            return ;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.MonkeyHit]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_HitInit m_State_HitInitScript = (State_HitInit)Work.AddComponent("State_HitInit");
        State_Move m_State_MoveScript = (State_Move)Work.AddComponent("State_Move");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
        State_FadeIn m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn");
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        State_Move m_State_MoveScript1 = (State_Move)Work.AddComponent("State_Move");
        State_Move m_State_MoveScript2 = (State_Move)Work.AddComponent("State_Move");
        State_Enable m_State_EnableScript1 = (State_Enable)Work.AddComponent("State_Enable");

        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.MonkeyHit);
        m_State_MoveScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), HitEnemyMove_Curve, -100.0f, true);
        m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyCollision), true, string.Empty);
        m_State_FadeInScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyCollision), HitCollision_Curve);

        m_State_MoveScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), HitEnemyBack_Curve, -100.0f, true);
        m_State_MoveScript1.m_MoveKind = State_Move.MoveKind.Left;
        m_State_MoveScript2.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), HitMonkey_Curve, -30.0f, true);
        m_State_MoveScript1.m_MoveKind = State_Move.MoveKind.Left;
        m_State_EnableScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyCollision), false, string.Empty);
        m_State_MultiScript.AddState(m_State_FadeInScript);
        m_State_MultiScript.AddState(m_State_MoveScript1);
        m_State_MultiScript.AddState(m_State_MoveScript2);

        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_HitInitScript);
        m_SM.AddState(m_State_MoveScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_MultiScript);
        m_SM.AddState(m_State_HitInitScript);
        m_SM.AddState(m_State_EnableScript1);
    }
    /// <summary>
    /// Queues the Ice request; Schedule_Ice builds it later.
    /// </summary>
    public void Ice()
    {
        m_PlayScheduleList.Add(ScheduleKind.Ice);
    }
    /// <summary>
    /// Three entries: the ice sound, enabling the IcePanel found during setup, then a
    /// State_ScriptControl that plays its IceScript.
    /// </summary>
    void Schedule_Ice()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.Ice];

        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");

        State_ScriptControl m_State_IceOpenScript = (State_ScriptControl)Work.AddComponent("State_ScriptControl");

        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.Ice);
        m_State_EnableScript.SetInitialData(m_IcePanel,true,string.Empty);

        m_State_IceOpenScript.SetInititalData(m_IceScript, State_ScriptControl.WorkKind.Play);


        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_IceOpenScript);

    }
    /// <summary>
    /// Starts dispatching. Update clears the flag once the queue is empty, so Play has to be called
    /// again after a drained batch before new requests run.
    /// </summary>
    public void Play()
    {
        bPlayActive = true;
    }
    /// <summary>
    /// Queues the Fire request; Schedule_Fire builds it later.
    /// </summary>
    public void Fire()
    {
        m_PlayScheduleList.Add(ScheduleKind.Fire);
    }
    /// <summary>
    /// Plays the FireScript, places and shows the Fire object, scales and moves it together, fades
    /// it, then stops the same FireScript.
    /// </summary>
    void Schedule_Fire()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.Fire];

        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_ScriptControl m_State_StableScript = (State_ScriptControl)Work.AddComponent("State_ScriptControl");
        State_Init m_State_InitScript = (State_Init)Work.AddComponent("State_Init");
        State_Scale m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
        State_Move m_State_MoveScript = (State_Move)Work.AddComponent("State_Move");
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        State_FadeIn m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn");
        State_ScriptControl m_State_EndScript = (State_ScriptControl)Work.AddComponent("State_ScriptControl");

        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.Fire);

        // Fetched with GetComponent each time this schedule runs. The same instance is both
        // started and stopped by the two ScriptControl entries.
        FireScript m_FireScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire).GetComponent<FireScript>();
        m_State_StableScript.SetInititalData(m_FireScript,State_ScriptControl.WorkKind.Play);

        // Checked before any of this schedule's states are appended. When the manager's Game_Flow
        // is empty, Base and Monkey are activated immediately at build time, not as flow steps.
        if (m_SM.Game_Flow.Count == 0)
        {
            FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base).SetActive(true);
            FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey).SetActive(true);
        }

        // Fire starts at local position (-504, 30, 0) and is later moved with distance 400.
        m_State_InitScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire), new Vector3(-504.0f, 30.0f, 0.0f), FireScale_Curve, 0.0f);

        m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire), FireScale_Curve, 0.0f);


        m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire), true, string.Empty);

        m_State_MoveScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire), FireMove_Curve, 400.0f, true);
        m_State_FadeInScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Fire), FireFade_Curve);
        m_State_EndScript.SetInititalData(m_FireScript, State_ScriptControl.WorkKind.Stop);
        m_State_MultiScript.AddState(m_State_ScaleScript);
        m_State_MultiScript.AddState(m_State_MoveScript);


        // Seven manager entries. Scale and move form one group, and the fade follows it.
        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_StableScript);
        m_SM.AddState(m_State_InitScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_MultiScript);
        m_SM.AddState(m_State_FadeInScript);
        m_SM.AddState(m_State_EndScript);

    }

    /// <summary>
    /// Queues MonkeyGray; Update maps it to Schedule_MonkeyGray.
    /// </summary>
    public void MonkeyGray()
    {
        m_PlayScheduleList.Add(ScheduleKind.MonkeyGray);
    }
    /// <summary>
    /// Appends one State_Shader that switches the monkey to ShowKind.Gray. Unlike most schedules,
    /// there is no IsPlay check here.
    /// </summary>
    void Schedule_MonkeyGray()
    {
         // Uses the Gray holder, the same object Schedule_EnemyGray uses.
         GameObject Work = m_ScriptBase[(int)ScheduleKind.Gray];

        State_Shader m_State_MonkeyShader = (State_Shader)Work.AddComponent("State_Shader");

        m_State_MonkeyShader.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey),State_Shader.ShowKind.Gray);
           m_SM.AddState(m_State_MonkeyShader);
    }
    /// <summary>
    /// Queues the Gray kind; Update maps Gray to Schedule_EnemyGray.
    /// </summary>
    public void EnemyGray()
    {
        m_PlayScheduleList.Add(ScheduleKind.Gray);
    }
    /// <summary>
    /// Appends one State_Shader that switches the enemy to ShowKind.Gray.
    /// </summary>
    void Schedule_EnemyGray()
    {
         GameObject Work = m_ScriptBase[(int)ScheduleKind.Gray];

        State_Shader m_State_EnemyShader = (State_Shader)Work.AddComponent("State_Shader");

        m_State_EnemyShader.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), State_Shader.ShowKind.Gray);
        m_SM.AddState(m_State_EnemyShader);
    }



    /// <summary>
    /// Not queued. It activates Base and Poison at once and appends the shared m_Growing straight
    /// to the manager, with no IsPlay check and no NewGame call.
    /// </summary>
    public void Growing()
    {
        FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base).SetActive(true);
        FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison).SetActive(true);
        m_SM.AddState(m_Growing);
    }

    /// <summary>
    /// Queues the MonkeyLose request; Schedule_MonkeyLose builds it later.
    /// </summary>
    public void MonkeyLose()
    {
        m_PlayScheduleList.Add(ScheduleKind.MonkeyLose);
    }
    /// <summary>
    /// Swaps the monkey for its modification copy, then turns the copy and, in one group, scales,
    /// spins and moves it away.
    /// </summary>
    void Schedule_MonkeyLose()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.MonkeyLose];
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_LoseInit m_State_LoseInitScript = (State_LoseInit)Work.AddComponent("State_LoseInit");
        State_Turn m_State_TurnScript = (State_Turn)Work.AddComponent("State_Turn");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
        State_Enable m_State_EnableSript1 = (State_Enable)Work.AddComponent("State_Enable");
        State_Turn m_State_TurnScript1 = (State_Turn)Work.AddComponent("State_Turn");
        State_Scale m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        State_Move m_State_MoveScript = (State_Move)Work.AddComponent("State_Move");

        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.LoseM);
        // State_LoseInit gets the real monkey, its copy, ObjectName.Monkey and 128, the same
        // number passed to CreateZeroObject when the copy was made.
        m_State_LoseInitScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), m_Monkeymodification, State_OpenGameObject.ObjectName.Monkey, 128);
        m_State_EnableScript.SetInitialData(m_Monkeymodification, true, string.Empty);
        // The copy is enabled first and the real monkey disabled next, as two consecutive entries.
        m_State_EnableSript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), false, string.Empty);
        // The Forward turn runs as its own entry before the group; the Up turn with Lose_Curve and
        // 10.0 is part of the group.
        m_State_TurnScript1.SetInitialData(m_Monkeymodification, Rotate_Curve, 3.0f, 0.0f, State_Turn.RotateKind.Forward);
        m_State_TurnScript.SetInitialData(m_Monkeymodification, Lose_Curve, 10.0f, 0.0f, State_Turn.RotateKind.Up);
        m_State_ScaleScript.SetInitialData(m_Monkeymodification, LoseScale_Curve, 0.0f);
        // Distance 182 here; Schedule_Lose uses -182 for the enemy copy.
        m_State_MoveScript.SetInitialData(m_Monkeymodification, LoseMove_Curve, 182.0f, true);
        m_State_MultiScript.AddState(m_State_ScaleScript);
        m_State_MultiScript.AddState(m_State_TurnScript);
        m_State_MultiScript.AddState(m_State_MoveScript);
        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_LoseInitScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_EnableSript1);
        m_SM.AddState(m_State_TurnScript1);
        m_SM.AddState(m_State_MultiScript);

    }
    /// <summary>
    /// Queues the Lose request; Schedule_Lose builds it later.
    /// </summary>
    public void Lose()
    {
        m_PlayScheduleList.Add(ScheduleKind.Lose);
    }
    /// <summary>
    /// Same structure as Schedule_MonkeyLose, applied to the enemy and its copy, with the sound
    /// chosen by enemy name.
    /// </summary>
    void Schedule_Lose()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.Lose]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_LoseInit m_State_LoseInitScript = (State_LoseInit)Work.AddComponent("State_LoseInit");
        State_Turn m_State_TurnScript = (State_Turn)Work.AddComponent("State_Turn");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
        State_Enable m_State_EnableSript1 = (State_Enable)Work.AddComponent("State_Enable");
        State_Turn m_State_TurnScript1 = (State_Turn)Work.AddComponent("State_Turn");
        State_Scale m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        State_Move m_State_MoveScript = (State_Move)Work.AddComponent("State_Move");

        // Each of the four enemy names has its own lose sound. For any other name, SetInitialData
        // is not called on this sound state before it is appended.
        switch (ShowEnemyName)
        {
            case State_OpenGameObject.ObjectName.Dragon:
                m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.LoseD);
                break;
            case State_OpenGameObject.ObjectName.ThreeEye:
                m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.LoseT);
                break;
            case State_OpenGameObject.ObjectName.Princess:
                m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.LoseP);
                break;
            case State_OpenGameObject.ObjectName.Spider:
                m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.LoseS);
                break;
        }

        // Passes ShowEnemyName as read now, at build time, together with the enemy copy and 128.
        m_State_LoseInitScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), m_Enemymodification, ShowEnemyName, 128);
        m_State_EnableScript.SetInitialData(m_Enemymodification, true, string.Empty);
        m_State_EnableSript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), false, string.Empty);
        m_State_TurnScript1.SetInitialData(m_Enemymodification, Rotate_Curve, 3.0f, 0.0f, State_Turn.RotateKind.Forward);
        m_State_TurnScript.SetInitialData(m_Enemymodification, Lose_Curve, 10.0f, 0.0f, State_Turn.RotateKind.Up);
        m_State_ScaleScript.SetInitialData(m_Enemymodification, LoseScale_Curve, 0.0f);
        m_State_MoveScript.SetInitialData(m_Enemymodification, LoseMove_Curve, -182.0f, true);
        m_State_MultiScript.AddState(m_State_ScaleScript);
        m_State_MultiScript.AddState(m_State_TurnScript);
        m_State_MultiScript.AddState(m_State_MoveScript);
        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_LoseInitScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_EnableSript1);
        m_SM.AddState(m_State_TurnScript1);
        m_SM.AddState(m_State_MultiScript);


    }
    /// <summary>
    /// Not queued. If the manager is idle, it appends a single turn of the enemy straight to the
    /// manager. Nothing is added while a flow plays, and no NewGame call follows, unlike the queued
    /// path in Update.
    /// </summary>
    public void Rotate(bool loop)
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        State_Turn m_State_RotateScript = (State_Turn)gameObject.AddComponent("State_Turn");
        // Same Rotate_Curve and 3.0 as the other Forward turns, but with 128.0 as the fourth
        // argument instead of 0.0.
        m_State_RotateScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), Rotate_Curve, 3.0f, 128.0f, State_Turn.RotateKind.Forward);
        m_State_RotateScript.SetLoop(loop);
        m_SM.AddState(m_State_RotateScript);

    }
    /// <summary>
    /// Immediate single-state effect: scales the enemy with Rock_Curve when the manager is idle,
    /// attached to this controller's own object.
    /// </summary>
    public void Shock()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        State_Scale m_State_ScaleScript = (State_Scale)gameObject.AddComponent("State_Scale");
        m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), Rock_Curve, 0.0f);
        m_SM.AddState(m_State_ScaleScript);
    }
    /// <summary>
    /// Immediate single-state effect: moves the enemy 10 with Shock_Curve when the manager is idle.
    /// </summary>
    public void Rock()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        State_Move m_State_MoveScript = (State_Move)gameObject.AddComponent("State_Move");
        m_State_MoveScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), Shock_Curve, 10.0f, true);
        m_SM.AddState(m_State_MoveScript);
    }
    /// <summary>
    /// Queues the Wind request; Schedule_Wind builds it later.
    /// </summary>
    public void Wind()
    {
        m_PlayScheduleList.Add(ScheduleKind.Wind);
    }
    /// <summary>
    /// Initialises the wind, then opens, scales and fades it in together, moves it 400, fades it
    /// out and disables it.
    /// </summary>
    void Schedule_Wind()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.Wind]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_InititalWind m_State_InititalWindScript = (State_InititalWind)Work.AddComponent("State_InititalWind");
        State_OpenGameObject m_State_OpenObjectScript = (State_OpenGameObject)Work.AddComponent("State_OpenGameObject");
        State_Scale m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        State_FadeIn m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn");
        State_Move m_State_MoveScript = (State_Move)Work.AddComponent("State_Move");
        State_FadeIn m_State_FadeInScript1 = (State_FadeIn)Work.AddComponent("State_FadeIn");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");


        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.Wind);

        // Here the target object is set directly, whereas FightIn's open states get an
        // m_ObjectName instead.
        m_State_OpenObjectScript.m_TargetObject = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind);

        m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind), WindScale_Curve, 0.0f);
        m_State_FadeInScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind), WindFadeIn_Curve);
        m_State_MoveScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind), WindMoveIn_Curve, 400.0f, true);
        m_State_FadeInScript1.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind), WindFadeOut_Curve);
        m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind), false, string.Empty);

        // Opening, scaling and fading in share one group, so the manager receives them as one
        // entry.
        m_State_MultiScript.AddState(m_State_OpenObjectScript);
        m_State_MultiScript.AddState(m_State_ScaleScript);
        m_State_MultiScript.AddState(m_State_FadeInScript);

        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_InititalWindScript);
        m_SM.AddState(m_State_MultiScript);
        m_SM.AddState(m_State_MoveScript);
        m_SM.AddState(m_State_FadeInScript1);
        m_SM.AddState(m_State_EnableScript);
    }


    /// <summary>
    /// Queues the SpiderPoison request; Schedule_SpiderPoison builds it later.
    /// </summary>
    public void SpiderPoison()
    {
        m_PlayScheduleList.Add(ScheduleKind.SpiderPoison);
    }
    /// <summary>
    /// Five entries: sound, spider initialisation, a group that scales, moves and opens the poison,
    /// the shared m_Growing, and a final group that fades the poison while tinting the monkey.
    /// </summary>
    void Schedule_SpiderPoison()
    {
        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.SpiderPoison]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_InitialSpider m_State_InitialSpiderScript = (State_InitialSpider)Work.AddComponent("State_InitialSpider");
        State_OpenGameObject m_State_OpenObjectScript = (State_OpenGameObject)Work.AddComponent("State_OpenGameObject");
        State_Scale m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        State_FadeIn m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn");
        State_Multi m_State_MultiScript1 = (State_Multi)Work.AddComponent("State_Multi");
        State_ChangeColor m_State_ChangeColorScript = (State_ChangeColor)Work.AddComponent("State_ChangeColor");

        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.SpeiderPosison);

        m_State_OpenObjectScript.m_TargetObject = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison);

        m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison), PoisonScale_Curve, 0.0f);
        // PoisonFadeOut_Curve is handed to a State_FadeIn, so which way the alpha goes depends on
        // the curve.
        m_State_FadeInScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison), PoisonFadeOut_Curve);
        m_State_ChangeColorScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), PoisonChnageColor_Curve);

        m_State_MultiScript.AddState(m_State_ScaleScript);
        // The shared m_PoisonFightSprite from setup, added to a new group on each run.
        m_State_MultiScript.AddState(m_PoisonFightSprite);
        m_State_MultiScript.AddState(m_State_OpenObjectScript);
        m_State_MultiScript1.AddState(m_State_FadeInScript);
        m_State_MultiScript1.AddState(m_State_ChangeColorScript);

        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_InitialSpiderScript);
        m_SM.AddState(m_State_MultiScript);
        m_SM.AddState(m_Growing);
        m_SM.AddState(m_State_MultiScript1);
    }

    /// <summary>
    /// Queues the StickMore kind; Update maps it to this combo schedule.
    /// </summary>
    public void MonkeyStickMore()
    {
        m_PlayScheduleList.Add(ScheduleKind.StickMore);
    }
    /// <summary>
    /// Builds seven timed strike sequences that all sit inside one State_Multi, so the manager gets
    /// sound, stick init and that group as three entries.
    /// </summary>
    public void Schedule_MonkeyStickMore()
    {
        if (m_SM.IsPlay() == true)
        {
            return ;
        }
        // Shares the Fight holder with Schedule_MonkeyStick.
        GameObject Work = m_ScriptBase[(int)ScheduleKind.Fight]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");

        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.Stick); 
        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_StickInitScript);
        State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi");
        // One State_List per stick. Each list waits its offset, opens the stick, rotates the
        // panel, shows the effect, shakes the enemy and fades the stick, in that order.
        for (int i = 0; i < 7; i++)
        {
            State_List m_State_ListScript = (State_List)Work.AddComponent("State_List");
            State_WaitTime m_State_WaitTime_01 = (State_WaitTime)Work.AddComponent("State_WaitTime");
            // Staggered start for each stick: i = 0 gives 0.0, i = 3 gives 1.2 and i = 6 gives
            // 2.4.
            m_State_WaitTime_01.m_SetTime = 0.4f * i;
            State_OpenGameObject m_State_OpenObjectScript = (State_OpenGameObject)Work.AddComponent("State_OpenGameObject");
            State_StickRotate m_State_StickRotateScript = (State_StickRotate)Work.AddComponent("State_StickRotate");
            State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
            State_Scale m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
            State_FadeIn m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn");

            // Looks up children named Stick1 to Stick7 under StickPanel, then each one's Effect
            // child.
            GameObject root_stick = FightResourceManager.Instance.FindChild(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel), "Stick" + (i + 1).ToString());
            // Sets the panel's z rotation to -120 on every pass, now at build time; every pass
            // writes the same value.
            FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel).transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -120.0f));
            GameObject root_stick_effect = FightResourceManager.Instance.FindChild(root_stick, "Effect");

            m_State_OpenObjectScript.m_TargetObject = root_stick;
            m_State_StickRotateScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel), StickRotate_Curve);
            m_State_EnableScript.SetInitialData(root_stick_effect, true, string.Empty);
            m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), Rock_Curve, 0.0f);
            m_State_FadeInScript.SetInitialData(root_stick, StickFadeOut_Curve);
            m_State_ListScript.AddState(m_State_WaitTime_01);
            m_State_ListScript.AddState(m_State_OpenObjectScript);
            m_State_ListScript.AddState(m_State_StickRotateScript);
            m_State_ListScript.AddState(m_State_EnableScript);
            m_State_ListScript.AddState(m_State_ScaleScript);
            m_State_ListScript.AddState(m_State_FadeInScript);
            m_State_MultiScript.AddState(m_State_ListScript);
        }
        // All seven lists are added to one group, which the manager receives as a single entry.
        m_SM.AddState(m_State_MultiScript);
        // The panel is activated immediately when the schedule is built, before any of its states
        // run.
        FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel).SetActive(true);
    }
    /// <summary>
    /// Queues the Fight kind; Update maps it to Schedule_MonkeyStick.
    /// </summary>
    public void MonkeyStick()
    {
        m_PlayScheduleList.Add(ScheduleKind.Fight);
    }
    /// <summary>
    /// Plays the seven strikes strictly one after another, with no wait states. Each stick adds six
    /// manager entries, so the flow has 2 + 7 × 6 = 44.
    /// </summary>
    void Schedule_MonkeyStick()
    {
        if (m_SM.IsPlay() == true)
        {
            return ;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.Fight]; 
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");

        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.Stick); 
        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_StickInitScript);
        for (int i = 0; i < 7; i++)
        {
            GameObject root_stick = FightResourceManager.Instance.FindChild(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel), "Stick" + (i + 1).ToString());
            FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel).transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -120.0f));
            GameObject root_stick_effect = FightResourceManager.Instance.FindChild(root_stick, "Effect");

            State_OpenGameObject m_State_OpenObjectScript = (State_OpenGameObject)Work.AddComponent("State_OpenGameObject"); 
            m_State_OpenObjectScript.m_TargetObject = root_stick;

            m_SM.AddState(m_State_OpenObjectScript);
            State_StickRotate m_State_StickRotateScript = (State_StickRotate)Work.AddComponent("State_StickRotate"); 
            m_State_StickRotateScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel), StickRotate_Curve);
            m_SM.AddState(m_State_StickRotateScript);


            State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable"); 
            m_State_EnableScript.SetInitialData(root_stick_effect, true, string.Empty);
            m_SM.AddState(m_State_EnableScript);

            State_FadeIn m_State_FadeInScript = (State_FadeIn)Work.AddComponent("State_FadeIn"); 
            // Here the Effect child is faded with StickEffectFadeOut_Curve, grouped with the enemy
            // shake; the combo version has no effect fade.
            m_State_FadeInScript.SetInitialData(root_stick_effect, StickEffectFadeOut_Curve);
            State_Scale m_State_ScaleScript = (State_Scale)Work.AddComponent("State_Scale");
            m_State_ScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), Rock_Curve, 0.0f);

            State_Multi m_State_MultiScript = (State_Multi)Work.AddComponent("State_Multi"); ;
            m_State_MultiScript.AddState(m_State_ScaleScript);
            m_State_MultiScript.AddState(m_State_FadeInScript);
            m_SM.AddState(m_State_MultiScript);

            // The stick itself fades only after the group entry, as a separate entry.
            State_FadeIn m_State_FadeInScript1 = (State_FadeIn)Work.AddComponent("State_FadeIn");
            m_State_FadeInScript1.SetInitialData(root_stick, StickFadeOut_Curve);
            m_SM.AddState(m_State_FadeInScript1);
        }
        FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel).SetActive(true);
    }

    /// <summary>
    /// Hides the WinPanel, then plays the intro: sound, normal shaders on both fighters, Base
    /// shown, initial placement, fighters opened, move-in, VS appearance, and standby moves with
    /// the VS fade-out.
    /// </summary>
    void Schedule_FightIn()
    {

        if (m_SM.IsPlay() == true)
        {
            return;
        }
        GameObject Work = m_ScriptBase[(int)ScheduleKind.FightIn]; 
        State_Shader m_State_EnemyShaderScript = (State_Shader)Work.AddComponent("State_Shader");
        State_Shader m_State_MonkeyShaderScript = (State_Shader)Work.AddComponent("State_Shader");
        State_Enable m_State_EnableScript3 = (State_Enable)Work.AddComponent("State_Enable");
        State_Sound m_State_SoundScript = (State_Sound)Work.AddComponent("State_Sound");
        State_Enable m_State_EnableScript = (State_Enable)Work.AddComponent("State_Enable");
        State_Initial m_State_InitialMoveScript = (State_Initial)Work.AddComponent("State_Initial");
        State_OpenGameObject m_State_EnemyOpenGameObjectScript = (State_OpenGameObject)Work.AddComponent("State_OpenGameObject");
        State_OpenGameObject m_State_MonkeyOpenGameObjectScript = (State_OpenGameObject)Work.AddComponent("State_OpenGameObject");
        State_OpenGameObject m_State_VSOpenGameObjectScript = (State_OpenGameObject)Work.AddComponent("State_OpenGameObject");
        State_Multi m_State_Move = (State_Multi)Work.AddComponent("State_Multi");
        State_Scale m_State_MonkeyScaleScript = (State_Scale)Work.AddComponent("State_Scale");
        State_Multi m_State_MonkeyAppear = (State_Multi)Work.AddComponent("State_Multi");
        State_FadeIn m_State_MonkeyAlphaMonkeyScript = (State_FadeIn)Work.AddComponent("State_FadeIn");
        State_Multi m_State_StandbyMove = (State_Multi)Work.AddComponent("State_Multi");
        State_FadeIn m_State_BlackDisappear = (State_FadeIn)Work.AddComponent("State_FadeIn");

        // This enable entry is appended before the sound, so the WinPanel is hidden first.
        m_State_EnableScript3.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.WinPanel),false, string.Empty);
        m_SM.AddState(m_State_EnableScript3);
        m_State_SoundScript.SetInitialData(State_Sound.eSoundKind.FightIn);

        m_State_EnableScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base), true, string.Empty);

        // Open states here get object names rather than target objects; the enemy name is
        // ShowEnemyName as read at build time.
        m_State_EnemyOpenGameObjectScript.m_ObjectName = ShowEnemyName;
        m_State_MonkeyOpenGameObjectScript.m_ObjectName = State_OpenGameObject.ObjectName.Monkey;
        m_State_VSOpenGameObjectScript.m_ObjectName = State_OpenGameObject.ObjectName.VS;

        // The shared move-in states built during setup move the enemy and the monkey in one group.
        m_State_Move.AddState(m_EnemyMoveSprite);
        m_State_Move.AddState(m_MonkeyMoveSprite);

        // Both the scale and the fade-in act on the VS object.
        m_State_MonkeyScaleScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.VS), VS_Scale_Curve, 0.0f);
        m_State_MonkeyAlphaMonkeyScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.VS), VS_FadeInAlpha_Curve);
        m_State_MonkeyAppear.AddState(m_State_MonkeyAlphaMonkeyScript);
        m_State_MonkeyAppear.AddState(m_State_MonkeyScaleScript);
        m_State_MonkeyAppear.AddState(m_State_VSOpenGameObjectScript);

        m_State_StandbyMove.AddState(m_EnemyStandbySprite);
        m_State_StandbyMove.AddState(m_MonkeyStandbySprite);
        m_State_BlackDisappear.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.VS), VS_FadeOutAlpha_Curve);
        // The VS fade-out shares a group with the two standby moves, so it is not a separate
        // entry.
        m_State_StandbyMove.AddState(m_State_BlackDisappear);

        m_State_EnemyShaderScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), State_Shader.ShowKind.Normal);
        m_State_MonkeyShaderScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), State_Shader.ShowKind.Normal);

        // Twelve manager entries in all, counting the WinPanel entry appended earlier.
        m_SM.AddState(m_State_SoundScript);
        m_SM.AddState(m_State_EnemyShaderScript);
        m_SM.AddState(m_State_MonkeyShaderScript);
        m_SM.AddState(m_State_EnableScript);
        m_SM.AddState(m_State_InitialMoveScript);
        m_SM.AddState(m_State_EnemyOpenGameObjectScript);
        m_SM.AddState(m_State_MonkeyOpenGameObjectScript);
        m_SM.AddState(m_State_Move);
        m_SM.AddState(m_State_MonkeyAppear);
        m_SM.AddState(m_State_StandbyMove);
    }
    /// <summary>
    /// Maps a sound kind to AudioMusic by its integer value. With five clips, for example, kind 5
    /// fails the bounds check and nothing plays, while kinds 0 to 4 play.
    /// </summary>
    public void PlaySound(State_Sound.eSoundKind kind)
    {
        int playsound = (int)kind;
        if (playsound < AudioMusic.Length && playsound >= 0)
        {
            // The clip is handed to the global sound manager with false and -1 as the remaining
            // arguments.
            LanraLix_GlobalResource.Instance.SndMgr.Play(AudioMusic[playsound], false, -1);
        }
    }
    /// <summary>
    /// Queues the FightIn request; Schedule_FightIn builds it later.
    /// </summary>
    public void FightIn()
    {
        m_PlayScheduleList.Add(ScheduleKind.FightIn);
    }

    // Update is called once per frame
    void Update()
    {
        // Setup advances at most one phase per frame, so resources and states are ready only from
        // the frame that sets Finish.
        switch (m_WorkStatus)
        {
            case WorkStatus.Initial:
                {
                    DebugConsole.Log("Initial");
                    m_WorkStatus = WorkStatus.AddScript;
                    break;
                }
            // Adds the resource manager, the state manager and RiftControl to this object in one
            // frame.
            case WorkStatus.AddScript:
                {
                    DebugConsole.Log("AddScript");
                    rc = (FightResourceManager)gameObject.AddComponent("FightResourceManager");
                    m_SM = (State_Manager)gameObject.AddComponent("State_Manager");

                    gameObject.AddComponent("RiftControl");

                    m_WorkStatus = WorkStatus.WaitScript;
                    break;
                }
            case WorkStatus.WaitScript:
                {
                    m_ScriptWorkTimeCount += Time.deltaTime;
                    // Until the resource manager reports IsFinish, nothing below runs and Instance
                    // keeps returning null.
                    if (rc.IsFinish() == true)
                    {
                        DebugConsole.Log("Finish:" + m_ScriptWorkTimeCount.ToString());
                        // Builds the shared move-in states: both travel 182 with MoveIn_Curve and
                        // false, and the monkey's is set to MoveKind.Left.
                        m_EnemyMoveSprite = (State_Move)gameObject.AddComponent("State_Move");
                        m_EnemyMoveSprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), MoveIn_Curve, 182.0f, false);
                        m_MonkeyMoveSprite = (State_Move)gameObject.AddComponent("State_Move");
                        m_MonkeyMoveSprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), MoveIn_Curve, 182.0f, false);
                        m_MonkeyMoveSprite.m_MoveKind = State_Move.MoveKind.Left;
                        // Starting x positions come from FightGameDefine for enemy and monkey.
                        m_EnemyMoveSprite.SetPosX(FightGameDefine.EnemyFightInPos);
                        m_MonkeyMoveSprite.SetPosX(FightGameDefine.MonkeyFightInPos);

                        m_EnemyStandbySprite = (State_Move)gameObject.AddComponent("State_Move");
                        m_EnemyStandbySprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy), MoveStandby_Curve, 100.0f, false);
                        m_MonkeyStandbySprite = (State_Move)gameObject.AddComponent("State_Move");
                        m_MonkeyStandbySprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey), MoveStandby_Curve, 100.0f, false);
                        // Standby moves go in opposite directions: the enemy Left and the monkey
                        // Right, each 100 with MoveStandby_Curve.
                        m_EnemyStandbySprite.m_MoveKind = State_Move.MoveKind.Left;
                        m_MonkeyStandbySprite.m_MoveKind = State_Move.MoveKind.Right;


                        // The shared poison move: 182 with PoisonMove_Curve and false, applied to
                        // the Poison object.
                        m_PoisonFightSprite = (State_Move)gameObject.AddComponent("State_Move");
                        m_PoisonFightSprite.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison), PoisonMove_Curve, 182.0f, false);

						// The shared State_Growing on the Poison object, built from the three
						// PoisonEffect curves.
						m_Growing = (State_Growing)gameObject.AddComponent("State_Growing");
                        m_Growing.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison), PoisonEffectMove_Curve,PoisonEffectScale_Curve,PoisonEffectFade_Curve);



                        GameObject obj = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.ThreeWindPanel);
                        Transform win = obj.GetComponent<Transform>();

                        // 得到ThreeWindPanel中的所有子窗体
                        foreach (Transform child in win)
                        {
                            // 为子节点息添加组件
                            TurnTool script = child.gameObject.AddComponent<TurnTool>();
                            // Enumerating the Transform visits only direct children of
                            // ThreeWindPanel, and each gets its own TurnTool with Speed 5.
                            script.Speed = 5;
                        }

                        // 放置火焰颜色动画脚本
                        m_EnemyFlashScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.EnemyFlash).AddComponent<FlashTool>();
                        // The monkey FlashTool is stored so that Schedule_ThreeWind can set its
                        // stop time and play it.
                        m_MonkeyFlashScript = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyFlash).AddComponent<FlashTool>();

                        m_EnemyFlashScript.m_Curve = Flash_Curve;
                        m_MonkeyFlashScript.m_Curve = Flash_Curve;

                        GameObject EnemyObj = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy);
                        // Both copies are created with 128, the same number later passed to
                        // State_LoseInit.
                        m_Enemymodification = FightResourceManager.Instance.CreateZeroObject(EnemyObj, 128);

                        GameObject MonkeyObj = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey);
                        m_Monkeymodification = FightResourceManager.Instance.CreateZeroObject(MonkeyObj, 128);

                        // Shared stick initialisation on the StickPanel, appended at the start of
                        // both stick schedules.
                        m_State_StickInitScript = gameObject.AddComponent<State_StickInit>();
                        m_State_StickInitScript.SetInitialData(FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.StickPanel));

                        // Seventeen holder objects, one per ScheduleKind below Total, all parented
                        // to this object.
                        m_ScriptBase = new GameObject[(int)ScheduleKind.Total];
                        for (int i = 0; i < (int)ScheduleKind.Total; i++)
                        {
                            m_ScriptBase[i] = new GameObject();
                            // Each holder is named after its enum member, e.g. index 6 becomes
                            // Fire.
                            m_ScriptBase[i].name = ((ScheduleKind)(0 + i)).ToString();
                            m_ScriptBase[i].transform.parent = gameObject.transform;
                        }

                        GameObject BaseObj = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base);
                        // Requires an IcePanel child under Base that carries an IceScript
                        // component; both are fetched here once.
                        m_IcePanel = FightResourceManager.Instance.FindChild(BaseObj, "IcePanel");
                        m_IceScript = m_IcePanel.GetComponent<IceScript>();
                        // Set last, after every shared state exists, so Instance and dispatching
                        // can rely on them.
                        m_WorkStatus = WorkStatus.Finish;
                    }
                    // Only logs. The phase does not change, so this check repeats on every later
                    // frame that is still waiting.
                    if (m_ScriptWorkTimeCount >= 10)
                    {
                        DebugConsole.Log("FightResourceManager Error");
                    }
                    break;
                }
            case WorkStatus.Finish:
                {
                    // Nothing is dispatched until Play has been called, even if requests are
                    // queued.
                    if (bPlayActive == true)
                    {
                        // Dispatch happens only on frames where the manager reports it is not
                        // playing, so each queued flow starts after the previous one.
                        if (!m_SM.IsPlay())
                        {

                            if (m_PlayScheduleList.Count > 0)
                            {
                                // Three kinds map to differently named methods: Fight to
                                // Schedule_MonkeyStick, StickMore to Schedule_MonkeyStickMore and
                                // Gray to Schedule_EnemyGray.
                                switch (m_PlayScheduleList[0])
                                {
                                    case ScheduleKind.FightIn:
                                        Schedule_FightIn();
                                        break;
                                    case ScheduleKind.EnemyHit:
                                        Schedule_EnemyHit();
                                        break;
                                    case ScheduleKind.Fight:
                                        Schedule_MonkeyStick();
                                        break;
                                    case ScheduleKind.Fire:
                                        Schedule_Fire();
                                        break;
                                    case ScheduleKind.Ice:
                                        Schedule_Ice();
                                        break;
                                    case ScheduleKind.Lose:
                                        Schedule_Lose();
                                        break;
                                    case ScheduleKind.MonkeyHit:
                                        Schedule_MonkeyHit();
                                        break;
                                    case ScheduleKind.Normal:
                                        Schedule_Normal();
                                        break;
                                    case ScheduleKind.SpiderPoison:
                                        Schedule_SpiderPoison();
                                        break;
                                    case ScheduleKind.ThreeWind:
                                        Schedule_ThreeWind();
                                        break;
                                    case ScheduleKind.Wind:
                                        Schedule_Wind();
                                        break;
                                    case ScheduleKind.EnemyNormal:
                                        Schedule_EnemyNormal();
                                        break;
                                    case ScheduleKind.MonkeyLose:
                                        Schedule_MonkeyLose();
                                        break;
                                    case ScheduleKind.Win:
                                        Schedule_Win();
                                        break;
                                    case ScheduleKind.StickMore:
                                        Schedule_MonkeyStickMore();
                                        break;
                                    case ScheduleKind.Gray:
                                        Schedule_EnemyGray();
                                        break;
                                    case ScheduleKind.MonkeyGray:
                                        Schedule_MonkeyGray();
                                        break;


                                }
                                // NewGame is called on the manager after each dispatch, then the
                                // head entry is removed, so exactly one request is consumed per
                                // dispatching frame.
                                m_SM.NewGame();
                                m_PlayScheduleList.RemoveAt(0); 
                            }
                            else
                            {
                                // The queue is empty, so dispatching stops until Play is called
                                // again; requests added meanwhile wait in the queue.
                                bPlayActive = false;
                            }
                        }

                    }
                    break;
                }


        }
    }
}
