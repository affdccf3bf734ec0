using UnityEngine;

/// <summary>
/// Has no behaviour; its only method, Start, is empty.
/// </summary>
public class PlayMovie : MonoBehaviour 
{
    // Use this for initialization
    void Start()
    {
       
    }

}
