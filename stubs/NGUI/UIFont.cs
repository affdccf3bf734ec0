// Stand-in for the NGUI plug-in: UIFont, a bitmap font (no glyphs here).
using UnityEngine;

public class UIFont : MonoBehaviour { }
