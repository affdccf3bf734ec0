// Stand-in for the NGUI plug-in: UIGrid, keeps its cell size.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;
}
