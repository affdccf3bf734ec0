/*
 * Once the join-room ack arrives, fills sixteen table-limit rows and the overall limit labels from
 * the client's theme and room data, scaling bet amounts by the money ratio. SetTableActive shows
 * the panel after its calls with true have added up to half a second.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITableLimitsController : MonoBehaviour {	
	public UITableLimits[] mTable = new UITableLimits[16];
	float TimeCount;
	public GameObject TableLimitPanel;
	/// <summary>
	/// 當前的 Panel上方顯示的 最大最小數值
	/// </summary>
	public UILabel[] MaxAndMin = new UILabel[2];
	bool isRoomInfoShown = false;
	
	void Update()
	{

		// The first frame with the ack sets the flag and falls through; every other frame returns,
		// so the rows are filled once.
		if(isRoomInfoShown == false && SicBo3D.SicBo3DGameClient.isJoinRoomAck == true)
		{
			isRoomInfoShown = true;
		}
		else
			return;
		// For each row, nIndex picks the entry in the bet and odds arrays, and nTime gives an
		// offset.
		int[] nIndex = new int[]{1,0,23,24,25,26,27,28,29,2,2,2,8,37,43,49};
		int[] nTime = new int[]{1,1,1,1,1,1,1,1,1,1,2,12,1,1,1,1};
		for(int i = 0; i < 16 ; i++)
		{
			List<string> Content = new List<string>();
			// Each bet is divided by the ratio and shown to one decimal place: 500 with a ratio of
			// 100 shows "5.0".
			Content.Add((( (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMinBet[nIndex[i]] / (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio)).ToString("0.0"));
			Content.Add((( (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_vecMaxBet[nIndex[i]] / (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio)).ToString("0.0"));
			// Shows the odds entry plus nTime minus 2; for example, odds of 3 with nTime 12 show
			// "13".
			Content.Add(((int) SicBo3D.SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecOdds[nIndex[i]] + nTime[i] - 2).ToString());
			SetTableContents(Content, i);
			
			
			// The same overall values are written on each pass.
			MaxAndMin[0].text = ((float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMaxBet / (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio).ToString();
			MaxAndMin[1].text = ((float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_iMinBet / (float)SicBo3D.SicBo3DGameClient.SicBo_Join_Lobby_Compelete.m_themesetting_for_client.m_uiMoneyRatio).ToString();
		}
	
		// Copies the max and min labels into two more labels, so MaxAndMin needs four entries.
		MaxAndMin[2].text = MaxAndMin[0].text;
		MaxAndMin[3].text = MaxAndMin[1].text;
	}
	void SetTableActive(bool signal)
	{
		if(signal == true)
		{
			// Adds the frame time per call, so it works as a half-second delay only if called
			// every frame.
			TimeCount += Time.deltaTime;
			if(TimeCount >= 0.5f)
			{
				TableLimitPanel.SetActive(true);
			}
		}
		else if(signal == false)
		{
			TableLimitPanel.SetActive(false);
			TimeCount = 0.0f;
		}
	}
	void SetTableContents(List<string> contents, int index)
	{
		mTable[index].SetContent(contents);
	}

}
