/*
 * Button whose colour is refreshed only when it enters Normal from a state other than Hover, so
 * hovering never changes its colour. The first SetState call runs OnInit once.
 */
using UnityEngine;

public class Dolphin_BonusChestBtn : UIButton
{
    //关键点就是 SetState 和 UpdateColor 这两个函数，
    //SetState函数里，if 的判断表示，鼠标悬停的时候，我不变化颜色。
    public override void SetState(UIButtonColor.State state, bool instant)
    {
        if (!mInitDone)
        {
            mInitDone = true;
            OnInit();
        }

        if (mState != state)
        {
            if (state != State.Hover && mState != State.Hover && state == State.Normal)
                UpdateColor(instant);

            mState = state;
        }
    }

    public void UpdateColor(bool value, bool instant)
    {
        if (tweenTarget != null)
        {
            // Tweens over duration to the default colour when value is true, else to the disabled
            // colour; with instant the tween jumps to its end and stops.
            TweenColor tc = TweenColor.Begin(tweenTarget, duration, value ? mDefaultColor : disabledColor);

            if (instant && tc != null)
            {
                tc.value = tc.to;
                tc.enabled = false;
            }
        }
    }
    
}
