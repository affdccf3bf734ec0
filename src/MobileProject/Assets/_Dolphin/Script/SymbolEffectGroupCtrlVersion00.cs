/*
 * Toggles effect objects by index: HideAllEffectSprite turns every one off, and setEffectDisplay
 * turns one on.
 */
using UnityEngine;

// 15格 bonus symbol 的特效, 依 mainFace 的順序
public class SymbolEffectGroupCtrlVersion00 : MonoBehaviour
{
	public GameObject[] m_vecEffectSprite;

	public void HideAllEffectSprite()
	{
		for (int i = 0; i < m_vecEffectSprite.Length; i++)
		{
			m_vecEffectSprite[i].SetActive(false);
		}
	}

	public void setEffectDisplay(int index)
	{
		// The index must lie within the array.
		m_vecEffectSprite[index].SetActive(true);
	}
}
