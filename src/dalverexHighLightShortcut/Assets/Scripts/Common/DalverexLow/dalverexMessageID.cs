/*
 * Message IDs that reuse SicBo3DProtocol's values, so each one equals the protocol code it names.
 */
namespace dalverexLowCommon
{
    public enum dalverexMessageID : uint
    {
        SICBO_ROLL_REQ = SicBo3DProtocol.SICBO_U2G_ROLL_REQ,
        SICBO_ROLL_DICE_REQ = SicBo3DProtocol.SICBO_U2G_ROLL_DICE_REQ,
        SICBO_ALIVE_TEST = SicBo3DProtocol.SICBO_U2G_ALIVE_TEST,
    }
}
