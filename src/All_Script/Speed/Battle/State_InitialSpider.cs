/*
 * Begin moves the Poison object to its local origin; the inherited Run ends the step at once.
 */
using UnityEngine;

// 放毒之前: 毒放回起點
public class State_InitialSpider : State_Base
{
    public override void Begin()
    {
        FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Poison).transform.localPosition = Vector3.zero;
    }
}
