// Stand-in for the NGUI plug-in: UIPanel, keeps its alpha and clip region.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public Vector4 baseClipRegion;
    public Vector2 clipOffset;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
}
