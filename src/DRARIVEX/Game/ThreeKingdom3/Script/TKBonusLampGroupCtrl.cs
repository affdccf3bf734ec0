/*
 * Drives a ring of bonus lamps as a state machine advanced once per frame. setLampStartRunning
 * starts it, and the lit lamp then steps one place each frame. Once setLampStopIndex has given a
 * target, the steps slow down until the ring stops on that lamp, which is then scaled before the
 * machine returns to idle; getLampIsStop reports that idle state. Each lamp's look is set through
 * its TKBonusSingleLampCtrl component, looked up by name on every call. Lamps 0 and 14 also carry
 * a stage image taken from a list of sprite names.
 */
using UnityEngine;
using FSMGame;

public class TKBonusLampGroupCtrl : MonoBehaviour {
	public enum enumBonusLampState {
		None,
		InitRun,
		Running,
		WaitStop,
		StopInResult,
		Max
	}
	
	public GameObject[] goLampGroup;
	/// <summary>
	/// The currently lit lamp; every step wraps modulo m_MaxLampLength.
	/// </summary>
	private int m_NowLampIndex;
	private int m_MaxLampLength;
	/// <summary>
	/// Holds an enumBonusLampState value as an int, while m_Counter counts LampProcess calls within
	/// the current state and is reset at each transition.
	/// </summary>
	private int m_State;
	private int m_Counter;
	
	/// <summary>
	/// In WaitStop, m_CalTimes adds up real frame time and m_CalTop is the interval that must pass
	/// before the next step; m_CalTop grows after every step.
	/// </summary>
	private float m_CalTimes;
	private float m_CalTop;
	private int m_WaitStopCnt;
	/// <summary>
	/// -1 means there is no target yet, and Running keeps cycling until one is set.
	/// </summary>
	private int m_StopIndex;
	
    /// <summary>
    /// Indexed by stage number in showChangeStageImage and showDirectStageImage, so that number
    /// must be from 0 to 9.
    /// </summary>
    private string[] arySpriteNameForStage = {"LampTown_01", "LampTown_02", "LampTown_03", "LampTown_04", "LampTown_05", "LampTown_06", "LampTown_07", "LampTown_08", "LampTown_09", "LampTown_10"};
	
	void Awake(){
		m_NowLampIndex = 0;
		// goLampGroup needs at least one lamp, because the index stepping takes a modulo by this
		// length.
		m_MaxLampLength = goLampGroup.Length;
		m_State = (int)enumBonusLampState.None;
		m_Counter = 0;
		m_StopIndex = -1;
	}
	
	void Start () {
		setEnableLampScale(m_NowLampIndex);
	}
	
	void Update () {
		LampProcess();
	}

    private void PriLampIndex()
    {
        // Adding m_MaxLampLength before subtracting keeps the result non-negative: with 20 lamps,
        // index 0 goes to 19.
        m_NowLampIndex = (m_NowLampIndex + m_MaxLampLength - 1) % m_MaxLampLength;
    }
	
	private void NextLampIndex() {
		m_NowLampIndex = (m_NowLampIndex+1)%m_MaxLampLength;
	}
	
	public void setEnableLampScale(int index) {
		if(index<0 || index>=m_MaxLampLength) {
			Debug.LogError("setEnableLampScale Error");
			return;
		}
		// Only one lamp is scaled at a time, so the scaling on every lamp is turned off first.
		setDisableAllLampScale();
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[index].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.setAutoScaleEnable();
	}
	
	public void setDisableLampScale(int index) {
		if(index<0 || index>=m_MaxLampLength) {
			Debug.LogError("setDisableLampScale Error");
			return;
		}
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[index].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.setAutoScaleDisable();
	}
	
	public void setDisableAllLampScale() {
		for(int i=0;i<m_MaxLampLength;i++) {
			setDisableLampScale(i);
		}
	}
	
	public void setEnableLampLight(int index) {
		if(index<0 || index>=m_MaxLampLength) {
			Debug.LogError("setEnableLampLight Error");
			return;
		}
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[index].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.setRunStateForDark(false);
	}
	
	public void setEnableAllLampLight() {
		for(int i=0;i<m_MaxLampLength;i++) {
			setEnableLampLight(i);
		}
	}	
	
	public void setLampLightToDark(int index) {
		if(index<0 || index>=m_MaxLampLength) {
			Debug.LogError("setLampLightToDark Error");
			return;
		}
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[index].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.setRunStateForLightFadeOut();
	}
	
	public void setEnableLampDark(int index) {
		if(index<0 || index>=m_MaxLampLength) {
			Debug.LogError("setEnableLampDark Error");
			return;
		}
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[index].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.setRunStateForDark(true);
	}
	
	public void setEnableAllLampDark() {
		for(int i=0;i<m_MaxLampLength;i++) {
			setEnableLampDark(i);
		}
	}

	private void LampProcess() {
		if(m_State==(int)enumBonusLampState.None) {
			return;
		}
		
		//切換Scale
		if(m_State==(int)enumBonusLampState.InitRun) {
			// InitRun timeline: frame 0 stops all scaling, frame 15 darkens every lamp except the
			// current one, and frame 20 switches to Running with the counter reset.
			if(m_Counter==0) {
				setDisableAllLampScale();
			} else if(m_Counter==15) {
				setEnableAllLampDark();
				setEnableLampLight(m_NowLampIndex);
			} else if(m_Counter==20) {
				m_State = (int)enumBonusLampState.Running;
				m_Counter = 0;
				return;
			}
		}
		
		//決定停止在那一個Lamp上
		if(m_State==(int)enumBonusLampState.Running) {
			
			// m_Counter % 1 is always 0, so the lamp advances every frame, while the step sound
			// plays only on even frames.
			if((m_Counter%(1))==0) {
				setEnableLampDark(m_NowLampIndex);
				NextLampIndex();
				// The lamp just left goes dark, and the new current lamp gets the light fade-out
				// state.
				setLampLightToDark(m_NowLampIndex);
				if((m_Counter%2)==0) {
					ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_BonusMoveStep();
				}
			}
			
			//等待條件
			if(m_Counter>=180) {
				int criticalIndex = (m_NowLampIndex+11)%m_MaxLampLength;
				if(m_StopIndex!=-1 && criticalIndex==m_StopIndex) {
					Debug.Log("Running to WaitStop --> m_NowLampIndex = " + m_NowLampIndex);
					
					m_CalTimes = 0f;
					// The first step in WaitStop waits half a fixed timestep.
					m_CalTop = Time.fixedDeltaTime*0.5f;
					
					m_State = (int)enumBonusLampState.WaitStop;
					m_Counter = 0;
					return;
				}
			}
		}
		
		//處理停止方式
		if(m_State==(int)enumBonusLampState.WaitStop) {
			
			// Uses deltaTime, so the slowdown runs on elapsed time, with intervals measured in
			// multiples of Time.fixedDeltaTime.
			m_CalTimes+=Time.deltaTime;
			if(m_CalTimes >= m_CalTop) {
				m_CalTimes = 0f;
				// Trace of m_CalTop in fixed timesteps, starting at 0.5: after each step it
				// becomes 1, 2, 3, 4.5, 6, 8, 10, 12.5, 15, 21 and then 29, so the eleventh step
				// (count 10) is the first to reach 28.5.
				switch(m_WaitStopCnt) {
				case 0:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*0.5f;
					break;
				case 1:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*1f;
					break;
				case 2:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*1f;
					break;
				case 3:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*1.5f;
					break;
				case 4:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*1.5f;
					break;
				case 5:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*2f;
					break;
				case 6:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*2f;
					break;
				case 7:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*2.5f;
					break;
				case 8:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*2.5f;
					break;
				case 9:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*6f;
					break;
				case 10:
					m_CalTop = m_CalTop + Time.fixedDeltaTime*8f;
					break;
				}
				
				m_WaitStopCnt++;
				
				setEnableLampDark(m_NowLampIndex);
				NextLampIndex();
				
				// Reaching the threshold marks the final step, which plays the stop sound instead
				// of the step sound.
				if(m_CalTop>=Time.fixedDeltaTime*28.5f) {
					ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_BonusMoveStop();
				} else {
					ThreeKingdom_GlobalResource.Instance.SndMgr.Sound_BonusMoveStep();
				}
				
				if(m_CalTop>=Time.fixedDeltaTime*28.5f) {
					setEnableLampLight(m_NowLampIndex);
					
					Debug.Log("StopInResult --> m_NowLampIndex = " + m_NowLampIndex);
					
					m_State = (int)enumBonusLampState.StopInResult;
					m_Counter = 0;
					return;
				} else {
					setEnableLampLight(m_NowLampIndex);
				}
			}
		}
		
		//預計結束
		if(m_State==(int)enumBonusLampState.StopInResult) {
			// StopInResult scales the result lamp at frame 15 and returns to None at frame 20.
			if(m_Counter==15) {
				setEnableLampScale(m_NowLampIndex);
			} else if(m_Counter>=20) {
				m_State = (int)enumBonusLampState.None;
				m_Counter = 0;
				return;
			}
		}
		
		// Reached only when no state transition has returned early this frame.
		m_Counter++;
	}
	
	public void setLampStartRunning() {
		// A run can start only from idle; clearing m_StopIndex keeps a previous round's target
		// from being reused.
		if(m_State!=(int)enumBonusLampState.None) {
			Debug.LogError("setLampStartRunning ---> m_State != (int)enumBonusLampState.None");
			return;
		}
		m_State = (int)enumBonusLampState.InitRun;
		m_Counter = 0;
		m_WaitStopCnt = 0;
		m_StopIndex = -1;
	}
	
	/// <summary>
	/// May be called before or during Running, since the target is only checked after 180 frames;
	/// it must be a valid lamp index because showHitNormalOdds indexes with it.
	/// </summary>
	public void setLampStopIndex(int stop_index) {
		m_StopIndex = stop_index;
	}
	
	/// <summary>
	/// Resets to idle at lamp 0 but leaves m_StopIndex and m_WaitStopCnt as they are;
	/// setLampStartRunning clears those.
	/// </summary>
	public void initEntryBonusLampData() {
		initStageSprite();
		m_NowLampIndex = 0;
		m_MaxLampLength = goLampGroup.Length;
		m_State = (int)enumBonusLampState.None;
		m_Counter = 0;
		setEnableLampScale(m_NowLampIndex);
	}
	
	public bool getLampIsStop() {
		if(m_State==(int)enumBonusLampState.None) {
			return true;
		}
		return false;
	}
	
	public void showHitNormalOdds() {
		// Uses m_StopIndex rather than m_NowLampIndex, so a stop target must already be set.
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[m_StopIndex].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.showNormalOdds();

	}
	
	/// <summary>
	/// Requires at least 15 lamps, since index 14 is addressed directly.
	/// </summary>
	public void initStageSprite() {
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[0].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.initStageImage(arySpriteNameForStage[0]);
		
		tmpScript = (TKBonusSingleLampCtrl)goLampGroup[14].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.initStageImage(arySpriteNameForStage[0]);
	}
	
	public void showChangeStageImage(int nStageNumber) {
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[0].GetComponent("TKBonusSingleLampCtrl");
		// Swaps the image through the scale animation, whereas showDirectStageImage sets it at
		// once through initStageImage.
		tmpScript.setChangeStageImageForScale(arySpriteNameForStage[nStageNumber]);
		
		tmpScript = (TKBonusSingleLampCtrl)goLampGroup[14].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.setChangeStageImageForScale(arySpriteNameForStage[nStageNumber]);
	}
	
	public void showDirectStageImage(int nStageNumber) {
		TKBonusSingleLampCtrl tmpScript = (TKBonusSingleLampCtrl)goLampGroup[0].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.initStageImage(arySpriteNameForStage[nStageNumber]);
		
		tmpScript = (TKBonusSingleLampCtrl)goLampGroup[14].GetComponent("TKBonusSingleLampCtrl");
		tmpScript.initStageImage(arySpriteNameForStage[nStageNumber]);
	}
	
}
