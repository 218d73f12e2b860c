/*
 * Each physics step sets horizontal velocity to XSpeed and keeps the vertical velocity, so gravity
 * still applies.
 */
using UnityEngine;

public class RioYellowWood : MonoBehaviour
{
    public float XSpeed;

    private Rigidbody2D rigid;
    private Vector2 speed;
    void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        speed.x = XSpeed;
        speed.y = rigid.velocity.y;
        rigid.velocity = speed;
    }
}
