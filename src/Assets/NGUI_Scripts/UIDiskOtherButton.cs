/*
 * Runs a spot that ignores the mouse and only swaps its texture. SetMode picks the multiplayer or
 * single-player normal texture, and ShowResult shows the lose texture for -1 and the normal one
 * for any other signal.
 */
using UnityEngine;

public class UIDiskOtherButton : MonoBehaviour {

	private const int MULTI_PLAYER  = 0;
	private const int SINGLE_PLAYER = 1;
	public int Mode;
	
	//多人/單人貼圖
	//一般狀態
	public Texture  MULTI_Normal;
	public Texture  SINGLE_Normal;
	public Texture  MULTI_Lose;
	public Texture  SINGLE_Lose;
	
	// Use this for initialization
	void Start () {
	
	}
	
	//來自外部設定遊戲物件為單人多人
	void SetMode(int mode) {
		Mode = mode;
		renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Normal : SINGLE_Normal;
	}
	
	public void ShowResult(int signal) {
		if(signal == -1) {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Lose : SINGLE_Lose;			
		} else {
			renderer.material.mainTexture = (Mode == MULTI_PLAYER)? MULTI_Normal : SINGLE_Normal;
		}
	}
}
