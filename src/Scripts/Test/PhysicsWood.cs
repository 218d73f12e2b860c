/*
 * Moves this body vertically at a constant speed and wraps it around at targetPosY. Awake sets the
 * sign of speed from direction. FixedUpdate steps the body with MovePosition and then checks the
 * limit.
 */
using UnityEngine;
public class PhysicsWood : MonoBehaviour
{
    public Direction direction;
    public float targetPosY;
    public float speed;

    private Rigidbody2D rigid;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody2D>();
        if (direction == Direction.上)
        {
            speed = Mathf.Abs(speed);
        }
        else
        {
            speed = -Mathf.Abs(speed);
        }
    }

    void FixedUpdate()
    {
        rigid.MovePosition(transform.position + Vector3.up * Time.fixedDeltaTime * speed);
        switch (direction)
        {
            case Direction.上:
                if (transform.position.y>targetPosY)
                {
                    // Wraps to the mirrored height: with targetPosY 5, passing above 5 sends the
                    // plank to -5.
                    transform.position = new Vector3(transform.position.x, -targetPosY, transform.position.z);
                }
                break;
            case Direction.下:
                if (transform.position.y < targetPosY)
                {
                    transform.position = new Vector3(transform.position.x, -targetPosY, transform.position.z);
                }
                break;
        }
    }

    public enum Direction
    {
        上,
        下,
    }
}
