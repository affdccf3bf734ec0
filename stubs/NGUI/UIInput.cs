// Stand-in for the NGUI plug-in: UIInput, keeps the typed text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string text = "";
}
