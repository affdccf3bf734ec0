// Stand-in for the NGUI plug-in: UIWidget, keeps colour, alpha, depth and size (nothing is drawn).
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100, height = 100;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    public virtual void MakePixelPerfect() { }
}
