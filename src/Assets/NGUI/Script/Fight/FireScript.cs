/*
 * Animates every child whose name contains "Big". Each child gets its own curve from Big_Curve by
 * child order and, while active, rises, grows and fades along it, restarting whenever the curve
 * goes negative. Start gathers the children, Play resets them and switches the animation on, and
 * Stop freezes them where they are.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireScript : ControlToolBase
{
    /// <summary>
    /// Needs at least as many curves as there are "Big" children, or Update and Play index past the
    /// end.
    /// </summary>
    public AnimationCurve[] Big_Curve;
    private List<UISprite> m_BigUISpriteObjectList = new List<UISprite>();
    private List<GameObject> m_BigObjectList = new List<GameObject>();
    private List<GameObject> m_EffectObjectList = new List<GameObject>();
    private List<float> mEffectCountTime = new List<float>();
    private bool bActive = false;
    // Use this for initialization
    void Start()
    {
        Transform tran = this.GetComponent<Transform>();
        // Hierarchy order decides which curve each child uses; the sprite, object and time lists
        // stay parallel by index.
        foreach (Transform it in tran)
        {
            if (it.gameObject.name.IndexOf("Big") != -1)
            {
                m_BigUISpriteObjectList.Add(it.gameObject.GetComponent<UISprite>());
                 m_EffectObjectList.Add(it.gameObject);
                it.gameObject.SetActive(true);
                mEffectCountTime.Add(0.0f);            
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (!bActive)
        {
            return;
        }
        for (int i = 0; i < mEffectCountTime.Count; ++i)
        {
            mEffectCountTime[i] = mEffectCountTime[i] + Time.deltaTime;
            // Read before any restart below, so a frame that restarts skips the second block.
            float curve_y = Big_Curve[i].Evaluate(mEffectCountTime[i]);

            // A negative curve value ends the cycle: time goes back to 0.02, and the child returns
            // to y -150 at the curve's scale for that time.
            if (Big_Curve[i].Evaluate(mEffectCountTime[i]) < 0.0f)
            {
                mEffectCountTime[i] = 0.02f;
                m_EffectObjectList[i].transform.localPosition = new Vector3(m_EffectObjectList[i].transform.localPosition.x, -150.0f, m_EffectObjectList[i].transform.localPosition.z);
                m_EffectObjectList[i].transform.localScale = new Vector3(Big_Curve[i].Evaluate(mEffectCountTime[i]), Big_Curve[i].Evaluate(mEffectCountTime[i]), Big_Curve[i].Evaluate(mEffectCountTime[i]));
            }

            if (curve_y >= 0.0f)
            {
                // Example: curve_y 0.5 gives alpha 0.5, scale 0.5 and y = -150 + 0.5 × 300 = 0;
                // curve_y 1 gives alpha 0 at y 150.
                m_BigUISpriteObjectList[i].alpha = 1.0f - Big_Curve[i].Evaluate(mEffectCountTime[i]);
                m_EffectObjectList[i].transform.localScale = new Vector3(curve_y, curve_y, curve_y);
                m_EffectObjectList[i].transform.localPosition = new Vector3(m_EffectObjectList[i].transform.localPosition.x, -150.0f + curve_y * 300.0f, m_EffectObjectList[i].transform.localPosition.z);
            }

            
        }
    }

    public override void Play()
    {
        for (int i = 0; i < mEffectCountTime.Count; ++i)
        {
            // Each child starts nearly transparent at the bottom of its path, with time 0.02
            // matching the restart in Update.
            m_BigUISpriteObjectList[i].alpha = 0.1f;
            mEffectCountTime[i] = 0.02f;
            m_EffectObjectList[i].transform.localPosition = new Vector3(m_EffectObjectList[i].transform.localPosition.x, -150.0f, m_EffectObjectList[i].transform.localPosition.z);
            m_EffectObjectList[i].transform.localScale = new Vector3(Big_Curve[i].Evaluate(mEffectCountTime[i]), Big_Curve[i].Evaluate(mEffectCountTime[i]), Big_Curve[i].Evaluate(mEffectCountTime[i]));
        }
        bActive = true;
    }

    public override void Stop()
    {
        // Leaves the sprites as they are; IsPlay isn't overridden, so it still reports false.
        bActive = false;
    }
}
