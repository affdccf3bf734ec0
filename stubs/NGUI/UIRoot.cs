// Stand-in for the NGUI plug-in: UIRoot, the root of the NGUI hierarchy.
using UnityEngine;

public class UIRoot : MonoBehaviour { }
