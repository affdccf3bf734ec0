/*
 * Begin puts the copy at the original's local position shifted left by the distance on x, so an
 * original at x 200 with distance 50 gives 150. It clears the copy's rotation and scale, and on
 * each direct child of the copy shows only the character named by who; the inherited Run ends the
 * step at once.
 */
using UnityEngine;

// 輸的一方: 把轉軸在中心的複本(FightResourceManager.CreateZeroObject)放回本尊的位置, 顯示同一個角色
public class State_LoseInit : State_Base
{
    GameObject m_Original;
    GameObject m_Copy;
    State_OpenGameObject.ObjectName m_Who;
    int m_iDistance;

    public void SetInitialData(GameObject original, GameObject copy, State_OpenGameObject.ObjectName who, int distance)
    {
        m_Original = original;
        m_Copy = copy;
        m_Who = who;
        m_iDistance = distance;
    }

    public override void Begin()
    {
        Vector3 pos = m_Original.transform.localPosition;
        m_Copy.transform.localPosition = new Vector3(pos.x - m_iDistance, pos.y, pos.z);
        m_Copy.transform.localRotation = Quaternion.identity;
        m_Copy.transform.localScale = Vector3.one;
        foreach (Transform body in m_Copy.transform)
        {
            State_OpenGameObject.ShowOnly(body.gameObject, m_Who);
        }
    }
}
