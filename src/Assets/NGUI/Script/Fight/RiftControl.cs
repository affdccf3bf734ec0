/*
 * Each frame, shows the left rift only while the enemy collision object is active and the right
 * rift only while the monkey collision object is.
 */
using UnityEngine;

// 被打到的一方顯示裂痕: 碰撞光出現時打開同一邊的 Rift
public class RiftControl : MonoBehaviour
{
    void Update()
    {
        FightResourceManager rc = FightResourceManager.Instance;
        // Until the manager exists, neither rift is toggled.
        if (rc == null)
        {
            return;
        }
        rc.GetUIGameObject(FightResourceManager.UIObjectList.LeftRift).SetActive(rc.GetUIGameObject(FightResourceManager.UIObjectList.EnemyCollision).activeSelf);
        rc.GetUIGameObject(FightResourceManager.UIObjectList.RightRift).SetActive(rc.GetUIGameObject(FightResourceManager.UIObjectList.MonkeyCollision).activeSelf);
    }
}
