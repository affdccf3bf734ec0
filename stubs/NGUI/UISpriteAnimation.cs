// Stand-in for the NGUI plug-in: UISpriteAnimation, steps its UISprite through the atlas's sprites named namePrefix*, in name order.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public bool loop = true;
    [SerializeField] string mPrefix = "";

    UISprite mSprite;
    List<string> mNames = new List<string>();
    bool mActive = true;
    float mDelta;
    int mIndex;

    public string namePrefix { get { return mPrefix; } set { mPrefix = value; RebuildSpriteList(); } }
    public bool isPlaying { get { return mActive; } }

    void Start() { RebuildSpriteList(); }

    /// <summary>A frame every 1/framesPerSecond; at the end it starts again, or stops on the last frame when not looping.</summary>
    void Update()
    {
        if (!mActive || mNames.Count < 2 || framesPerSecond <= 0) return;
        mDelta += RealTime.deltaTime;
        if (mDelta < 1f / framesPerSecond) return;
        mDelta -= 1f / framesPerSecond;
        if (++mIndex >= mNames.Count) { mIndex = 0; mActive = loop; }
        if (mActive) mSprite.spriteName = mNames[mIndex];
    }

    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mNames.Clear();
        if (mSprite == null || mSprite.atlas == null) return;
        foreach (UISpriteData s in mSprite.atlas.spriteList)
            if (string.IsNullOrEmpty(mPrefix) || s.name.StartsWith(mPrefix)) mNames.Add(s.name);
        mNames.Sort(string.CompareOrdinal);
    }

    public void Play() { mActive = true; }
    public void Pause() { mActive = false; }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        if (mSprite != null && mNames.Count > 0) mSprite.spriteName = mNames[0];
    }
}
