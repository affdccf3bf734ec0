/*
 * Mirrors the betting state held by a GameFlow component and handles the bet buttons: placing
 * chips, confirming, clearing, rebetting, doubling and switching between single and multiple chip
 * display. Update copies GameFlow's fields into local caches every frame, so each handler writes
 * its changes back to gameflow as well, or the next frame overwrites them. Clear, rebet and double
 * set SetLuckMoneyByLobby(true), then ask GameEngine.addClientMoney to move money, and release the
 * lock when nothing needs to move. The two callbacks apply the bets once the money change returns,
 * then pass the result on to GameFlow.AddMoneyCallBackFunc. SetMainButtonKind switches the Double,
 * Confirm, Clear and Rebet buttons according to the total bet compared with the theme's min and
 * max.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using We5CsvReader;
using SicBo3D;
using static SicBo3D.SicBo3DGameClient;


public class GameButtonController : MonoBehaviour {
	public GameFlow gameflow;
	//============================
	private Int32 playNowMoney;
	private bool isBetting = false;
	private bool isClickDecisionBetting = false;
	private bool isSingle = false;
	private bool canChangeMode = false;
	private bool isWaiting = true;
	private int TotalBet;
	/// <summary>
	/// Per-area bet arrays with 50 slots, indexed by bet ID; BettingStatus rejects any ID outside
	/// 0..49.
	/// </summary>
	public UInt32[] lastPlayerBet = new UInt32[50];
	private UInt32[] playerBet = new UInt32[50];
	private UInt32[] playersBet = new UInt32[50];
	private float Timer = 0;
	private float PrepareDrawingTimer;
	private bool isBettingTimeBet = false;
	private UILabel showTime;
	private bool isReBet = false;

	private UIDiskController UIDisk;
	private CreateChips UICreatChips;
	private HistoryController history;
	private UINumberController UINumberCtrl;
	private UIButtonController2 UIButtonCtrl;
	private List<int> reBetID = new List<int>();
	private List<int> reBetAmount = new List<int>();
        /// <summary>
        /// Chip denominations in whole currency units, smallest first; BetMoneyToBetCoinValue fills
        /// its counts from the last entry down.
        /// </summary>
        private float[] BetCoinValue  = new float[]{0.5f, 1, 5, 10, 50, 100};
	//============================
	private int mode;
	public GameObject hand;

	/// <summary>
	/// Bets as they stood when Double was pressed, kept so SetUpDateDoubleBetValue can add the same
	/// amounts once the money call returns.
	/// </summary>
	int[] playerDoubleBet = new int[50];
	/// <summary>
	/// Amounts from the last rebet, indexed by position in reBetAmount rather than by bet ID;
	/// SetMainButtonKind sums them to decide whether Rebet is affordable.
	/// </summary>
	int[] playerReBet = new int[50];
	//============================	
	
	// Update is called once per frame
	void Update () {
		playNowMoney = gameflow.GetNowMoney();
		isBetting = gameflow.isBetting;
		isClickDecisionBetting = gameflow.isClickDecisionBetting;
		isSingle = gameflow.isSingle;
		canChangeMode = gameflow.canChangeMode;
		isWaiting = gameflow.isWaiting;
		lastPlayerBet = gameflow.lastPlayerBet;
		playerBet = gameflow.playerBet;
		playersBet = gameflow.playersBet;
		TotalBet = gameflow.TotalBet;
		reBetID = gameflow.reBetID;
		reBetAmount = gameflow.reBetAmount;
		Timer = gameflow.Timer;
		PrepareDrawingTimer = gameflow.PrepareDrawingTimer;
		isBettingTimeBet = gameflow.isBettingTimeBet;
		showTime = gameflow.showTime; 
		UIDisk = gameflow.UIDisk;
		UICreatChips = gameflow.UICreatChips;
		history = gameflow.history;
		UINumberCtrl = gameflow.UINumberCtrl;
		UIButtonCtrl = gameflow.UIButtonCtrl;
	}

	/// <summary>
	/// Passing -1 (the default) keeps the cached TotalBet. With min 100 and max 1000, a total of
	/// 600 falls in the second branch, and 600*2 = 1200 &gt; 1000 disables Double while Confirm and
	/// Clear stay on.
	/// </summary>
	public void SetMainButtonKind(int nTotalBet = -1)
	{
		if(nTotalBet != -1)
		{
			TotalBet = nTotalBet;
		}
		// Above the table maximum, Clear is the only way out, so Double and Confirm are both off.
		if(TotalBet > SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxBet)
		{
			GameEngine.Instance().SetCanCloseGame(false);
			UIButtonCtrl.SetDoubleButton(false);
			UIButtonCtrl.SetConfirmButton(false);
			UIButtonCtrl.SetClearButton(true);
			hand.SetActive(false);
		} else if(TotalBet >= SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMinBet){
			// The hint hand shows only when there is no previous round to rebet.
			if(reBetID.Count > 0)
			{
				hand.SetActive(false);
			} else {
				hand.SetActive(true);
			}
			if(GameEngine.Instance() != null)
			{
				GameEngine.Instance().SetCanCloseGame(false);
			}
			if(TotalBet*2 > SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxBet)
			{
				UIButtonCtrl.SetDoubleButton(false);
				UIButtonCtrl.SetConfirmButton(true);
				UIButtonCtrl.SetClearButton(true);
			} else {
				UIButtonCtrl.SetDoubleButton(true);
				UIButtonCtrl.SetConfirmButton(true);
				UIButtonCtrl.SetClearButton(true);
			}
		}
		else if(TotalBet > 0)
		{
			if(GameEngine.Instance() != null)
			{
				GameEngine.Instance().SetCanCloseGame(false);
			}
			UIButtonCtrl.SetDoubleButton(true);
			UIButtonCtrl.SetConfirmButton(false);
			UIButtonCtrl.SetClearButton(true);
			hand.SetActive(false);
		} else {
			GameEngine.Instance().SetCanCloseGame(true);
			UIButtonCtrl.SetDoubleButton(false);
			UIButtonCtrl.SetConfirmButton(false);
			UIButtonCtrl.SetClearButton(false);
			hand.SetActive(false);

			// Empty table: Rebet is offered only if current credit covers the sum of the stored
			// rebet amounts.
			if(gameflow.reBetID.Count > 0)
			{
				int nNeedMoney = 0;
				for(int i=0;i<playerBet.Length;i++)
				{
					nNeedMoney += playerReBet[i];
				}
				if(TopViewModel.Instance().GetMoney() >= nNeedMoney)
				{
					UIButtonCtrl.SetRebetButton(true);
				} else {
					UIButtonCtrl.SetRebetButton(false);
				}
			} else {
				UIButtonCtrl.SetRebetButton(false);
			}
		}
	}
	/// <summary>
	/// Returns null whenever the bet is refused; otherwise returns the chip counts for the area's
	/// new total. A negative BetMoney_dollar means a clear of that area.
	/// </summary>
	public List<int> UI_To_GameClient_BettingStatus(int BetID, float BetMoney_dollar, bool CheckNowMoney = true){
		// Converts currency to cents via m_uiMoneyRatio, truncating toward zero: with a ratio of
		// 100, 0.5 becomes 50.
		int BetCent = (int)(BetMoney_dollar * (int)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio);
		// Credit above m_iMaxGate blocks all betting and shows the expire-max-credit message.
		if((int)TopViewModel.Instance().GetMoney() > SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxGate){
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
				TopViewModel.MessageUI_BtnType.OnlyConfirm,
				lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.EXPIRE_MAX_CREDIT));
			return null;
		}
		//時間<0
		if(Timer < 0){
			return null;
		}

		if(isClickDecisionBetting){
			return null;
		}

		//不是下注狀態或按過停止下注
		if(!isBetting || isWaiting){
			return null;
		}
		
		// Bet IDs index 50-slot arrays, so anything outside 0..49 is refused before any lookup.
		if(BetID < 0 || BetID >= 50){
			return null;
		}
		
		playNowMoney = (int)TopViewModel.Instance().GetMoney();
		playerBet = gameflow.playerBet;
		

		/// 玩家的需要修改local方面的值減號下階
		int TempValue = (int)playerBet[BetID] + BetCent;
		//add 在邊界情況會算到金額錯誤的問題 如果此時做了clear因cancelBet會延遲因此會把答案跑掉因此用以下部分做修正
		if(TempValue >= 0 && BetCent < 0){ // < 0 代表clear
			gameflow.playerBetClear[BetID] = (uint)-BetCent;
		}
		if(BetCent < 0){
			TempValue = 0;
		}
		
		//大於最大下注金額 BetMoney = MaxBet
		if(TempValue > (int)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMaxBet[BetID]){	
			TempValue = (int)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMaxBet[BetID];
		}
		// Raising to the area minimum applies only when adding chips; a clear may still drop the
		// area to zero.
		if(TempValue < (int)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMinBet[BetID] && BetCent > 0){
			TempValue = (int)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMinBet[BetID];
		}

		DebugConsole.Log("playNowMoney:"+playNowMoney.ToString()+" BetResult:"+TempValue.ToString()+CheckNowMoney);
		//小於等於0 代表購買金額不足
		if(playNowMoney - (TempValue - (int)playerBet[BetID]) < 0 && CheckNowMoney){
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
				TopViewModel.MessageUI_BtnType.OnlyConfirm,
				lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.INSUFFICIENT_AMOUNT));
			DebugConsole.Log ("INSUFFICIENT_AMOUNT");
			return null;
		}

		//判斷投注金額是否大於最大值
		if(TotalBet + (TempValue - (int)playerBet[BetID]) > SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxBet){
			
			string sMsg = lannelio.GameErrorCode.instance.GetMsg((uint)lannelio.GameErrorCode.BET_ERROR_MAX_BET);
			sMsg = sMsg.Replace("%s", (SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxBet/SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio).ToString());
			TopViewModel.Instance().ShowMessageUI(TopViewModel.MessageUI_Priority.Critical,
				TopViewModel.MessageUI_BtnType.OnlyConfirm,
				sMsg);
			return null;
		}

		if(TempValue < playerBet[BetID])    //--
		{
			gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.ChipReduce);
		}
		
		// isReBet suppresses the add-chip sound while a rebet or double is rebuilding chips.
		if(TempValue > playerBet[BetID] && !isReBet) //++
		{
			if(playerBet[BetID] == 0) //當此區沒有籌碼時
			{
				gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.ChipOne);
			} else {  //當此區有籌碼時
				gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.ChipMore);
			}			
		}
		
		// Local total and credit move by the same delta that is sent to the chip display, so all
		// three stay in step.
		TotalBet += TempValue - (int)playerBet[BetID];
		playNowMoney -= (TempValue - (int)playerBet[BetID]);
		UICreatChips.AddLobbyMoney(TempValue - (int)playerBet[BetID], BetID, TempValue);
		isBettingTimeBet = true;
		gameflow.isBettingTimeBet = isBettingTimeBet;
		
		return BetMoneyToBetCoinValue((uint)TempValue);	
	}
	
	/// <summary>
	/// Greedy split from the largest denomination down, inserting at the front so the list ends up
	/// ordered like BetCoinValue. For 2370 cents at ratio 100, 23.7 gives [1,3,0,2,0,0]. Any
	/// remainder below 0.5 is dropped.
	/// </summary>
	public List<int> BetMoneyToBetCoinValue(uint BetMoney_cent){
		
		float BetCoin = (float)BetMoney_cent / (float)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
		List<int> ListChipsize  = new List<int>();
		for(int i = BetCoinValue.Length - 1; i >=0 ; --i ){
			int size = (int)(BetCoin/BetCoinValue[i]);
			ListChipsize.Insert(0, size);
			BetCoin = BetCoin % BetCoinValue[i];
		}
		return ListChipsize;
		
	}
	
	/// <summary>
	/// Confirming works once per round, only while betting is open, not waiting, and the timer is
	/// still positive.
	/// </summary>
	public void UI_To_GameClient_DecisionBetting(){
		if(isBetting && !isWaiting && Timer > 0 && !isClickDecisionBetting) {
			isClickDecisionBetting = true;
			gameflow.isClickDecisionBetting = isClickDecisionBetting;
			gameflow.UIClear(false);
			gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.DecisionBet);
		}
	}
	
	//清除下注
	public void UI_To_GameClient_CancelBet() {
		//先判斷是錯誤
		if(!gameflow.WorkInBetting())
		{
			return;
		}
		//add 凍結金額時不准取消
		if(gameflow.GetLuckValue())
		{
			return;
		}
		if(isClickDecisionBetting){ // decision時不用在UINumberCtrl.UpdateBetNumber("0.0");
			return;
		}
		if(!isBetting || isWaiting){
			return;
		}
			DebugConsole.Log("SetLuckMoneyByLobby UI_To_GameClient_CancelBet");
			// The money lock is set before anything is refunded; every path below either sends
			// money through addClientMoney or releases the lock.
			gameflow.SetLuckMoneyByLobby(true);
			for( int i=0; i<50; i++){
				gameflow.playerBetClear[i] = gameflow.playerBet[i];
			}
			
			// Sums the current bets, then adds them back to local credit before the chips are
			// cleared.
			TotalBet = 0;
			for(int i=0;i<50;i++)
			{
				TotalBet += (int)gameflow.playerBet[i];
			}
			playNowMoney += TotalBet;
			gameflow.SetNowMoney(playNowMoney);
			UICreatChips.ClearAll();
			//add pre-close fix
			if(GameEngine.Instance() != null)
			{
				GameEngine.Instance().SetCanCloseGame(true);
			}
			UINumberCtrl.UpdateBetNumber("0.0");
			UIButtonCtrl.SetDoubleButton(false);
			// With nothing bet or no engine, no money call is made, so the lock is released at
			// once in the else branch.
			if(TotalBet > 0 && GameEngine.Instance() != null)
			{
				int nNum = 0;
				for(int i=0;i<50; ++i)
				{
					nNum += (int)gameflow.playerBet[i];
				}
				
				//重新verify金額
				gameflow.InTimeCheckPlayerBet();
				DebugConsole.Log ("SetLuckMoneyByLobby UI_To_GameClient_CancelBet :"+nNum);
				// A positive nNum returns the bet amount to the client's money; a zero sum needs
				// no server call, so the lock is released.
				if(nNum != 0)
					GameEngine.Instance().addClientMoney(nNum,GameFlow.AddMoneyCallBackFunc);
				else
				{
					gameflow.SetLuckMoneyByLobby(false);
				}
				gameflow.ClearAllPlayerBet();
				Debug.Log ("addClientMoney CancelBet:"+nNum.ToString()+" GetMoney:"+TopViewModel.Instance().GetMoney());
			}
			else
			{
				gameflow.SetLuckMoneyByLobby(false);
			}
			// Zeroes every area locally and in gameflow so UI numbers and button state start
			// fresh.
			for( int i=0; i<50; i++){
				playerBet[i] = 0;
				gameflow.ChangePlayBet(i, (int)playerBet[i]);
			}
			isBettingTimeBet = true;
			gameflow.isBettingTimeBet = isBettingTimeBet;
			// TotalBet still holds the summed amount here, which is why it is reset to zero only
			// after this sound check.
			if(gameflow.Timer > 0 && TotalBet > 0){
				gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.ChipClear);
			}
			TotalBet = 0;
			gameflow.TotalBet = TotalBet;
			SetMainButtonKind();
			hand.SetActive(false);
	}

	//續壓
	public void SetUpDateReBetValueCallBack(bool isSuccess,int currentMoney,int addMoney)
	{
		// Callback for the rebet money call; addMoney is the negative amount sent.
		DebugConsole.Log ("SetUpDateReBetValue");
		// Looks GameFlow up by name; this local variable shadows the field for the rest of the
		// method.
		GameObject oGameFlow = GameObject.Find("GameFlow");
		GameFlow gameflow = oGameFlow.GetComponent("GameFlow") as GameFlow;
		// If betting closed while the call was pending, a successful debit is reversed with
		// -addMoney and nothing is placed.
		if(!gameflow.WorkInBetting() && isSuccess)
		{
			DebugConsole.Log("SetLuckMoneyByLobby SetUpDateReBetValue");
			gameflow.SetLuckMoneyByLobby(true);
			Debug.Log("AddLabbyMoney Success but workstatus not in betting");
			GameEngine.Instance().addClientMoney(-addMoney,GameFlow.AddMoneyCallBackFunc);
			return;
		}
		if(gameflow == null)
		{
			Debug.Log("AddLabbyMoney Success No Find gameflow");
			GameEngine.Instance().resetLobby();
		}
		// In the editor the call always counts as successful.
		if(Application.isEditor)
		{
			isSuccess = true;
		}
		if(isSuccess)
		{
			if(gameflow != null)
			{
				//unity create chip
				DebugConsole.Log ("CreateChip");
				// The second chip pass runs with the final flag set to true, after the first pass
				// made in UI_To_GameClient_ReBet.
				for(int i=0;i<reBetAmount.Count;i++)
				{
					float num4 = reBetAmount[i] / (float)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
					int actualCoin = (int)UICreatChips.CreateAllBet(reBetID[i], num4, true);
				}

				//unity local
				for(int i =0; i<reBetAmount.Count; ++i)
				{
					// Each stored amount replaces the area's bet outright instead of adding to it,
					// because the table was cleared first.
					gameflow.playerBet[reBetID[i]] = (uint)gameflow.reBetAmount[i];
					gameflow.ChangePlayBet(reBetID[i], (int)gameflow.playerBet[reBetID[i]]);
				}

				gameflow.InTimeCheckPlayerBet();


				// The total is rebuilt from all 50 areas rather than from the rebet list, then
				// shown in currency units with one decimal.
				TotalBet = 0;
				for(int i=0;i<50; i++)
				{
					TotalBet += (int)gameflow.playerBet[i];
				}
				DebugConsole.Log ("TotalBet"+TotalBet);
				gameflow.TotalBet = TotalBet;
				gameflow.UINumberCtrl.UpdateBetNumber((TotalBet/(float)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio).ToString("0.0"));
				isBettingTimeBet = true;
				gameflow.isBettingTimeBet = isBettingTimeBet;
				//玩家的需要修改local方面的值減號下階
				gameflow.SetNowMoney(currentMoney);
				SetMainButtonKind();
			}
		}
		// Runs on success and on failure, but not on the early reversal path above.
		GameFlow.AddMoneyCallBackFunc(isSuccess, currentMoney, addMoney);
	}

	public void UI_To_GameClient_ReBet()
	{
		// Same gates as placing a bet, plus the money lock and enough credit for the whole
		// previous round.
		if(!gameflow.WorkInBetting())
			return;
		//add凍結金額時不准續壓
		if(gameflow.GetLuckValue())
		{
			return;
		}
		if(isClickDecisionBetting)
		{
			return;
		}
		if(!isBetting || isWaiting){
			return;
		}
		if(Timer<0){ //防止in time的時候還可以continue bet
			return;
		}
		// Total cents needed for the previous round, e.g. amounts [200, 50] need 250.
		int nNeedMoney = 0;
		for(int i=0;i<reBetAmount.Count;i++)
		{
			nNeedMoney += reBetAmount[i];
		}
		if(nNeedMoney > playNowMoney)
		{
			return;
		}
		DebugConsole.Log("SetLuckMoneyByLobby UI_To_GameClient_ReBet");
		gameflow.SetLuckMoneyByLobby(true);
		// Existing chips are cleared first, so the rebet replaces them rather than stacking on
		// top.
		UI_To_GameClient_CancelBet(); //當投注時續壓提示將它清除


		isReBet = true; //判斷不播CHIP開始下注的音效
		gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.ChipResult);

		int nNum = 0;
		// nNum collects the negative sum to debit, e.g. -250 for the amounts above, and
		// playerReBet keeps a copy for the Rebet button check.
		for(int i=0;i<reBetAmount.Count;i++)
		{
			float num4 = reBetAmount[i] / (float)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
			int actualCoin = (int)UICreatChips.CreateAllBet(reBetID[i], num4,false);
			nNum -= reBetAmount[i];
			playerReBet[i] = reBetAmount[i];
		}
		// Nothing to debit, so no money call is made and the lock is released.
		if(nNum == 0) //如果余额与原本一样不变  防止openService出错
		{
			gameflow.SetLuckMoneyByLobby(false);
		}
		else
		{
			isReBet = false;
			gameflow.InTimeCheckPlayerBet();//因為cancel在一開始做又會做錯誤的考慮因此在續壓扣除玩後先check一次避免出錯
			
			DebugConsole.Log ("UI_To_GameClient_ReBet addClientMoney");
			// The editor skips the engine and calls the callback directly with a fixed balance.
			if(Application.isEditor)
			{
				SetUpDateReBetValueCallBack(true, 100000, nNum);
			}
			else
			{
				GameEngine.Instance().addClientMoney(nNum,new AddClientMoneyItem.AddMoneyCallBack(SetUpDateReBetValueCallBack));
			}

			Debug.Log ("addClientMoney ReBet:"+nNum.ToString()+" GetMoney:"+TopViewModel.Instance().GetMoney());
			if(nNeedMoney > 0)
			{
				UIButtonCtrl.SetClearButton(true);
			}
		}
	}
	//續壓結束		
		
	//雙倍壓
	public void UI_To_GameClient_DoubleBet()
	{
		// Doubling needs credit covering the current total and a doubled total within m_iMaxBet;
		// with max 1000, a total of 600 is refused.
		if(!gameflow.WorkInBetting())
			return;
		//add凍結金額時不准DB
		if(gameflow.GetLuckValue())
		{
			return;
		}
		
		DebugConsole.Log("SetLuckMoneyByLobby UI_To_GameClient_DoubleBet");

		if(isClickDecisionBetting)
		{
			return;
		}
		if(!isBetting || isWaiting){
			return;
		}

		if(Timer<0){ //防止in time的時候還可以continue bet
			return;
		}
		if(TotalBet > playNowMoney)
		{
			return;
		}

		if(TotalBet*2 > SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxBet)
		{
			return;
		}

		gameflow.SetLuckMoneyByLobby(true);
		isReBet = true;
		gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.ChipHeap);
		int nNum = 0;
		// Resets the snapshot first, so areas without chips stay zero for the callback.
		for(int i=0;i<playerBet.Length;i++)
		{
			playerDoubleBet[i] = 0;
		}
		for(int i=0;i<playerBet.Length;i++)
		{

			// nNum subtracts whatever CreateAllBet returns for each area holding chips, and the
			// area's current bet is kept for the callback.
			if(playerBet[i]>0)
			{
				float num4 = playerBet[i] / (float)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
				int actualCoin = (int)UICreatChips.CreateAllBet(i, num4,false);
				nNum -= actualCoin;
				playerDoubleBet[i] = (int)playerBet[i];
			}
		}
		// No chips anywhere means nothing to debit, so the lock is released.
		if(nNum == 0) //如果余额与原本一样不变  防止openService出错
		{
			gameflow.SetLuckMoneyByLobby(false);
		}
		else
		{
			isReBet = false;
			gameflow.InTimeCheckPlayerBet();//因為cancel在一開始做又會做錯誤的考慮因此在續壓扣除玩後先check一次避免出錯
			// The double is completed in SetUpDateDoubleBetValue once the debit returns.
			GameEngine.Instance().addClientMoney(nNum,SetUpDateDoubleBetValue);
			DebugConsole.Log("addClientMoney DoubleBet:"+nNum.ToString()+" GetMoney:"+TopViewModel.Instance().GetMoney());
			gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.ChipHeap);
		}
	}
	//雙倍壓結束

	void SetUpDateDoubleBetValue(bool isSuccess,int currentMoney,int addMoney)
	{
		// Looks GameFlow up by name; this local shadows the field.
		GameObject oGameFlow = GameObject.Find("GameFlow");
		GameFlow gameflow = oGameFlow.GetComponent("GameFlow") as GameFlow;
		// Unlike the rebet callback, this reversal runs whether or not the call succeeded.
		if(!gameflow.WorkInBetting())
		{
			DebugConsole.Log("SetLuckMoneyByLobby SetUpDateDoubleBetValue");
			gameflow.SetLuckMoneyByLobby(true);
			DebugConsole.Log("AddLabbyMoney Success but workstatus not in betting");
			GameEngine.Instance().addClientMoney(-addMoney,GameFlow.AddMoneyCallBackFunc);
			return;
		}
		if(gameflow == null)
		{
			DebugConsole.Log("AddLabbyMoney Success No Find gameflow");
			GameEngine.Instance().resetLobby();
		}
		if(Application.isEditor)
		{
			isSuccess = true;
		}
		if(isSuccess)
		{
			if(gameflow != null)
			{
				//玩家的需要修改local方面的值減號下階
				gameflow.SetNowMoney(currentMoney);
				// Loops all areas; the value CreateAllBet returns for the snapshot amount is added
				// to the existing bet, which doubles the area.
				for(int i=0;i<playerBet.Length;i++)
				{
					float num4 = playerDoubleBet[i] / (float)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
					int actualCoin = (int)UICreatChips.CreateAllBet(i, num4,true);
					gameflow.playerBet[i] += (uint)actualCoin;
					gameflow.ChangePlayBet(i, (int)gameflow.playerBet[i]);
				}
				TotalBet = 0;
				for(int i=0;i<50; i++)
				{
					TotalBet += (int)gameflow.playerBet[i];
				}
				gameflow.UINumberCtrl.UpdateBetNumber((TotalBet/(float)SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio).ToString("0.0"));
				
				gameflow.TotalBet = TotalBet;
				gameflow.InTimeCheckPlayerBet();
				SetMainButtonKind();
			}
		}
		else
		{
			DebugConsole.Log("AddLabbyMoney faile");
		}
		// Always forwards the result, except on the reversal path above.
		GameFlow.AddMoneyCallBackFunc(isSuccess, currentMoney, addMoney);
	}

	/// <summary>
	/// Mode 1 hides other players' chips; mode 0 redraws them from the bet IDs and amounts in
	/// SicBo_Update_Bet_Status.
	/// </summary>
	void ShowMode()
	{
		if(mode == 1)
		{
			isSingle = true;
			gameflow.isSingle = true;
			UICreatChips.ClearAllOthers();
		}
		else if(mode == 0)
		{
			isSingle = false;
			gameflow.isSingle = false;
			List<uint> BetIDList = SicBo_Update_Bet_Status.m_vecBetID;
			List<uint> BetAmountList = SicBo_Update_Bet_Status.m_vecBetAmount;
			UICreatChips.ClearAllOthers();
			UICreatChips.CreatAllOther(BetIDList,BetAmountList);
		}
	}
	/// <summary>
	/// Any name other than "Multiple" or "Single" leaves mode as it was, but the display is still
	/// refreshed for it.
	/// </summary>
	void ChangeMode(string name)
	{
		if(name == "Multiple")
		{
			UIDisk.SetMode(0);
			mode = 0;
		}else if(name == "Single")
		{
			UIDisk.SetMode(1);
			mode = 1;
		}
		ShowMode();	
	}
}
