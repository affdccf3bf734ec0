// Stand-in for the NGUI plug-in: UIButtonColor, keeps the button's state and tints its target for it.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(0.9f, 0.8f, 0.6f, 1f);
    public Color pressed = new Color(0.7f, 0.6f, 0.5f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    protected bool mInitDone;
    protected State mState = State.Normal;
    protected Color mDefaultColor = Color.white;

    public State state { get { return mState; } set { SetState(value, false); } }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        // NGUI also falls back to a renderer's material colour or a light's colour when there is
        // no widget; here the default stays white.
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null) mDefaultColor = w.color;
    }

    public virtual void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        if (mState == state) return;
        mState = state;
        UpdateColor(instant);
    }

    public void UpdateColor(bool instant)
    {
        if (tweenTarget == null) return;
        Color c = mState == State.Hover ? hover : mState == State.Pressed ? pressed : mState == State.Disabled ? disabledColor : mDefaultColor;
        TweenColor tc = TweenColor.Begin(tweenTarget, duration, c);
        if (!instant) return;
        tc.value = tc.to;
        tc.enabled = false;
    }
}
