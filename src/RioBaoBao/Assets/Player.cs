/*
 * Drives the player from keys. Update reads the arrows and Space into xSpeed and the jump flags,
 * and FixedUpdate turns them into rigidbody velocity and then checks for ground. A collision with
 * an Enemy-tagged object either bounces the player (a stomp from above) or reports a death to
 * GameController. Entering a Finish-tagged trigger ends the level and saves the next level id.
 * PlayerDead takes a life and restarts after one second, and InitPlayer clears every flag again.
 * isDead and isFinish are static, so all instances share them, and the tests reset them by hand.
 */
using RedScarf.Tools;
using System.Collections;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// 是否死亡
    /// </summary>
    public static bool isDead;
    /// <summary>
    /// 是否过关
    /// </summary>
    public static bool isFinish;

    public Rigidbody2D rigid;
    public SpriteRenderer playerRenderer;
    public PlayerMng playerMng;

    /// <summary>
    /// 移动速度
    /// </summary>
    public float moveSpeed = 5.0f;
    /// <summary>
    /// 跳跃速度
    /// </summary>
    public float jumpSpeed = 8.0f;
    /// <summary>
    /// 最长按住跳跃的时间
    /// </summary>
    public float maxJumpTime = 0.25f;

    /// <summary>
    /// 是否可以操作
    /// </summary>
    public bool isControl = true;
    /// <summary>
    /// 是否碰撞死亡
    /// </summary>
    public bool isCollision;
    /// <summary>
    /// 是否可以按下键
    /// </summary>
    public bool isActiveDown;
    public bool isJump;
    public bool isGround;
    /// <summary>
    /// 跳跃按住的时间
    /// </summary>
    public float jumpTimer;
    /// <summary>
    /// X轴速度
    /// </summary>
    public float xSpeed;
    /// <summary>
    /// 是否受到外力
    /// </summary>
    public bool isOutForce;
    public Vector2 outForceRigidSpeed;
    private RioState state;
    /// <summary>
    /// This single-slot buffer is reused by every ground cast; only the returned count is used.
    /// </summary>
    private RaycastHit2D[] groundHits = new RaycastHit2D[1];

    void Update()
    {
        if (!isControl)
        {
            return;
        }
        // Reset every frame, so releasing both arrows stops the player. If both arrows are held,
        // RightArrow wins because it is checked last.
        xSpeed = 0;
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            xSpeed = -moveSpeed;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            xSpeed = moveSpeed;
        }
        if (xSpeed != 0)
        {
            playerRenderer.flipX = xSpeed < 0;
        }
        // GetKeyDown together with isGround means a jump starts only from ground and only on the
        // frame the key goes down.
        if (Input.GetKeyDown(KeyCode.Space) && isGround)
        {
            SwitchState(RioState.jump);
            isJump = true;
            isGround = false;
            jumpTimer = 0.0f;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) && isActiveDown)
        {
            GameController.EventDispatcher.DispatchEvent("come in conduit", new GameEvent<Conduit> { data = GameController.Instance.conduit });
        }
    }

    void FixedUpdate()
    {
        if (!isControl)
        {
            return;
        }
        Vector2 speed = rigid.velocity;
        // A push from outside adds to the player's own speed. For example, walking right at 5 on a
        // board pushing at -3 gives 2.
        speed.x = isOutForce ? xSpeed + outForceRigidSpeed.x : xSpeed;
        if (isJump)
        {
            jumpTimer += Time.fixedDeltaTime;
            // Holding Space keeps the upward speed until maxJumpTime. At a fixed step of 0.02, the
            // 13th step reaches 0.26 and ends the rise, so letting go early gives a shorter jump.
            if (Input.GetKey(KeyCode.Space) && jumpTimer < maxJumpTime)
            {
                speed.y = jumpSpeed;
            }
            else
            {
                isJump = false;
            }
        }
        rigid.velocity = speed;
        // The ground check casts the collider 0.05 down with an empty filter. It is skipped while
        // rising, so the takeoff frame cannot count as grounded.
        isGround = !isJump && GetComponent<Collider2D>().Cast(new Vector2(0, -1), new ContactFilter2D(), groundHits, 0.05f) > 0;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!collision.gameObject.CompareTag("Enemy") || isDead)
        {
            return;
        }
        Transform enemy = collision.gameObject.transform;
        // A stomp needs the enemy's centre to be more than 0.5 below the player's. For example,
        // player -2.6 against enemy -3.6 gives -3.6 < -3.1, a stomp. A side hit at equal heights
        // is a death.
        if (enemy.position.y < transform.position.y - 0.5f)
        {
            //从上方踩到敌人
            GameController.EventDispatcher.DispatchEvent("step enemy", new GameEvent<Transform> { data = enemy });
            // Keeps the horizontal speed and sets the jump speed, so the player bounces off the
            // stomped enemy.
            rigid.velocity = new Vector2(rigid.velocity.x, jumpSpeed);
        }
        else
        {
            GameController.Instance.PlayerCollisionDead();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The isFinish guard makes the finish run only once, even if the trigger is entered again.
        if (collision.gameObject.CompareTag("Finish") && !isFinish && !isDead)
        {
            Debug.Log("到达终点");
            isFinish = true;
            rigid.velocity = Vector2.zero;
            GameController.currentLevelId++;
            // "RioLevelId" is the key the start-up test reads back as the current level.
            PlayerPrefs.SetInt("RioLevelId", GameController.currentLevelId);
            CatRioUIManager.Instance.rioGamePanel.FinishPanel();
        }
    }

    /// <summary>
    /// 玩家死亡
    /// </summary>
    public void PlayerDead()
    {
        // The guard keeps repeated hits from taking more than one life per death.
        if (isDead)
        {
            return;
        }
        Debug.Log("玩家死亡");
        isDead = true;
        isControl = false;
        GameController.Instance.LifeNum--;
        RioGamePanel.usedLifeNum++;
        playerMng.DisplayTextMesh(GameController.Instance.GetTauntWords());
        GameController.Instance.NativeShock(0.5f);
        // For a collision death the collider is switched off and the player is thrown up, so it
        // falls through the level.
        if (isCollision)
        {
            DisplayCollider(false);
            rigid.velocity = new Vector2(0, jumpSpeed);
        }
        StartCoroutine(DeadProcess());
    }

    IEnumerator DeadProcess()
    {
        yield return new WaitForSeconds(1.0f);
        // DeadProcess waits one second of scaled time before the level restarts.
        GameController.Instance.ReStart();
    }

    /// <summary>
    /// 初始化玩家
    /// </summary>
    public void InitPlayer()
    {
        // The static flags are cleared here too, so other code that checks isDead or isFinish sees
        // a live player again.
        isDead = false;
        isFinish = false;
        isCollision = false;
        isControl = true;
        isJump = false;
        isOutForce = false;
        xSpeed = 0;
        rigid.velocity = Vector2.zero;
        // Sets the body back to Dynamic in case an earlier effect, such as the spring, left it
        // Kinematic.
        DisplayRigidbody(RigidbodyType2D.Dynamic);
        DisplayCollider(true);
        playerRenderer.enabled = true;
        SwitchState(RioState.idle);
    }

    /// <summary>
    /// 初始化玩家到指定位置
    /// </summary>
    public void InitPlayer(Vector3 pos)
    {
        InitPlayer();
        // The position is set after the reset, so the stopped velocity and the enabled collider
        // apply at the new spot.
        transform.position = pos;
    }

    /// <summary>
    /// 关闭物理属性
    /// </summary>
    public void ClosePhysicsAttribute()
    {
        isControl = false;
        DisplayCollider(false);
    }

    public void DisplayRigidbody(RigidbodyType2D type)
    {
        rigid.bodyType = type;
    }

    public void DisplayCollider(bool active)
    {
        GetComponent<Collider2D>().enabled = active;
    }

    public void SwitchState(RioState state)
    {
        this.state = state;
    }
}

/// <summary>
/// 玩家状态
/// </summary>
public enum RioState
{
    idle,
    run,
    jump,
}
