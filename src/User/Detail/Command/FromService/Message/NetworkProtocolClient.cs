/*
 * Client-to-server network codes; NEXT_LOGIN (7) is declared before IS_MSG_SERVER_ALIVE (6), so
 * declaration order is not value order.
 */
namespace GtLegacy.Protocols
{
    public enum PROTOCOL_CLIENT : int
    {
        LOGIN               = 1,
        ALIVE               = 2,
        LOGOUT              = 3,
        READY               = 4,
        NMENCODE            = 5,
        NEXT_LOGIN          = 7,
        IS_MSG_SERVER_ALIVE = 6
    }
}
