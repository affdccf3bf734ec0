/*
 * Keeps a running total in cents for each of 50 bet slots. Each addition is clamped to the table's
 * min and max, and the total is returned as coin counts per denomination. Clear zeroes every slot.
 */
using SicBo3D;
using System.Collections.Generic;
using UnityEngine;


public class GameFlowClientTest : MonoBehaviour
{
    public int MaxBet;
    public int MinBet;
    private float[] BetCoinValue = { 0.5f, 1f, 5f, 10f, 50f, 100f };
    public uint[] playerBet = new uint[50];

    public List<int> UI_To_GameClient_BettingStatus(int BetID, float BetMoney_dollar)
    {
        // Converts dollars to cents and truncates, so 2.5 becomes 250.
        int NewAdd = (int)(BetMoney_dollar * 100);
        int Temp = (int)playerBet[BetID] + NewAdd;

        if (Temp > MaxBet * 100)
            Temp = MaxBet * 100;		// over max bet
        // Any total under the minimum, zero included, is raised to MinBet. A first bet smaller
        // than the minimum therefore becomes the minimum.
        if (Temp < MinBet * 100)
            Temp = MinBet * 100;		// below min bet

        playerBet[BetID] = (uint)Temp;

        return BetMoneyToBetCoinValue(playerBet[BetID]);
    }

    //把下注金額轉換為 0.5 1 5 10 50 100 的片數
    private List<int> BetMoneyToBetCoinValue(uint BetMoney_cent)
    {
        float Temp = (float)BetMoney_cent / 100;
        List<int> BetValue = new List<int>();

        // Works greedily from the largest coin down and inserts at the front, so list index i
        // matches BetCoinValue[i]. For example, 16.5 gives [1,1,1,1,0,0]: one each of 0.5, 1, 5
        // and 10.
        for (int i = BetCoinValue.Length - 1; i >= 0; i--)
        {
            int CoinCount = (int)(Temp / BetCoinValue[i]);
            BetValue.Insert(0, CoinCount);
            Temp %= BetCoinValue[i];
        }

        return BetValue;
    }

    public void Clear()
    {
        for (int i = 0; i < 50; i++)
            playerBet[i] = 0;
    }
}
