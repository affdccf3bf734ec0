/*
 * Handshake encode message codes; the value 11 is used both game to client and client to game.
 */
namespace GtLegacy.Protocols
{
    public enum LegacyVerifyProtocol : int
    {
        HS_GAME2C_ENCODE_PIC	        = 11,
        HS_GAME2C_ENCODE_SUCCESS	    = 12,
        HS_GAME2C_ENCODE_FAILED		    = 13,

        HS_C2GAME_CLIENT_ENCODE		    = 11
    }
}
