using UnityEngine;

// 每個 frame 轉 Speed 度(z 軸)
public class TurnTool : MonoBehaviour
{
    public float Speed;

    void Update()
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, transform.localEulerAngles.z + Speed));
    }
}
