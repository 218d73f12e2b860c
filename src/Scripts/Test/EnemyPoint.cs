using UnityEngine;

public class EnemyPoint : MonoBehaviour
{
    /// <summary>
    /// 死亡旗杆的移动速度
    /// </summary>
    public Vector2 speed;

    /// <summary>
    /// 开始移动
    /// </summary>
    public void StartMove()
    {
        GetComponent<Rigidbody2D>().velocity = speed;
    }
}
