/*
 * Each member takes its number from the named JSCommandCode value, so casting a member to uint
 * yields that code, even where the enum's own name differs from the code it aliases.
 */
namespace lannelio
{
    // the keys GameEngine sends to the host lobby, by JSCommandCode's names
    public enum JSMFCProtocol : uint
    {
        JS_LOGIN = JSCommandCode.G2P_GET_ACCOUNT_DONE,
        JS_NOTIFY_ADD_CLIENT_MONEY = JSCommandCode.G2P_CLOSE_ADD_MONEY_MSG,
        JS_ADD_CLIENT_MONEY_REQ = JSCommandCode.G2P_ADD_CLIENT_MONEY,
        JS_GET_CLIENT_MONEY_REQ = JSCommandCode.G2P_GET_CLIENT_MONEY,
        JS_RESET_LOBBY_REQ = JSCommandCode.G2P_REQ_RESET_LOBBY,
        JS_NOTIFY_LOBBY_TOTALBET_MONEY = JSCommandCode.G2P_CONFIRMED_BET,
        MFC_GOTOP = JSCommandCode.MFC_GO_TOP,
        MFC_CLOSE = JSCommandCode.MFC_CLOSE_WIN,
        OTHER_CLOSE = JSCommandCode.MFC_CLOSE_GAME
    }
}
