/*
 * Fills a cheat panel with buttons keyed by slot-type codes and turns each click into a cheat
 * request to the server. The all-same fever key is different: it only sets a flag, which
 * cheatKey_for_fever_all_same later turns into a request and cheatKey_init clears. Release builds
 * hide the panel.
 */
using UnityEngine;
using lannelio;

public class ThreeKingdom_CheatKeyHnd : MonoBehaviour {
	
	public const int SLOTTYPE_MAINGAME			=	0;
	public const int SLOTTYPE_PARTY_A			=	1;
	public const int SLOTTYPE_PARTY_B			=	2;
	public const int SLOTTYPE_PARTY_C			=	3;
	public const int SLOTTYPE_PARTY_D			=	4;
	public const int SLOTTYPE_PARTY_E			=	5;
	public const int SLOTTYPE_PARTY_F			=	6;
	public const int SLOTTYPE_PARTY_G			=	7;
	public const int SLOTTYPE_PARTY_H			=  	8;
	public const int SLOTTYPE_FEVER_ALL_SAME	=	9;
	public const int SLOTTYPE_BONUSGAME1		=  13;
	public const int SLOTTYPE_BONUSGAME2		=  14;
	public const int SLOTTYPE_BONUSGAME3		=  15;
	public const int SLOTTYPE_ODDx3				=  10;
	public const int SLOTTYPE_ODDx5				=  11;
	public const int SLOTTYPE_ODDx10			=  12;
	
	public IG_CheatPanel m_cheatPanel;
	
	bool nSetCheatKeyFeverAllSame;
	
	void Awake(){
		nSetCheatKeyFeverAllSame = false;
		if( m_cheatPanel == null ){ Debug.LogWarning("請把IG_CheatPanel拉進來喔!"); }
		if( VersionEx.IS_RELEASE_VERSION ){
			m_cheatPanel.gameObject.SetActive( false );
		}
	}
	// Use this for initialization
	void Start () {
		_init();
		// Disabling the component after setup stops its frame callbacks, but its public methods
		// stay callable.
		this.enabled = false;
	}
	
	private void _init(){
		m_cheatPanel.SetCheatItemBtnClickedCB( onCheatBtn );
		m_cheatPanel.AddItem( "MainGame",  SLOTTYPE_MAINGAME.ToString() );
		m_cheatPanel.AddItem( "Fever 1", SLOTTYPE_PARTY_A.ToString() );
		m_cheatPanel.AddItem( "Fever 2", SLOTTYPE_PARTY_B.ToString() );
		m_cheatPanel.AddItem( "Fever 3", SLOTTYPE_PARTY_C.ToString() );
		m_cheatPanel.AddItem( "Fever 4", SLOTTYPE_PARTY_D.ToString() );
		m_cheatPanel.AddItem( "Fever 5", SLOTTYPE_PARTY_E.ToString() );
		m_cheatPanel.AddItem( "Fever 6", SLOTTYPE_PARTY_F.ToString() );
		m_cheatPanel.AddItem( "Fever 7", SLOTTYPE_PARTY_G.ToString() );
		m_cheatPanel.AddItem( "Fever 8", SLOTTYPE_PARTY_H.ToString() );
		m_cheatPanel.AddItem( "FeverAS", SLOTTYPE_FEVER_ALL_SAME.ToString() );
		m_cheatPanel.AddItem( "Bonus 1p", SLOTTYPE_BONUSGAME1.ToString() );
		m_cheatPanel.AddItem( "Bonus 2p", SLOTTYPE_BONUSGAME2.ToString() );
		m_cheatPanel.AddItem( "Bonus 3p", SLOTTYPE_BONUSGAME3.ToString() );
		m_cheatPanel.AddItem( "oddsx3", SLOTTYPE_ODDx3.ToString() );
		m_cheatPanel.AddItem( "oddsx5", SLOTTYPE_ODDx5.ToString() );
		m_cheatPanel.AddItem( "oddsx10", SLOTTYPE_ODDx10.ToString() );

	}
	
	public void onCheatBtn( string szCbKey ){
		// Button keys come from the ToString values set in _init, so they parse back to the same
		// codes.
		if( System.Int32.Parse( szCbKey ) == SLOTTYPE_FEVER_ALL_SAME ){
			nSetCheatKeyFeverAllSame = true;
			return;
		}
		
		ThreeKingdom_Join_Send.Instance.Send_CheatReq( System.Int32.Parse( szCbKey ) );
	}
	
	public void cheatKey_init(){
		nSetCheatKeyFeverAllSame = false;
	}
	
	public void cheatKey_for_fever_all_same(){
		// Sends the request only while the flag is set. The flag stays set across calls until
		// cheatKey_init clears it.
		if( nSetCheatKeyFeverAllSame ){
			ThreeKingdom_Join_Send.Instance.Send_CheatReq( 101 );
		}
	}
}
