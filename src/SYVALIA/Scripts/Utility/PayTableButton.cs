using UnityEngine;
using AnimationOrTween;
using VELLAVEL;

/// <summary>
/// Unity calls Start once and Update every frame by name.
/// </summary>
public class PayTableButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void GameHelpShowSwitch()
    {
      
    }
}
