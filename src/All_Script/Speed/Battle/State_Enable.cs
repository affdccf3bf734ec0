/*
 * Begin does all the work, and the inherited Run ends the step at once: the target is switched on
 * or off, and the target's own UISprite, not a child's, gets the new name only when a name was
 * given and the component exists.
 */
using UnityEngine;

// 開關物件, 有給圖名時換上那張圖
public class State_Enable : State_Base
{
    GameObject m_Target;
    bool m_bActive;
    string m_szSpriteName;

    public void SetInitialData(GameObject target, bool active, string spriteName)
    {
        m_Target = target;
        m_bActive = active;
        m_szSpriteName = spriteName;
    }

    public override void Begin()
    {
        m_Target.SetActive(m_bActive);
        UISprite sprite = m_Target.GetComponent<UISprite>();
        if (!string.IsNullOrEmpty(m_szSpriteName) && sprite != null)
        {
            sprite.spriteName = m_szSpriteName;
        }
    }
}
