/*
 * Developer shortcuts for the fight scene: function and letter keys in Update, and a grid of
 * on-screen buttons in OnGUI, each trigger one action on the FightGameFlow component of the object
 * named FightScript. Every action looks that object up by name again, so it needs an active object
 * called FightScript that carries FightGameFlow; otherwise the lookup yields null and the call
 * throws. F5 works differently: it uses FightResourceManager to show the base UI and spawns an
 * IcePanel prefab under it.
 */
using UnityEngine;

public class CheatKey : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding a key fires its
        // action once.
        if (Input.GetKeyDown(KeyCode.F6))
        {
            // F6 is tested again further down, so one press both toggles the console and runs Wind
            // in the same frame.
            DebugConsole.IsOpen = !DebugConsole.IsOpen;
        }

        if (Input.GetKeyDown(KeyCode.F7))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Rock();
        }

        if (Input.GetKeyDown(KeyCode.F8))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Shock();
        }

        if (Input.GetKeyDown(KeyCode.F9))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Rotate(true);
        }

        if (Input.GetKeyDown(KeyCode.F10))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Lose();
        }

        if (Input.GetKeyDown(KeyCode.F11))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Growing();
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            // F1, F2 and F3 follow their action with Play, unlike the other keys and the matching
            // on-screen buttons.
            flow.FightIn();
            flow.Play();
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Fire();
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.MonkeyStick();
            flow.Play();
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.SpiderPoison();
            flow.Play();
        }


        if (Input.GetKeyDown(KeyCode.F5))
        {
            // Activates the Base UI object, then loads IcePanel from a Resources folder and makes
            // the new instance its child.
            FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base).SetActive(true);
            GameObject back_move = Instantiate(Resources.Load("IcePanel")) as GameObject;
            back_move.transform.parent = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Base).transform;
            // Random.Range with int arguments excludes the maximum, so x lands in 100..299 and y
            // in -60..59 in the parent's local space.
            back_move.transform.localPosition = new Vector3(200 + Random.Range(-100, 100), 0 + Random.Range(-60, 60), 0);
            // Each press adds another panel at 0.3 scale, turned 90 degrees about z; nothing in
            // this class removes them.
            back_move.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            back_move.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        }

        if (Input.GetKeyDown(KeyCode.F6))
        {
             FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();    
             flow.Wind();  
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            // D, S, T and P only set which enemy ShowEnemyName names and trigger no other action.
            flow.ShowEnemyName = State_OpenGameObject.ObjectName.Dragon;            
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.ShowEnemyName = State_OpenGameObject.ObjectName.Spider;          
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.ShowEnemyName = State_OpenGameObject.ObjectName.ThreeEye;          
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.ShowEnemyName = State_OpenGameObject.ObjectName.Princess;
        }

    }

    void OnGUI()
    {
        // Buttons are 100×100 on a 100-pixel grid: columns at x 5, 105, 205, 305, 405 and 505,
        // rows at y 100 to 500.
        if (GUI.Button(new Rect(5, 100, 100, 100), "SpiderPoison"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            // Unlike F3, this button runs SpiderPoison without Play; likewise, Fight runs
            // MonkeyStick alone.
            flow.SpiderPoison();           
        }

        if (GUI.Button(new Rect(5, 200, 100, 100), "In"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.FightIn();
        }

        if (GUI.Button(new Rect(5, 300, 100, 100), "Fight"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.MonkeyStick();
        }

        if (GUI.Button(new Rect(5, 400, 100, 100), "Ice"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Ice();
        }

        if (GUI.Button(new Rect(5, 500, 100, 100), "Lose"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Lose();
        }

        if (GUI.Button(new Rect(105, 500, 100, 100), "MonkeyLose"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.MonkeyLose();
        }

        if (GUI.Button(new Rect(205, 100, 100, 100), "Fire"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Fire();
        }

        if (GUI.Button(new Rect(205, 200, 100, 100), "Wind"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Wind();
        }

        if (GUI.Button(new Rect(205, 300, 100, 100), "EnemyHit"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.EnemyHit();
        }

        if (GUI.Button(new Rect(205, 400, 100, 100), "MonkeyHit"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.MonkeyHit();
        }

        if (GUI.Button(new Rect(205, 500, 100, 100), "ThreeWind"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.ThreeWind();
        }

        if (GUI.Button(new Rect(305, 100, 100, 100), "Normal"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Normal();
        }

        if (GUI.Button(new Rect(305, 200, 100, 100), "EnemyNormal"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.EnemyNormal();
        }

        if (GUI.Button(new Rect(305, 300, 100, 100), "Win"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Win();
        }

        if (GUI.Button(new Rect(305, 400, 100, 100), "StickMore"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.MonkeyStickMore();
        }

        // Play, Stop and Close are stacked above the bottom-right corner and placed from the
        // screen size on every call, so they follow window resizes.
        if (GUI.Button(new Rect(Screen.width - 205, Screen.height - 200, 100, 100), "Play"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Play();
        }

        if (GUI.Button(new Rect(Screen.width - 205, Screen.height - 300, 100, 100), "Stop"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.Stop();
        }

        if (GUI.Button(new Rect(Screen.width - 205, Screen.height - 400, 100, 100), "Close"))
        {
            // Application.Quit is ignored in the Unity editor and closes only a built player.
            Application.Quit();
        }

        if (GUI.Button(new Rect(405, 400, 100, 100), "EnemyGray"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.EnemyGray();
        }
        if (GUI.Button(new Rect(505, 400, 100, 100), "MonkeyGray"))
        {
            FightGameFlow flow = GameObject.Find("FightScript").GetComponent<FightGameFlow>();
            flow.MonkeyGray();        
        }
    }
}
