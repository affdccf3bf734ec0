/*
 * Reveals spin banners one per rollingPerTime seconds, up to 6, 11 or 18 depending on type.
 * Initial restarts the reveal, and CloseSpinBanner hides the banners and this object.
 */
using UnityEngine;

public class UISpinRolling : MonoBehaviour {

	public enum SpinType
	{
		gentle,
		normal,
		heavy,
		SpinTypeSize,
	}
	public GameObject[] SpinBanner;
	public SpinType type = SpinType.gentle;
	
	public float rollingPerTime;
	
	float tt = 0;
	int count = 0;
	
	int[] numbersOfSpinBannerToShow = {6,11,18};
	
	public bool isDone = false;
	void Update () 
	{
		tt += Time.deltaTime;
		if(tt >= rollingPerTime)
		{
			// Subtracting keeps any leftover time, so the pace does not drift.
			tt -= rollingPerTime;
			// count keeps rising past the limit, but no further banners are activated.
			if(count < numbersOfSpinBannerToShow[(int)type])
			SpinBanner[count].SetActive(true) ;
			count ++;
		}
	}
	public void Initial()
	{
		tt = 0;
		count = 0;
		isDone = false;
	}
	
	public void CloseSpinBanner()
	{
		for(int i=0;i<numbersOfSpinBannerToShow[(int)type];i++)
		SpinBanner[i].SetActive(false);
		isDone = true;
		this.gameObject.SetActive(false);
	}
}
