/*
 * Unless isLock is set, each LateUpdate keeps the camera 5 units ahead of the player on x, capped
 * at limitXPos, and records the player's progress toward limitXPos.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    /// <summary>
    /// 相机X轴最远位置
    /// </summary>
    public static float limitXPos;
    /// <summary>
    /// 关卡进度 0-1
    /// </summary>
    public static float sliderMapPercent;
    /// <summary>
    /// 是否锁定相机
    /// </summary>
    public static bool isLock;

    void LateUpdate()
    {
        if (isLock)
        {
            return;
        }
        Transform player = GameController.Instance.player.transform;
        Vector3 pos = transform.position;
        pos.x = Mathf.Clamp(player.position.x + 5, float.MinValue, limitXPos);
        transform.position = pos;
        float startX = GameController.Instance.FirstInitPos.x;
        // With start x 0 and limit 100, a player at x 25 gives 0.25; a player behind the start
        // gives 0.
        sliderMapPercent = Mathf.Clamp((player.position.x - startX) / (limitXPos - startX), 0, 1);
    }
}
