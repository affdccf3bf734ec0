/*
 * Animates a character sprite that drifts sideways at random. Every fourth frame it either picks a
 * new drift direction or moves one unit along the current one, clamped to x from -70 to 70, and
 * then shows the next sprite of the current action. Running loops. setHitNormal and setHitStage
 * queue a one-shot sequence that starts only when the run loop wraps to its first frame, and each
 * one-shot returns to Running when it ends. A UISprite must be on the same GameObject.
 */
using UnityEngine;
using FSMGame;

public class TKBonusMasterCtrl : MonoBehaviour {
	
	public enum enumActionType {
		None,
		Running,
		HitNormal,
		HitStage,
		Max
	}
	
	private UISprite m_UI_Sprite_Script;
	private int m_MasterActionType;
	private string m_NowSpriteName;
	
	private int m_SpriteCounter;
	
	private int m_RunUpdateTimes;
	private int m_Speed;
	/// <summary>
	/// The queued action; None means nothing is queued, and further requests are ignored until the
	/// queued action starts.
	/// </summary>
	private int m_WaitChangeActionType;
	
	private string[] arySpriteNameForRunning = {"Run01", "Run02", "Run03", "Run04"};
	private string[] arySpriteNameForHitNormal = {"UP02", "UP03", "UP04", "UP05L", "UP06L", "UP07L", "UP08L", "UP05L", "UP06L", "UP07L", "UP08L", "UP02"};
	private string[] arySpriteNameForHitStage = {"RvTurnWep01", "RvTurnWep02", "RvTurnWep03", "RvTurnWep04", "RvTurnWep01", "RvTurnWep02", "RvTurnWep03", "RvTurnWep04", "Slash01", "Slash02", "Slash03", "Slash04", "Run03", "Run04"};
	
	/// <summary>
	/// 0 stays in place, 1 moves left and 2 moves right, as the movement switch below shows.
	/// </summary>
	private int m_LeftRight;
	private int m_OLD_LeftRight;
	
	private float m_MoveCntOffset;
	private float m_MoveCntTop;
	
	void Awake(){
		m_UI_Sprite_Script = (UISprite)gameObject.GetComponent("UISprite");
		if(m_UI_Sprite_Script==null) {
			Debug.LogError("m_UI_Sprite_Script , can't find it. please check hierarchy !!!");
		}
		
		m_MasterActionType = (int)enumActionType.None;
		
		m_SpriteCounter = 0;
		
		m_NowSpriteName = string.Empty;
		
		m_RunUpdateTimes = 0;
		// Update counts three idle frames and acts on the fourth, so both movement and sprite
		// frames advance every 4 frames.
		m_Speed = 3;
		
		m_LeftRight = 0;
		m_OLD_LeftRight = -1;
		
		m_MoveCntOffset = 0;
		m_MoveCntTop = 0;
		
		m_WaitChangeActionType = 0;
	}
	
	void Start () {
		m_MasterActionType = (int)enumActionType.Running;
	}
	
	void Update () {
		if(m_RunUpdateTimes<m_Speed) {
			m_RunUpdateTimes++;
		} else {
			//變換左右圖
			if(m_MoveCntOffset>=m_MoveCntTop) {
				//set initial
				int[] aryRate = new int[3];
				// The weights total 100, with only 10 on keeping the current direction, so a
				// change is likely.
				switch(m_LeftRight) {
				case 0:
					aryRate[0] = 10;
					aryRate[1] = 45;
					aryRate[2] = 45;
					break;
				case 1:
					aryRate[0] = 45;
					aryRate[1] = 10;
					aryRate[2] = 45;
					break;
				case 2:
					aryRate[0] = 45;
					aryRate[1] = 45;
					aryRate[2] = 10;
					break;
				}
				//決定往左右或是原地不動
				int nDirect = 0;
				// Walks the weights: from state 0 (10, 45, 45) a roll of 50 becomes 40 after the
				// first weight, which is below 45, so the direction is 1. The break at the end
				// means the loop runs once.
				while(true) {
					int nTempRate = UnityEngine.Random.Range(0,100);
					
					int nRate_bak = nTempRate;
					for(int i=0;i<3;i++) {
						if(nTempRate>=aryRate[i]) {
							nTempRate = nTempRate - aryRate[i];
						} else {
							nDirect = i;
							break;
						}
					}
					
					if(nDirect<0 || nDirect>=3) {
						Debug.LogError("nDirect Error = " + nDirect + " , bak = " + nRate_bak);
					}
					
					//set new direct
					if(nDirect==0) {
						m_LeftRight = 0;
					} else if(nDirect==1) {
						m_LeftRight = 1;
					} else if(nDirect==2) {
						m_LeftRight = 2;
					}
					break;
				}
				
				m_OLD_LeftRight = m_LeftRight;
				m_MoveCntTop = 10+UnityEngine.Random.Range(0,30);
				m_MoveCntOffset = 0;
			} else {
				m_MoveCntOffset++;
				Vector3 tmpVectorPos = gameObject.transform.localPosition;
				switch(m_LeftRight) {
				case 0:
					break;
				case 1:
					gameObject.transform.localPosition = new Vector3(tmpVectorPos.x-1f, tmpVectorPos.y);
					if(gameObject.transform.localPosition.x<=-70) {
						// Clamping to the edge also sets y to 0.
						gameObject.transform.localPosition = new Vector3(-70f, 0f);
					}
					break;
				case 2:
					gameObject.transform.localPosition = new Vector3(tmpVectorPos.x+1f, tmpVectorPos.y);
					if(gameObject.transform.localPosition.x>=70) {
						gameObject.transform.localPosition = new Vector3(70f, 0f);
					}
					break;
				}
			}
			m_RunUpdateTimes = 0;
			switch(m_MasterActionType) {
			case (int)enumActionType.Running:
				m_NowSpriteName = arySpriteNameForRunning[m_SpriteCounter];
				
				m_SpriteCounter++;
				if(m_SpriteCounter>=arySpriteNameForRunning.Length) {
					m_SpriteCounter = 0;
				}
				
				m_UI_Sprite_Script.spriteName = m_NowSpriteName;
				
				// A queued action starts only after Run04 wraps, so it always begins at its own
				// frame 0 with m_SpriteCounter already reset.
				if(m_SpriteCounter==0 && m_WaitChangeActionType!=(int)enumActionType.None) {
					m_MasterActionType = m_WaitChangeActionType;
					m_WaitChangeActionType = (int)enumActionType.None;
				}
				break;
			case (int)enumActionType.HitNormal:
				m_NowSpriteName = arySpriteNameForHitNormal[m_SpriteCounter];
				
				m_SpriteCounter++;
				if(m_SpriteCounter>=arySpriteNameForHitNormal.Length) {
					m_SpriteCounter = 0;
				}
				
				m_UI_Sprite_Script.spriteName = m_NowSpriteName;
				
				// The 12-frame HitNormal sequence lasts 48 Update frames and then falls back to
				// Running.
				if(m_SpriteCounter==0) {
					m_MasterActionType = (int)enumActionType.Running;
				}
				break;
			case (int)enumActionType.HitStage:
				m_NowSpriteName = arySpriteNameForHitStage[m_SpriteCounter];
				
				m_SpriteCounter++;
				if(m_SpriteCounter>=arySpriteNameForHitStage.Length) {
					m_SpriteCounter = 0;
				}
				
				m_UI_Sprite_Script.spriteName = m_NowSpriteName;
				
				if(m_SpriteCounter==0) {
					m_MasterActionType = (int)enumActionType.Running;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Clears the queue and restarts the run sequence; position and drift are not touched.
	/// </summary>
	public void init() {
		m_MasterActionType = (int)enumActionType.Running;
		m_WaitChangeActionType = (int)enumActionType.None;
		m_SpriteCounter = 0;
	}
	
	public void setHitNormal() {
		if(m_WaitChangeActionType==(int)enumActionType.None) {
			m_WaitChangeActionType = (int)enumActionType.HitNormal;
		}
	}
	
	public void setHitStage() {
		if(m_WaitChangeActionType==(int)enumActionType.None) {
			m_WaitChangeActionType = (int)enumActionType.HitStage;
		}
	}
}
