/*
 * Animates three dots: every half second one more dot appears, and the tick after all three show
 * hides them again. StopAnim hides the dots and cancels all invokes on this behaviour.
 */
using UnityEngine;

public class DotAnim : MonoBehaviour {
	public GameObject[] Dot = new GameObject[3];
	private int index = 0;
	// Use this for initialization
	void Start() {
		Reset();
	}

	void Anim () {
        if (index == 3)
        {
            Reset();
        }
        else
        {
            Dot[index].SetActive(true);
            index++;
        }
    }
    void Reset()
    {
        index = 0;
        Dot[0].SetActive(false);
        Dot[1].SetActive(false);
        Dot[2].SetActive(false);
    }
    public void StartAnim()
    {
        InvokeRepeating("Anim", 0, 0.5f);
    }
    public void StopAnim()
    {
        Reset();
        CancelInvoke();
    }
	
}
