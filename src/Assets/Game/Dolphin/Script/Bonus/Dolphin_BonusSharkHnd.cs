/*
 * Plays a shark animation over a chest symbol in three chained steps. showSharkTurn places the
 * object on the symbol and plays a one-shot turn sprite sequence. That sequence's finish callback,
 * onSharkTurnOK, switches to a looping swim sequence and starts a position tween that slides the
 * shark left. The tween's finish message, onTweenOK, stops the sprites, runs the caller's callback
 * and hides the object. m_V3 is a scratch vector reused for every position and is overwritten
 * between steps.
 */
using UnityEngine;
using System;

public class Dolphin_BonusSharkHnd : MonoBehaviour {
    public delegate void        dgCallback();
    public  Transform           m_tfSharkAni;
    public  iG_UISpriteAnimation m_aniShark;
    private Vector3             m_V3    = new Vector3();
    private TweenPosition       m_tween;
    private Vector3             m_v3RotationR = new Vector3(0, 180, 0);
    private Vector3             m_v3RotationL = new Vector3(0, 0, 0);
    private string              m_szSharkTurnName = "shark_turn_";
    private string              m_szSharkSwimName = "shark_swin_";
    public dgCallback           m_callback;
    private void Awake() {
        gameObject.SetActive(false);
        m_aniShark.enabled = false;
        m_tween = m_aniShark.GetComponent<TweenPosition>();
        m_tween.enabled = false;
        // The tween reports completion by sending the message named in callWhenFinished to this
        // object, so onTweenOK must keep that exact name.
        m_tween.eventReceiver = gameObject;
        m_tween.callWhenFinished = "onTweenOK";
        m_tween.style = UITweener.Style.Once;
    }
    public void init() {
        gameObject.SetActive(false);
        m_aniShark.Reset();
        m_aniShark.enabled = false;
        m_tween.enabled = false;
    }
    public void showSharkTurn( Transform tfChest, Transform tfSymbol, dgCallback callback=null ) {
        m_callback = callback;
        m_aniShark.enabled = false;
        m_aniShark.Reset();
        // The animated child goes back to the parent's origin before the parent moves onto the
        // chest plus symbol offset, so the shark starts exactly on the symbol.
        m_V3.x = 0;
        m_V3.y = 0;
        m_V3.z = 0;
        m_aniShark.transform.localPosition = m_V3;
        m_V3.x = tfChest.localPosition.x + tfSymbol.localPosition.x;
        m_V3.y = tfChest.localPosition.y + tfSymbol.localPosition.y;
        m_V3.z = transform.localPosition.z;
        transform.localPosition = m_V3;
        transform.localScale = tfSymbol.localScale;
        
        // A chest right of centre (x > 0) keeps zero rotation; any other chest flips the shark 180
        // degrees around Y.
        m_tfSharkAni.eulerAngles = (tfChest.localPosition.x > 0) ? m_v3RotationL : m_v3RotationR;

        m_aniShark.namePrefix = m_szSharkTurnName;
        m_aniShark.loop = false;
        m_aniShark.callWhenFinished = onSharkTurnOK;
        m_aniShark.enabled = true;

        if (!gameObject.activeInHierarchy) {
            gameObject.SetActive(true);
        }
    }
    public void onSharkTurnOK() {
        m_aniShark.namePrefix = m_szSharkSwimName;
        m_aniShark.loop = true;
        m_aniShark.Play(null);
        m_aniShark.enabled = true;
        m_tween.ResetToBeginning();   // 重設
        m_V3.x = 0;
        m_V3.y = 0;
        m_V3.z = 0;
        m_tween.from = m_V3;
        // Target x measured in the child's local space: with a shark scale of 1, an object scale
        // of 0.5 and a position x of 100, the target is -640/0.5 - 100 = -1380.
        m_V3.x = -640 / (m_tfSharkAni.localScale.x * transform.localScale.x) - Math.Abs(transform.localPosition.x);
        m_tween.to = m_V3;
        m_tween.enabled = true;
    }
    public void onTweenOK() {
        m_aniShark.enabled = false;
        // The object is hidden only when a callback was supplied; with none, the shark stays
        // active after its swim.
        if (m_callback != null) {
            m_callback();
            gameObject.SetActive(false);
        }
    }
}
