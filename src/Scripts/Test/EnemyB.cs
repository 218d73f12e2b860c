using UnityEngine;

public class EnemyB : MonoBehaviour
{
    /// <summary>
    /// X轴速度，负数向左
    /// </summary>
    public float XSpeed = -1.0f;
    public Rigidbody2D rigid;

    void FixedUpdate()
    {
        rigid.velocity = new Vector2(XSpeed, rigid.velocity.y);
    }

    /// <summary>
    /// 被踩到，缩进龟壳不动
    /// </summary>
    public void StepEnemy()
    {
        Debug.Log("乌龟缩进龟壳");
        enabled = false;
        rigid.velocity = Vector2.zero;
    }
}
