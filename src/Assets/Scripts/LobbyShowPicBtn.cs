/*
 * Cycles six textures so that one is shown at a time. Update keeps looking the textures up by full
 * path until all six are found, and OnClick does nothing until then. Each click hides all six,
 * advances the index modulo 6 and shows the matching texture.
 */
using UnityEngine;

public class LobbyShowPicBtn : MonoBehaviour {

    /// <summary>
    /// Index of the texture now shown: 0 maps to Pic1, 5 to Pic6.
    /// </summary>
    private    int				m_iIndex		= 0;
    private    UITexture        m_pic1_texture = null;
    private    UITexture        m_pic2_texture = null;
    private    UITexture        m_pic3_texture = null;
    private    UITexture        m_pic4_texture = null;
    private    UITexture        m_pic5_texture = null;
    private    UITexture        m_pic6_texture = null;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Each lookup repeats every frame until it succeeds, so textures that appear after this
        // object is created are still picked up.
        if(m_pic1_texture == null)
        {
            GameObject    obj    = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic1");
            if(obj != null)
            {
                m_pic1_texture  = obj.GetComponent<UITexture>();
            }
        }
        if (m_pic2_texture == null)
        {
            GameObject obj = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic2");
            if (obj != null)
            {
                m_pic2_texture = obj.GetComponent<UITexture>();
            }
        }
        if (m_pic3_texture == null)
        {
            GameObject obj = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic3");
            if (obj != null)
            {
                m_pic3_texture = obj.GetComponent<UITexture>();
            }
        }
        if (m_pic4_texture == null)
        {
            GameObject obj = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic4");
            if (obj != null)
            {
                m_pic4_texture = obj.GetComponent<UITexture>();
            }
        }
        if (m_pic5_texture == null)
        {
            GameObject obj = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic5");
            if (obj != null)
            {
                m_pic5_texture = obj.GetComponent<UITexture>();
            }
        }
        if (m_pic6_texture == null)
        {
            GameObject obj = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/Pic6");
            if (obj != null)
            {
                m_pic6_texture = obj.GetComponent<UITexture>();
            }
        }
	}
    void OnClick()
    {
        // A UnityEngine.Object used as a bool is true only when it is not null and not destroyed,
        // so one missing texture blocks the whole click.
        if(m_pic1_texture && m_pic2_texture && m_pic3_texture && m_pic4_texture && m_pic5_texture && m_pic6_texture)
        {
            // All six are hidden first so that only the one chosen below stays visible.
            m_pic1_texture.alpha    = 0.0f;
            m_pic2_texture.alpha    = 0.0f;
            m_pic3_texture.alpha    = 0.0f;
            m_pic4_texture.alpha    = 0.0f;
            m_pic5_texture.alpha    = 0.0f;
            m_pic6_texture.alpha    = 0.0f;
            // The index is advanced before use, so the first click shows Pic2; after Pic6 at index
            // 5 it wraps to 0 and shows Pic1.
            m_iIndex++;
            if(m_iIndex >= 6)
            {
                m_iIndex    = 0;
            }
            if (m_iIndex == 0)
            {
                m_pic1_texture.alpha    = 255.0f;
            }
            else if(m_iIndex == 1)
            {
                m_pic2_texture.alpha    = 255.0f;
            }
            else if (m_iIndex == 2)
            {
                m_pic3_texture.alpha = 255.0f;
            }
            else if (m_iIndex == 3)
            {
                m_pic4_texture.alpha = 255.0f;
            }
            else if (m_iIndex == 4)
            {
                m_pic5_texture.alpha = 255.0f;
            }
            else if (m_iIndex == 5)
            {
                m_pic6_texture.alpha = 255.0f;
            }
            // Applied to all six textures, not only the one shown.
            m_pic1_texture.MakePixelPerfect();
            m_pic2_texture.MakePixelPerfect();
            m_pic3_texture.MakePixelPerfect();
            m_pic4_texture.MakePixelPerfect();
            m_pic5_texture.MakePixelPerfect();
            m_pic6_texture.MakePixelPerfect();
        }
    }
}
