// Stand-in for the NGUI plug-in: TweenAlpha, fades the alpha of the widget or panel on (or under) its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    float mAlpha = 1f;

    UIRect rect { get { return GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>(); } }

    public float value
    {
        get { UIRect r = rect; return r != null ? r.alpha : mAlpha; }
        set { UIRect r = rect; if (r != null) r.alpha = value; else mAlpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        return comp;
    }
}
