/*
 * Shows one feature entry title at a time, fever or bonus, hiding the other and replaying the
 * shown title's tween; HideAllFeatureEntry hides both.
 */
using UnityEngine;

public class TKFeatureEntryTitleCtrl : MonoBehaviour 
{
    //---------------------------------
    public GameObject   m_Fever_Entry;
    public TweenRotation m_Fever_Rotation_Script;
    
    public GameObject  m_Bonus_Entry;
    public TweenScale  m_Bonus_Scale_Script;

    //---------------------------------
	void Start () 
    {
	}
    //---------------------------------
    void Update () 
    {
	}
    //---------------------------------
    public void HideAllFeatureEntry()
    {
        m_Fever_Entry.SetActive(false);
        m_Bonus_Entry.SetActive(false);
    }
    //---------------------------------
    public void ShowFeverEntry()
    {
        m_Fever_Entry.SetActive(true);
        m_Bonus_Entry.SetActive(false);
        
		// Rewinding before PlayForward makes each call replay the animation from its start.
		m_Fever_Rotation_Script.ResetToBeginning();
		m_Fever_Rotation_Script.PlayForward();
    }
    //---------------------------------
    public void ShowBonusEntry()
    {
        m_Fever_Entry.SetActive(false);
        m_Bonus_Entry.SetActive(true);
        
		m_Bonus_Scale_Script.ResetToBeginning();
		m_Bonus_Scale_Script.PlayForward();
    }
    //---------------------------------


}
