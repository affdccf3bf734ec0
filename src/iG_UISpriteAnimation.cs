using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Sprite animation: attach it to any object with a UISprite component and assign a list of sprites to it.
/// The sprite list should contain sprites in the order in which you want them to appear, and their names should follow the pattern of Prefix + number,
/// where number is of any desired length. So if your prefix is "GUI_Logo_Animation", then your sprite names should be "GUI_Logo_Animation##",
/// where # is a number from 0 to 9. You can decide how many digits to use. The total length of the sprite name must be the same in all sprites though.
/// </summary>
public class iG_UISpriteAnimation : MonoBehaviour
{
	/// <summary>
	/// Indices into the sorted sprite names. A start greater than the end plays the frames
	/// backwards.
	/// </summary>
	public int m_iStartIndex;
	public int m_iEndIndex;
	public bool m_bHideWhenEnd;
	
	public delegate void cbFunc();
	public cbFunc m_callback;
	
	[HideInInspector]
	public int m_FPS = 30;
	public string m_Prefix = string.Empty;
	public bool m_Loop = true;
	public bool m_Snap = true;
	
	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();
	
	/// <summary>
	/// Total number of frames in the animation
	/// </summary>
	public int frames { get { return Math.Abs(m_iEndIndex - m_iStartIndex) + 1; } }
	
	/// <summary>
	/// Animation framerate.
	/// </summary>
	public int framesPerSecond { get { return m_FPS; } set { m_FPS = value; } }
	
	/// <summary>
	/// Set the name prefix used to filter sprite names.
	/// </summary>
	public string namePrefix { get { return m_Prefix; } set { if (m_Prefix != value) { m_Prefix = value; m_iStartIndex = m_iEndIndex = 0; RebuildSpriteList(); } } }
	
	/// <summary>
	/// Set the animation to either loop or not
	/// </summary>
	public bool loop { get { return m_Loop; } set { m_Loop = value; } }

	/// <summary>
	/// Set the cb when play end
	/// </summary>
	public cbFunc callWhenFinished { get { return m_callback; } set { m_callback = value; } }
	
	/// <summary>
	/// Returns is it's still playing or not
	/// </summary>
	public bool isPlaying { get { return mActive; } }
	
	/// <summary>
	/// Rebuild the sprite list first thing.
	/// </summary>
	protected virtual void Awake () { RebuildSpriteList(); }
	
	/// <summary>
	/// Advance the animation.
	/// </summary>
	protected virtual void Update ()
	{
		// Needs at least two sprites. An FPS of 0 or less freezes the animation.
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && m_FPS > 0)
		{
			// RealTime.deltaTime is unscaled, so the animation keeps running while the time scale
			// is 0.
			mDelta += RealTime.deltaTime;
			float rate = 1f / m_FPS;

			// At most one frame is advanced per Update, and the leftover time is kept in mDelta.
			// At 30 FPS the rate is about 0.033 s.
			if (rate < mDelta)
			{
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
				
				if (m_iStartIndex <= m_iEndIndex)
				{
					if (++mIndex > m_iEndIndex)
					{
						whenPlayEnd();
					}
				}
				else
				{
					if (--mIndex < m_iEndIndex)
					{
						whenPlayEnd();
					}
				}

				// Skipped once a non-looping run has stopped; mIndex is already back at the start.
				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					if (m_Snap) mSprite.MakePixelPerfect();
				}
			}
		}
	}
	
	/// <summary>
	/// Rewinds to the start. A non-looping run disables the component and can hide the object. The
	/// callback fires at the end of every pass, including each loop wrap.
	/// </summary>
	private void whenPlayEnd()
	{
		mIndex = m_iStartIndex;
		mActive = m_Loop;

		if (!mActive)
		{
			enabled = false;
			if (m_bHideWhenEnd)
			{
				gameObject.SetActive(false);
			}
			if (m_Snap)
			{
				mSprite.MakePixelPerfect();
			}
		}
		
		if (m_callback != null) { m_callback(); }
	}
	
	/// <summary>
	/// Rebuild the sprite list after changing the sprite library or sprite prefix
	/// </summary>
	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		
		if (mSprite != null && mSprite.atlas != null)
		{
			List<UISpriteData> sprites = mSprite.atlas.spriteList;
			
			for (int i = 0, imax = sprites.Count; i < imax; ++i)
			{
				UISpriteData sprite = sprites[i];
				
				if (string.IsNullOrEmpty(m_Prefix) || sprite.name.StartsWith(m_Prefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			
			// Sorted by name, so frame numbers need the same digit count: "a10" sorts before "a2".
			mSpriteNames.Sort();
			
			if (m_iStartIndex < 0) m_iStartIndex = 0;
			if (m_iEndIndex < 0) m_iEndIndex = 0;
			
			// Start and end both 0 means use every sprite, so a single-frame 0..0 range cannot be
			// kept through a rebuild.
			if (m_iStartIndex == 0 && m_iEndIndex == 0)// 再確認一次起始 end index 是否正確
			{
				m_iEndIndex = mSpriteNames.Count - 1;
			}
		}
	}
	
	/// <summary>
	/// Play the animation.
	/// </summary>
	public void Play(cbFunc callback = null)
	{
		m_callback = callback;
		mActive = true;
	}
	
	public void Play(bool bLoop = false, cbFunc callback = null)
	{
		m_Loop = bLoop;
		m_callback = callback;
		mActive = true;
	}
	
	/// <summary>
	/// Pause the animation.
	/// </summary>
	public void Pause() { mActive = false; }
	
	/// <summary>
	/// Marks the animation active but does not enable the component.
	/// </summary>
	public void ResetToBeginning()
	{
		mIndex = m_iStartIndex;
		
		if (mSprite != null && mSpriteNames.Count > 0)
		{
			mSprite.spriteName = mSpriteNames[mIndex];
			if (m_Snap) mSprite.MakePixelPerfect();
		}
		mActive = true;
	}
	
	public void Reset()
	{
		ResetToBeginning ();
	}
	
	/// <summary>
	/// This isn't a real kind of play. 
	/// It works by offsetting the start and end index (i.e. start = 4, end = 5) and play
	/// </summary>
	public void PlayFromTo(int start, int end, bool bLoop = false, cbFunc callback = null)
	{
		if (mSpriteNames.Count == 0) RebuildSpriteList();
		// Only the end is clamped. The start is used as given.
		if (end >= mSpriteNames.Count) end = mSpriteNames.Count - 1;
		m_iStartIndex = start;
		m_iEndIndex = end;
		mIndex = start;

		Play(bLoop, callback);
	}

	// -------------------------------
	// 改變sprite Index
	// -------------------------------
	public void ChangeSprite(int index)	
	{
		// Clamps the index into the list range.
		if (index >= mSpriteNames.Count) 
		{
			index = mSpriteNames.Count - 1;
		}
		if (index < 0) 
		{
			index = 0;
		}

		mSprite.spriteName = mSpriteNames[index];
	}

	// -------------------------------
	// 改變sprite Name
	// -------------------------------
	public void ChangeSprite(string name)	
	{
		// The name is set directly and does not have to be in mSpriteNames.
		mSprite.spriteName = name;
	}
}
