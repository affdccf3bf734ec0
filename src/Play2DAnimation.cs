/*
 * Plays a flipbook animation by assigning AnimSet textures to the renderer's material at mFPS. It
 * runs from StartFrame to EndFrame and then loops or stops. Play, Pause, Stop and Replay switch
 * mActive and reset the frame where needed.
 */
using UnityEngine;

public class Play2DAnimation : MonoBehaviour
{
	public	int			mFPS = 30;
	public	bool		loop = true;
	public	bool		AutoPlay = false;
	public	int			StartFrame = 0;
	public	int			EndFrame = 15;
	public	Texture[]	AnimSet	= new Texture[16];
	public int AnimSize = 0;

	float mDelta = 0f;
	int mIndex = 0;
	bool mActive = false;
	bool mLoop = true;

	void Awake ()
	{
		mActive = AutoPlay;
		mIndex = StartFrame;
	}

	void Update ()
	{
		if (mActive)
		{
			PlayAnim();
		}
	}

	public void PlayAnim()
	{
		mDelta += Time.deltaTime;
		
		// Seconds per frame, 1/30 s at 30 fps. At most one frame advances per Update and the
		// leftover time carries over. With mFPS 0 the rate is infinite and frames never advance.
		float rate = 1f / mFPS;
		if (rate < mDelta)
		{
			mDelta	= (0 < rate) ? mDelta - rate : 0;
			

			// When loop is false the wrapped frame is not drawn, so the last frame stays on
			// screen.
			if(++mIndex > EndFrame )
			{
				mIndex = StartFrame;
				mActive = loop;
			}

			if(mActive ) 
			{
                renderer.material.mainTexture = AnimSet[mIndex] ;
			}
		}
	}
	
	public void Play()
	{
		mActive = true;
	}
	
	public void Replay ()
	{
		mDelta	= 0f;
		mIndex = StartFrame;
		mActive = true;
	}

	public void Stop()
	{
		mDelta	= 0f;
		mIndex = StartFrame;
		mActive = false;
	}
	
	public void Pause()
	{
		mActive = false;
	}
	
	public void SetFrameSpeed(int speed)
	{
		mFPS = speed;
	}

	public void SetFrameInterval(int start,int End,int fps )
	{
		StartFrame = start;
		EndFrame = End;
		mFPS = fps;
	}

}
