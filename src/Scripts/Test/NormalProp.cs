/*
 * Implements level props whose behaviour is chosen by propType. Start caches the collider,
 * renderer or player that the chosen type needs. The contact handlers filter on the Player tag and
 * the isGet flag, then either apply the effect at once or arm isForce or isBounce. FixedUpdate
 * runs those armed phases down in physics steps and then teleports or kills the player. 弹力地面 never
 * sets isGet, so it bounces the player on every contact.
 */
using System.Collections.Generic;
using UnityEngine;
public class NormalProp : MonoBehaviour
{
    public PropType propType;
    Collider2D collider2d;
    SpriteRenderer spriteRenderer;
    public Transform target;
    public GameObject[] starAs;
    public GameObject[] PHideTargets;
    public GameObject[] PActiveTargets;
    protected ContactFilter2D contactFilter;
    /// <summary>
    /// Fixed-size buffer for the spring's Cast, so at most 5 hits are examined per contact.
    /// </summary>
    protected RaycastHit2D[] hitBuffer = new RaycastHit2D[5];
    protected List<RaycastHit2D> hitBufferList = new List<RaycastHit2D>(5);
    /// <summary>
    /// A hit normal must have y below -0.6, pointing clearly downward, to count as the player
    /// landing on top.
    /// </summary>
    protected float minGroundNormalY = 0.6f;
    private Player player;
    private bool isBounce;
    /// <summary>
    /// Both timers count down in fixedDeltaTime and are never reset, so each phase runs at most
    /// once per instance.
    /// </summary>
    private float bounceTime = 0.7f;
    private float forceTime = 0.7f;
    private bool isForce;
    private bool isGet;
    private Vector2 forceSpeed;
    private void Awake()
    {
        
    }
    void Start()
    {
        switch (propType)
        {
            case PropType.花:
                break;
            case PropType.P图标:
                break;
            case PropType.生成若干星星的不明金币:
                break;
            case PropType.隐藏音乐砖块:
                collider2d = GetComponent<Collider2D>();
                spriteRenderer = GetComponent<SpriteRenderer>();
                // The hidden block starts invisible and is revealed when the player hits it.
                spriteRenderer.enabled = false;
                player = GameController.Instance.player;
                break;
            case PropType.弹簧:
                collider2d = GetComponent<Collider2D>();
                player = GameController.Instance.player;
                break;
            case PropType.弹力地面:
                collider2d = GetComponent<Collider2D>();
                player = GameController.Instance.player;
                break;


        }
    }

    protected void FixedUpdate()
    {
        if (isForce)
        {
            // For forceTime seconds the player keeps its own horizontal speed, while vertical
            // speed is pinned at 20 each step, overriding gravity.
            forceSpeed.x = player.xSpeed;
            forceSpeed.y = 20.0f;
            player.rigid.velocity = forceSpeed;
            forceTime -= Time.fixedDeltaTime;
            if (forceTime <= 0)
            {
                isForce = false;
                // When the phase ends, the mask callback moves the player and camera to fixed
                // coordinates and locks the follow camera.
                CatRioUIManager.Instance.DisplayMaskTOCallBack(null, () =>
                {
                    player.InitPlayer(new Vector3(-6.48f, 30.31f, player.transform.position.z));
                    GameController.Instance.mainCamera.position = new Vector3(0.0f, 34.9f, -10.0f);
                    FollowCamera.isLock = true;
                });
            }
        }
        if (isBounce)
        {
            // After 0.7 s of the spring's upward launch, the player is hidden and killed.
            bounceTime -= Time.fixedDeltaTime;
            if (bounceTime<=0)
            {
                isBounce = false;
                player.playerRenderer.enabled = false;
                player.PlayerDead();
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player") && !isGet)
        {
            switch (propType)
            {
                case PropType.花:
                    isGet = true;
                    GameController.Instance.player.PlayerDead();
                    GameController.Instance.player.playerMng.DisplayTextMesh("啊！好烫啊！");
                    Destroy(this.gameObject);
                    break;
                case PropType.P图标:
                    // Deactivates every PHideTargets entry and activates every PActiveTargets
                    // entry, then removes the icon.
                    for (int i = 0; i < PHideTargets.Length; i++)
                    {
                        PHideTargets[i].SetActive(false);
                    }
                    for (int i = 0; i < PActiveTargets.Length; i++)
                    {
                        PActiveTargets[i].SetActive(true);
                    }
                    Destroy(this.gameObject);
                    break;
                case PropType.生成若干星星的不明金币:
                    // Destroy takes effect at the end of the frame, so the stars are still
                    // activated and target is still lowered by 2.97 units after this call.
                    Destroy(this.gameObject);
                    for (int i = 0; i < starAs.Length; i++)
                    {
                        starAs[i].SetActive(true);
                    }

                    target.position = target.position - Vector3.up * 2.97f;
                    break;
                case PropType.隐藏音乐砖块:
                    break;
                case PropType.弹簧:
                    break;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player")&&!isGet)
        {
            switch (propType)
            {
                case PropType.花:
                    isGet = true;
                    break;
                case PropType.P图标:
                    isGet = true;
                    break;
                case PropType.生成若干星星的不明金币:
                    isGet = true;
                    break;
                case PropType.隐藏音乐砖块:
                    isGet = true;
                    spriteRenderer.enabled = true;
                    Debug.Log("碰撞前X轴速度：" + player.xSpeed) ;
                    // The player's physics is switched off, and isForce hands its velocity to
                    // FixedUpdate for the next 0.7 s.
                    player.ClosePhysicsAttribute();
                    isForce = true;
                    break;
                case PropType.弹力地面:
                    // Left false so the ground bounces the player on every contact: jump state, a
                    // reset jump timer and an upward speed of 8.
                    isGet = false;
                    player.SwitchState(RioState.jump);
                    player.isJump = true;
                    player.isGround = false;
                    player.jumpTimer = 0.0f;
                    player.rigid.velocity = new Vector2(player.rigid.velocity.x, 8f);
                    break;
                case PropType.弹簧:
                    // Casts this collider 0.02 units along its up axis. It reacts only to a Player
                    // hit whose normal points down and whose contact point lies below the player's
                    // position, meaning the player came down onto the spring from above.
                    var hitCount =collider2d.Cast(transform.up, contactFilter, hitBuffer, 0.02f);
                    hitBufferList.Clear();
                    for (int i = 0; i < hitCount; i++)
                    {
                        hitBufferList.Add(hitBuffer[i]);
                    }
                    for (int i = 0; i < hitBufferList.Count; i++)
                    {
                        if (hitBufferList[i].collider.gameObject.CompareTag("Player"))
                        {
                            Vector2 n = hitBufferList[i].normal;
                            Debug.Log("法线X:" + n);
                            Debug.DrawRay(hitBufferList[i].point, hitBufferList[i].normal, Color.green, 10f);
                            if (n.y< -minGroundNormalY)
                            {
                                if (hitBufferList[i].point.y<player.transform.position.y)   
                                {
                                    player.isControl = false;
                                    // A kinematic body keeps the upward velocity of 20 without
                                    // gravity, and with its collider off the player passes through
                                    // everything until the bounce timer ends.
                                    player.rigid.bodyType = RigidbodyType2D.Kinematic;
                                    player.DisplayCollider(false);
                                    Debug.Log(player.rigid.velocity.x);
                                    player.rigid.velocity = new Vector2(player.rigid.velocity.x, 20f);
                                    isBounce = true;
                                    isGet = true;
                                    // Returning stops the scan after the first qualifying hit.
                                    return;
                                }
                            }

                        }
                    }
                    break;
            }

        }

    }

    public enum PropType
    {
        花,
        P图标,
        生成若干星星的不明金币,
        隐藏音乐砖块,
        弹簧,
        弹力地面,
    }
}
