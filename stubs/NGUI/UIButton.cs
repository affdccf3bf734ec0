// Stand-in for the NGUI plug-in: UIButton, runs its onClick delegates when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>Enabled when the component and its collider (if any) are enabled; disabling turns the collider off, or else the component.</summary>
    public bool isEnabled
    {
        get { Collider c = collider; return enabled && (c == null || c.enabled); }
        set
        {
            if (isEnabled == value) return;
            Collider c = collider;
            if (c != null) c.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}
