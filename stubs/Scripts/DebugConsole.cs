// Stand-in for the DebugConsole community script: the in-game console window is not drawn; its lines go to the log.
using UnityEngine;

public static class DebugConsole
{
    public enum MessageType { NORMAL, WARNING, ERROR, SYSTEM, INPUT, OUTPUT }

    public static bool IsOpen { get; set; }

    public static void Log(object message) { Log(message, MessageType.NORMAL); }
    /// <summary>
    /// The colour goes unused here; the console script shows the line in that colour.
    /// </summary>
    public static void Log(object message, Color color) { Log(message, MessageType.NORMAL); }

    public static void Log(object message, MessageType messageType)
    {
        if (messageType == MessageType.WARNING) Debug.LogWarning(message);
        else if (messageType == MessageType.ERROR) Debug.LogError(message);
        else Debug.Log(messageType == MessageType.NORMAL ? message : "[" + messageType + "] " + message);
    }

    public static void LogWarning(object message) { Log(message, MessageType.WARNING); }
    public static void LogError(object message) { Log(message, MessageType.ERROR); }
}
