using UnityEngine;

public class LoadBK : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Switches straight to the "MainEntry" scene on the first frame. The scene must be in the
        // build list under that name.
        Application.LoadLevel("MainEntry");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
