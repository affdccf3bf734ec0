/*
 * Scores one bet against three dice. It counts how often each face appears, finds any triple, then
 * switches on the bet ID to return a result code. The code is 0 for no win and 1 for a win, except
 * single-face bets, which return 1, 2 or 12 by how many dice show that face.
 */
using UnityEngine;

public class GameResultCheck : MonoBehaviour
{
	public static int Check(int iDice1, int iDice2, int  iDice3, int  iBetID)
	{
		// arrDice[f-1] counts how many dice show face f. Each die must be 1 to 6, or indexing goes
		// out of range.
		int[] arrDice = new int[6];
		
		//累加總和
		int iSumSize = iDice1 + iDice2 + iDice3;
		//重骰數
		int iTriple = 0;

		arrDice[iDice1 - 1]++;
		arrDice [iDice2 - 1]++;
		arrDice [iDice3 - 1]++;
		
		// iTriple holds the face of a triple, or 0 if there is none: 4,4,4 gives 4.
		for( int i = 0 ; i < 6 ; i++)
		{
			if( arrDice [i] == 3 )
			{
				iTriple = i + 1;
				break;
			}
		}


		int iResult = 0;
		
		switch (iBetID) 
		{
		case BET_ID.BET_ID_BIG:	
			
			// Big covers sums 11 to 18, but any triple loses. 5,5,5 sums to 15 and still returns
			// 0.
			if (iSumSize >= 11 && iTriple == 0)
				iResult = 1;
			else
				iResult = 0;
			break;
			
		case BET_ID.BET_ID_SMALL:

			// Small covers sums up to 10, and a triple loses here too; 1,1,1 returns 0.
			if (iSumSize <= 10 && iTriple == 0)
				iResult = 1;
			else
				iResult = 0;			
			break;
			
		case BET_ID.BET_ID_SINGLE_1:
		case BET_ID.BET_ID_SINGLE_2:
		case BET_ID.BET_ID_SINGLE_3:
		case BET_ID.BET_ID_SINGLE_4:
		case BET_ID.BET_ID_SINGLE_5:
		case BET_ID.BET_ID_SINGLE_6:
			
				// The face is BetID - 1, which relies on SINGLE_1 to SINGLE_6 being IDs 2 to 7.
				// For ID 4 the face is 3; dice 3,3,5 then return 2, and no match leaves 0.
				int iSingle = (int)iBetID - 2 + 1;
			
				if( arrDice[iSingle - 1] == 1)
			    	iResult = 1;
			    else if( arrDice[iSingle - 1] == 2)
				    iResult = 2;
			    else if( arrDice[iSingle - 1] == 3)
					iResult = 12;
			break;
			
		case BET_ID.BET_ID_MATCH_1_2:
			
			// A pair bet wins when both faces appear on at least one die each, whatever else is
			// rolled.
			if( arrDice[0] > 0 && arrDice[1] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_1_3:
			
			if( arrDice[0] > 0 && arrDice[2] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_1_4:
			
			if( arrDice[0] > 0 && arrDice[3] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_1_5:
			
			if( arrDice[0] > 0 && arrDice[4] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_1_6:
			
			if( arrDice[0] > 0 && arrDice[5] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_2_3:
			
			if( arrDice[1] > 0 && arrDice[2] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_2_4:
			
			if( arrDice[1] > 0 && arrDice[3] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_2_5:
			
			if( arrDice[1] > 0 && arrDice[4] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_2_6:
			
			if( arrDice[1] > 0 && arrDice[5] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_3_4:
			
			if( arrDice[2] > 0 && arrDice[3] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_3_5:
			
			if( arrDice[2] > 0 && arrDice[4] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_3_6:
			
			if( arrDice[2] > 0 && arrDice[5] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_4_5:
			
			if( arrDice[3] > 0 && arrDice[4] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_4_6:
			
			if( arrDice[3] > 0 && arrDice[5] > 0)
				iResult = 1;
			break;
			
		case BET_ID.BET_ID_MATCH_5_6:
			
			if( arrDice[4] > 0 && arrDice[5] > 0)
				iResult = 1;
			break;
			
			case BET_ID.BET_ID_SUM_4:
			case BET_ID.BET_ID_SUM_5:
			case BET_ID.BET_ID_SUM_6:
			case BET_ID.BET_ID_SUM_7:
			case BET_ID.BET_ID_SUM_8:
			case BET_ID.BET_ID_SUM_9:
			case BET_ID.BET_ID_SUM_10:
			case BET_ID.BET_ID_SUM_11:
			case BET_ID.BET_ID_SUM_12:
			case BET_ID.BET_ID_SUM_13:
			case BET_ID.BET_ID_SUM_14:
			case BET_ID.BET_ID_SUM_15:
			case BET_ID.BET_ID_SUM_16:
			case BET_ID.BET_ID_SUM_17:

			// The target sum is BetID - 19, which relies on SUM_4 being ID 23. ID 30 targets 11.
			int iSum = (int)iBetID - 23 + 4;
				
				if( iSumSize == iSum)
					iResult = 1;
			break;
			
			case BET_ID.BET_ID_DOUBLE_1:
			case BET_ID.BET_ID_DOUBLE_2:
			case BET_ID.BET_ID_DOUBLE_3:
			case BET_ID.BET_ID_DOUBLE_4:
			case BET_ID.BET_ID_DOUBLE_5:
			case BET_ID.BET_ID_DOUBLE_6:

				// The face is BetID - 36 (DOUBLE_1 is ID 37). Because the test is >= 2, a triple
				// of that face also wins.
				int iDouble = (int)iBetID -37 + 1;
				
				if( arrDice[iDouble - 1] >= 2)
					iResult = 1;
			break;
			
			case BET_ID.BET_ID_TRIPLE_1:
			case BET_ID.BET_ID_TRIPLE_2:
			case BET_ID.BET_ID_TRIPLE_3:
			case BET_ID.BET_ID_TRIPLE_4:
			case BET_ID.BET_ID_TRIPLE_5:
			case BET_ID.BET_ID_TRIPLE_6:

				// The face is BetID - 42 (TRIPLE_1 is ID 43). It wins only when all three dice
				// show it.
				int iTriple2 = (int)iBetID - 43 + 1;

				if( arrDice[iTriple2 - 1] == 3)
					iResult = 1;
			break;
			
			case BET_ID.BET_ID_TRIPLE_ALL:
				
				// Any triple wins, whatever its face.
				if( iTriple > 0)
					iResult = 1;
			break;
		
		default:
			
			// Any ID not listed returns 0.
			iResult = 0;
			break;
		}		
		
		return iResult;
	}
}
