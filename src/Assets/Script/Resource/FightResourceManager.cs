/*
 * Finds the fight screen's UI objects under "UI Root" and caches them, so other code can get them
 * by enum. Update runs a small state machine, one step per frame: it looks up every missing path,
 * hides what it finds and checks the result. It repeats until all slots are filled. Until then
 * Instance returns null and IsFinish is false, because the status is static and shared.
 */
using UnityEngine;

public class FightResourceManager : MonoBehaviour
{
	/// <summary>
	/// The values index both UIObjectNameList and UIGameObjectList, so the two must stay in the
	/// same order; Total (30) sizes the cache.
	/// </summary>
	public enum UIObjectList
	{
		Monkey = 0,
		Fire,
		IcePanel,
		Enemy,
		Star1,
		Star2,
		Star3,
		Star4,
		Star5,
		Star6,
		MonkeyStar1,
		MonkeyStar2,
		MonkeyStar3,
		MonkeyStar4,
		MonkeyStar5,
		MonkeyStar6,
		MonkeyStar7,
		VS,
		StickPanel,
		Poison,
		Base,
		Wind,
		LeftRift,
		RightRift,
		MonkeyCollision,
		EnemyCollision,
		ThreeWindPanel,
		EnemyFlash,
		MonkeyFlash,
		WinPanel,
		Total,

		/// <summary>
		/// These aliases share the values 10 and 4, so they fetch the same objects as MonkeyStar1
		/// and Star1.
		/// </summary>
		People0 = MonkeyStar1,
		Petal0 = Star1,
	}

	GameObject m_UI = null;

    static private FightResourceManager m_Instance = null;
    /// <summary>
    /// Entry i is the path for enum value i; note that Monkey is "65_Fight/Right" and Enemy is
    /// "65_Fight/Left".
    /// </summary>
    private string[] UIObjectNameList = new string[] { 
        "65_Fight/Right", 
        "65_Fight/Right/Fire", 
        "65_Fight/Right/IcePanel", 
        "65_Fight/Left",
        "65_Fight/Left/Star1",
        "65_Fight/Left/Star2",
        "65_Fight/Left/Star3",
        "65_Fight/Left/Star4",
        "65_Fight/Left/Star5",
        "65_Fight/Left/Star6", 
        "65_Fight/Right/Star1",
        "65_Fight/Right/Star2",
        "65_Fight/Right/Star3",
        "65_Fight/Right/Star4",
        "65_Fight/Right/Star5",
        "65_Fight/Right/Star6",
        "65_Fight/Right/Star7",
        "65_Fight/VS",
        "65_Fight/StickPanel",
        "65_Fight/Poison",
        "65_Fight",
        "65_Fight/Wind",
        "65_Fight/Left/Rift",
        "65_Fight/Right/Rift",
        "65_Fight/MonkeyCollision",
        "65_Fight/EnemyCollision",
        "65_Fight/Right/ThreePanel",
        "65_Fight/Left/Flash",	
        "65_Fight/Right/Flash",
		"65_Fight/WinPanel"
    };
    
    /// <summary>
    /// Returns null until loading reaches Finish, then finds the component on "FightScript" once
    /// and caches it.
    /// </summary>
    static public FightResourceManager Instance{
        get
        {
            if (m_WorkStatus != WorkStatus.Finish)
            {
                return null;
            }

            if (m_Instance == null)
            {
                GameObject pTmpObj;
                pTmpObj = GameObject.Find("FightScript");
                if (pTmpObj != null)
                {
                    m_Instance = pTmpObj.GetComponent<FightResourceManager>();
                }
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 找子物件，子物件可以用"父物件名稱/子物件名稱"來搜尋
    /// </summary>
    /// <param name="pRoot"></param>父物件
    /// <param name="pName"></param>物件名稱
    /// <returns></returns>子物件
    public GameObject FindChild(GameObject pRoot, string pName)
    {
        if (pName.IndexOf("/") != -1)
        {
            string[] pNameArray = pName.Split('/');
            for (int i = 0; i < pNameArray.Length;i++)
            { 
                pRoot = FindChild(pRoot,pNameArray[i]);
            }
            return pRoot;            
        }

        if (pRoot == null)
        {
            return null;
        }

        Transform pTransform = pRoot.GetComponent<Transform>();
        
        foreach (Transform t in pTransform)
        {
            if (t.gameObject .name == pName)
            {
                return t.gameObject;
            }
        }
        return null;
    }

	/// <summary>
	/// Makes an empty pivot next to the target, placed distance units to its left, and puts a clone
	/// under it at +distance. With target x 100 and distance 40, the pivot sits at 60 and the clone
	/// at local 40. Scaling or rotating the returned inactive pivot then moves the clone around
	/// that point.
	/// </summary>
	public GameObject CreateZeroObject(GameObject traget, float distance) {
		GameObject zero_Obj = new GameObject();
		zero_Obj.transform.parent = traget.transform.parent;
		zero_Obj.transform.localPosition = new Vector3(traget.transform.localPosition.x - distance, traget.transform.localPosition.y, traget.transform.localPosition.z);
		zero_Obj.transform.localScale = Vector3.one;
		
		GameObject newTaget = Instantiate(traget) as GameObject;
		newTaget.transform.parent = zero_Obj.transform;
		newTaget.transform.localScale = Vector3.one;
		newTaget.transform.localPosition = new Vector3(distance, 0, 0);
		newTaget.SetActive(true);
		zero_Obj.SetActive(false);
		
		return zero_Obj;
	}

    /// Use this for initialization
    private void Awake ()
    {
        // The status is static, so a new instance restarts loading for all callers and drops the
        // cached Instance.
        m_WorkStatus = WorkStatus.Initial;
        m_Instance = null;
	}
	
	private void Start ()
    {
    }

    public GameObject GetUIGameObject(UIObjectList name)
    {
        // Values from Total up return null, and slots still unfilled also return null.
        if (name < UIObjectList.Total)
        {
            return UIGameObjectList[(int)name];
        }
        return null;
    }

    public bool IsFinish()
    {
        if (m_WorkStatus == WorkStatus.Finish)
        {
            return true;
        }
        return false;
    }

	/// Update is called once per frame
	void Update ()
    {
        switch (m_WorkStatus)
        {
		case WorkStatus.Initial:
			{
				m_WorkStatus = WorkStatus.GetGameObject;
				break;
			}
		case WorkStatus.GetGameObject:
			{		
				// GameObject.Find sees only active objects, but enumerating a Transform includes
				// inactive children. Hiding found objects therefore does not block the lookup of
				// deeper paths later.
				m_UI = GameObject.Find("UI Root");

                for (int i = 0; i < UIGameObjectList.Length; i++)
                {
                    if (UIGameObjectList[i] == null)
                    {
                        UIGameObjectList[i] = FindChild(m_UI, UIObjectNameList[i]);
                        if (UIGameObjectList[i] != null)
                        {
                            UIGameObjectList[i].SetActive(false);
                        }
                    }
                }
				m_WorkStatus = WorkStatus.WaitGameObject;
				break;
			}
		// Finish only when every slot is filled; otherwise the next frame searches again, only for
		// the slots still null.
		case WorkStatus.WaitGameObject:
			{
				bool pIsOK = true;

                for (int i = 0; i < UIGameObjectList.Length; i++)
                {
                    if (UIGameObjectList[i] == null)
                    {
                        pIsOK = false;
                    }
                }
                if (pIsOK == true)
                {
                    m_WorkStatus = WorkStatus.Finish;
                }
                else
                {
                    m_WorkStatus = WorkStatus.GetGameObject;
                }
                break;
        	}
		}
	}

    enum WorkStatus
    {
        Initial,
        GetGameObject,
        WaitGameObject,
        Finish
    };
    static private WorkStatus m_WorkStatus = WorkStatus.Initial;
    GameObject[] UIGameObjectList = new GameObject[(int)UIObjectList.Total];
}
