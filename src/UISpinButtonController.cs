/*
 * Controls three spin buttons, power, normal and weak, and their off-state copies. Start turns all
 * three on and hides the panel. Choosing one turns the other two off and can swap the background
 * texture, and ResetSpinButton restores the starting state.
 */
using UnityEngine;

public class UISpinButtonController : MonoBehaviour
{
    public GameFlow gameflow;
    public GameObject SpinPanel;
    public GameObject[] SpinButton = new GameObject[3];
    public GameObject[] SpinButtonOff = new GameObject[3];
    public UITexture Background;
    public Texture[] mTexture = new Texture[3];
    /// <summary>
    /// Indices shared by SpinButton, SpinButtonOff and mTexture.
    /// </summary>
    const int Power = 0;
    const int Normal = 1;
    const int Weak = 2;


    void Start()
    {
        ResetSpinButton();
        SetSpinPanel(false);

    }


    public void GetButtonMessage(string name)
    {
        // Names must match exactly; any other string changes nothing. The power branch keeps the
        // current background, mTexture[0] after a reset.
        if (name == "Power")
        {
            SpinButton[1].SetActive(false);
            SpinButton[2].SetActive(false);
            SpinButtonOff[1].SetActive(true);
            SpinButtonOff[2].SetActive(true);
        }
        else if (name == "Normal")
        {
            Background.mainTexture = mTexture[1];
            SpinButton[0].SetActive(false);
            SpinButton[2].SetActive(false);
            SpinButtonOff[0].SetActive(true);
            SpinButtonOff[2].SetActive(true);
        }
        else if (name == "Weak")
        {

            Background.mainTexture = mTexture[2];
            SpinButton[0].SetActive(false);
            SpinButton[1].SetActive(false);
            SpinButtonOff[0].SetActive(true);
            SpinButtonOff[1].SetActive(true);
        }
    }

    public void ResetSpinButton()
    {
        // Restores the power background and turns every button on and every off-state copy off.
        Background.mainTexture = mTexture[0];
        SpinButton[0].SetActive(true);
        SpinButton[1].SetActive(true);
        SpinButton[2].SetActive(true);
        SpinButtonOff[0].SetActive(false);
        SpinButtonOff[1].SetActive(false);
        SpinButtonOff[2].SetActive(false);
    }

    public void SetSpinPanel(bool signal)
    {
        SpinPanel.SetActive(signal);

    }

    //------------------

    public void GetOtherButtonMessage(string name)
    {
    }
}
