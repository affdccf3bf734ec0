/*
 * Clicking activates Target and hides this object in its place.
 */
using UnityEngine;

public class UIMultiSingleSwitch : MonoBehaviour {
	public GameObject Target;

	void OnClick()
	{
		SetSwitch();
	}

	void SetSwitch()
	{
		Target.SetActive(true);
		this.gameObject.SetActive(false);
	}
}
