using UnityEngine;

/// <summary>
/// 乌龟：像EnemyA一样行走，被踩后缩进龟壳
/// </summary>
public class EnemyB : EnemyA
{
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
