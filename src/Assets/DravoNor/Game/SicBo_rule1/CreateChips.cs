/*
 * Places and clears the 3D chip stacks on the 50 Sic Bo bet spots: the player's own chips at
 * CreatePoint, and other players' and won chips at CreatePointOther. A player bet goes from
 * CreateAll through the button controller to a client-money request, whose callback
 * SetUpDateBetValue writes the bet into GameFlow and redraws that spot; CreateAllBet draws
 * directly. Other players' chips come from per-kind object pools, while own and won chips are
 * instantiated and destroyed. After a round, WinBetResult, WinBetMove and LoseBetMove signal each
 * spot's result, and CreatePointPositionReturn puts the spots back where Start recorded them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateChips : MonoBehaviour {
	public GameFlow gameflow;
	public GameButtonController gameButtonCtrl;
	/// <summary>
	/// Height reached by the stack being drawn at CreatePoint; it is shared by all spots, so a new
	/// stack starts at zero only after Clear or ClearAll resets it.
	/// </summary>
	private float NowOffect = 0f;
	/// <summary>
	/// Same stack height for CreatePointOther, reset by ClearOther, ClearAllOthers and
	/// CreateAllWin.
	/// </summary>
	private float NowOffectOthers = 0f;

	public GameObject[] CreatePoint = new GameObject[50];
	public GameObject[] CreatePointOther = new GameObject[50];
	public int ChipNum = 0;
	public GameObject Tip;
	public GameObject PointParent;
	public int PointSize = 50;
	public int LobbyMoneyAdd;

	public GameObject[] Chips_Prefab = new GameObject[8];
	public GameObject[] Chips_Other = new GameObject[6];
	public float offset = 0.1f;

	public Transform[] MovePoint = new Transform[2];

	/// <summary>
	/// Bet value of one chip, picked by ChipNum in CreateAll.
	/// </summary>
	private float[] Chips = new float[] { 0.5f, 1f, 5f, 10f, 50f, 100f };
	private List<GameObject>[] ChipsList = new List<GameObject>[50];
	private List<GameObject>[] ChipsListOther = new List<GameObject>[50];
	private Vector3[] CreatePointPosition = new Vector3[50];
	private Vector3[] CreateOthersPointPosition = new Vector3[50];

	public UILabel[] TipMessage = new UILabel[4];

	private static uint PoolMaxSize = 250;
	private static uint ChipKind = 6;
	private uint MaxCreateChip = 20;

	/// <summary>
	/// One pool per chip kind; ChipPoolUse[kind, slot] marks slots holding a drawn chip, and the
	/// slot number is also the numeric suffix of the pooled object's name, which ClearOther parses
	/// back.
	/// </summary>
	private List<GameObject>[] ChipPool = new List<GameObject>[(int)ChipKind];
	private bool[,] ChipPoolUse = new bool[ChipKind, PoolMaxSize];
	/// <summary>
	/// Bet spot and amount recorded by AddLobbyMoney and applied by SetUpDateBetValue; -1 means
	/// nothing is pending.
	/// </summary>
	private int m_BetID = -1;
	private int m_PlayBet = 0;

	private Vector2 WinPoint;
	private Vector2 LosePoint;
	/// <summary>
	/// Chip counts per kind kept from CreateAll until the money callback redraws the spot.
	/// </summary>
	private List<int> m_CreateBetKindList = new List<int>();

	// Use this for initialization
	void Start() {


		// Builds PoolMaxSize inactive copies per kind, each named after its prefab plus its slot
		// number, so slot 17 gets "17" appended.
		for (int Kind = 0; Kind < ChipKind; Kind++) {
			ChipPool[Kind] = new List<GameObject>();
			Vector3 BallCreatePos = new Vector3(0f, 0f, 0f);
			for (int i = 0; i < PoolMaxSize; i++) {
				ChipPoolUse[Kind, i] = false;
				if (Kind < MaxCreateChip) {
					var ball = (GameObject)Instantiate(Chips_Other[Kind], BallCreatePos, CreatePoint[0].transform.rotation);
					ball.name = Chips_Other[Kind].name + i.ToString();
					ChipPool[Kind].Add(ball);
					if (ChipPool[Kind][i] != null) {
						ChipPool[Kind][i].SetActive(false);
					}
				}
			}
		}
		// The per-spot lists must exist before ClearAll and ClearAllOthers walk them.
		for (int i = 0; i < PointSize; i++) {
			ChipsList[i] = new List<GameObject>();
			ChipsListOther[i] = new List<GameObject>();
		}

		ClearAll();
		ClearAllOthers();
		WinPoint = new Vector2(MovePoint[0].position.x, MovePoint[0].position.y);
		LosePoint = new Vector2(MovePoint[1].position.x, MovePoint[1].position.y);
		// Home positions are stored here so CreatePointPositionReturn can undo the moves made
		// during a result; each other-players spot is aimed at its own starting position.
		for (int i = 0; i < 50; i++) {
			CreatePointPosition[i] = CreatePoint[i].transform.position;
			CreatePoint[i].SendMessage("SetWinPoint", this.WinPoint);
			CreatePoint[i].SendMessage("SetLosePoint", this.LosePoint);
			CreateOthersPointPosition[i] = CreatePointOther[i].transform.position;
			CreatePointOther[i].SendMessage("SetWinPoint", new Vector2(CreateOthersPointPosition[i].x, CreateOthersPointPosition[i].y));
		}

		for (int i = 0; i < 8; i++) {
			Vector3 BallCreatePos = new Vector3(0f, 00f, 0f);
			var ball = (GameObject)Instantiate(Chips_Prefab[i], BallCreatePos, CreatePoint[0].transform.rotation);
			if (ball != null) {
				Destroy(ball);
			}
		}
	}

	/// <summary>
	/// With CreateChip true and a chip list returned, the spot is redrawn from scratch; with
	/// CreateChip false the controller gets true as its last argument and nothing is drawn. Returns
	/// what AddLobbyMoney accumulated during the call.
	/// </summary>
	public int CreateAllBet(int ReBetID, float ReBetAmount, bool CreateChip = true) {
		LobbyMoneyAdd = 0;
		List<int> list = null;
		list = gameButtonCtrl.UI_To_GameClient_BettingStatus(ReBetID, ReBetAmount, (!CreateChip));
		if (list != null && CreateChip) {
			Clear(ReBetID);
			DrawAll(list, ReBetID);
		}
		return LobbyMoneyAdd;
	}
	/// <summary>
	/// Callback for the client-money request made in CreateAll.
	/// </summary>
	private void SetUpDateBetValue(bool isSuccess, int currentMoney, int addMoney) {
		GameObject go = GameObject.Find("GameFlow");
		GameFlow gf = go != null ? go.GetComponent("GameFlow") as GameFlow : null;
		// A success that arrives outside the betting phase sets the flag that makes CreateAll
		// return early, sends addClientMoney with -addMoney, and goes no further.
		if (gf != null && !gf.WorkInBetting() && isSuccess) {
			DebugConsole.Log("SetLuckMoneyByLobby gameflow.WorkInBetting");
			gf.SetLuckMoneyByLobby(true);
			DebugConsole.Log("AddLabbyMoney Success but workstatus not in betting");
			GameEngine.Instance().addClientMoney(-addMoney, new AddClientMoneyItem.AddMoneyCallBack(GameFlow.AddMoneyCallBackFunc));
			return;
		} else if (gf == null) {
			DebugConsole.Log("AddLabbyMoney Success No Find gameflow");
			GameEngine.Instance().resetLobby();
		}
		// In the editor the request always counts as successful.
		if (UnityEngine.Application.isEditor) {
			isSuccess = true;
		}
		if (isSuccess) {
			if (LobbyMoneyAdd != 0 && m_BetID != -1) {
				if (gf != null) {
					gf.SetNowMoney(currentMoney);
					gf.playerBet[m_BetID] = (uint)m_PlayBet;
					gf.ChangePlayBet(m_BetID, m_PlayBet);
					gf.InTimeCheckPlayerBet();
					Clear(m_BetID);
					DrawAll(m_CreateBetKindList, m_BetID);
					m_BetID = -1;
					m_PlayBet = 0;
					// Total of all 50 spots, shown divided by the money ratio with one decimal:
					// 250 with a ratio of 100 shows 2.5.
					int ValueBet = 0;
					for (int i = 0; i < 50; ++i) {
						ValueBet += (int)gf.playerBet[i];
					}
					gf.UINumberCtrl.UpdateBetNumber(((float)ValueBet / SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio).ToString("0.0"));
					gf.TotalBet = ValueBet;
					gameButtonCtrl.SetMainButtonKind(ValueBet);
				}
			}
		}
		// Reached on every path except the early return above.
		GameFlow.AddMoneyCallBackFunc(isSuccess, currentMoney, addMoney);
	}
	/// <summary>
	/// list[0] is the bet spot and list[1] the direction: 0 adds one chip of value Chips[ChipNum],
	/// 1 removes it, any other value does nothing. No chips are drawn here; they appear when
	/// SetUpDateBetValue succeeds.
	/// </summary>
	public void CreateAll(List<int> list) {
		if (!gameflow.WorkInBetting()) {
			return;
		}
		if (gameflow.GetLuckValue()) {
			DebugConsole.Log("Create all ours chips Luck by Lobby");
			return;
		}
		LobbyMoneyAdd = 0;
		List<int> BettingStatus = null;
		if (list[1] == 0) {
			BettingStatus = gameButtonCtrl.UI_To_GameClient_BettingStatus(list[0], Chips[ChipNum], true);
		} else if (list[1] == 1) {
			BettingStatus = gameButtonCtrl.UI_To_GameClient_BettingStatus(list[0], -Chips[ChipNum], true);
		}
		// LobbyMoneyAdd was zeroed above, so it holds only what AddLobbyMoney added during this
		// status call; a zero amount sends no money request.
		if (BettingStatus != null && LobbyMoneyAdd != 0) {
			DebugConsole.Log("SetLuckMoneyByLobby CreateAll");
			gameflow.SetLuckMoneyByLobby(true);
			m_CreateBetKindList = BettingStatus;
			GameEngine.Instance().addClientMoney(-LobbyMoneyAdd, new AddClientMoneyItem.AddMoneyCallBack(SetUpDateBetValue));
			Debug.Log("addClientMoney CreateAll:" + (-LobbyMoneyAdd).ToString() + " GetMoney:" + TopViewModel.Instance().GetMoney());
		}
	}

	/// <summary>
	/// drawChip[i] is how many chips of kind i to stack; kinds are drawn from the last index down,
	/// each chip raised by offset and pushed back by half of it, so with offset 0.1 the third chip
	/// sits 0.2 higher and 0.1 further back than the first.
	/// </summary>
	void DrawAll(List<int> drawChip, int PointNum) {
		for (int i = drawChip.Count - 1; i >= 0; i--) {
			for (int j = 0; j < drawChip[i]; j++) {
				Vector3 BallCreatePos = new Vector3(CreatePoint[PointNum].transform.position.x, CreatePoint[PointNum].transform.position.y + NowOffect, CreatePoint[PointNum].transform.position.z - NowOffect / 2);
				var ball = (GameObject)Instantiate(Chips_Prefab[i], BallCreatePos, CreatePoint[PointNum].transform.rotation);
				ball.transform.parent = CreatePoint[PointNum].transform;
				ChipsList[PointNum].Add(ball);
				NowOffect += offset;
			}
		}
	}

	/// <summary>
	/// Each winning spot starts its stack at zero height.
	/// </summary>
	public void CreateAllWin(List<int> BetID, List<uint> BetAmount) {
		for (int j = 0; j < BetID.Count; j++) {
			var BettingStatusWin = gameButtonCtrl.BetMoneyToBetCoinValue(BetAmount[j]);
			if (BettingStatusWin != null) {
				NowOffectOthers = 0;
				DrawAllWin(BettingStatusWin, BetID[j]);
			}
		}
	}

	public void DrawAllWin(List<int> drawChip, int PointNum) {
		// The won stack is built at the losing point, keeping the spot's depth;
		// CreatePointPositionReturn moves the spot home.
		CreatePointOther[PointNum].transform.position = new Vector3(LosePoint.x, LosePoint.y, CreatePointOther[PointNum].transform.position.z);
		for (int i = drawChip.Count - 1; i >= 0; i--) {
			for (int j = 0; j < drawChip[i]; j++) {
				Vector3 BallCreatePos = new Vector3(CreatePointOther[PointNum].transform.position.x, CreatePointOther[PointNum].transform.position.y + NowOffectOthers, CreatePointOther[PointNum].transform.position.z - NowOffectOthers / 2);
				var ball = (GameObject)Instantiate(Chips_Prefab[i], BallCreatePos, CreatePointOther[PointNum].transform.rotation);
				ball.transform.parent = CreatePointOther[PointNum].transform;
				ChipsListOther[PointNum].Add(ball);
				NowOffectOthers += offset;
			}
		}

	}

	/// <summary>
	/// Redraws other players' chips for each listed spot, releasing the old ones first.
	/// </summary>
	public void CreatAllOther(List<uint> BetID, List<uint> BetAmount) {
		for (int j = 0; j < BetID.Count; j++) {
			var BettingStatusOther = gameButtonCtrl.BetMoneyToBetCoinValue(BetAmount[j]);
			ClearOther((int)BetID[j]);
			DrawAllOther(BettingStatusOther, (int)BetID[j]);
		}
	}
	void DrawAllOther(List<int> drawChip, int PointNum) {
		for (int i = drawChip.Count - 1; i >= 0; i--) {
			for (int j = 0; j < drawChip[i]; j++) {
				Vector3 BallCreatePos = new Vector3(CreatePointOther[PointNum].transform.position.x, CreatePointOther[PointNum].transform.position.y + NowOffectOthers, CreatePointOther[PointNum].transform.position.z - NowOffectOthers / 2);
				// First free slot of this kind; when the pool is exhausted, the rest of this
				// spot's chips are not drawn.
				int PoolIndex = -1;
				for (int k = 0; k < PoolMaxSize; k++) {
					if (ChipPoolUse[i, k] == false) {
						PoolIndex = k;
						break;
					}
				}
				if (PoolIndex == -1) {
					return;
				}
				// Pooled chips are never given a parent, so this local position is a world
				// position.
				ChipPool[i][PoolIndex].transform.localPosition = BallCreatePos;
				ChipPool[i][PoolIndex].SetActive(true);
				var go = ChipPool[i][PoolIndex];
				if (ChipPool[i][PoolIndex] != null) {
					ChipPoolUse[i, PoolIndex] = true;
				}
				ChipsListOther[PointNum].Add(go);
				NowOffectOthers += offset;
			}
		}

	}
	/// <summary>
	/// Frees the pool slot of each chip by reading the number after the kind's name: a chip named
	/// with "17" after the first kind name it contains frees slot 17 of that kind.
	/// </summary>
	void ClearOther(int num) {
		for (int j = 0; j < ChipsListOther[num].Count; j++) {
			for (int i = 0; i < ChipKind; i++) {
				int k = ChipsListOther[num][j].name.IndexOf(Chips_Other[i].name);
				if (ChipsListOther[num][j].name.IndexOf(Chips_Other[i].name) != -1) {
					int NameLen = ChipsListOther[num][j].name.Length - Chips_Other[i].name.Length;
					int BeginIndex = Chips_Other[i].name.Length;
					string NumName = null;
					NumName = ChipsListOther[num][j].name.Substring(BeginIndex, NameLen);
					ChipPoolUse[i, int.Parse(NumName)] = false;
					break;
				}
			}
			ReleaseOtherChip(ChipsListOther[num][j]);
		}
		ChipsListOther[num].Clear();
		NowOffectOthers = 0;
	}
	void Clear(int num) {
		for (int j = 0; j < ChipsList[num].Count; j++) {
			Destroy(ChipsList[num][j]);
		}
		ChipsList[num].Clear();
		NowOffect = 0;
	}

	public void ClearAll() {
		for (int i = 0; i < PointSize; i++) {
			for (int j = 0; j < ChipsList[i].Count; j++) {
				Destroy(ChipsList[i][j]);
			}
			ChipsList[i].Clear();
		}
		NowOffect = 0;
	}
	/// <summary>
	/// Also deactivates and frees every pool slot, so it must run after Start has filled each pool.
	/// </summary>
	public void ClearAllOthers() {
		for (int i = 0; i < PointSize; i++) {
			for (int j = 0; j < ChipsListOther[i].Count; j++) {
				ReleaseOtherChip(ChipsListOther[i][j]);
			}
			ChipsListOther[i].Clear();
		}
		for (int i = 0; i < ChipKind; i++) {
			for (int j = 0; j < PoolMaxSize; j++) {
				ChipPool[i][j].SetActive(false);
				ChipPoolUse[i, j] = false;
			}
		}
		NowOffectOthers = 0;
	}
	/// <summary>
	/// A spot's win is bet * (odds - 1) * Rate, truncated to uint: 100 at odds 3 with Rate 1 gives
	/// 200. Dice values are read from indices 1 to 3.
	/// </summary>
	public void WinBetResult() {
		List<int> BetID = new List<int>();
		List<uint> BetAmount = new List<uint>();
		bool AudioFictionSignal = false;
		for (int i = 0; i < gameflow.winList.Count; i++) {
			if (gameflow.playerBet[gameflow.winList[i]] > 0) {
				int[] DiceNum = gameflow.DiceNum();
				int Rate = GameResultCheck.Check(DiceNum[1], DiceNum[2], DiceNum[3], gameflow.winList[i]);
				uint WinMoney = (uint)(gameflow.playerBet[gameflow.winList[i]] * (SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecOdds[gameflow.winList[i]] - 1) * Rate);
				BetID.Add(gameflow.winList[i]);
				BetAmount.Add(WinMoney);
				AudioFictionSignal = true;
			}
		}
		if (AudioFictionSignal) {
			gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.ChipResult);
		}
		CreateAllWin(BetID, BetAmount);
		for (int i = 0; i < gameflow.winList.Count; i++) {
			if (gameflow.playerBet[gameflow.winList[i]] > 0) {
				CreatePointOther[gameflow.winList[i]].SendMessage("SetResult", 1);
			}
		}
	}
	public void WinBetMove() {
		bool AudioFictionSignal = false;
		for (int i = 0; i < gameflow.winList.Count; i++) {
			if (gameflow.playerBet[gameflow.winList[i]] > 0) {
				AudioFictionSignal = true;
				// Parenting the won stack under the player's spot makes the two move together;
				// CreatePointPositionReturn undoes this.
				CreatePointOther[gameflow.winList[i]].transform.parent = CreatePoint[gameflow.winList[i]].transform;
				CreatePointOther[gameflow.winList[i]].SendMessage("SetResult", 0);
				CreatePoint[gameflow.winList[i]].SendMessage("SetResult", 1);
			}
		}
		if (AudioFictionSignal) {
			gameflow.soundsCtrl.PlaySoundName(SoundsController.soundsName.MoneySound);
		}
	}
	public void LoseBetMove() {
		bool AudioFictionSignal = false;
		for (int j = 0; j < gameflow.loseList.Count; j++) {
			if (gameflow.playerBet[gameflow.loseList[j]] > 0) {
				AudioFictionSignal = true;
				CreatePoint[gameflow.loseList[j]].SendMessage("SetResult", -1);
			}
		}
	}
	/// <summary>
	/// Restores the home positions recorded in Start and sends every spot a result of 0.
	/// </summary>
	public void CreatePointPositionReturn() {
		for (int j = 0; j < 50; j++) {
			CreatePoint[j].transform.position = CreatePointPosition[j];
			CreatePoint[j].SendMessage("SetResult", 0);
			CreatePointOther[j].transform.parent = PointParent.transform;
			CreatePointOther[j].transform.position = CreateOthersPointPosition[j];
			CreatePointOther[j].SendMessage("SetResult", 0);
		}
	}

	void SetChipNum(int num) {
		ChipNum = num;
	}
	/// <summary>
	/// Places the tip over the spot, keeping its depth. Amounts are divided by the money ratio: a
	/// player bet of 500 with ratio 100 and odds 2 shows Bet 5 and Return 10; Sum adds other
	/// players' bets scaled the same way.
	/// </summary>
	public void SetTagPosition(int num, string name) {
		Tip.transform.position = new Vector3(CreatePoint[num].transform.position.x, CreatePoint[num].transform.position.y, Tip.transform.position.z);
		TipMessage[0].text = name;
		float bet = (float)gameflow.GetPlayerBet(num) / SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
		float rBet = (float)bet * SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecOdds[num];
		float sum = bet + (float)gameflow.GetPlayersBet(num) / SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
		TipMessage[1].text = "Bet: " + bet.ToString();
		TipMessage[2].text = "Return: " + rBet.ToString();
		TipMessage[3].text = "Sum: " + sum.ToString();
	}
	/// <summary>
	/// Same figures as SetTagPosition without moving the tip.
	/// </summary>
	public void UpdateTagMessage(int num) {
		float bet = (float)gameflow.GetPlayerBet(num) / SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
		float rBet = (float)bet * SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecOdds[num];
		float sum = bet + (float)gameflow.GetPlayersBet(num) / SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio;
		TipMessage[1].text = "Bet: " + bet.ToString();
		TipMessage[2].text = "Return: " + rBet.ToString();
		TipMessage[3].text = "Sum: " + sum.ToString();
	}
	public void SetTagActive(bool signal) {
		Tip.SetActive(signal);
	}
	// pooled chips go back to the pool; the won ones, instantiated by DrawAllWin, are destroyed
	private void ReleaseOtherChip(GameObject go) {
		for (int i = 0; i < ChipKind; i++) {
			if (ChipPool[i] != null && ChipPool[i].Contains(go)) {
				go.SetActive(false);
				return;
			}
		}
		Destroy(go);
	}
	/// <summary>
	/// Amounts add up across calls until CreateAll or CreateAllBet zeroes them; only the latest bet
	/// spot and play bet are kept.
	/// </summary>
	public void AddLobbyMoney(int money, int BetID, int playBet) {
		LobbyMoneyAdd += money;
		m_BetID = BetID;
		m_PlayBet = playBet;
	}

}
