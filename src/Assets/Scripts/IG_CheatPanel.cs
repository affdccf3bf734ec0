/*
 * Builds and toggles a cheat menu of up to 16 entries cloned from the CheatBtn/Item template.
 * Buttons talk to it through two static flags that Update reads and clears: a menu-button click
 * opens or closes the menu, and an item click closes it. Opening shifts the whole panel 200 units
 * left and shows the background and the items; closing moves it back and hides them. AddItem can
 * run before Start, so it finds its own references, and SetCheatItemBtnClickedCB passes the
 * callback to items that already exist as well as to later ones.
 */
using UnityEngine;

public class IG_CheatPanel : MonoBehaviour {

	/// <summary>
	/// Static, so they are shared by every panel and cleared by the first Update that reads them.
	/// </summary>
	public static bool m_bCheatBtnClicked = false;
	public static bool m_bCheatItemBtnClicked = false;
	private readonly int CHEAT_ITEM_NUM = 16; //道具數量
	private readonly int CHEAT_ITEM_HEIGHT = 38; //道具高度
	private int m_iItemNum = 0;
	private bool m_bOpened = false;
	private GameObject m_CheatBtn;
	private GameObject m_MenuBg;
	private GameObject m_Item;
	private GameObject[] m_ItemArray;
	private CheatItemBtnClickedCB m_CheatItemBtnClickedCB;

	// Use this for initialization
	void Start ()
	{
		if(m_CheatBtn == null)
		{
			Transform Btn = this.gameObject.transform.Find("CheatBtn");
			m_CheatBtn = Btn.gameObject;
		}
		
		Transform BtnBg = this.gameObject.transform.Find("CheatBtn/MenuBg");
		m_MenuBg = BtnBg.gameObject;

		if (m_Item == null) 
		{
			Transform Item = this.gameObject.transform.Find ("CheatBtn/Item");
			m_Item = Item.gameObject;
		}

		// Hides the template itself; each clone made by AddItem sets its own active state from
		// m_bOpened.
		m_MenuBg.SetActive (false);
		m_Item.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_bCheatBtnClicked == true) 
		{
			m_bCheatBtnClicked = false;
			
			if(m_bOpened == false)
			{
				// Opening subtracts 200 and both closing branches add it back, so opening and
				// closing must stay paired.
				this.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.localPosition.x - 200,
				                                                  this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
				m_MenuBg.SetActive(true);

				if(m_ItemArray != null)
				{
					for (int i = 0; i < CHEAT_ITEM_NUM; i++) 
					{
						if (m_ItemArray[i] != null) 
						{
							m_ItemArray[i].SetActive(true);
						}
					}
				}
				
				m_bOpened = true;
			}
			else
			{
				this.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.localPosition.x + 200,
				                                                  this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
				m_MenuBg.SetActive(false);
				
				if(m_ItemArray != null)
				{
					for (int i = 0; i < CHEAT_ITEM_NUM; i++) 
					{
						if (m_ItemArray[i] != null) 
						{
							m_ItemArray[i].SetActive(false);
						}
					}
				}
				
				m_bOpened = false;
			}
		}

		if (m_bCheatItemBtnClicked == true) 
		{
			m_bCheatItemBtnClicked = false;

			// An item click closes the menu only if it is open, so the 200-unit offset is never
			// undone twice.
			if(m_bOpened == true)
			{
				this.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.localPosition.x + 200,
				                                                       this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
				m_MenuBg.SetActive(false);
				
				if(m_ItemArray != null)
				{
					for (int i = 0; i < CHEAT_ITEM_NUM; i++) 
					{
						if (m_ItemArray[i] != null) 
						{
							m_ItemArray[i].SetActive(false);
						}
					}
				}
				
				m_bOpened = false;
			}
		}
	}

	public void AddItem(string sItemText, string sCBKey)
	{
		if(m_CheatBtn == null)
		{
			Transform Btn = this.gameObject.transform.Find("CheatBtn");
			m_CheatBtn = Btn.gameObject;
		}
		
		if (m_Item == null) 
		{
			Transform Item = this.gameObject.transform.Find ("CheatBtn/Item");
			m_Item = Item.gameObject;
		}
		
		if (m_ItemArray == null) 
		{
			m_ItemArray = new GameObject[CHEAT_ITEM_NUM];
			
			for(int i = 0; i< CHEAT_ITEM_NUM; i++)
			{
				m_ItemArray[i] = null;
			}
		}

		// Entries past the sixteenth are dropped without notice.
		if (m_iItemNum >= CHEAT_ITEM_NUM) 
		{
			return;
		}
		
		GameObject newCheatItem = (GameObject)GameObject.Instantiate (
			m_Item, m_Item.transform.localPosition, Quaternion.identity);
		newCheatItem.transform.parent = m_CheatBtn.transform;
		// Each clone sits 40 units (38 height plus a 2-unit gap) below the one before; the fourth
		// entry, index 3, is 120 below the template.
		newCheatItem.transform.localPosition = new Vector3 (m_Item.transform.localPosition.x,
		                                                    m_Item.transform.localPosition.y - ((CHEAT_ITEM_HEIGHT + 2) * m_iItemNum),
		                                                    m_Item.transform.localPosition.z);
		newCheatItem.transform.localScale = new Vector3 (1, 1, 1);
		// Matches the current menu state, so items added while the menu is open show at once.
		newCheatItem.SetActive (m_bOpened);
		IG_CheatItemBtn CheatItemBtnScript = newCheatItem.GetComponent<IG_CheatItemBtn> ();
		CheatItemBtnScript.SetCheatItemText (sItemText);
		CheatItemBtnScript.SetCheatItemCBKey (sCBKey);
		// Passes the panel's current callback, which may still be null; a later
		// SetCheatItemBtnClickedCB call updates the items already created.
		CheatItemBtnScript.SetCheatItemBtnClickedCB (m_CheatItemBtnClickedCB);
		
		m_ItemArray[m_iItemNum] = newCheatItem;
		
		m_iItemNum++;      //計數Item數量
    }

	public void SetCheatItemBtnClickedCB(CheatItemBtnClickedCB cb)
	{
		m_CheatItemBtnClickedCB = cb;

		if(m_ItemArray != null)
		{
			for (int i = 0; i < CHEAT_ITEM_NUM; i++) 
			{
				if (m_ItemArray[i] != null) 
				{
					IG_CheatItemBtn CheatItemBtnScript = m_ItemArray[i].GetComponent<IG_CheatItemBtn>();
					CheatItemBtnScript.SetCheatItemBtnClickedCB(m_CheatItemBtnClickedCB);
				}
			}
		}
	}
}
