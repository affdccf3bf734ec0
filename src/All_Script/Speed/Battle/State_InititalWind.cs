/*
 * Begin moves the Wind object to its local origin; the inherited Run ends the step at once.
 */
using UnityEngine;

// 風吹之前: 風放回起點
public class State_InititalWind : State_Base
{
    public override void Begin()
    {
        FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Wind).transform.localPosition = Vector3.zero;
    }
}
