/*
 * Begin deactivates every direct child of the panel and, when a child has a direct child named
 * Effect, that object as well; deeper objects and the panel itself are left alone, and the
 * inherited Run ends the step at once.
 */
using UnityEngine;

// 棍子出手前: 收起每支棍子和它的特效
public class State_StickInit : State_Base
{
    GameObject m_StickPanel;

    public void SetInitialData(GameObject stickPanel)
    {
        m_StickPanel = stickPanel;
    }

    public override void Begin()
    {
        foreach (Transform stick in m_StickPanel.transform)
        {
            stick.gameObject.SetActive(false);
            Transform effect = stick.Find("Effect");
            if (effect != null)
            {
                effect.gameObject.SetActive(false);
            }
        }
    }
}
