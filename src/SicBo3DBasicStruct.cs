/*
 * Holds the data payloads of a sic bo game, each exposing its public fields to a Bralefen
 * SerializationInfo through GetObjectData. Each constructor sets defaults. GetObjectData then
 * passes fields to info.AddValue one at a time as member-access lambdas, so the order of those
 * calls is the order the fields reach info. Payloads nest by composition: Sample holds
 * SampleObject values, and SICBO_JOIN_LOBBY_COMPLETE holds a ThemeSettingsForClient. The classes
 * share no state, and the only call order that matters is the one inside each GetObjectData.
 */
using System;
using System.Collections.Generic;
using Bralefen.Serialization;

public class Sample : Serializable
{
    /// <summary>
    /// m_objObject is not set here because its field initializer already creates it, and
    /// initializers run before this body.
    /// </summary>
    public Sample() 
    {
        iInt = 0;
        // The list starts empty rather than null, so AddValue receives a list object even when
        // nothing was added.
        m_vecObject = new System.Collections.Generic.List<SampleObject>();
        m_fFloat = 0.0f;
        m_bBool = false;
        m_wsString = string.Empty;
        m_sString = string.Empty;
        m_uiUint = 0;
    }

    /// <summary>
    /// Fields go to info in declaration order. A new field needs both a declaration and its own
    /// AddValue call here, or it never reaches info.
    /// </summary>
    public void GetObjectData(Bralefen.Serialization.SerializationInfo info) 
    {
        info.AddValue(() => iInt);
        info.AddValue(() => m_objObject);
        info.AddValue(() => m_vecObject);
        info.AddValue(() => m_fFloat);
        info.AddValue(() => m_bBool);
        // The two string fields differ only in the StringType flag passed with them: WIDE for
        // m_wsString and NARROW for m_sString. What each flag changes is decided inside
        // Bralefen.Serialization.
        info.AddValue(() => m_wsString, StringType.WIDE);
        info.AddValue(() => m_sString, StringType.NARROW);
        info.AddValue(() => m_uiUint);
    }

    public int iInt;
    /// <summary>
    /// Created at declaration, so every new Sample already has a non-null nested object before
    /// GetObjectData runs.
    /// </summary>
    public SampleObject m_objObject = new SampleObject();
    public List<SampleObject> m_vecObject;
    public float m_fFloat;
    public bool m_bBool;
    public string m_wsString;
    public string m_sString;
    public uint m_uiUint;
}

public class SampleObject : Serializable
{
    public SampleObject() 
    {
        m_iA = 0;
        m_iB = 0;
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info) 
    {
        info.AddValue(() => m_iA);
        info.AddValue(() => m_iB);
    }

    public int m_iA;
    public int m_iB;
}


public class ThemeSettingsForClient : Serializable
{
    public ThemeSettingsForClient()
    {
        // Among the scalars, only m_uiBetTime (30) and m_uiMoneyRatio (100) start nonzero. The
        // gate, bet and idle-round fields stay 0 until set.
        m_uiBetTime = 30;

        m_uiMoneyRatio = 100u;
        m_iMinGate = 0;
        m_iMaxGate = 0;

        m_iMinBet = 0;
        m_iMaxBet = 0;
        m_iIdleRound = 0;

        m_vecMinBet = new System.Collections.Generic.List<uint>();
        // Capacity only reserves room for 50 items. Count stays 0, so both lists go out empty
        // until filled, and a 51st item makes the list grow rather than fail.
        m_vecMinBet.Capacity = 50;
        m_vecMaxBet = new System.Collections.Generic.List<uint>();
        m_vecMaxBet.Capacity = 50;
    }

    /// <summary>
    /// Scalars go first and the two uint lists last, matching declaration order. Put any new
    /// field's AddValue call in the same relative place.
    /// </summary>
    public void GetObjectData(Bralefen.Serialization.SerializationInfo info) 
    {
        info.AddValue(() => m_uiBetTime);

        info.AddValue(() => m_uiMoneyRatio);
        info.AddValue(() => m_iMinGate);
        info.AddValue(() => m_iMaxGate);

        info.AddValue(() => m_iMinBet);
        info.AddValue(() => m_iMaxBet);
        info.AddValue(() => m_iIdleRound);

        info.AddValue(() => m_vecMinBet);
        info.AddValue(() => m_vecMaxBet);
    }

    public uint m_uiBetTime;

    public uint m_uiMoneyRatio;
    public int m_iMinGate;
    public int m_iMaxGate;

    public int m_iMinBet;
    public int m_iMaxBet;
    public int m_iIdleRound;
    public List<uint> m_vecMinBet;
    public List<uint> m_vecMaxBet;
}


public class SICBO_JOIN_LOBBY_COMPLETE : Serializable
{
    public SICBO_JOIN_LOBBY_COMPLETE()
    {
        m_iResult = 0;
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_iResult);
        info.AddValue(() => m_themesetting_for_client);
    }

    public int m_iResult;
    /// <summary>
    /// Created at declaration, so a fresh message carries a settings object with its own defaults
    /// (bet time 30, ratio 100) instead of null when m_iResult is added ahead of it.
    /// </summary>
    public ThemeSettingsForClient m_themesetting_for_client = new ThemeSettingsForClient();
}

public class SICBO_JOIN_ROOM_REQ : Serializable
{
    public SICBO_JOIN_ROOM_REQ()
    {
        m_bAutoDispatch = true;
        m_iRoomID = 0;
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_bAutoDispatch);
        info.AddValue(() => m_iRoomID);
    }
    public bool m_bAutoDispatch;

    public int m_iRoomID;
}

public class SICBO_JOIN_ROOM_ACK : Serializable
{
    public SICBO_JOIN_ROOM_ACK()
    {
        // A fresh ack starts at round, room and machine 1, with m_bSuccess true and m_iErrorID 0.
        // A reply reporting failure must overwrite both of the last two.
        m_uiRoundNo = 1;
        m_bSuccess = true;
        m_iRoomID = 1;
        m_iMachineID = 1;
        m_iErrorID = 0;
        m_vecLastDice = new System.Collections.Generic.List<int>();
        // This field is a signed int, unlike the uint dice field in SICBO_GAME_DRAWING, which is
        // what lets it hold this -1 default.
        m_iNewDice = -1;
        m_vecOdds = new System.Collections.Generic.List<uint>();
        m_vecHotNumber = new System.Collections.Generic.List<uint>();
        m_vecColdNumber = new System.Collections.Generic.List<uint>();
        m_vecRollCount = new System.Collections.Generic.List<uint>();
        m_iLastDicePower = 1;
        m_iLastDicePath = 0;
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_bSuccess);
        info.AddValue(() => m_iRoomID);
        info.AddValue(() => m_iMachineID);
        info.AddValue(() => m_iErrorID);
        info.AddValue(() => m_vecLastDice);
        info.AddValue(() => m_iNewDice);
        info.AddValue(() => m_vecOdds);
        info.AddValue(() => m_vecHotNumber);
        info.AddValue(() => m_vecColdNumber);
        info.AddValue(() => m_vecRollCount);
    }
    public uint m_uiRoundNo;
    public bool m_bSuccess;
    public uint m_iRoomID;
    public uint m_iMachineID;
    public int m_iErrorID;
    public List<int> m_vecLastDice;
    public int m_iNewDice;
    public List<uint> m_vecOdds;
    public List<uint> m_vecHotNumber;
    public List<uint> m_vecColdNumber;
    public List<uint> m_vecRollCount;
    // 주사위 롤방향, 롤강도
    public int m_iLastDicePower;
    public int m_iLastDicePath;
}

public class SICBO_GAME_BETTING : Serializable
{
    public SICBO_GAME_BETTING()
    {
        m_uiRoundNo = 1;
        m_vecHotNumber = new System.Collections.Generic.List<uint>();
        m_vecColdNumber = new System.Collections.Generic.List<uint>();
        m_vecRollCount = new System.Collections.Generic.List<uint>();
        m_vecActionTime = new System.Collections.Generic.List<uint>();
        m_vecActionID = new System.Collections.Generic.List<uint>();
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_vecHotNumber);
        info.AddValue(() => m_vecColdNumber);
        info.AddValue(() => m_vecRollCount);
        info.AddValue(() => m_vecActionTime);
        info.AddValue(() => m_vecActionID);
    }
    public uint m_uiRoundNo;
    public List<uint> m_vecHotNumber;
    public List<uint> m_vecColdNumber;
    public List<uint> m_vecRollCount;
    public List<uint> m_vecActionTime;
    public List<uint> m_vecActionID;
}

public class SICBO_GAME_DRAWING : Serializable
{
    public SICBO_GAME_DRAWING()
    {
        m_uiRoundNo = 0;
        m_uiDice = 0x6F;
        m_uiPathID = 0;
        m_uiRollPower = 0;
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_uiDice);
        // 주사위 롤방향, 롤강도
        info.AddValue(() => m_uiPathID);
        info.AddValue(() => m_uiRollPower);
    }
    public uint m_uiRoundNo;

    public uint m_uiDice;
    // 주사위 롤방향, 롤강도
    public uint m_uiPathID;
    public uint m_uiRollPower;
}

public class SICBO_GAME_RESULTING : Serializable
{
    public SICBO_GAME_RESULTING()
    {
        m_uiRoundNo = 0;
        m_iTotalWin = 0;
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_iTotalWin);
    }
    public uint m_uiRoundNo;

    /// <summary>
    /// Declared uint despite its prefix, so the smallest total it can carry is 0.
    /// </summary>
    public uint m_iTotalWin;
}

public class SICBO_ROLL_REQ : Serializable
{
    public SICBO_ROLL_REQ()
    {
        m_iClientState = 0;
        m_uiRoundNo = 1;
        m_iTotalBet = 0;
        m_vecBetID = new System.Collections.Generic.List<uint>();
        m_vecBetAmount = new System.Collections.Generic.List<uint>();
    }

    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_iClientState);
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_iTotalBet);
        info.AddValue(() => m_vecBetID);
        info.AddValue(() => m_vecBetAmount);
    }

    public int m_iClientState;
    public uint m_uiRoundNo;
    public int m_iTotalBet;
    public List<uint> m_vecBetID;
    public List<uint> m_vecBetAmount;
}

public class SICBO_ROLL_ACK : Serializable
{
    public SICBO_ROLL_ACK()
    {
        m_uiRoundNo = 0;
        m_iTotalBet = 0;
        m_vecBetID = new System.Collections.Generic.List<uint>();
        m_vecBetAmount = new System.Collections.Generic.List<uint>();
        m_iBetResult = 0;
        m_iClientState = 0;
    }

    /// <summary>
    /// The field order differs from SICBO_ROLL_REQ: m_iClientState comes last instead of first, and
    /// m_iBetResult sits just before it. The request and the ack cannot share one field layout.
    /// </summary>
    public void GetObjectData(Bralefen.Serialization.SerializationInfo info)
    {
        info.AddValue(() => m_uiRoundNo);
        info.AddValue(() => m_iTotalBet);
        info.AddValue(() => m_vecBetID);
        info.AddValue(() => m_vecBetAmount);
        info.AddValue(() => m_iBetResult);
        info.AddValue(() => m_iClientState);
    }

    public uint m_uiRoundNo;
    public int m_iTotalBet;
    public List<uint> m_vecBetID;
    public List<uint> m_vecBetAmount;
    public int m_iBetResult;
    public int m_iClientState;
}
