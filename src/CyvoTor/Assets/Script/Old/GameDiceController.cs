/*
 * Animates the dice sprites: StartRolling zeroes a timer, UpdateRolling shows random faces at a
 * pace set by targetRollingPower, and DiceShowEndAnimation shows the drawn dice.
 */
using UnityEngine;

// 骰盅: 依選的力道搖骰, 開獎時顯示 SicBo_Game_Drawing 的三顆骰子
public class GameDiceController : MonoBehaviour
{
    public UISprite[] DiceSprite = new UISprite[0];
    public int targetRollingPower;

    GameFlow m_GameFlow;
    float m_RollTime;

    public void SetMyGameFlow(GameFlow flow)
    {
        m_GameFlow = flow;
    }

    public void StartRolling()
    {
        m_RollTime = 0f;
    }

    // 力道越大換面越快
    public void UpdateRolling()
    {
        // With power 4 the timer grows five times faster, so faces change about every 0.02 s
        // instead of 0.1 s.
        m_RollTime += Time.deltaTime * (targetRollingPower + 1);
        if (m_RollTime < 0.1f)
            return;
        m_RollTime = 0f;
        for (int i = 0; i < DiceSprite.Length; i++)
            DiceSprite[i].spriteName = "dice_" + Random.Range(1, 7);
    }

    public void DiceShowEndAnimation()
    {
        uint dice = SicBo3D.SicBo3DGameClient.SicBo_Game_Drawing.m_uiDice;
        // Splits the drawn value by its decimal digits: 356 gives faces 3, 5 and 6.
        uint[] face = { dice / 100, dice / 10 % 10, dice % 10 };
        for (int i = 0; i < DiceSprite.Length && i < face.Length; i++)
            DiceSprite[i].spriteName = "dice_" + face[i];
    }
}
