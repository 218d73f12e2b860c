/*
 * Each physics step sets the horizontal velocity to XSpeed and keeps the current vertical
 * velocity.
 */
using UnityEngine;

public class EnemyA : MonoBehaviour
{
    /// <summary>
    /// X轴速度，负数向左
    /// </summary>
    public float XSpeed = -1.0f;
    public Rigidbody2D rigid;

    protected void FixedUpdate()
    {
        rigid.velocity = new Vector2(XSpeed, rigid.velocity.y);
    }
}
