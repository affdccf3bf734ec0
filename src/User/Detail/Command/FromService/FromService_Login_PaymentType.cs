/*
 * Numeric login-server message codes in two groups, server-to-client (L2C) and client-to-server
 * (C2L), whose values overlap.
 */
namespace GtLegacy
{
    internal enum Gt1LoginProtocol : int
    {
        L2C_CONNECTION_TRANSFER_ACK	= 11,
        L2C_SERVER_STATUS	        = 15,
        L2C_PAYMENT_TYPE	        = 16,
        L2C_RESUME_PLAY_FAILURE	    = 30,
        L2C_PERMIT_TRANSFER		    = 31,

        /// <summary>
        /// C2L codes reuse L2C numbers 11, 30 and 31, so converting a code back to a name cannot
        /// tell the direction.
        /// </summary>
        C2L_CONNECTION_TRANSFER_BEGIN	= 11,
        C2L_CONNECTION_TRANSFER_PERMITTED	= 12,
        C2L_REQ_RESUME_PLAY		        = 30,
        C2L_REQUEST_TRANSFER			= 31,
        C2L_HSENCODE				= 32,
    }
}
