/*
 * Drives the hit-ball award in three stages. showHitBallAward first pulses the scale ball; then
 * one ball is shot per prize item toward that item's prize position while a background animation
 * plays; then the light effect plays at each position. Only the last item's ball and light effect
 * carry a callback, so each stage advances once. The caller's two callbacks fire when the balls
 * land and when the lights finish, and the group is cleared after the second.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanraLix_AwardShootMgr : MonoBehaviour
{
    public delegate   void  cbFunc();
    

    /// <summary>
    /// Indexed by prize position. m_vecLightEfft is indexed the same way and needs at least as many
    /// entries, since init and clear walk both lists by this list's count.
    /// </summary>
    public  List<LanraLix_AwardShootBall>           m_vecShootBall;
    public  LanraLix_AwardScaleBall                 m_ScaleBall;
    public  iG_UISpriteAnimation                m_aniEfftBg;
    public  List<iG_UISpriteAnimation>          m_vecLightEfft;

    private List<iG04_PrizeItem>                m_vecResultItem;

    public cbFunc   m_cbBallMoveOK              = null;
    public cbFunc   m_cbLightEfftOK             = null;
    

    private void Awake()
    {
        if (m_vecShootBall.Count == 0)
        {
            Debug.LogError( "請將打擊效果光球Mk3D_AwardShootBall拖進來");
        }

        if (m_ScaleBall == null)
        {
            Debug.LogError( "LanraLix_AwardScaleBall拖進來");
        }

        if (m_aniEfftBg == null)
        {
            Debug.LogError( "請將光球效果背景動畫iG_UISpriteAnimation拖進來");
        }

        if (m_vecLightEfft.Count == 0)
        {
            Debug.LogError( "請將光球到位效果動畫依序拖進陣列");
        }
    }


    private void Start()
    {
        base.enabled    = false;

        // Aims ball i at light i, so there must be as many light handlers as balls. The target is
        // the light's local position plus its parent's, so a light at (10,0) under a parent at
        // (100,50) gives (110,50).
        var                 vecLightHnd     = LanraLix_GlobalResource.Instance.MerryLightHnd.m_vecLightHnd;
        int                 max             = m_vecShootBall.Count;

        for (int i = 0; i < max; ++i)
        {
            var     pos             = vecLightHnd[i].transform.localPosition + vecLightHnd[i].transform.parent.localPosition;
            m_vecShootBall[i].Destination   = pos;
        }
    }

    public void init()
    {
        int max = m_vecShootBall.Count;

        for (int i = 0; i < max; ++i)
        {
            m_vecShootBall[i].init();
            m_vecLightEfft[i].gameObject.SetActive( false);
            m_vecLightEfft[i].enabled   = false;
        }

        m_ScaleBall.init();

        m_aniEfftBg.gameObject.SetActive( false);
        m_aniEfftBg.enabled         = false;
    }

    public void clear()
    {
        int max = m_vecShootBall.Count;

        for (int i = 0; i < max; ++i)
        {
            m_vecShootBall[i].clear();
            m_vecLightEfft[i].gameObject.SetActive( false);
            m_vecLightEfft[i].enabled   = false;
        }

        m_ScaleBall.clear();

        m_aniEfftBg.gameObject.SetActive( false);
        m_aniEfftBg.enabled         = false;
    }

    public void showHitBallAward(List<iG04_PrizeItem>   vecItem,
                                 cbFunc                 cbBall  = null,
                                 cbFunc                 cbEfft  = null)
    {
        Debug.LogWarning("AwardShootMgr : showHitBallAward" );

        m_cbBallMoveOK    = cbBall;
        m_cbLightEfftOK   = cbEfft;

        // Kept for the ball and light stages. With an empty list no ball is shot, so neither
        // caller callback ever fires.
        m_vecResultItem     = vecItem;

        m_ScaleBall.play( _onScaleBallOK);
    }

    private void _onScaleBallOK()
    {
        int max = m_vecResultItem.Count;

        for (int i = 0; i < max; ++i)
        {
            // All balls share the same durations and start together, so the last ball's finish
            // stands for the whole group.
            if (i == (max - 1))
            {
                m_vecShootBall[(int)m_vecResultItem[i].m_cPrizePosition].shootBall(_onShootBallOK);
            }
            else
            {
                m_vecShootBall[(int)m_vecResultItem[i].m_cPrizePosition].shootBall(null);
            }
        }

        m_aniEfftBg.ResetToBeginning();
        m_aniEfftBg.enabled         = true;
        m_aniEfftBg.gameObject.SetActive( true);
    }

    private void _onShootBallOK()
    {
        Debug.LogWarning("AwardShootMgr : _onShootBallOK" );
        if (m_cbBallMoveOK != null)
        {
            // The landing callback runs before the light effects start.
            m_cbBallMoveOK.Invoke();
        }

        int max     = m_vecResultItem.Count;
        for (int i = 0; i < max; ++i)
        {
            var     currLightEfft   = m_vecLightEfft[(int)m_vecResultItem[i].m_cPrizePosition];

            currLightEfft.ResetToBeginning();
            currLightEfft.gameObject.SetActive( true);

            if (i == (max - 1))
            {
                // Only the last light effect reports back. The others have any callback from an
                // earlier run cleared.
                currLightEfft.callWhenFinished  = _onLightEfftOK;
            }
            else
            {
                currLightEfft.callWhenFinished  = null;
            }

            currLightEfft.enabled       = true;
        }
    }

    private void _onLightEfftOK()
    {
        Debug.LogWarning("AwardShootMgr : _onLightEfftOK" );
        if (m_cbLightEfftOK != null)
        {
            m_cbLightEfftOK.Invoke();
        }

        // Clear runs after the caller's callback and hides the balls, lights and background.
        clear();
    }
}
