/***************************************************************
 * 网络协议表
 * 网络的消息命令都在这儿
 **************************************************************/

public static class SicBo3DProtocol
{
    public const uint SICBO_B2G_CHARGE_ACK = 0xFF;

    //兵到gamessvr
    public const uint SICBO_U2G_JOIN_ROOM_REQ = (uint)(1);         //加入游戏命令

    /// <summary>
    /// The U2G and G2U constants both reuse the values 1, 2 and 3, so a command value has to be
    /// read together with the direction it travels in. The value 0 appears only on the G2U side.
    /// </summary>
    public const uint SICBO_G2U_JOIN_LOBBY_COMPLETE = 0;
    public const uint SICBO_G2U_JOIN_ROOM_ACK = (uint)(1);  //加入游戏命令的响应,当大厅服务器成功心跳之后会发出这个消息

    public const uint SICBO_U2G_ROLL_REQ = (uint)(2);      //发送投注命令
    public const uint SICBO_G2U_UPDATE_BET_STATE = (uint)(2);    //开奖结束时,targetList要更新

    public const uint SICBO_U2G_ROLL_DICE_REQ = (uint)(3);     //发送开奖命令
    public const uint SICBO_G2U_ROLL_ACK = (uint)(3);    //发送开奖时响应

    public const uint SICBO_G2U_LEAVE_ROOM_ACK = (uint)(4);

    /// <summary>
    /// The G2U game-flow messages take 11 to 14 in order, and U2G_ALIVE_TEST takes 10, just below
    /// them.
    /// </summary>
    public const uint SICBO_G2U_GAME_BETTING = (uint)(11);
    public const uint SICBO_G2U_GAME_PREPARE_DRAWING = (uint)(12);
    public const uint SICBO_G2U_GAME_DRAWING = (uint)(13);
    public const uint SICBO_G2U_GAME_RESULTING = (uint)(14);

    public const uint SICBO_U2G_ALIVE_TEST = (uint)(10);       //会话激活


}
