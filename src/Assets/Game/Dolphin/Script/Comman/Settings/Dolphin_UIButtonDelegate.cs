/*
 * Forwards one chosen NGUI event message (click, hover in or out, press, release, or double click)
 * to dgOnEvent, passing this GameObject. It forwards only while the component is enabled and only
 * when a delegate is set.
 */
using UnityEngine;

public class Dolphin_UIButtonDelegate : MonoBehaviour {
    public Trigger trigger;
    public dgBtnEventListener dgOnEvent;
    private bool mStarted;
    private bool mHighlighted;
    public enum Trigger {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }
    public delegate void dgBtnEventListener(GameObject target);
    private void Start() {
        mStarted = true;
    }
    /// <summary>
    /// On re-enable, this re-checks the hover state if the pointer was over the object earlier, so
    /// an OnMouseOut trigger can fire for a pointer that left meanwhile. mStarted skips this check
    /// before Start has run.
    /// </summary>
    private void OnEnable() {
        if (mStarted && mHighlighted) {
            OnHover(UICamera.IsHighlighted(gameObject));
        }
    }
    private void OnHover(bool isOver) {
        if (enabled) {
            if ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)) {
                Send();
            }
            // mHighlighted is updated only while the component is enabled, so OnEnable works from
            // the last hover seen while it was enabled.
            mHighlighted = isOver;
        }
    }
    private void OnPress(bool isPressed) {
        if (enabled) {
            if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)) {
                Send();
            }
        }
    }
    private void OnClick() {
        if (enabled && trigger == Trigger.OnClick) {
            Send();
        }
    }
    private void OnDoubleClick() {
        if (enabled && trigger == Trigger.OnDoubleClick) {
            Send();
        }
    }
    private void Send() {
        if (dgOnEvent != null) {
            dgOnEvent(gameObject);
        }
    }
}
