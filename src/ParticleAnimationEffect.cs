using UnityEngine;

// 得獎格子的框效果: Play 顯示, Stop 隱藏
public class ParticleAnimationEffect : MonoBehaviour
{
	public void Play()
	{
		gameObject.SetActive(true);
	}

	public void Stop()
	{
		gameObject.SetActive(false);
	}
}
