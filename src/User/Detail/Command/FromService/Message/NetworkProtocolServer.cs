/*
 * Server-to-client network codes; VERIFY (8) is declared before IF_MSG_SERVER_ALIVE_ACK (7), so
 * declaration order is not value order.
 */
namespace GtLegacy.Protocols
{
    public enum PROTOCOL_SERVER : int
    {
        ALLOW               = 1,
        ALIVE               = 2,
        SYSTEM              = 3,
        LOGOUT              = 4,
        SYSTEM_MESSAGE      = 5,
        NMRETURN            = 6,
        VERIFY              = 8,
        IF_MSG_SERVER_ALIVE_ACK = 7
    }
}
