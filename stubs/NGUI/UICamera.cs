// Stand-in for the NGUI plug-in: UICamera, which sends NGUI's events (OnHover, OnPress, OnClick ...) to the object under the pointer.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;

    public static bool IsHighlighted(GameObject go) { return go != null && hoveredObject == go; }

    /// <summary>Sends an event to an active object (the raycast misses a disabled collider); a click from the host is OnPress(true), OnPress(false), OnClick.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        Collider c = go != null ? go.GetComponent<Collider>() : null;
        if (go == null || !go.activeInHierarchy || (c != null && !c.enabled)) return;
        if (funcName == "OnHover") hoveredObject = (bool)obj ? go : null;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
