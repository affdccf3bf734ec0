/*
 * Play state that does no work yet. It logs the real time since startup when initialized. Each
 * wait hook returns ready at once, so it moves through readiness and shutdown without delay.
 */
using UnityEngine;
using VELLAVEL;
using GameSpace;

public class PlayGameState : GameStateBase
{
    const float m_SplashScreenTime = 0.5f;
    float m_SplashTimeStamp = 0.0f;
    public AsyncOperation @async;

    public PlayGameState()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        // Time.realtimeSinceStartup counts real seconds since the application started and is not
        // affected by time scaling.
        DebugConsole.Log("Play: " + Time.realtimeSinceStartup);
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
