/*
 * Declares three state enums, and in each the trailing MAX member equals the number of members
 * before it, for example GS_MAX is 4.
 */
using UnityEngine;
using VELLAVEL;

namespace VELLAVEL
{
    public enum GameState
    {
        GS_LOGIN,
        GS_PARTY,
        GS_PLAY,
        GS_EXIT,

        GS_MAX
    };


    public enum GameStateWaitStatus
    {
        GSWS_READY,
        GSWS_WAIT,
        GSWS_MAX
    };

    public enum InnerGameState
    {
        DALVEREX_LOCAL,
        DALVEREX_REMOTE,
        DALVEREX_SHUTDOWN,

        DALVEREX_MAX
    };
}
