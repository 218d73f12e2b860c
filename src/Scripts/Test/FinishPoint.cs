/*
 * Runs the end-of-level pole sequence on the first collision from the Player tag. The listed
 * colliders become triggers, finishCollider is enabled, and the player loses control and is
 * frozen. FinishAnim then slides the player down with DOTween. When the sequence ends, isMove lets
 * FixedUpdate push the player along at speedX until Player.isDead or Player.isFinish is set.
 */
using DG.Tweening;
using UnityEngine;
public class FinishPoint : MonoBehaviour
{
    public float speedY;
    public float speedX;
    public Collider2D[] colliders;
    public Collider2D finishCollider;
    private bool isGet;
    private bool isMove;
    private Player player;

    private void Awake()
    {
    }

    private void Start()
    {

    }

    // Update is called once per frame
    protected void Update()
    {
    }

    protected void FixedUpdate()
    {
        if (!Player.isDead && !Player.isFinish && isMove)
        {
            if (player != null)
            player.rigid.velocity = new Vector2(speedX, player.rigid.velocity.y);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player") && !isGet)
        {
            isGet = true;
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].isTrigger = true;
            }
            finishCollider.enabled = true;
            player = GameController.Instance.player;
            GameController.Instance.player.isControl = false;
            player.rigid.velocity = Vector2.zero;
            player.playerRenderer.flipX = false;
            // A Static body lets the tween move the player without gravity interfering; the
            // slide's completion switches it back to Dynamic.
            player.DisplayRigidbody(RigidbodyType2D.Static);
            FinishAnim(player.transform);
        }
    }

    private void FinishAnim(Transform player)
    {
        RioAudioManager.Instance.PlayFinishAudio();
        player.position = new Vector3(transform.position.x - 0.6f, player.position.y, player.position.z);
        float distance = player.position.y - (-3.6f);
        // The slide ends at y -3.6 and lasts distance / speedY, clamped to 0–1.4 s. Starting at y
        // 2.4 with speedY 5 gives 6 / 5 = 1.2 s.
        float time = distance / speedY;
        time = Mathf.Clamp(time, 0.0f, 1.4f);
        Sequence sequence = DOTween.Sequence();
        sequence.OnUpdate(() =>
        {
            // Dying mid-slide kills the sequence, so its callbacks never run and isMove stays
            // false.
            if (Player.isDead)
            {
                sequence.Kill();
            }
        });
        sequence.Append(player.DOMoveY(-3.6f, time).OnComplete(() =>
            {
                Debug.Log("落到地面，时间:" + time + "碰撞器状态：" + colliders[0].isTrigger.ToString());
                this.player.DisplayCollider(true);
                this.player.DisplayRigidbody(RigidbodyType2D.Dynamic);
            }
            ));
        // Pads the sequence to 1.9 s in total: a 1.2 s slide gets 0.7 s of waiting.
        float finishTime = 1.9f - time;
        sequence.AppendInterval(finishTime);
        sequence.OnComplete(() =>
        {
            isMove = true;
            Debug.Log("开始移动 " + time + "花费时间 " + finishTime + "状态：" + isMove.ToString() + "是否完成：" + Player.isFinish.ToString() + "是否死亡：" + Player.isDead.ToString());
        });
    }

    public void SwitchColliders(bool active)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = active;
        }
    }

}
