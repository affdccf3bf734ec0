/*
 * Plays the assigned clip once as a sound effect through AudioMgr, delaySecond seconds after
 * Start; nothing happens when no clip is set.
 */
using UnityEngine;
using System.Collections;


public class PlaySingleSound : MonoBehaviour
{
    public AudioClip clip;
    public float delaySecond; //使用时间；

    private void Start()
    {
        if (clip != null)
        {
            StartCoroutine("playSound");
        }
    }

    IEnumerator playSound()
    {
        yield return new WaitForSeconds(delaySecond);

        AudioMgr.Instance.PlayOneShot(clip,AudioMgr.eAudioType.eAT_Sound);
    }
}
