/*
 * Keeps a level object dormant until the player enters this trigger, then releases it in the way
 * chosen by triggerType. Init runs from Awake and prepares the inspector-assigned target, targets
 * or downEnemyAs, mostly by hiding them or disabling their scripts. OnTriggerEnter2D reverses that
 * when a collider tagged Player arrives. isGet makes most types fire only once. 触发敌方猫 instead
 * hands out pooled copies one at a time, and EnemyC反向触发 waits for an entry from the right. The
 * helpers at the bottom run DOTween moves or spawn an enemy from Resources.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyTrigger : MonoBehaviour
{
    /// <summary>
    /// Each type reads only some of the fields below; for example, 触发若干敌人 uses targets and 掉落敌人
    /// uses downEnemyAs.
    /// </summary>
    public TriggerType triggerType;
    public Transform target;
    public Transform target2;
    public Transform [] targets;

    /// <summary>
    /// Number of copies pooled for 触发敌方猫. It must be at least 1, because the first entry activates
    /// copy 0.
    /// </summary>
    public int triggerTimes;
    /// <summary>
    /// Index of the next copy that 触发敌方猫 will activate.
    /// </summary>
    private int currentTime;
    private GameObject [] targetCopys;
    public EnemyA[] downEnemyAs;
    public int num;

    public float time;
    public float endPosY;
    public float endPosX;
    public float target2EndPosX;
    public float triggerPosX;

    /// <summary>
    /// Set once the trigger has done its job; every later entry is ignored.
    /// </summary>
    private bool isGet;
    private GameObject enemyA;
    public Vector3 enemyAPos;
    private EnemyB enemyB;

    private void Awake()
    {
        Init();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void Init()
    {
        switch (triggerType)
        {
            case TriggerType.乌龟:
                enemyB = target.GetComponent<EnemyB>();
                // The EnemyB script is disabled so the target stays still until entry re-enables
                // it.
                enemyB.enabled = false;
                break;
            case TriggerType.掉落敌人:
                for (int i = 0; i < downEnemyAs.Length; i++)
                {
                    downEnemyAs[i].enabled = false;
                    // Kinematic bodies ignore gravity, so these enemies hang in place until entry
                    // switches them to Dynamic.
                    downEnemyAs[i].rigid.bodyType = RigidbodyType2D.Kinematic;
                }
                break;
            case TriggerType.敌人:
                // The prefab is loaded once here, relative to a Resources folder, and TriggerEnemy
                // instantiates it.
                enemyA = Resources.Load<GameObject>("Enemys/EnemyA");
                break;
            case TriggerType.黄色木板:
                // Only the renderer is turned off: the plank is invisible, but its object stays
                // active.
                target.GetComponent<SpriteRenderer>().enabled=false;
                break;
            case TriggerType.触发敌人:
                target.gameObject.SetActive(false);
                break;
            case TriggerType.触发敌方猫:
                target.gameObject.SetActive(false);
                // Slot 0 reuses the scene target, and the other slots are clones placed at its
                // position and parented to this trigger. Every slot starts inactive, so
                // triggerTimes 3 yields the target plus two hidden clones.
                targetCopys = new GameObject[triggerTimes];
                for (int i = 0; i < targetCopys.Length; i++)
                {
                    if (i == 0)
                    {
                        targetCopys[i] = target.gameObject;
                    }
                    else
                    {
                        targetCopys[i] = Instantiate(target.gameObject);
                        targetCopys[i].transform.position = target.position;
                        targetCopys[i].transform.SetParent(this.transform);
                    }
                    targetCopys[i].SetActive(false);
                }

                currentTime = 0;
                break;
            case TriggerType.触发死亡旗杆:
                target.GetComponent<EnemyPoint>().enabled = false;
                break;
            case TriggerType.触发若干敌人:
                for (int i = 0; i < targets.Length; i++)
                {
                    targets[i].gameObject.SetActive(false);
                }
                break;
            case TriggerType.EnemyC反向触发:
                target.gameObject.SetActive(false);
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders tagged Player count, and nothing happens once isGet is set.
        if (collision.gameObject.CompareTag("Player")&&!isGet)
        {
            switch (triggerType)
            {
                case TriggerType.无:
                    isGet = true;
                    break;
                case TriggerType.怪物掉落:
                    isGet = true;
                    MonsterDown();
                    break;
                case TriggerType.机器人:
                    isGet = true;
                    break;
                case TriggerType.乌龟:
                    isGet = true;
                    enemyB.enabled = true;
                    break;
                case TriggerType.掉落敌人:
                    isGet = true;
                    for (int i = 0; i < downEnemyAs.Length; i++)
                    {
                        downEnemyAs[i].enabled = true;
                        downEnemyAs[i].rigid.bodyType = RigidbodyType2D.Dynamic;
                    }
                    break;
                case TriggerType.敌人:
                    isGet = true;
                    TriggerEnemy();
                    break;
                case TriggerType.黄色木板:
                    isGet = true;
                    YellowWood();
                    break;
                case TriggerType.触发敌人:
                    isGet = true;
                    target.gameObject.SetActive(true);
                    break;
                case TriggerType.触发敌方猫:
                    // Releases copy 0 on the first entry. Each later copy is released only after
                    // the previous one has been destroyed, because Unity's equality check reports
                    // destroyed objects as null. With 3 copies, an entry while copy 0 still exists
                    // does nothing; once copy 0 is gone, the next entry activates copy 1. After
                    // all copies are used, the next entry sets isGet.
                    if (currentTime == 0)
                    {
                        targetCopys[currentTime].SetActive(true);
                        currentTime++;
                    }
                    else if (currentTime < targetCopys.Length && targetCopys[currentTime - 1] == null)
                    {
                        targetCopys[currentTime].SetActive(true);
                        currentTime++;
                    }
                    else if (currentTime >= targetCopys.Length)
                    {
                        isGet = true;
                        Debug.Log("触发次数已到");
                    }
                    break;
                case TriggerType.触发死亡旗杆:
                    isGet = true;
                    EnemyPoint enemyPoint = target.GetComponent<EnemyPoint>();
                    enemyPoint.enabled = true;
                    enemyPoint.StartMove();
                    break;
                case TriggerType.触发若干敌人:
                    isGet = true;
                    for (int i = 0; i < targets.Length; i++)
                    {
                        targets[i].gameObject.SetActive(true);
                    }
                    break;
                case TriggerType.EnemyC反向触发:
                    // Fires only if the player's x is greater than this trigger's x. An entry from
                    // the left leaves isGet unset, so a later entry can still fire.
                    if (collision.gameObject.transform.position.x > transform.position.x)
                    {
                        isGet = true;
                        target.gameObject.SetActive(true);
                    }
                    break;
            }
        }
    }

    private void MonsterDown()
    {
        // Drops the target linearly to endPosY over time seconds, then destroys this trigger
        // object rather than the target.
        target.DOMoveY(endPosY, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }

    private void YellowWood()
    {
        target.gameObject.SetActive(true);
        target.GetComponent<SpriteRenderer>().enabled = true;
        // Slides the plank to endPosX and destroys it on arrival. The optional target2 then slides
        // to target2EndPosX over a fixed 5 seconds before it is destroyed too.
        target.DOMoveX(endPosX, time).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(target.gameObject);
            if (target2!=null)
            {
                target2.DOMoveX(target2EndPosX, 5.0f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Destroy(target2.gameObject);
                });
            }
        });
    }

    private void TriggerEnemy()
    {
        Debug.Log("+++++");
        EnemyA enemy = Instantiate(enemyA, enemyAPos,Quaternion.identity).GetComponent<EnemyA>();
        // Sends the enemy toward the player: if it spawns right of the player it gets a negative
        // XSpeed, otherwise a positive one. Mathf.Abs keeps the prefab's speed magnitude in both
        // cases.
        if (enemy.transform.position.x>GameController.Instance.player.transform.position.x)
        {
            enemy.XSpeed = Mathf.Abs(enemy.XSpeed) * -1;
        }
        else
        {
            enemy.XSpeed = Mathf.Abs(enemy.XSpeed);
            // This flips the trigger's own scale, not the enemy's; the two-argument Vector3 also
            // sets z to 0.
            this.transform.localScale = new Vector3(-this.transform.localScale.x, this.transform.localScale.y);
        }
        // Parented under the current level object, the enemy is destroyed together with the level.
        enemy.transform.SetParent(GameController.Instance.currentLevelObj.transform);
    }

    public enum TriggerType
    {
        无,
        怪物掉落,
        机器人,
        乌龟,
        掉落敌人,
        敌人,
        黄色木板,
        触发敌人,
        触发敌方猫,
        触发死亡旗杆,
        触发若干敌人,
        EnemyC反向触发,
    }
}
