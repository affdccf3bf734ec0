// Stand-in for the NGUI plug-in: TweenColor, tints the widget on (or under) its object.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    Color mColor = Color.white;

    UIWidget widget { get { return GetComponent<UIWidget>() ?? GetComponentInChildren<UIWidget>(); } }

    public Color value
    {
        get { UIWidget w = widget; return w != null ? w.color : mColor; }
        // Without a widget this stub only stores the color; NGUI also tints renderer materials and
        // lights.
        set { UIWidget w = widget; if (w != null) w.color = value; else mColor = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        return comp;
    }
}
