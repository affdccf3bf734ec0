/*
 * Drives the spin panel and the bet action buttons. GetButtonMessage takes the name of the pressed
 * spin-strength button, hides the other two, disables its collider and plays its spin animation.
 * It then sends the roll power to GameFlow and plays matching sounds, and after a delay
 * ChangeButton shows that strength's small icon. ResetSpinButton restores all three for the next
 * round, GetOtherButtonMessage turns Confirm, Clear, Double and Rebet into GameButtonController
 * calls, and the Set methods toggle each action button against its greyed-out counterpart.
 */
using UnityEngine;
using SicBo3D;

public class UIButtonController2 : MonoBehaviour {
	
	private const int Power  = 0;
	private const int Normal = 1;
	private const int Weak   = 2;
	
	public GameFlow gameflow;
	public GameButtonController gameButtonCtrl;
	
	public GameObject[]  SpinButton      =  new GameObject[ 8 ];
	public GameObject[]  SpinButtonSmall =  new GameObject[ 3 ];
	public GameObject[]  SpinBackground  =  new GameObject[ 6 ];
	public GameObject 	 SpinPanel		 = null;	
	public UILabel 		 SpinTime 		 = null;	
	
	public UILabel 		 PlayerName      = null;	
	public UILabel 	     OtherPlayerName = null;
	public GameObject 	 SpinTimeEffect  = null;
	
	public GameObject[]  OtherButton     =  new GameObject[ 4 ];
	public GameObject[]  OtherButtonOff  =  new GameObject[ 4 ];
	public GameObject 	 ConfirmTwinkle  = null;
	
	private Vector3      spinPos         =  new Vector3 ();
	private Vector3      spinScale       =  new Vector3 ();
	
	/// <summary>
	/// Holds the last spin button name so the delayed ChangeButton call knows which small icon to
	/// show.
	/// </summary>
	private string       ButtonName      =  string.Empty;
	
    void Start (){
		
		ResetSpinButton ();
		SetSpinPanel ( false );
		
		SetConfirmButton ( false );
		SetRebetButton   ( false );
		SetDoubleButton  ( false );
		
		spinPos   = SpinPanel.transform.position;
		spinScale = SpinPanel.transform.localScale;
    }
	
	/// <summary>
	/// Names other than Power, Normal and Weak only store ButtonName and hide the backgrounds.
	/// </summary>
	public void GetButtonMessage ( string name ) {
		
		ButtonName = name;		
		
		for ( int i = 0 ; i < 7 ; i ++ ) SpinBackground [ i ].SetActive ( false );
		
		if ( name == "Power" ) {
			
			SpinTime .gameObject .SetActive ( false );
			SpinTimeEffect .SetActive ( false );
			
			SpinButton [ 1 ] .SetActive ( false );
			SpinButton [ 2 ] .SetActive ( false );
			// Disabling the collider blocks a second press while the spin animation runs.
			SpinButton [ 0 ] .GetComponent < BoxCollider > ().enabled = false;
			SpinButton [ 0 ] .animation.CrossFade( "SPIN_circle_POWER" );		
			
			// Invoke calls ChangeButton by name after the animation time: 1.4 s for Power and 1.2
			// s for the other two.
			Invoke ( "ChangeButton" , 1.4f );
			
			// Roll power values are 2 for Power, 1 for Normal and 0 for Weak.
			gameflow .SendRollPowerMessage ( 2 );
			
			// Each strength sets GameFlow's PrepareDrawingTimer back to 0 after sending its roll
			// power.
			gameflow .PrepareDrawingTimer = 0;
			
			gameflow .soundsCtrl .PlaySoundName ( SoundsController .soundsName.SpinButton );
			gameflow .soundsCtrl .PlaySoundName ( SoundsController .soundsName.SpinHeavy );
			
		} else if ( name == "Normal" ) {
			
			SpinTime .gameObject .SetActive ( false );
			SpinTimeEffect .SetActive ( false );
			
			SpinButton [ 0 ] .SetActive ( false );
			SpinButton [ 2 ] .SetActive ( false );
			SpinButton [ 1 ] .GetComponent < BoxCollider > ().enabled = false;
			SpinButton [ 1 ] .animation.CrossFade( "SPIN_circle" );	
			
			Invoke ( "ChangeButton" , 1.2f );
			
			gameflow .SendRollPowerMessage ( 1 );
			
			gameflow .PrepareDrawingTimer = 0;
			
			gameflow .soundsCtrl .PlaySoundName ( SoundsController .soundsName.SpinButton );
			gameflow .soundsCtrl .PlaySoundName ( SoundsController .soundsName.SpinNormal );
			
		} else if ( name == "Weak" ) {
			
			SpinTime .gameObject .SetActive ( false );
			SpinTimeEffect .SetActive ( false );
			
			SpinButton [ 0 ] .SetActive ( false );
			SpinButton [ 1 ] .SetActive ( false );
			SpinButton [ 2 ] .GetComponent < BoxCollider > ().enabled = false;
			SpinButton [ 2] .animation.CrossFade( "SPIN_circle_WEAK" );	
			
			Invoke ( "ChangeButton" , 1.2f );
			
			gameflow .SendRollPowerMessage ( 0 );
			
			gameflow .PrepareDrawingTimer = 0;
			
			gameflow .soundsCtrl .PlaySoundName ( SoundsController .soundsName.SpinButton );
			gameflow .soundsCtrl .PlaySoundName ( SoundsController .soundsName.SpinGentle );			
		}
	}
	
	public void ResetSpinButton () {
		// The countdown label starts at 5 on each reset, and UpdateSpinTimer later replaces the
		// text.
		SpinTime.text = 5.ToString ();
		SpinTime .gameObject .SetActive ( true );
		SpinTimeEffect .SetActive ( true );		

		SpinButton [ 0 ] .SetActive ( true );
		SpinButton [ 1 ] .SetActive ( true );
		SpinButton [ 2 ] .SetActive ( true );
		
		SpinButtonSmall [ 0 ].SetActive ( false );
		SpinButtonSmall [ 1 ].SetActive ( false );
		SpinButtonSmall [ 2 ].SetActive ( false );
		
		// Each big button plays its return animation to come back from the spin pose.
		SpinButton [ 0 ] .animation.CrossFade( "SPIN_Power_Return" );
		SpinButton [ 1 ] .animation.CrossFade( "SPIN_Normal_Return" );
		SpinButton [ 2 ] .animation.CrossFade( "SPIN_Weak_Return" );
		
		SpinButton [ 0 ] .GetComponent < BoxCollider > ().enabled = true;
		SpinButton [ 1 ] .GetComponent < BoxCollider > ().enabled = true;
		SpinButton [ 2 ] .GetComponent < BoxCollider > ().enabled = true;
		
		for ( int i = 0 ; i < 7 ; i ++ ) SpinBackground [ i ].SetActive ( false );
    }
	
	public void ResetSpinBackGround () {
		
		for ( int i = 0 ; i < 7 ; i ++ ) SpinBackground [ i ].SetActive ( false );
	}
	
	public void SetSpinPanel ( bool signal ) {		
		
		SpinPanel.SetActive ( signal );
	}
	
	public void GetOtherButtonMessage ( string name ) {
		
		// Unknown names are ignored.
		if ( name == "Confirm" ) {
			
			gameButtonCtrl .UI_To_GameClient_DecisionBetting () ;
			
		} else if ( name == "Clear" ) {
			
			gameButtonCtrl .UI_To_GameClient_CancelBet () ;
			
		} else if ( name == "Double" ) {
			
			gameButtonCtrl .UI_To_GameClient_DoubleBet () ;
			
		} else if ( name == "Rebet" ) {
			
			gameButtonCtrl .UI_To_GameClient_ReBet () ;
			
		} 
	}
	
	public void UpdateSpinTimer ( string str ) {
		
		SpinTime.text = str;
	}
	
	public void SetConfirmButton ( bool signal ) {

		// Index 0 of both arrays is the confirm pair; the live button and its off copy are set to
		// opposite states, and the twinkle follows the live one.
		if ( ConfirmTwinkle != null ) ConfirmTwinkle .SetActive ( signal );
		
		if ( OtherButton [ 0 ] != null ) OtherButton [ 0 ] .SetActive ( signal );
		
		if ( OtherButtonOff [ 0 ] != null ) OtherButtonOff [ 0 ] .SetActive ( !signal );
	}
	
	public void SetRebetButton ( bool signal ) {
		
		if ( OtherButton [ 1 ] != null ) OtherButton [ 1 ] .SetActive ( signal );
		
		if ( OtherButtonOff [ 1 ] != null ) OtherButtonOff [ 1 ] .SetActive ( !signal );
		
		// Rebet and Clear share one slot: showing the rebet pair hides both clear objects, and
		// SetClearButton does the reverse.
		if ( OtherButton [ 3 ] != null ) OtherButton [ 3 ] .SetActive ( false );
		
		if ( OtherButtonOff [ 3 ] != null ) OtherButtonOff [ 3 ] .SetActive ( false );
	}
	
	public void SetDoubleButton ( bool signal ) {
		
		OtherButton [ 2 ].SetActive ( signal );
		
		OtherButtonOff [ 2 ].SetActive ( !signal );
	}
	
	public void SetClearButton ( bool signal ) {
		
		OtherButton [ 3 ].SetActive ( signal );
		
		OtherButtonOff [ 3 ].SetActive ( !signal );
		
		OtherButton [ 1 ].SetActive ( false );
		
		OtherButtonOff [ 1 ].SetActive ( false );
	}
	
	public void SetSpinBackground ( int signal ) {
		// Signal 1 shows backgrounds 0, 1, 4 and 5 with the roller's name in PlayerName.
		// Otherwise, when a roller name is set, backgrounds 2, 3 and 6 show it in OtherPlayerName.
		if ( signal == 1 ) {
			
			SpinBackground [ 0 ].SetActive ( true );
			SpinBackground [ 1 ].SetActive ( true );
			PlayerName.text = SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing .m_wsRollPlayerName;
			SpinBackground [ 4 ].SetActive ( true );
			SpinBackground [ 5 ].SetActive ( true );
			
		} else if ( !string.IsNullOrEmpty ( SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing .m_wsRollPlayerName ) ){
			
			OtherPlayerName.text = SicBo3D.SicBo3DGameClient.SicBo_Game_Prepare_Drawing .m_wsRollPlayerName;
			SpinBackground [ 2 ].SetActive ( true );
			SpinBackground [ 3 ].SetActive ( true );
			SpinBackground [ 6 ].SetActive ( true );

		}
	}
	
	void ChangeButton () {
		
		// These strings match the names GetButtonMessage stored; any other name shows nothing.
		if ( ButtonName == "Power" ) {
			
			SpinButtonSmall [ 0 ].SetActive ( true );
			
		} else if ( ButtonName == "Normal" ) {
			
			SpinButtonSmall [ 1 ].SetActive ( true );
			
		} else if ( ButtonName == "Weak" ) {
			
			SpinButtonSmall [ 2 ].SetActive ( true );
		}
	}
}
