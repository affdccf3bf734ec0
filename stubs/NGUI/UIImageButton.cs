// Stand-in for the NGUI plug-in: UIImageButton, shows the normal, hover or pressed sprite on its target.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    /// <summary>
    /// Here this is the component's enabled flag; NGUI's reads and sets the object's collider
    /// instead.
    /// </summary>
    public bool isEnabled { get { return enabled; } set { enabled = value; } }

    void OnHover(bool isOver) { if (enabled) Show(isOver ? hoverSprite : normalSprite); }
    void OnPress(bool isPressed) { if (enabled) Show(isPressed ? pressedSprite : normalSprite); }

    void Show(string sprite)
    {
        if (target == null) target = GetComponentInChildren<UISprite>();
        if (target != null && !string.IsNullOrEmpty(sprite)) target.spriteName = sprite;
    }
}
