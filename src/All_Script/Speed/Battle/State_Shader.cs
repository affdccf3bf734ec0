/*
 * Begin sets the color of every UIWidget under the target, inactive ones included, to gray or
 * white, replacing any earlier tint such as State_ChangeColor's; the inherited Run ends the step
 * at once.
 */
using UnityEngine;

// 角色變灰(輸了)或回復原色
public class State_Shader : State_Base
{
    public enum ShowKind
    {
        Normal,
        Gray,
    }

    GameObject m_Target;
    ShowKind m_Kind;

    public void SetInitialData(GameObject target, ShowKind kind)
    {
        m_Target = target;
        m_Kind = kind;
    }

    public override void Begin()
    {
        foreach (UIWidget widget in m_Target.GetComponentsInChildren<UIWidget>(true))
        {
            widget.color = (m_Kind == ShowKind.Gray) ? Color.gray : Color.white;
        }
    }
}
