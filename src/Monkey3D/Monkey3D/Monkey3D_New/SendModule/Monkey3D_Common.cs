// MainGame 收的指令編號: 就是 Monkey3D_Protocol 的 G2U 編號
public class Monkey3D_Common
{
    /// <summary>
    /// Backed by uint so that each member equals its G2U protocol number. A uint command number
    /// cast to CommandID therefore equals the member with the same protocol value.
    /// </summary>
    public enum CommandID : uint
    {
        JOIN_LOBBY_COMPLETE = Monkey3D_Protocol.MONKEY3D_G2U_JOIN_LOBBY_COMPLETE,
        JOIN_ROOM_ACK = Monkey3D_Protocol.MONKEY3D_G2U_JOIN_ROOM_ACK,
        GAME_BETTING = Monkey3D_Protocol.MONKEY3D_G2U_GAME_BETTING,
        BET_ACK = Monkey3D_Protocol.MONKEY3D_G2U_BET_ACK,
        GAME_STOP_BETTING = Monkey3D_Protocol.MONKEY3D_G2U_GAME_STOP_BETTING,
        GAME_DRAWING = Monkey3D_Protocol.MONKEY3D_G2U_GAME_DRAWING,
        GAME_RESULTING = Monkey3D_Protocol.MONKEY3D_G2U_GAME_RESULTING,
    }
}
