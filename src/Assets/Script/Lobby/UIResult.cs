/*
 * Shows a dice result panel: three die faces, then either a big-or-small marker with the total or
 * a triple marker.
 */
using UnityEngine;


public class UIResult : MonoBehaviour {
		
	public GameObject ResultPanel;
	
	public UITexture[] mDice = new UITexture[6];
	
	public Texture[] DiceTexture = new Texture[6];
	
	public Texture[] TripleTexture = new Texture[6];
	
	public Texture[] OtherTexture = new Texture[2];
	
	public UILabel TotalLabel;
	
	// Use this for initialization
	void Start () {
	}
	
	// 顯示骰子
	public void SetActive(bool signal)
	{
		ResultPanel.SetActive(signal);
	}
	
	// 設置骰子結果
	public void SetResult(int Dice01, int Dice02, int Dice03)
	{
		// Die values 1 to 6 map to texture indices 0 to 5; for example, 4 uses DiceTexture[3].
		mDice[0].mainTexture = DiceTexture[Dice01 - 1];
		mDice[1].mainTexture = DiceTexture[Dice02 - 1];
		mDice[2].mainTexture = DiceTexture[Dice03 - 1];
	}
	
	public void SetBigOrSmall(int signal, int total)
	{
		mDice[4].gameObject.SetActive(false);
		TotalLabel.gameObject.SetActive(true);
	
		mDice[3].gameObject.SetActive(true);
		TotalLabel.text = total.ToString();
		// A signal other than 0 or 1 leaves the previous marker texture.
		if(signal == 0)
			mDice[3].mainTexture = OtherTexture[0];
		else if(signal == 1)
			mDice[3].mainTexture = OtherTexture[1];

	}
	
	public void SetTriple(int num)
	{
		// Hides the total and marker slot 3 that SetBigOrSmall shows, and shows slot 4 instead.
		TotalLabel.gameObject.SetActive(false);
		mDice[3].gameObject.SetActive(false);
		mDice[4].gameObject.SetActive(true);
		mDice[4].mainTexture = TripleTexture[num - 1];
	}
}
