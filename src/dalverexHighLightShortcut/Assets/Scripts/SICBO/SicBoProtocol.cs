/*
 * Serializable packet bodies for the SicBo game. Each class hands its fields to the serializer in
 * GetObjectData, with one AddValue per field in a fixed order. Each constructor sets defaults, so
 * lists start empty rather than null. UPDATE_BET_STATUS and PREPARE_DRAWING are decoded from
 * incoming commands in GetNetData, while ROLL_DICE_REQ and ALIVE_TEST are built and sent by the
 * static senders.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Bralefen.Serialization;
#region Client 에서 Server로 보내는 패킷 
public class SICBO_UPDATE_BET_STATUS : Bralefen.Serialization.Serializable
{
    public uint m_uiRoundNo;
    public List<uint> m_vecBetID;
    public List<uint> m_vecBetAmount;
    public List<uint> m_vecBetPlayer;

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_vecBetID);
        info.AddValue(() => m_vecBetAmount);
        info.AddValue(() => m_vecBetPlayer);
    }

    public SICBO_UPDATE_BET_STATUS()
    {
        m_uiRoundNo = 0;
        m_vecBetID = new List<uint>();
        m_vecBetAmount = new List<uint>();
        m_vecBetPlayer = new List<uint>();
    }
}

public class SICBO_GAME_PREPARE_DRAWING : Bralefen.Serialization.Serializable
{
    public uint m_uiRoundNo;
    public bool m_bIsRollPlayer;
    public string m_wsRollPlayerName;

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_bIsRollPlayer);
        // The roll player's name goes in as a wide string, while ALIVE_TEST's string is narrow.
        info.AddValue(() => m_wsRollPlayerName, StringType.WIDE);
    }

    public SICBO_GAME_PREPARE_DRAWING()
    {
        m_bIsRollPlayer = false;
        m_wsRollPlayerName = "Test Player";
        m_uiRoundNo = 0;
    }
}

public class SICBO_ROLL_DICE_REQ : Bralefen.Serialization.Serializable
{
    public uint m_uiRoundNo;
    public uint m_uiRollPower; //프리뷰 화면에서 계산한 파워

    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_uiRollPower);
    }

    public SICBO_ROLL_DICE_REQ()
    {
        // The round defaults to 1 here, where the other packets default to 0; the sender
        // overwrites both fields.
        m_uiRoundNo = 1;
        m_uiRollPower = 0;
    }
}

public class SICBO_ALIVE_TEST : Bralefen.Serialization.Serializable
{
    public string m_sString;

    public SICBO_ALIVE_TEST()
    {
        m_sString = string.Empty;
    }
    public void GetObjectData(SerializationInfo info)
    {
        info.AddValue(() => m_sString, StringType.NARROW);
    }
}
#endregion
