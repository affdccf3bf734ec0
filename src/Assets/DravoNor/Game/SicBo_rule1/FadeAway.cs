/*
 * Fades a sprite out and then deactivates its object.
 */
using UnityEngine;

public class FadeAway : MonoBehaviour
{
    public UISprite uiSprite;
    bool isReadyToFadeAway = false;
    float alpha = 1f;
    
    void Update()
    {
        if (isReadyToFadeAway)
        {
            // Alpha drops by 5 per second, so a fade from 1 lasts about 0.2 seconds.
            alpha -= Time.deltaTime * 5;
            if (alpha < 0)
            {
                alpha = 0;
                SetAlpha(alpha);
                isReadyToFadeAway = false;
                this.gameObject.SetActive(false);
            }
            else
            {
                SetAlpha(alpha);
            }
        }
    }
    void SetAlpha(float a)
    {
        uiSprite.alpha = a;
    }
    /// <summary>
    /// Cancels any running fade and restores full opacity.
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
        isReadyToFadeAway = false;
        SetAlpha(1);
    }
    public void Hide()
    {
        // Starts the fade from full opacity on the next Update.
        isReadyToFadeAway = true;
        alpha = 1;
    }
}
