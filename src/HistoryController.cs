/*
 * Fills the history labels once, on the first frame after the game client reports a join-room ack.
 * Each past roll in the ack's last-dice list is unpacked into three dice and sorted ascending. It
 * is then labelled triple, big or small and written with a matching color.
 */
using System.Collections.Generic;
using SicBo3D;
using UnityEngine;

public class HistoryController : MonoBehaviour
{
    public GameObject ScrollBarControlPanel;

    public UILabel[] message = new UILabel[20];
    public Color[] mColor = new Color[3];
    private int HistoryCount;

    //---------------
    Vector3 PanelPos;
    bool isRoomInfoShown = false;

    void Start()
    {
        if (ScrollBarControlPanel != null)
        {
            PanelPos = ScrollBarControlPanel.transform.localPosition;
        }
    }

    //---------------

    void Update()
    {
        // The body runs only on the first frame where the ack is set; every frame before and after
        // returns here.
        if (isRoomInfoShown == false && SicBo3DGameClient.isJoinRoomAck)
            isRoomInfoShown = true;
        else return;

        // This value is replaced inside UpdateHistory by the list's own count.
        HistoryCount = 20;

        List<int> LastDice = SicBo3DGameClient.SicBo_Join_Room_Ack.m_vecLastDice;
        List<string> messageList = new List<string>();
        List<int> ColorList = new List<int>();

        for (int i = 0; i < LastDice.Count; i++)
        {
            int[] NumArray = new int[4];

            // Each roll is packed as three decimal digits, so 631 gives 6, 3 and 1. Index 0 is
            // left unused.
            NumArray[1] = LastDice[i] / 100;
            NumArray[2] = LastDice[i] % 100 / 10;
            NumArray[3] = LastDice[i] % 10;

            // An exchange sort over indices 1 to 3, so 631 is shown as "136".
            for (int k = 1; k < 3; k++)
            {
                for (int l = k + 1; l <= 3; l++)
                {
                    if (NumArray[k] > NumArray[l])
                    {
                        int temp = NumArray[k];
                        NumArray[k] = NumArray[l];
                        NumArray[l] = temp;
                    }
                }
            }

            string result = (NumArray[1]).ToString() + NumArray[2].ToString() + NumArray[3].ToString();
            int Sum = NumArray[1] + NumArray[2] + NumArray[3];

            // The triple test comes before big and small, so 4,4,4 (sum 12) shows T rather than B.
            // Color index 2 means triple, 0 big and 1 small, both into mColor.
            if ((NumArray[1] == NumArray[2]) && (NumArray[2] == NumArray[3]))
            {
                messageList.Add(result + "  " + (Sum).ToString("00") + "      T");
                ColorList.Add(2);
            }
            else if (Sum >= 11)
            {
                messageList.Add(result + "  " + (Sum).ToString("00") + "  B    ");
                ColorList.Add(0);
            }
            else if (Sum <= 10)
            {
                messageList.Add(result + "  " + (Sum).ToString("00") + "    S  ");
                ColorList.Add(1);
            }
        }

        UpdateHistory(messageList, ColorList);
    }

    public void UpdateHistory(List<string> list, List<int> ColorList)
    {
        if (HistoryCount != list.Count)
        {
            HistoryCount = list.Count;
            // Entries beyond the label count are dropped. Labels past the list's length keep their
            // old text.
            if (HistoryCount > message.Length)
            {
                HistoryCount = message.Length;
            }
        }
        for (int i = 0; i < HistoryCount; i++)
        {
            message[i].text = list[i];
            message[i].color = mColor[ColorList[i]];
        }
    }
}
