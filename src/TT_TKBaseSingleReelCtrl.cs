/*
 * Drives one reel column of ctrlReelScript sprites (slot 2 holds the result) in two modes: a fake
 * mode that flips one overlay sprite through a name list, and a real mode that scrolls the sprites
 * inside a UIPanel clip and recycles them row by row. A caller loads the sprite-name lists, starts
 * a spin with startFakeSpin or startRealSpinSpin, supplies the result with the matching
 * set...ResultSymbol call, and must call UpdateProcess once per step, since Update is empty. Both
 * modes share stcSpinVar and the RunFakeSpin, StopFakeSpin and FinishFakeSpin state values.
 * bFakeSpinFlag or bRealSpinFlag picks the branch, and stcSpinVar.Reset returns the state to None
 * when a spin ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class TKBaseSingleReelCtrl : MonoBehaviour 
{
    //---------------------------------
	private struct stcSingleReelSpinVar 
    {
		public bool bFakeSpinFlag;
		public int nFakeSpinIndex;
		public float fFakeToNormalFirstOffset;
		public bool bRealSpinFlag;
		public int nRealSpinIndex;
		public int nRealScrollSpeed;
		public int nState;
		public int nCounter;
		public int nDelayACnt;
		public int nDelayBCnt;
		public int nDelayCCnt;
		public bool bGetResultFlag;
		public int nFakeSpinResultIndex;
		public int nRealSpinResultIndex;
		public bool bDirectStop;
		/// <summary>
		/// Is 0 until the stop, becomes 1 in the fake StopFakeSpin branch, and becomes 2 once
		/// bIsFakeSpinStopReel or bIsFakeSpinDirectStopReel has reported it, so each stop is
		/// reported once.
		/// </summary>
		public int nTouchSoundForReelStop;
		
		public void Reset()
		{
			bFakeSpinFlag = false;
			nFakeSpinIndex = 0;
            // Starting gap, in local units, from which the fake-to-normal transition slides down;
            // see the StopFakeSpin branch for the steps.
            fFakeToNormalFirstOffset = 8;
			bRealSpinFlag = false;
			nRealSpinIndex = 0;
			nRealScrollSpeed = 0;
			nState = 0;
			nCounter = 0;
			nDelayACnt = 0;
			nDelayBCnt = 0;
			nDelayCCnt = 0;
			bGetResultFlag = false;
			nFakeSpinResultIndex = 0;
			nRealSpinResultIndex = 0;
			bDirectStop = false;
			nTouchSoundForReelStop = 0;
		}
	};
	private stcSingleReelSpinVar stcSpinVar;
    //---------------------------------
    public UISprite[] ctrlReelScript;
    public UISprite ctrlFakeSpinSprite;
    public TweenAlpha ctrlFlashWhiteSprite;
    public UISpriteAnimation ctrlBonusSymbolEft;
    public UISpriteAnimation ctrlWildSymbolEft;
    /// <summary>
    /// The real-spin code also addresses CENTER_SYMBOL_INDEX-2 to +2, so ctrlReelScript needs at
    /// least five sprites.
    /// </summary>
    private int CENTER_SYMBOL_INDEX = 2;
    /// <summary>
    /// Captured in Awake. Every scroll offset is measured from it, and ResetNormalSymbolPosition
    /// returns the object to it.
    /// </summary>
    private Vector3 baseLocalPosition;
    //---------------------------------
    private List<string> conFakeSpinSpriteName = new List<string>();
    public void setFakeSpinSpriteName(params string[] sprite_name)
    {
        conFakeSpinSpriteName.Clear();
        for (int i=0 ; i<sprite_name.Length ; i++)
        {
            conFakeSpinSpriteName.Add(sprite_name[i]);
        }
    }
    /// <summary>
    /// Advances before reading, so the first name shown is the one after the random start index
    /// from startFakeSpin, wrapping to 0 at the end. The list must not be empty when a fake spin
    /// runs.
    /// </summary>
    private string getFakeSpinSpriteName()
    {
        stcSpinVar.nFakeSpinIndex++;
        if (stcSpinVar.nFakeSpinIndex >= conFakeSpinSpriteName.ToArray().Length)
        {
            stcSpinVar.nFakeSpinIndex = 0;
        }
        return conFakeSpinSpriteName[stcSpinVar.nFakeSpinIndex];
    }
    //---------------------------------
    private List<string> conAllSymbolSpriteName = new List<string>();
    public void setAllSymbolSpriteName(params string[] sprite_name)
    {
        conAllSymbolSpriteName.Clear();
        for (int i=0 ; i<sprite_name.Length ; i++)
        {
            conAllSymbolSpriteName.Add(sprite_name[i]);
        }
    }
    //---------------------------------
    private List<string> conRealSpinSymbolListSpriteName = new List<string>();
    /// <summary>
    /// Per-index count of how often each real-spin symbol was placed during the current spin.
    /// setRealSpinSymbolSpriteName sizes it and startRealSpinSpin zeroes it, so that setter must
    /// run before a real spin.
    /// </summary>
    private int[] aryRealSymbolShowTimes;
    public void setRealSpinSymbolSpriteName(params string[] sprite_name)
    {
        conRealSpinSymbolListSpriteName.Clear();
        for (int i=0 ; i<sprite_name.Length ; i++)
        {
            conRealSpinSymbolListSpriteName.Add(sprite_name[i]);
        }

        aryRealSymbolShowTimes = new int[sprite_name.Length];
        for (int i=0 ; i<aryRealSymbolShowTimes.Length ; i++)
        {
            aryRealSymbolShowTimes[i] = 0;
        }
    }
    //---------------------------------
    private List<string> conAllHitSymbolSpriteName = new List<string>();
    public void setAllHitSymbolSpriteName(params string[] sprite_name)
    {
        conAllHitSymbolSpriteName.Clear();
        for (int i=0 ; i<sprite_name.Length ; i++)
        {
            conAllHitSymbolSpriteName.Add(sprite_name[i]);
        }
    }
    //---------------------------------
    private void Awake()
    {
        baseLocalPosition = gameObject.transform.localPosition;
		stcSpinVar.Reset();
    }
    //---------------------------------
	void Start ()
    {
    }
    //---------------------------------
    void Update ()
    {

    }
    //---------------------------------
    public enum enumSpinState
    {
		None = 0,
		RunFakeSpin,
		StopFakeSpin,
		FinishFakeSpin,
		FakeSpinWaitToNone,
		
		RunRealSpin,
		RealSpinWaitStop,
		FinishRealSpin,
		RealSpipWaitToNone,
		Max,
    }
    //---------------------------------
    public int getSpinState()
    {
        // Returns an enumSpinState value as an int. New spins are accepted only in None or
        // FinishFakeSpin.
        return stcSpinVar.nState;
    }
    //---------------------------------
	public void UpdateProcess ()
    {
        // Idle reels do nothing, and a spin only advances while its owner keeps calling this once
        // per step.
        if (stcSpinVar.nState == (int)enumSpinState.None)
        {
            return;
        }

		if (stcSpinVar.bFakeSpinFlag) 
		{ 
            //------------------------------------------------
			if (stcSpinVar.nState == (int)enumSpinState.RunFakeSpin) 
			{
                // Each call spends one unit of nDelayACnt before anything changes on screen, so
                // reels started with different counts begin spinning at different steps.
                if (stcSpinVar.nDelayACnt > 0)
                {
				    stcSpinVar.nDelayACnt -= 1;
				    return;
			    }
				
				// On the first spinning step the normal sprites are hidden and the single overlay
				// sprite takes over, showing the next name on each call.
				if (stcSpinVar.nCounter == 0)
                {
                    setNormalSymbolShowActive(false);
                    setFakeSpinShowActive(true);
		        }

				ctrlFakeSpinSprite.spriteName = getFakeSpinSpriteName();
				
				stcSpinVar.nCounter += 1;
				// Once setFakeSpinResultSymbol has supplied a result, this step is the last one in
				// RunFakeSpin.
				if (stcSpinVar.bGetResultFlag)
                {
					stcSpinVar.nState = (int)enumSpinState.StopFakeSpin;
					stcSpinVar.nCounter = 0;
				}
			} 
			else if (stcSpinVar.nState == (int)enumSpinState.StopFakeSpin)
            {
				// While nCounter is 0 the overlay keeps cycling for nDelayBCnt more calls. A
				// direct stop zeroes that count and clears the flag, so on the next call this
				// block falls straight through to the stop.
				if (stcSpinVar.nDelayBCnt >= 0 && stcSpinVar.nCounter == 0)
                {
					ctrlFakeSpinSprite.spriteName = getFakeSpinSpriteName();
					if (stcSpinVar.bDirectStop)
                    {
						stcSpinVar.nDelayBCnt = 0;
						stcSpinVar.bDirectStop = false;
						return;
					}
					
					if (stcSpinVar.nDelayBCnt > 0)
                    {
						stcSpinVar.nDelayBCnt -= 1;
						return;
					}
				}
				
				// Set to 1 on the first call that reaches here with nDelayBCnt at 0. Only Reset
				// returns it to 0, so this happens once per spin.
				if (stcSpinVar.nDelayBCnt == 0 && stcSpinVar.nTouchSoundForReelStop == 0)
                {
					stcSpinVar.nTouchSoundForReelStop = 1;
				}
				
				// On the first stopping step the normal sprites come back, filled with the result
				// and distinct fillers, and slide in from fFakeToNormalFirstOffset.
				if (stcSpinVar.nCounter == 0)
                {
                    setNormalSymbolShowActive(true);
                    setFakeSpinShowActive(false);
                    setFakeSpinStopSoonSymbolValue(stcSpinVar.nFakeSpinResultIndex);
				}
				
				if (stcSpinVar.nCounter >= 0)
                {
					if (stcSpinVar.nCounter > 0)
                    {
						// The gap shrinks in bigger steps while it is large. From the reset value
						// of 8 the scroll offsets go 8, 6, 4, 2, 0 over five calls, and reaching 0
						// moves the state to FinishFakeSpin.
						if (stcSpinVar.fFakeToNormalFirstOffset >= 30)
                        {
							stcSpinVar.fFakeToNormalFirstOffset -= 14;
						}
                        else if (stcSpinVar.fFakeToNormalFirstOffset >= 15)
                        {
							stcSpinVar.fFakeToNormalFirstOffset -= 7;
						}
                        else if (stcSpinVar.fFakeToNormalFirstOffset >= 10)
                        {
							stcSpinVar.fFakeToNormalFirstOffset -= 4;
						}
                        else if (stcSpinVar.fFakeToNormalFirstOffset >= 4)
                        {
							stcSpinVar.fFakeToNormalFirstOffset -= 2;
						}
                        else
                        {
							stcSpinVar.fFakeToNormalFirstOffset = 0;
						}
					}
					
					setFakeSpinStopSoonScroll(stcSpinVar.fFakeToNormalFirstOffset);
					if (stcSpinVar.fFakeToNormalFirstOffset == 0)
                    {
                        stcSpinVar.nState = (int)enumSpinState.FinishFakeSpin;
						stcSpinVar.nCounter = 0;
						return;
					}
				}
				
				stcSpinVar.nCounter += 1;
				return;
			}
            else if (stcSpinVar.nState == (int)enumSpinState.FinishFakeSpin)
            {
				// After the stop, the 8th call may switch the center sprite to its hit version,
				// and the 25th call runs Reset, which ends the spin with state None.
				stcSpinVar.nCounter+=1;
				if (stcSpinVar.nCounter == 8)
                {
					if (bCheckIsChangeHitSymbolSpriteName())
                    {
						setNormalSymbolToHitSymbolSpriteName();
					}
				}
				
				if (stcSpinVar.nCounter >= 25)
                {
					stcSpinVar.Reset();
				}
				return;
			}
		}
		else if (stcSpinVar.bRealSpinFlag) 
		{ 
            //------------------------------------------------
			if (stcSpinVar.nState == (int)enumSpinState.RunFakeSpin) 
			{
                // Real mode reuses the fake state values: RunFakeSpin scrolls at nRealScrollSpeed,
                // StopFakeSpin decelerates, and FinishFakeSpin glides to the stop point.
                if (stcSpinVar.nDelayACnt > 0)
                {
				    stcSpinVar.nDelayACnt -= 1;
				    return;
			    }
				
				if (stcSpinVar.nCounter == 0)
                {
                    setNormalSymbolShowActive(true);
                    setFakeSpinShowActive(false);
				}
				
				// Scrolls on every call; setRealSpinScroll recycles a row each time the offset
				// passes the view height.
				setRealSpinScroll(stcSpinVar.nRealScrollSpeed,false);
				
				stcSpinVar.nCounter += 1;
				if (stcSpinVar.bGetResultFlag)
                {
					stcSpinVar.nState = (int)enumSpinState.StopFakeSpin;
					stcSpinVar.nCounter = 0;
				}
			} 
			else if (stcSpinVar.nState == (int)enumSpinState.StopFakeSpin)
            {
				// Here the delay runs only while nDelayBCnt is above 0. bDirectStop zeroes the
				// delay but stays set, so the else branch below handles it on the next call.
				if (stcSpinVar.nDelayBCnt>0 && stcSpinVar.nCounter==0)
                {
					setRealSpinScroll(stcSpinVar.nRealScrollSpeed,false);
					if (stcSpinVar.bDirectStop)
                    {
						stcSpinVar.nDelayBCnt = 0;
						return;
					}
					
					if (stcSpinVar.nDelayBCnt > 0)
                    {
						stcSpinVar.nDelayBCnt -= 1;
						return;
					}
				} 
				else 
				{
					// bChg is true when this call recycled a row.
					bool bChg = setRealSpinScroll(stcSpinVar.nRealScrollSpeed,false);
					if (stcSpinVar.nCounter % 1 == 0)
                    {
						if (stcSpinVar.bDirectStop)
                        {
							// A direct stop drops the speed to 10, so the decrement below takes it
							// straight to 9.
							stcSpinVar.nRealScrollSpeed = 10;
							stcSpinVar.bDirectStop = false;
						}
						
						// Speeds of 10 and above fall by 1 per call down to 9; from 20 this takes
						// 11 calls. The state changes only on a call that both recycles a row and
						// has a speed below 10, so the result is placed right after a recycle.
						if (stcSpinVar.nRealScrollSpeed >= 10)
                        {
							stcSpinVar.nRealScrollSpeed--;
						}
						
						if (bChg && stcSpinVar.nRealScrollSpeed < 10)
                        {
							stcSpinVar.nState = (int)enumSpinState.FinishFakeSpin;
							stcSpinVar.nCounter = 0;
					
							// The result goes into slot 4 with a different filler in slot 3, and
							// the non-wrapping scroll below carries them toward the stop.
							PutResultSymbolInScroll(stcSpinVar.nRealSpinResultIndex);
							return;
						}
					}
					stcSpinVar.nCounter += 1;
				}
			}
			
			if (stcSpinVar.nState == (int)enumSpinState.FinishFakeSpin)
            {
				// The final approach slows by clip offset: speed 1 from 243 up, speed 4 from 210
				// to 242, and otherwise the speed left from the stop phase, which is below 10.
				if (getRealSpinY_Value() >= 243)
                {
					stcSpinVar.nRealScrollSpeed = 1;
				}
                else if (getRealSpinY_Value() >= 210 && getRealSpinY_Value() <= 242)
                {
					stcSpinVar.nRealScrollSpeed = 4;
				}
				// Passing true disables row recycling, so the offset keeps growing until it equals
				// twice the view height.
				setRealSpinScroll(stcSpinVar.nRealScrollSpeed,true);
				
				// The stop test is an exact match on the offset, and the speed-1 steps near the
				// end let a whole-number offset land on it. Then the result is shown, the position
				// snaps back, and the state clears to None.
				if (getRealSpinOnStopPosition())
                {
					// This looks up nRealSpinResultIndex in conAllSymbolSpriteName, not in the
					// real-spin list PutResultSymbolInScroll used, so the final center name comes
					// from the all-symbol list.
					DirectShowNormalSymbol(stcSpinVar.nRealSpinResultIndex);
					ResetNormalSymbolPosition();
					
                    stcSpinVar.Reset();
					return;
				}
				
				stcSpinVar.nCounter += 1;
				return;
			}
		}
    }
    //---------------------------------
    public void setNormalSymbolShowActive(bool bFlag)
    {
        for (int i=0 ; i<ctrlReelScript.Length ; i++)
        {
            ctrlReelScript[i].gameObject.SetActive(bFlag);
        }
    }
    //---------------------------------
    public void setFakeSpinShowActive(bool bFlag)
    {
        ctrlFakeSpinSprite.gameObject.SetActive(bFlag);
    }
    //---------------------------------
    public void DirectShowNormalSymbol(int symbol_sprite_index)
    {
        // Index 0 is rejected along with out-of-range values, so valid indices run from 1 to
        // count-1. A valid call cancels any spin in progress through Reset and snaps the reel back
        // to its base position.
        if (symbol_sprite_index <= 0 || symbol_sprite_index >= conAllSymbolSpriteName.ToArray().Length)
        {
            Debug.LogError("DirectShowNormalSymbol para error !!!");
            return;
        }
        
        stcSpinVar.Reset();

        ResetNormalSymbolPosition();
        
        setNormalSymbolShowActive(true);
        setFakeSpinShowActive(false);
        
        ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName = conAllSymbolSpriteName[symbol_sprite_index];
    }
    //---------------------------------
    private void ResetNormalSymbolPosition()
    {
        gameObject.transform.localPosition = baseLocalPosition;
        // Requires a UIPanel on this object. Zeroing clipOffset together with restoring the
        // position undoes any scroll.
        UIPanel uipanel = (UIPanel)gameObject.GetComponent("UIPanel");
        uipanel.clipOffset = new Vector2(0,0);
    }
    //---------------------------------
    public void startFakeSpin(int nSetDelayCnt)
    {
        // Any state other than idle or FinishFakeSpin logs an error and ignores the request.
        if (stcSpinVar.nState == (int)enumSpinState.None || stcSpinVar.nState == (int)enumSpinState.FinishFakeSpin)
        {
            stcSpinVar.Reset();
            
            stcSpinVar.bFakeSpinFlag = true;
            // Random.Range with ints excludes the upper bound, so the start index runs from 0 to
            // count-1.
            stcSpinVar.nFakeSpinIndex = Random.Range(0, conFakeSpinSpriteName.ToArray().Length);
            stcSpinVar.nState = (int)enumSpinState.RunFakeSpin;
            stcSpinVar.nCounter = 0;
            stcSpinVar.nDelayACnt = nSetDelayCnt;
        }
        else
        {
            Debug.LogError("startFakeSpin error !!! " + stcSpinVar.nState);
            return;
        }
    }
    //---------------------------------
    public void setFakeSpinResultSymbol(int result_symbol_index,int nSetAutoStopCnt)
    {
		// Results are accepted only while spinning in RunFakeSpin, and, as in
		// DirectShowNormalSymbol, index 0 is not a valid result.
		if (stcSpinVar.nState != (int)enumSpinState.RunFakeSpin)
        {
			Debug.LogError("setFakeSpinResultSymbol error !!!");
			return;
		}
		
        if (result_symbol_index <= 0 || result_symbol_index >= conAllSymbolSpriteName.ToArray().Length)
        {
			Debug.LogError("setFakeSpinResultSymbol para error !!!");
			return;
		}
		
		stcSpinVar.bGetResultFlag = true;
		stcSpinVar.nFakeSpinResultIndex = result_symbol_index;
		// nSetAutoStopCnt becomes the number of extra spinning calls before the stop begins.
		stcSpinVar.nDelayBCnt = nSetAutoStopCnt;
    }
    //---------------------------------
    private void setFakeSpinStopSoonSymbolValue(int result_symbol_index)
    {
		// Tracks used indices so each slot shows a different symbol. Index 0 is never picked, and
		// the result index is reserved for the center.
		bool[] bFlag = new bool[conAllSymbolSpriteName.ToArray().Length];
		
		bFlag[result_symbol_index] = true;
        for (int i=0 ; i<ctrlReelScript.Length ; i++)
        {
            if (i == CENTER_SYMBOL_INDEX)
            {
                continue;
            }

            int nRndNo = 0;
            // Retries until an unused nonzero index comes up. conAllSymbolSpriteName therefore
            // needs at least one more entry than ctrlReelScript has sprites, or this loop cannot
            // end.
            while (true)
            {
                nRndNo = Random.Range(0,conAllSymbolSpriteName.ToArray().Length);
                if (nRndNo == 0 || bFlag[nRndNo])
                {
                    continue;
                }
                break;
            }
            
            bFlag[nRndNo] = true;
            ctrlReelScript[i].spriteName = conAllSymbolSpriteName[nRndNo];
        }

        ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName = conAllSymbolSpriteName[result_symbol_index];
    }
    //---------------------------------
    private void setFakeSpinStopSoonScroll(float fGap)
    {
        // Moving the object down by fGap while moving clipOffset up by the same amount keeps the
        // clipped window still, while the sprites inside it shift down by fGap.
        gameObject.transform.localPosition = new Vector3(baseLocalPosition.x, baseLocalPosition.y-fGap,0);
        UIPanel uipanel = (UIPanel)gameObject.GetComponent("UIPanel");
		uipanel.clipOffset = new Vector2(0,fGap);
    }
    //---------------------------------
    public void setFakeSpinDirectStop()
    {
        // Only records the request, and UpdateProcess acts on it in the stop phase. It is refused
        // in RunFakeSpin and the real-spin states, that is, before a result is set.
        if (stcSpinVar.nState == (int)enumSpinState.StopFakeSpin ||
            stcSpinVar.nState == (int)enumSpinState.FinishFakeSpin ||
            stcSpinVar.nState == (int)enumSpinState.FakeSpinWaitToNone ||
            stcSpinVar.nState == (int)enumSpinState.None)
        {
			stcSpinVar.bDirectStop = true;
		}
		else
        {
			Debug.LogError("setFakeSpinDirectStop Error !!!");
			return;
		}
    }
    //---------------------------------
    public void setFlashWhiteSprite()
    {
        // Restarts the flash on each call: alpha eases once from 0.8 to 0 over 0.3 seconds,
        // unaffected by Time.timeScale.
        ctrlFlashWhiteSprite.gameObject.SetActive(true);
		ctrlFlashWhiteSprite.ResetToBeginning();
        ctrlFlashWhiteSprite.ignoreTimeScale = true;
        
        ctrlFlashWhiteSprite.style = UITweener.Style.Once;
        ctrlFlashWhiteSprite.method = UITweener.Method.EaseInOut;
        ctrlFlashWhiteSprite.from = 0.8f;
        ctrlFlashWhiteSprite.to = 0;
        ctrlFlashWhiteSprite.duration = 0.3f;
        ctrlFlashWhiteSprite.PlayForward();
    }
    //---------------------------------
    public void setSymbolDarkColor(bool bFlag) {
        if (bFlag)
        {
			// Only the center slot is tinted, at 90 of 255 on each colour channel with full alpha;
			// false restores plain white.
			ctrlReelScript[CENTER_SYMBOL_INDEX].color = new Color32(90,90,90,255);
		}
        else 
        {
			ctrlReelScript[CENTER_SYMBOL_INDEX].color = new Color32(255,255,255,255);
		}
    }
    //---------------------------------
    public void startRealSpinSpin(int nSetDelayCnt, int nNowSymbolIndex, int nSpeed)
    {
        // Uses the same start rule as startFakeSpin. nNowSymbolIndex becomes the first center
        // symbol and the start of the row walk, so it should lie in 1..count-1 of the real-spin
        // list, the range getNextRealSymbolIndex accepts.
        if (stcSpinVar.nState == (int)enumSpinState.None || stcSpinVar.nState == (int)enumSpinState.FinishFakeSpin)
        {
            stcSpinVar.Reset();
			
            stcSpinVar.bRealSpinFlag = true;
            // Show counts restart with each spin, so the filler balancing in
            // getReelSymbolForRandomOne considers only this spin.
            for (int i=0 ; i<aryRealSymbolShowTimes.Length ; i++)
            {
				aryRealSymbolShowTimes[i] = 0;
			}
			stcSpinVar.nRealSpinIndex = nNowSymbolIndex;	
			setRealSpinSymbolSprite(stcSpinVar.nRealSpinIndex, true);
			ResetNormalSymbolPosition();
			
			stcSpinVar.nRealScrollSpeed = nSpeed;
            stcSpinVar.nState = (int)enumSpinState.RunFakeSpin;
            stcSpinVar.nCounter = 0;
            stcSpinVar.nDelayACnt = nSetDelayCnt;
        }
        else
        {
            Debug.LogError("startRealSpinSpin error !!! " + stcSpinVar.nState);
            return;
        }
    }
    //---------------------------------
    private int getPreviousRealSymbolIndex(int nIndex)
    {
		// Indices cycle through 1..count-1 and skip 0; with 6 names, the previous of 1 is 5. Index
		// 0 or an out-of-range index logs an error and returns -1.
		int nLength = conRealSpinSymbolListSpriteName.ToArray().Length;
		if (nIndex==0 || nIndex>=nLength)
        {
			Debug.LogError("getPreviousRealSymbolIndex Error !!! nIndex == 0 || nIndex >= nLength");
			return -1;
		}
		
		if (nIndex == 1)
        {
			return nLength - 1;
		}
        else
        {
			return nIndex - 1;
		}
    }
    //---------------------------------
    private int getNextRealSymbolIndex(int nIndex)
    {
		// The next of count-1 wraps to 1; with 6 names, the next of 5 is 1.
		int nLength = conRealSpinSymbolListSpriteName.ToArray().Length;
		if (nIndex==0 || nIndex>=nLength)
        {
			Debug.LogError("getNextRealSymbolIndex Error !!! nIndex == 0 || nIndex >= nLength , " + nIndex + " , " + nLength + " , " + gameObject.name);
			return -1;
		}
		
		if (nIndex == (nLength-1))
        {
			return 1;
		}
        else
        {
			return nIndex + 1;
		}
    }
    //---------------------------------
    private int getReelSymbolForRandomOne()
    {
		// Picks, uniformly among ties, an index from 1 up whose show count is lowest, so fillers
		// even out; counts of 2, 1, 1, 3 at indices 1 to 4 give 2 or 3. The array needs at least
		// two entries, or the tie array is empty.
		int nMinValue = 99999999;
		for (int i=1 ; i<aryRealSymbolShowTimes.Length ; i++)
        {
			if (aryRealSymbolShowTimes[i] < nMinValue)
            {
				nMinValue = aryRealSymbolShowTimes[i];
			}
		}
		
		int nMinCnt = 0;
		for (int i=1 ; i<aryRealSymbolShowTimes.Length ; i++)
        {
			if (aryRealSymbolShowTimes[i] == nMinValue)
            {
				nMinCnt++;
			}
		}
		
		int[] arrMinCntIndex = new int[nMinCnt];
		for (int i=0; i<arrMinCntIndex.Length; i++) arrMinCntIndex[i]=0;
		
		int nTmpCnt=0;
		for (int i=1 ; i<aryRealSymbolShowTimes.Length ; i++)
        {
			if (aryRealSymbolShowTimes[i] == nMinValue)
            {
				arrMinCntIndex[nTmpCnt] = i;
				nTmpCnt++;
			}
		}
		
		if (nMinCnt == 1)
        {
			return arrMinCntIndex[0];
		}
		int nRndIndex = Random.Range(0,nMinCnt);
		return arrMinCntIndex[nRndIndex];
    }
    //---------------------------------
    private void setRealSpinSymbolSprite(int nCenterSymbolIndex, bool bInitFlag)
    {
        if (bInitFlag)
        {
            // The initial fill gives the center the chosen symbol and the four other slots
            // least-shown fillers, counting each placement.
            ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName = conRealSpinSymbolListSpriteName[nCenterSymbolIndex];
			aryRealSymbolShowTimes[nCenterSymbolIndex]++;
			
			int nRndIndex = getReelSymbolForRandomOne();
			ctrlReelScript[CENTER_SYMBOL_INDEX-1].spriteName = conRealSpinSymbolListSpriteName[nRndIndex];
			aryRealSymbolShowTimes[nRndIndex]++;
			
			nRndIndex = getReelSymbolForRandomOne();
            ctrlReelScript[CENTER_SYMBOL_INDEX-2].spriteName = conRealSpinSymbolListSpriteName[nRndIndex];
			aryRealSymbolShowTimes[nRndIndex]++;
			
			nRndIndex = getReelSymbolForRandomOne();
            ctrlReelScript[CENTER_SYMBOL_INDEX+1].spriteName = conRealSpinSymbolListSpriteName[nRndIndex];
			aryRealSymbolShowTimes[nRndIndex]++;
			
			nRndIndex = getReelSymbolForRandomOne();
            ctrlReelScript[CENTER_SYMBOL_INDEX+2].spriteName = conRealSpinSymbolListSpriteName[nRndIndex];
			aryRealSymbolShowTimes[nRndIndex]++;
        } 
        else 
        {
			// After a row recycle each slot takes the name of the next-higher slot. Slot 0's old
			// name is dropped, and slot 4 gets a new filler.
			ctrlReelScript[0].spriteName = ctrlReelScript[1].spriteName;
			ctrlReelScript[1].spriteName = ctrlReelScript[2].spriteName;
			ctrlReelScript[2].spriteName = ctrlReelScript[3].spriteName;
			ctrlReelScript[3].spriteName = ctrlReelScript[4].spriteName;
			
			int nRndIndex = getReelSymbolForRandomOne();
			ctrlReelScript[4].spriteName = conRealSpinSymbolListSpriteName[nRndIndex];
			aryRealSymbolShowTimes[nRndIndex]++;
		}
    }
    //---------------------------------
    private bool getRealSpinOnStopPosition()
    {
		UIPanel uipanel = (UIPanel)gameObject.GetComponent("UIPanel");
		// The cast applies to the view height before doubling, so the stop point is twice the
		// truncated height, compared exactly with the float offset.
		if (uipanel.clipOffset.y == (int)uipanel.GetViewSize().y*2)
        {
			return true;
		}
		return false;
	}
    //---------------------------------
    private int getRealSpinY_Size()
    {
        // Returns the same value as the stop point tested in getRealSpinOnStopPosition.
        UIPanel uipanel = (UIPanel)gameObject.GetComponent("UIPanel");
		return ((int)uipanel.GetViewSize().y*2);
    }
    //---------------------------------
    private int getRealSpinY_Value()
    {
        // The truncated current clip offset, used for the speed bands in UpdateProcess.
        UIPanel uipanel = (UIPanel)gameObject.GetComponent("UIPanel");
		return ((int)(uipanel.clipOffset.y));
    }
    //---------------------------------
    private bool setRealSpinScroll(int nSpeedGap, bool bSpinToResult)
    {
		bool bSpeedToChange = false;
		
		Vector3 boardPos = gameObject.transform.localPosition;
		UIPanel uipanel = (UIPanel)gameObject.GetComponent("UIPanel");
		Vector2 clipoffset = uipanel.clipOffset;
		
		// Rows recycle only during free spinning. If this step would reach the view height, the
		// code advances nRealSpinIndex, recycles the sprites, and pulls position and offset back
		// by one view height. With height 100, offset 95 and step 10, the offset becomes -5, then
		// 5 after the step, the same as 105 minus 100.
		if (!bSpinToResult)
        {
			if (clipoffset.y + nSpeedGap >= (int)(uipanel.GetViewSize().y)) 
			{
				int nPreviousIndex = getNextRealSymbolIndex(stcSpinVar.nRealSpinIndex);
				stcSpinVar.nRealSpinIndex = nPreviousIndex;
				setRealSpinSymbolSprite(stcSpinVar.nRealSpinIndex, false);
				
				Vector3 tmpPos = baseLocalPosition;
				tmpPos.y -= clipoffset.y - uipanel.GetViewSize().y;
				gameObject.transform.localPosition = tmpPos;
				Vector2 tmpoffset = Vector2.zero;
				tmpoffset.y += clipoffset.y - uipanel.GetViewSize().y;
				uipanel.clipOffset = tmpoffset;
				
				bSpeedToChange = true;
			}
		}
        
		// The step itself applies on every call, moving position and clip offset in opposite
		// directions as setFakeSpinStopSoonScroll does.
		Vector3 tmppos = gameObject.transform.localPosition;
		tmppos.y -= nSpeedGap;
		gameObject.transform.localPosition = tmppos;
		Vector2 tmp = uipanel.clipOffset;
		tmp.y += nSpeedGap;
		uipanel.clipOffset = tmp;
		// True only when a row was recycled during this call.
		return bSpeedToChange;
    }
    //---------------------------------
    public void setRealSpinResultSymbol(int result_symbol_index, int nSetAutoStopCnt)
    {
		// Follows the same rules as setFakeSpinResultSymbol, but checks the index against the
		// real-spin list.
		if (stcSpinVar.nState != (int)enumSpinState.RunFakeSpin )
        {
			Debug.LogError("setRealSpinResultSymbol error !!!");
			return;
		}
		
		if (result_symbol_index <= 0 || result_symbol_index >= conRealSpinSymbolListSpriteName.ToArray().Length)
        {
			Debug.LogError("setRealSpinResultSymbol para error !!!");
			return;
		}
		
		stcSpinVar.bGetResultFlag = true;
		stcSpinVar.nRealSpinResultIndex = result_symbol_index;
		stcSpinVar.nDelayBCnt = nSetAutoStopCnt;
    }
    //---------------------------------
    private void PutResultSymbolInScroll(int result_symbol_index)
    {
		// Slot 4 gets the result, and slot 3 gets a random nonzero symbol whose name differs from
		// slots 4 and 2. Such a name must exist among indices from 1 up, or the loop cannot end.
		ctrlReelScript[CENTER_SYMBOL_INDEX + 2].spriteName = conRealSpinSymbolListSpriteName[result_symbol_index];
		
		int nIndex = 0;
		while (true)
        {
			nIndex = Random.Range(0,conRealSpinSymbolListSpriteName.ToArray().Length);
			if (nIndex == 0)
            {
				continue;
			}
			
			if (ctrlReelScript[CENTER_SYMBOL_INDEX+2].spriteName.CompareTo(conRealSpinSymbolListSpriteName[nIndex]) == 0)
            {
				continue;
			}
			
			if (ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName.CompareTo(conRealSpinSymbolListSpriteName[nIndex]) == 0)
            {
				continue;
			}
		
			ctrlReelScript[CENTER_SYMBOL_INDEX+1].spriteName = conRealSpinSymbolListSpriteName[nIndex];			
			break;
		}
	}
    //---------------------------------
	public bool bIsFakeSpinStopReel()
    {	
		// Reports a normal stop once. It returns true on the first call after
		// nTouchSoundForReelStop becomes 1 with bDirectStop clear, then moves the flag to 2 so
		// later calls return false.
		if (!stcSpinVar.bDirectStop && stcSpinVar.nTouchSoundForReelStop == 1)
        {
			stcSpinVar.nTouchSoundForReelStop = 2;
			return true;
		}
		return false;
	}
	public bool bIsFakeSpinDirectStopReel() 
	{	
		// The same one-shot report, but only while bDirectStop is set. Both methods share the
		// flag, so whichever matches first consumes it.
		if (stcSpinVar.bDirectStop && stcSpinVar.nTouchSoundForReelStop == 1)
        {	
			stcSpinVar.nTouchSoundForReelStop = 2;
			return true;
		}
		return false;
	}
    //---------------------------------
    public void setBonusSymbolEftShowActive(bool bFlag)
    {
        // The bonus animation replaces the normal sprites while shown, and hiding it shows them
        // again.
        ctrlBonusSymbolEft.gameObject.SetActive(bFlag);
        if (bFlag)
        {
            setNormalSymbolShowActive(false);
			ctrlBonusSymbolEft.Play();
        } 
        else 
        {
			setNormalSymbolShowActive(true);
		}
    }
    //---------------------------------
    public bool getBonusSymbolEftFinish()
    {
        // Counts as finished when the effect is hidden or its animation is no longer playing.
        if (!ctrlBonusSymbolEft.gameObject.active)
        {
            return true;
        }

        return !ctrlBonusSymbolEft.isPlaying;
    }
    //---------------------------------
    public void setWildSymbolEftShowActive(bool bFlag)
    {
        ctrlWildSymbolEft.gameObject.SetActive(bFlag);
        if (bFlag)
        {
            setNormalSymbolShowActive(false);
			// Unlike the bonus effect, the wild effect is rewound before each play.
			ctrlWildSymbolEft.ResetToBeginning();
			ctrlWildSymbolEft.Play();
        } 
        else 
        {
			setNormalSymbolShowActive(true);
		}
    }
    //---------------------------------
    private bool bCheckIsChangeHitSymbolSpriteName()
    {
        // True only when the center sprite name equals this one literal name.
        if (ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName.CompareTo("NormalSymbol_08") == 0)
        {
            return true;
        }
        return false;
    }
    //---------------------------------
    public void setNormalSymbolToHitSymbolSpriteName()
    {
        // conAllSymbolSpriteName and conAllHitSymbolSpriteName are matched by index, so the hit
        // list needs a name at each index of the normal list. A center name missing from the
        // normal list logs an error and changes nothing.
        int nIndex = -1;
        
        for (int i=0 ; i<conAllSymbolSpriteName.ToArray().Length ; i++)
        {
            if (ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName.CompareTo(conAllSymbolSpriteName[i]) == 0)
            {
                nIndex = i;
                break;
            }
        }
        if (nIndex == -1)
        {
            Debug.LogError("nIndex == -1 , Error !!! " + ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName);
            return;
        }
        
        ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName = conAllHitSymbolSpriteName[nIndex];
    }
    //---------------------------------
    public void setHitSymbolToNormalSymbolSpriteName()
    {
        // The reverse of the lookup above: finds the center name in the hit list and restores the
        // normal name at the same index.
        int nIndex = -1;
        for (int i=0 ; i<conAllHitSymbolSpriteName.ToArray().Length ; i++)
        {
            if (ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName.CompareTo(conAllHitSymbolSpriteName[i]) == 0)
            {
                nIndex = i;
                break;
            }
        }
        if (nIndex == -1)
        {
            Debug.LogError("nIndex == -1 , Error !!!");
            return;
        }
        
        ctrlReelScript[CENTER_SYMBOL_INDEX].spriteName = conAllSymbolSpriteName[nIndex];
    }
    //---------------------------------

}
