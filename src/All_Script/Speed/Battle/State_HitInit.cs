/*
 * Begin alternates between saving and restoring on the same instance: the first call stores the
 * local positions of the Monkey and Enemy objects, the next puts them back and the third saves
 * again. One instance placed before and after an attack therefore undoes the moves made in
 * between, and the inherited Run ends each step at once.
 */
using UnityEngine;

// 一次攻擊的前後各加一次: 第一次記下雙方站的位置, 第二次放回去
public class State_HitInit : State_Base
{
    Vector3 m_MonkeyPos;
    Vector3 m_EnemyPos;
    bool m_bSaved;

    public override void Begin()
    {
        Transform monkey = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Monkey).transform;
        Transform enemy = FightResourceManager.Instance.GetUIGameObject(FightResourceManager.UIObjectList.Enemy).transform;
        if (!m_bSaved)
        {
            m_MonkeyPos = monkey.localPosition;
            m_EnemyPos = enemy.localPosition;
        }
        else
        {
            monkey.localPosition = m_MonkeyPos;
            enemy.localPosition = m_EnemyPos;
        }
        m_bSaved = !m_bSaved;
    }
}
