// Stand-in for the NGUI plug-in: UIRect, the common base of widgets and panels (what TweenAlpha fades).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
