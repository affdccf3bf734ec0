/*
 * Declares the callback signatures used by the buttons and panels. Most take no arguments; the
 * others pass an auto-spin flag, a string key, a bet amount or a spin count.
 */
using UnityEngine;

public delegate void ChangeAutoSpinStateCB(bool bInAutoSpin);
public delegate void CheatItemBtnClickedCB(string sCBKey);
public delegate void FinishRollingCB();
public delegate void HomeBtnClickedCB();
public delegate void InfoBtnClickedCB();
public delegate void NegativeBtnClickedCB();
public delegate void PositiveBtnClickedCB();
public delegate void SpinBtnClickedCB(int iBetMoney);
public delegate void SpinNumberBtnClickedCB(int iSpinNumber);
public delegate void StartBtnClickedCB();
public delegate void TakeBtnClickedCB();
