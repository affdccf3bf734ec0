/*
 * Runs one round of play as a per-frame state machine that Update advances through its State
 * handlers. Start subscribes to the resulting event and disables the component, and each later
 * enable restarts the round at INIT. Every handler polls a flag, and the flag is set by an
 * animation callback, a sound-length coroutine or the network event; when it is set, the handler
 * moves m_sStu on and saves the old value in m_sBefStu. Matching enemy slots send the round
 * through FIGHT before SHOW_RESULT. The draw ack is sent once the result flags are set, and
 * NEXT_STATE is reached when the resulting event arrives. clear() resets every flag and stops the
 * timeout check and the coroutine held in m_delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LanraLix_StatePlay : MonoBehaviour {
	/// <summary>
	/// Update has no case for NONE, WAIT or NEXT_STATE, so while m_sStu holds one of them nothing
	/// moves forward in this component.
	/// </summary>
	public enum State {
		NONE,
		WAIT,
		INIT,
		SPIN_INIT,
		STOP_REEL,
		CHK_INTO_BATTLE,
		FIGHT,
		SHOW_RESULT,
		WAIT_SEND_DRAW_ACK,
		WAIT_RECV_RESULTING,
		NEXT_STATE,
	}

	private readonly float DEF_SPIN_SE_DELAY = 0.5f;
	/// <summary>
	/// Seconds the wheel spins before _stopReel is allowed to ask WheelHnd to stop on the enemy
	/// slots.
	/// </summary>
	private readonly float DEF_REEL_SPIN_TIME = 4.0f;
	private readonly float DEF_WAIT_TO_RESULTING;
	/// <summary>
	/// Flash counts passed to MerryLightHnd.StopSpin: a prize with enemy slot 1 and a no-prize stop
	/// use NOR, and other prizes use SP.
	/// </summary>
	private readonly int DEF_FLASH_TIMES_NOR = 4;
	private readonly int DEF_FLASH_TIMES_SP = 2;
	private readonly float DEF_SHOW_RESULT_DELAY = 1.0f;
	/// <summary>
	/// Seconds after a won fight against enemy slot 1 before _stopSpin runs.
	/// </summary>
	private readonly float DEF_GOD_STOP_DELAY = 3.0f;
	/// <summary>
	/// Seconds the bonus number rolls before showBonus is called and the draw ack is allowed.
	/// </summary>
	private readonly float DEF_BONUS_STOP_DELAY = 3.0f;

	[HideInInspector]
	public State m_sStu = State.NONE;
	[HideInInspector]
	public State m_sBefStu = State.NONE;
	/// <summary>
	/// Position in m_vecPrizeItemList while small awards step the light from one prize position to
	/// the next.
	/// </summary>
	private int m_iResIndex = 0;

	/// <summary>
	/// Latches set asynchronously and polled once per frame by the state handlers; clear() sets all
	/// of them back to false.
	/// </summary>
	private bool m_bMonkeySpdUpOK;
	private bool m_bWheelSpinTimeOut;
	private bool m_bReelStop;
	private bool m_bFightFinish;
	private bool m_bShowResultOK;
	private bool m_bSymbolVoiceOK;
	private bool m_bResVoiceOK;
	private bool m_bCanSendDrawAck;
	private bool m_bRecvResulting;

	/// <summary>
	/// Holds the latest tracked coroutine so that clear() can stop it; each new assignment
	/// overwrites the one before.
	/// </summary>
	private IEnumerator m_delay;

	private LanraLix_GlobalResource GlobalResource;
	private Monkey3D_SoundMgr SndMgr;
	/// <summary>
	/// Snapshot taken in _stopSpin, so _stopSpin must run before any award helper or clip lookup
	/// that indexes it.
	/// </summary>
	private List<iG04_PrizeItem> m_vecPrizeItemList;

	/// <summary>
	/// Subscribes once for the whole component lifetime, then disables itself so that no state runs
	/// until the component is enabled again.
	/// </summary>
	private void Start() {
		GlobalResource = LanraLix_GlobalResource.Instance;
		SndMgr = GlobalResource.SndMgr;

		Monkey3D_Join_Recv.Instance.dgResulting += this.onRecv_GAME_RESULTING;

		this.enabled = false;
	}

	private void Update() {
		switch (m_sStu) {
			case State.INIT :
				_init();
				break;
			case State.SPIN_INIT :
				_spinInit();
				break;
			case State.STOP_REEL :
				_stopReel();
				break;
			case State.CHK_INTO_BATTLE :
				_chkIntoBattle();
				break;
			case State.FIGHT :
				_fight();
				break;
			case State.SHOW_RESULT :
				_showResult();
				break;
			case State.WAIT_SEND_DRAW_ACK :
				_waitSendDrawAck();
				break;
			case State.WAIT_RECV_RESULTING :
				_waitRecvResulting();
				break;
		}
	}

	private void OnEnable() {
		m_sStu = State.INIT;
	}

	private void OnDisable() {
		clear();
	}

	/// <summary>
	/// Also called from OnDisable, so m_sBefStu keeps whatever state the round was in when it was
	/// disabled.
	/// </summary>
	public void clear() {
		m_sBefStu = m_sStu;
		m_sStu    = State.NONE;
		m_iResIndex = 0;

		m_bMonkeySpdUpOK = false;
		m_bWheelSpinTimeOut = false;
		m_bReelStop = false;
		m_bFightFinish = false;
		m_bShowResultOK = false;
		m_bSymbolVoiceOK = false;
		m_bResVoiceOK = false;
		m_bCanSendDrawAck = false;
		m_bRecvResulting = false;

		GlobalResource.TimeOutChk.Stop();

		if (m_delay != null) {
			StopCoroutine(m_delay);
			m_delay = null;
		}
	}

	/// <summary>
	/// Switches to SPIN_INIT at once and then starts the speed-up animation, whose callback gates
	/// the spin. The timeout length depends on the enemy slots: [2,2] gives DEF_DRAGON_TIME, [3,1]
	/// gives DEF_NO_BATTLE_TIME, and equal values outside 1–4 leave it at 0.
	/// </summary>
	private void _init() {
		trace("### PlayState ###");

		m_sBefStu = m_sStu;
		m_sStu    = State.SPIN_INIT;

		GlobalResource.BetPanelMgr.m_betBtnMgr.showStopBetting();
		GlobalResource.BetPanelMgr.fadeOut(null);

		m_bMonkeySpdUpOK = false;
		GlobalResource.MonkeyFlyHnd.setShow(LanraLix_MonkeyFlyHnd.FlyStu.SPEED_UP, _onSpeedUpOK);
		SndMgr.Play(SndMgr.NOR_SE_LIGHT_START, false);

		Monkey3D_TimeOutChk tmpTimerMgr = GlobalResource.TimeOutChk;
		float tmpWaitTime    = 0;
		List<sbyte> tmpSlot = Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot;

		if (tmpSlot[0] != tmpSlot[1]) {
			tmpWaitTime = tmpTimerMgr.DEF_NO_BATTLE_TIME;
		} else {
			switch (tmpSlot[0]) {
				case 4 : tmpWaitTime = tmpTimerMgr.DEF_SPIDER_TIME; break;
				case 3 : tmpWaitTime = tmpTimerMgr.DEF_PRINCESS_TIME; break;
				case 2 : tmpWaitTime = tmpTimerMgr.DEF_DRAGON_TIME; break;
				case 1 : tmpWaitTime = tmpTimerMgr.DEF_GOD_TIME; break;
			}
		}

		// Starts the countdown with the chosen time plus the extra delay, under the "SpinState"
		// label.
		tmpTimerMgr.StartCD(tmpWaitTime, tmpTimerMgr.DEF_DELAY_SPIN_WAIT_ADD, "SpinState");
	}

	/// <summary>
	/// Waits for _onSpeedUpOK, records the start ticks for the run-time print, and starts the light
	/// spin from the position of history item 0.
	/// </summary>
	private void _spinInit() {
		if (m_bMonkeySpdUpOK) {
			m_sBefStu = m_sStu;
			m_sStu    = State.STOP_REEL;

			Monkey3D_GameData.m_iStartRun = System.DateTime.Now.Ticks;
			GlobalResource.BetPanelMgr.m_betBarMgr.unShowBetResultMsg();
			GlobalResource.MerryLightHnd.StartSpin(Monkey3D_GameData.m_vecHistoryItem[0].m_cPosition, false);
			GlobalResource.WheelHnd.StartSpin();
			GlobalResource.BackgroundHnd.chgSpeed(true);

			// Clears the result flags so that nothing from an earlier round can satisfy the
			// SHOW_RESULT or draw-ack checks.
			m_bWheelSpinTimeOut = false;
			m_bShowResultOK = false;
			m_bSymbolVoiceOK = false;
			m_bResVoiceOK = false;
			m_bCanSendDrawAck = false;

			m_delay = _waitWheelSpin();
			StartCoroutine(m_delay);

			SndMgr.Play(SndMgr.NOR_SE_LIGHT_RUN, false);
		}
	}

	/// <summary>
	/// Once the spin time has passed, stops the wheel on the enemy slots; _onWheelOK sets
	/// m_bReelStop when the wheel has settled.
	/// </summary>
	private void _stopReel() {
		if (m_bWheelSpinTimeOut) {
			m_sBefStu = m_sStu;
			m_sStu    = State.CHK_INTO_BATTLE;

			m_bReelStop = false;

			GlobalResource.WheelHnd.StopSpin(Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot, _onWheelOK);
		}
	}

	private void _chkIntoBattle() {
		if (m_bReelStop) {
			m_sBefStu = m_sStu;
			List<sbyte> tmpSlot = Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot;

			// Matching slots start the battle chain: frame effect, then _onLineEffectOK, then
			// _onIntoAniOK, then showFight, and finally _onFightOK sets m_bFightFinish.
			if (tmpSlot[0] == tmpSlot[1]) {
				GlobalResource.WheelHnd.PlayFrameEffect(_onLineEffectOK);
				SndMgr.Play(SndMgr.NOR_SE_REEL, false);

				m_bFightFinish = false;
				m_sStu = State.FIGHT;
			} else {
				// Slots that differ skip the fight; the merry light stops now, and its callbacks
				// set m_bShowResultOK.
				_stopSpin();
				m_sStu = State.SHOW_RESULT;
			}
		}
	}

	/// <summary>
	/// A lost fight (prize type 0) stops at once. A win against slot 2 waits for the big-win clip,
	/// a win against slot 1 waits DEF_GOD_STOP_DELAY, and any other win stops immediately.
	/// </summary>
	private void _fight() {
		if (m_bFightFinish) {
			m_sBefStu = m_sStu;
			m_sStu    = State.SHOW_RESULT;

			if (Monkey3D_GameData.m_prizeInfo.m_cPrizeType == 0) {
				_stopSpin();
			}
			else {
				switch (Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot[0]) {
					case 2 :
						AudioClip tmpSec = SndMgr.FT_SE_BIG_WIN;
						SndMgr.StopMusic();
						SndMgr.Play(tmpSec, false);
						// The fight BGM is queued to start once the big-win clip's length has
						// passed, so the two do not overlap.
						SndMgr.DelayPlay(Monkey3D_GameData.getFightBGM(), tmpSec.length, true, 0.5f);
						m_delay = _delayToStop(tmpSec.length);
						StartCoroutine(m_delay);
						break;
					case 1 :
						m_delay = _delayToStop(DEF_GOD_STOP_DELAY);
						StartCoroutine(m_delay);
						break;
					default :
						_stopSpin();
						break;
				}
			}
		}
	}

	/// <summary>
	/// Waits for m_bShowResultOK, then fades the wheel; _showAwards plays the result frame and
	/// voices and sets the flags for the draw-ack state.
	/// </summary>
	private void _showResult() {
		if (m_bShowResultOK) {
			m_sBefStu = m_sStu;
			m_sStu    = State.WAIT_SEND_DRAW_ACK;

			GlobalResource.WheelHnd.fadeOut();
			_showAwards();
		}
	}

	/// <summary>
	/// The ack waits for the symbol voice, the result voice and permission to send, and these come
	/// from different callbacks depending on the prize path.
	/// </summary>
	private void _waitSendDrawAck() {
		if (m_bSymbolVoiceOK && m_bResVoiceOK && m_bCanSendDrawAck) {
			m_sBefStu = m_sStu;
			m_sStu    = State.WAIT_RECV_RESULTING;

			m_delay = _waitToSendDrawAck();
			StartCoroutine(m_delay);
		}
	}

	private IEnumerator _waitToSendDrawAck() {
		yield return new WaitForSeconds(DEF_WAIT_TO_RESULTING);
		Monkey3D_GameData.printRunTime("開獎時間");
		Monkey3D_Join_Send.Instance.Send_Drawing_Ack();

		StopCoroutine(m_delay);
		m_delay = null;
	}

	/// <summary>
	/// The resulting event may arrive at any time, so the flag only latches it and this handler
	/// completes the transition.
	/// </summary>
	private void _waitRecvResulting() {
		if (m_bRecvResulting) {
			m_sBefStu = m_sStu;
			m_sStu    = State.NEXT_STATE;
		}
	}

	public void onRecv_GAME_RESULTING() {
		m_bRecvResulting = true;
	}

	private void _onSpeedUpOK() {
		m_bMonkeySpdUpOK = true;
	}

	IEnumerator _waitWheelSpin() {
		yield return new WaitForSeconds(DEF_REEL_SPIN_TIME);
		m_bWheelSpinTimeOut = true;
	}

	private void _onWheelOK() {
		m_bReelStop = true;
	}

	private void _onLineEffectOK() {
		trace("_onLineEffectOK 連線特效播畢 -> 悟空播放進入戰鬥的狀態動畫");
		GlobalResource.MonkeyFlyHnd.setShow(LanraLix_MonkeyFlyHnd.FlyStu.INTO_BATTLE, _onIntoAniOK);
		SndMgr.Play(SndMgr.NOR_SE_INTO_BATTLE, false);
	}

	private void _onIntoAniOK() {
		trace("_onIntoAniOK 進入戰鬥的狀態動畫播畢 -> 顯示戰鬥畫面");
		GlobalResource.BackgroundHnd.Stop();
		GlobalResource.WheelHnd.fadeOut();
		SndMgr.Play(Monkey3D_GameData.getFightBGM(), true, 0.5f);
		// Enemy slot 0 chooses the opponent, and any non-zero prize type makes the fight a win.
		int tmpEnemySlot = Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot[0];
		bool tmpWin      = Monkey3D_GameData.m_prizeInfo.m_cPrizeType != 0;
		GlobalResource.FightMgr.showFight(tmpEnemySlot, Monkey3D_GameData.m_iRandomSeed, tmpWin, _onFightOK);
	}

	private void _onFightOK() {
		m_bFightFinish = true;
	}

	private IEnumerator _delayToStop(float delayTime) {
		yield return new WaitForSeconds(delayTime);
		_stopSpin();

		StopCoroutine(_delayToStop(delayTime));
	}

	/// <summary>
	/// A prize against slot 1 flashes 4 times with no interval, a prize against any other slot
	/// flashes 2 times with a 0.5 interval, and no prize uses the normal callbacks with 4 flashes
	/// at 0.5.
	/// </summary>
	private void _stopSpin() {
		m_vecPrizeItemList = Monkey3D_GameData.m_prizeInfo.m_vecPrizeItemList;
		if (Monkey3D_GameData.m_prizeInfo.m_cPrizeType != 0) {
			bool isNor   = Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot[0] == 1;
			int tmpTimes = isNor ? DEF_FLASH_TIMES_NOR : DEF_FLASH_TIMES_SP;
			float tmpIntv = isNor ? 0.0f : 0.5f;
			GlobalResource.MerryLightHnd.StopSpin(Monkey3D_GameData.m_prizeInfo.m_vecPrizeItemList[0].m_cPrizePosition, Monkey3D_GameData.m_prizeInfo.m_cBaccaratPrize, _onSpFlashOK, _onSpResult, tmpTimes, tmpIntv);
		}
		else {
			GlobalResource.MerryLightHnd.StopSpin(Monkey3D_GameData.m_prizeInfo.m_vecPrizeItemList[0].m_cPrizePosition, Monkey3D_GameData.m_prizeInfo.m_cBaccaratPrize, _onNorFlashOK, _onNorResult, DEF_FLASH_TIMES_NOR, 0.5f);
		}
	}

	/// <summary>
	/// With no battle, the monkey and the background slow down; after a lost battle the fight fades
	/// out. The light voice is scheduled after the baccarat clip plus the offset WaitPlay returns.
	/// For example, clips of 1.2 and 0.8 with an offset of 0.3 start the light voice at 1.5, and
	/// the flags are set after 2.0.
	/// </summary>
	private void _onNorResult() {
		if (Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot[0] != Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot[1]) {
			GlobalResource.MonkeyFlyHnd.setShow(LanraLix_MonkeyFlyHnd.FlyStu.SPEED_DOWN, null);
			GlobalResource.BackgroundHnd.chgSpeed(false);
		}
		else {
			GlobalResource.FightMgr.fadeOut(null);
		}
		
		AudioClip tmpBakCipar = _getBaccaratClip();
		AudioClip tmpLight    = _getLightClip();
		float     tmpBakecare = SndMgr.WaitPlay(tmpBakCipar, -1);

		SndMgr.DelayPlay(tmpLight, tmpBakecare + tmpBakCipar.length);
		m_delay = _waitResultVoiceOK(tmpLight.length + tmpBakCipar.length);
		StartCoroutine(m_delay);
	}

	private IEnumerator _waitResultVoiceOK(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		m_bShowResultOK = true;
		m_bResVoiceOK = true;
		StopCoroutine(_waitResultVoiceOK(waitTime));
	}

	/// <summary>
	/// In the no-prize path this is the only place that allows the draw ack.
	/// </summary>
	private void _onNorFlashOK() {
		GlobalResource.MerryLightHnd.showResult(Monkey3D_GameData.m_prizeInfo.m_vecPrizeItemList[0].m_cPrizePosition);
		m_bCanSendDrawAck = true;
	}

	/// <summary>
	/// Turns off the first prize's highlight and picks the award show by enemy slot: 4 and 3 step
	/// through small awards, 2 shoots balls, and 1 shows the bonus.
	/// </summary>
	private void _onSpFlashOK() {
		GlobalResource.MerryLightHnd.m_vecLightHnd[m_vecPrizeItemList[0].m_cPrizePosition].showIsResult(false);
		m_iResIndex = 0;
		switch (Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot[0]) {
			case 4 : _smallAwardInit(); break;
			case 3 : _smallAwardInit(); break;
			case 2 : _bigAwardShow();   break;
			case 1 : _bonusAwardShow(); break;
		}
	}

	/// <summary>
	/// With 3 items, the light goes from item 0 to item 1, then _onSmallStop moves it from item 1
	/// to item 2. The index then reaches 3, which is not below the count, so _onShowRes runs; a
	/// single item goes straight to _onShowRes.
	/// </summary>
	private void _smallAwardInit() {
		m_iResIndex++;

		if (m_vecPrizeItemList.Count > m_iResIndex) {
			SndMgr.Play(SndMgr.NOR_SE_WIN_RUN, false);
			GlobalResource.MerryLightHnd.StartSpin(m_vecPrizeItemList[m_iResIndex - 1].m_cPrizePosition, true);
			GlobalResource.MerryLightHnd.StopSpin(m_vecPrizeItemList[m_iResIndex].m_cPrizePosition, -1, _onSmallStop, null, DEF_FLASH_TIMES_NOR, 0.5f);
		}
		else {
			_onShowRes();
		}
	}

	private void _onSmallStop() {
		GlobalResource.MerryLightHnd.m_vecLightHnd[m_vecPrizeItemList[m_iResIndex].m_cPrizePosition].showIsResult(false);
		_smallAwardInit();
	}

	/// <summary>
	/// Items from index 1 onward are shot, since item 0 is already lit; _onShowRes runs when the
	/// shooting finishes and _onEfftOK clears the highlights.
	/// </summary>
	private void _bigAwardShow() {
		List<iG04_PrizeItem> tmpVec = new List<iG04_PrizeItem>();

		for (int iii = 1; iii < m_vecPrizeItemList.Count; iii++) {
			tmpVec.Add(m_vecPrizeItemList[iii]);
		}

		GlobalResource.AwardShootMgr.showHitBallAward(tmpVec, _onShowRes, _onEfftOK);
		SndMgr.Play(SndMgr.NOR_SE_WIN_HIT, false);
	}

	private void _onEfftOK() {
		for (int iii = 0; iii < m_vecPrizeItemList.Count; iii++) {
			GlobalResource.MerryLightHnd.m_vecLightHnd[m_vecPrizeItemList[iii].m_cPrizePosition].showIsResult(false);
		}
	}

	/// <summary>
	/// Only slot 1 shows the full-screen award here; the other slots reach showAward through
	/// _onShowRes.
	/// </summary>
	private void _onSpResult() {
		if (Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot[0] == 1) {
			GlobalResource.FightMgr.fadeOut(null);
			GlobalResource.AwardFullScrHnd.showAward(Monkey3D_GameData.m_prizeInfo.m_cPrizeType, _onAwardShowOK);
		}
	}

	/// <summary>
	/// This path never calls _onShowRes, so for slot 1 m_bShowResultOK comes from the showAward
	/// started in _onSpResult.
	/// </summary>
	private void _bonusAwardShow() {
		GlobalResource.MerryLightHnd.m_vecLightHnd[m_vecPrizeItemList[0].m_cPrizePosition].showIsResult(true);

		AudioClip tmpSymbol = _getSymbolClip();
		SndMgr.Play(tmpSymbol, false);
		StartCoroutine(_waitSymbolVoice(tmpSymbol.length));
	}

	private void _onShowRes() {
		for (int iii = 0; iii < m_vecPrizeItemList.Count; iii++) {
			GlobalResource.MerryLightHnd.m_vecLightHnd[m_vecPrizeItemList[iii].m_cPrizePosition].showIsResult(true);
		}

		AudioClip tmpSymbol = _getSymbolClip();
		SndMgr.Play(tmpSymbol, false);
		StartCoroutine(_waitSymbolVoice(tmpSymbol.length));

		GlobalResource.FightMgr.fadeOut(null);
		GlobalResource.AwardFullScrHnd.showAward(Monkey3D_GameData.m_prizeInfo.m_cPrizeType, _onAwardShowOK);
	}

	private void _onAwardShowOK() {
		m_bShowResultOK = true;
	}

	private IEnumerator _waitSymbolVoice(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		m_bSymbolVoiceOK = true;
		StopCoroutine(_waitSymbolVoice(waitTime));
	}

	private IEnumerator _waitResVoice(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		m_bResVoiceOK = true;
		StopCoroutine(_waitResVoice(waitTime));
	}

	/// <summary>
	/// With a prize, the result-voice flag waits for the baccarat and light clips, and the ack is
	/// allowed at once unless the slot is 1, where the bonus roll allows it after
	/// DEF_BONUS_STOP_DELAY. With no prize, only the symbol flag is set here.
	/// </summary>
	private void _showAwards() {
		GlobalResource.AwardFrameHnd.m_norHnd.showResult(Monkey3D_GameData.m_prizeInfo.m_vecPrizeItemList[0]);
		AudioClip tmpFrame  = SndMgr.NOR_SE_RUSULT_FRAME;
		SndMgr.Play(tmpFrame, false);

		if (Monkey3D_GameData.m_prizeInfo.m_cPrizeType != 0) {
			AudioClip tmpBakCipar = _getBaccaratClip();
			AudioClip tmpLight    = _getLightClip();
			SndMgr.Play(tmpBakCipar, false);
			SndMgr.DelayPlay(tmpLight, tmpBakCipar.length);
			StartCoroutine(_waitResVoice(tmpBakCipar.length + tmpLight.length));

			GlobalResource.AwardFrameHnd.m_splHnd.showResult(Monkey3D_GameData.m_prizeInfo.m_cPrizeType);

			if (Monkey3D_GameData.m_prizeInfo.m_vecEnemySlot[0] != 1) {
				m_bCanSendDrawAck = true;
			}
			else {
				GlobalResource.BonusNumHnd.showRandomNum(Monkey3D_GameData.m_prizeInfo.m_iBonusValue, Monkey3D_GameData.m_iRandomSeed);
				SndMgr.Play(SndMgr.NOR_SE_BONUS_SHOW, false);
				m_delay = _stopBonus();
				StartCoroutine(m_delay);
			}
		}
		else {
			AudioClip tmpSymbol = _getSymbolClip();
			SndMgr.Play(tmpSymbol, false);
			// Waits for the longer of the two clips; for example, a frame of 1.5 and a symbol of
			// 0.9 wait 1.5.
			StartCoroutine(_waitSymbolVoice(tmpFrame.length > tmpSymbol.length ? tmpFrame.length : tmpSymbol.length));
		}
	}

	private IEnumerator _stopBonus() {
		yield return new WaitForSeconds(DEF_BONUS_STOP_DELAY);
		GlobalResource.BonusNumHnd.showBonus();
		m_bCanSendDrawAck = true;
		SndMgr.Play(SndMgr.NOR_SE_BONUS_STOP, false);

		StopCoroutine(m_delay);
		m_delay = null;
	}

	/// <summary>
	/// Maps baccarat results 0, 1 and 2 to voices; any other value returns null.
	/// </summary>
	private AudioClip _getBaccaratClip() {
		int tmpBac     = Monkey3D_GameData.m_prizeInfo.m_cBaccaratPrize;
		AudioClip tmpClip = null;

		switch (tmpBac) {
			case 0 : tmpClip = SndMgr.NOR_VOICE_BAKER; break;
			case 1 : tmpClip = SndMgr.NOR_VOICE_TIE; break;
			case 2 : tmpClip = SndMgr.NOR_VOICE_PLEAYER; break;
		}
		
		return tmpClip;
	}

	/// <summary>
	/// Picks a voice by the first prize item's people value (1–4) and color (1–3); any other
	/// combination returns null.
	/// </summary>
	private AudioClip _getLightClip() {
		int tmpPeople = m_vecPrizeItemList[0].m_cSymbolPeople;
		int tmpColor  = m_vecPrizeItemList[0].m_cSymbolColor;
		AudioClip tmpClip = null;

		switch (tmpPeople) {
			case 1 :
				switch (tmpColor) {
					case 1 : tmpClip = SndMgr.NOR_VOICE_MONKEY_R; break;
					case 2 : tmpClip = SndMgr.NOR_VOICE_MONKEY_G; break;
					case 3 : tmpClip = SndMgr.NOR_VOICE_MONKEY_Y; break;
				}
				break;
			case 2 :
				switch (tmpColor) {
					case 1 : tmpClip = SndMgr.NOR_VOICE_BOY_R; break;
					case 2 : tmpClip = SndMgr.NOR_VOICE_BOY_G; break;
					case 3 : tmpClip = SndMgr.NOR_VOICE_BOY_Y; break;
				}
				break;
			case 3 :
				switch (tmpColor) {
					case 1 : tmpClip = SndMgr.NOR_VOICE_MONK_R; break;
					case 2 : tmpClip = SndMgr.NOR_VOICE_MONK_G; break;
					case 3 : tmpClip = SndMgr.NOR_VOICE_MONK_Y; break;
				}
				break;
			case 4 :
				switch (tmpColor) {
					case 1 : tmpClip = SndMgr.NOR_VOICE_BULL_R; break;
					case 2 : tmpClip = SndMgr.NOR_VOICE_BULL_G; break;
					case 3 : tmpClip = SndMgr.NOR_VOICE_BULL_Y; break;
				}
				break;
		}

		return tmpClip;
	}

	/// <summary>
	/// Maps the first prize item's people value 1–4 to a symbol sound; any other value returns
	/// null.
	/// </summary>
	private AudioClip _getSymbolClip() {
		AudioClip tmpSound = null;
		int tmpPeople      = m_vecPrizeItemList[0].m_cSymbolPeople;

		switch (tmpPeople) {
			case 1 : tmpSound = SndMgr.NOR_SE_SYMBOL_MONKEY; break;
			case 2 : tmpSound = SndMgr.NOR_SE_SYMBOL_BOY; break;
			case 3 : tmpSound = SndMgr.NOR_SE_SYMBOL_MONK; break;
			case 4 : tmpSound = SndMgr.NOR_SE_SYMBOL_BULL; break;
		}

		return tmpSound;
	}

	/// <summary>
	/// Adds the local time in front when bShowTime is set, and writes the message both to the Unity
	/// log as a warning and to DebugConsole.
	/// </summary>
	void trace(string msg, bool bShowTime = true, DebugConsole.MessageType msgType = DebugConsole.MessageType.NORMAL) {
		string tmpMsg = (bShowTime ? System.DateTime.Now.ToString() + " " : string.Empty) + msg;
		Debug.LogWarning(tmpMsg);
		DebugConsole.Log(tmpMsg, msgType);
	}
}
