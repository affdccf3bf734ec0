/*
 * All the work happens in Begin, and the inherited Run ends the step at once. A set target object
 * is only activated. Otherwise Monkey and VS activate their own objects, and any other name
 * activates Enemy and passes it to ShowOnly. ShowOnly changes only direct children whose names
 * exactly match an enum member: with who Dragon and children Dragon, Spider and Shadow, Dragon
 * turns on, Spider off, and Shadow is left as it was.
 */
using UnityEngine;
using System;

// 打開物件: 有給 m_TargetObject 就開它, 否則開 m_ObjectName 的角色(敵人是 Enemy 底下同名的子物件)
public class State_OpenGameObject : State_Base
{
    // 數值同轉輪上的敵人(EnemySLot)
    public enum ObjectName
    {
        /// <summary>
        /// Member names must match the child object names, since ShowOnly compares them through
        /// ToString.
        /// </summary>
        Monkey,
        ThreeEye,
        Dragon,
        Princess,
        Spider,
        VS,
    }

    public GameObject m_TargetObject;
    public ObjectName m_ObjectName;

    public override void Begin()
    {
        if (m_TargetObject != null)
        {
            m_TargetObject.SetActive(true);
            return;
        }
        FightResourceManager rc = FightResourceManager.Instance;
        switch (m_ObjectName)
        {
            case ObjectName.Monkey:
                rc.GetUIGameObject(FightResourceManager.UIObjectList.Monkey).SetActive(true);
                break;
            case ObjectName.VS:
                rc.GetUIGameObject(FightResourceManager.UIObjectList.VS).SetActive(true);
                break;
            default:
                GameObject enemy = rc.GetUIGameObject(FightResourceManager.UIObjectList.Enemy);
                enemy.SetActive(true);
                ShowOnly(enemy, m_ObjectName);
                break;
        }
    }

    // 只開 who 的角色, 關掉其它敵人
    public static void ShowOnly(GameObject body, ObjectName who)
    {
        foreach (Transform child in body.transform)
        {
            if (Enum.IsDefined(typeof(ObjectName), child.name))
            {
                child.gameObject.SetActive(child.name == who.ToString());
            }
        }
    }
}
