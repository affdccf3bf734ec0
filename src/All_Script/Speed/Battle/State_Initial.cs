/*
 * Begin hides every object in the effect list, then resets scale to one and rotation to identity
 * on the Monkey and Enemy objects, leaving their positions and active state as they were; the
 * inherited Run ends the step at once.
 */
using UnityEngine;

// 進場前: 收起上一場留下的特效, 雙方回復大小與角度
public class State_Initial : State_Base
{
    /// <summary>
    /// Adding an object here makes it hidden at the start of every fight.
    /// </summary>
    static readonly FightResourceManager.UIObjectList[] m_Effects = {
        FightResourceManager.UIObjectList.Fire,
        FightResourceManager.UIObjectList.Wind,
        FightResourceManager.UIObjectList.ThreeWindPanel,
        FightResourceManager.UIObjectList.Poison,
        FightResourceManager.UIObjectList.StickPanel,
        FightResourceManager.UIObjectList.MonkeyCollision,
        FightResourceManager.UIObjectList.EnemyCollision,
        FightResourceManager.UIObjectList.WinPanel,
    };

    public override void Begin()
    {
        FightResourceManager rc = FightResourceManager.Instance;
        foreach (FightResourceManager.UIObjectList effect in m_Effects)
        {
            rc.GetUIGameObject(effect).SetActive(false);
        }
        foreach (FightResourceManager.UIObjectList body in new[] { FightResourceManager.UIObjectList.Monkey, FightResourceManager.UIObjectList.Enemy })
        {
            rc.GetUIGameObject(body).transform.localScale = Vector3.one;
            rc.GetUIGameObject(body).transform.localRotation = Quaternion.identity;
        }
    }
}
