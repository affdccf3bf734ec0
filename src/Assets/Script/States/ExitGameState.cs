/*
 * Game state that closes the engine once it reaches its run phase. Its wait hooks report ready
 * straight away, so nothing delays the state on its way to running.
 */
using UnityEngine;
using VELLAVEL;
using GameSpace;

public class ExitGameState : GameStateBase
{
    public ExitGameState()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
    }

    public override GameStateWaitStatus OnWaitLocalReady()
    {
        return GameStateWaitStatus.GSWS_READY;
    }

    public override void OnLocalReady()
    {
    }

    public override GameStateWaitStatus OnWaitRemoteReady()
    {
        return GameStateWaitStatus.GSWS_READY;
    }

    public override void OnRemoteReady()
    {
    }

    public override void OnRunEnter()
    {
        // Runs on entering the run phase, after both readiness waits have returned ready.
        GameEngine.Instance().Close();
    }

    public override void OnUpdate()
    {
    }

    public override void OnPreShutdown()
    {
    }

    public override GameStateWaitStatus OnWaitShutdown()
    {
        return GameStateWaitStatus.GSWS_READY;
    }

    public override void OnShutdown()
    {
    }
}
