/*
 * Plays or stops a chip's NGUI sprite animation by setting its frame rate: Awake freezes it at 0
 * fps, PlayAnim runs it at 60 fps, and StopAnim sets 0 again and shows the atlas sprite at list
 * index 1.
 */
using UnityEngine;

public class UIChipsAnimation : MonoBehaviour {
	
	private UISprite ui;
	private UISpriteAnimation uiAnim;
	private ShowFPS fps;
	public int AnimationSpeed = 30;
	// Use this for initialization
	void Awake () {
		ui = this.gameObject.GetComponent<UISprite>();
		uiAnim = this.gameObject.GetComponent<UISpriteAnimation>();
		uiAnim.framesPerSecond = 0;
	}
	
	void PlayAnim () {
		AnimationSpeed = 60;
		uiAnim.framesPerSecond = AnimationSpeed;
	}
	
	void StopAnim () {
		uiAnim.framesPerSecond = 0;
		string s = ui.atlas.spriteList[1].name;
		ui.spriteName = s;
	}
	
	void Reset () {
	}
}
