// Stand-in for the NGUI plug-in: RealTime, time that ignores the time scale.
using UnityEngine;

public static class RealTime
{
    public static float time { get { return Time.unscaledTime; } }
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
