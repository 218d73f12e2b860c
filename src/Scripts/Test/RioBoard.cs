/*
 * Gives a board one of three reactions to the player, picked by boardType. A trigger entry breaks
 * 黄板断裂 into fragments, a collision lets 黄板掉落 fall, and 绿板向左施加速度 lends the player an outside
 * velocity while touching. The trigger and collision handlers share isGet, so the first contact of
 * either kind consumes it; only the green board clears it on exit.
 */
using UnityEngine;

public class RioBoard : MonoBehaviour
{
    public BoardType boardType;
    public Rigidbody2D[] board1Targets;
    public Vector2 board1TargetSpeed;

    Rigidbody2D rigid;
    Player player;
    private bool isGet;
    public float greenXSpeed;
    public bool isGreen;
    private Vector2 greenSpeed;

    void Start()
    {
        switch (boardType)
        {
            case BoardType.黄板断裂:
                break;
            case BoardType.黄板掉落:
                rigid = GetComponent<Rigidbody2D>();
                // Kinematic until touched, so it holds its position; the first collision switches
                // it to Dynamic and physics takes over.
                rigid.bodyType = RigidbodyType2D.Kinematic;
                break;
            case BoardType.绿板向左施加速度:
                player = GameController.Instance.player;                
                break;
        }
    }

    private void FixedUpdate()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player")&&!isGet)
        {
            isGet = true;
            switch (boardType)
            {
                case BoardType.黄板断裂:
                    for (int i = 0; i < board1Targets.Length; i++)
                    {
                        board1Targets[i].gameObject.SetActive(true);
                        Destroy(board1Targets[i].gameObject,5.0f);
                    }
                    // Needs at least two fragments: the first flies left with its x speed
                    // mirrored, and the second goes right with board1TargetSpeed as given. All
                    // fragments are destroyed after 5 seconds.
                    board1Targets[0].velocity = new Vector2(-board1TargetSpeed.x, board1TargetSpeed.y);
                    board1Targets[1].velocity = board1TargetSpeed;
                    Destroy(this.gameObject);
                    break;
                case BoardType.黄板掉落:
                    break;
                case BoardType.绿板向左施加速度:
                    break;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player")&&!isGet)
        {
            isGet = true;
            switch (boardType)
            {
                case BoardType.黄板断裂:
                    break;
                case BoardType.黄板掉落:
                    GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                    break;
                case BoardType.绿板向左施加速度:
                    greenSpeed.x = greenXSpeed;
                    // The vertical part is the player's velocity at the moment of contact.
                    greenSpeed.y = player.rigid.velocity.y;
                    player.isOutForce = true;
                    player.outForceRigidSpeed = greenSpeed;
                    break;
            }
        }

    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player")&&isGet)
        {
            switch (boardType)
            {
                case BoardType.黄板断裂:
                    break;
                case BoardType.黄板掉落:
                    break;
                case BoardType.绿板向左施加速度:
                    // Clearing isGet lets the next landing apply the speed again.
                    isGet = false;
                    player.isOutForce = false;
                    break;
            }

        }

    }


    public enum BoardType
    {
        黄板断裂,
        黄板掉落,
        绿板向左施加速度,
    }
}
