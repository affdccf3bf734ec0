/*
 * Holds two static fight-in positions, which can be changed at runtime because they aren't const.
 */
using UnityEngine;

public class FightGameDefine : MonoBehaviour
{
    public FightGameDefine()
    {
    }
    public static float MonkeyFightInPos = 366.0f;
    public static float EnemyFightInPos = -176.0f;
    
}
