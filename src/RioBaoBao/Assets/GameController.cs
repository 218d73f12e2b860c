/*
 * Acts as the scene-wide controller for a side-scrolling level game. It stores lives, coins and
 * the current level id in PlayerPrefs, and it builds each level by instantiating a prefab. It
 * places the player and camera from that prefab's "Side" and "InitPos" children. Awake registers
 * handlers for enemy-stomp and conduit events on the static dispatcher, and OnDestroy removes them
 * again. Checkpoints recorded through RecordInfo survive ReLoadLevel, so a restart respawns the
 * player at the last recorded position rather than the level start.
 */
using DG.Tweening;
using RedScarf.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can only use it from Awake onward, and then only if they
    /// run after this one.
    /// </summary>
    public static GameController Instance;
    //事件通知
    public static GameEventDispatcher EventDispatcher = new GameEventDispatcher();
    public static Vector2 screenSize;
    public static float screenDownY;//屏幕底部位置y轴

    /// <summary>
    /// 当前关卡Id
    /// </summary>
    public static int currentLevelId;
    /// <summary>
    /// 生命值
    /// </summary>
    public int LifeNum
    {
        get
        {
            // Defaults to 15 when nothing is saved yet.
            return PlayerPrefs.GetInt("RioLife", 15);
        }
        set
        {
            // Reads the stored value before it is overwritten, so lastLife holds the previous life
            // count for the threshold check below.
            lastLife = LifeNum;
            PlayerPrefs.SetInt("RioLife", value);
            if (lifeAction != null)
            {
                lifeAction();
            }

            // Starts the 60-unit refill timer only when lives cross from full (15 or more) to
            // below 15, for example going from 15 to 14; going from 14 to 13 leaves the running
            // timer alone.
            if (lastLife >= 15 && value < 15)
            {
                Debug.Log("++++++");
                CatRioUIManager.Instance.Timer = 60;
                CatRioUIManager.Instance.TimerActive(true);
            }
            // Stops the timer once lives reach 15 again, but only if it is still running, so
            // repeated sets at full lives don't reset it.
            if (value >= 15 && CatRioUIManager.Instance.Timer != 0)
            {
                Debug.Log("关闭计时" + value);
                CatRioUIManager.Instance.Timer = 0;
                CatRioUIManager.Instance.TimerActive(false);
            }
        }
    }
    private int lastLife;

    public static System.Action lifeAction;
    /// <summary>
    /// 金币数量
    /// </summary>
    public int Coin
    {
        get
        {
            return PlayerPrefs.GetInt("RioCoin", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RioCoin", value);
            if (coinAction != null)
            {
                coinAction();
            }
        }
    }

    public static System.Action coinAction;

    /// <summary>
    /// 关卡物体
    /// </summary>
    public GameObject[] LevelObjs;
    /// <summary>
    /// 嘲讽词
    /// </summary>
    public string[] TauntWords;

    /// <summary>
    /// 当前关卡物体
    /// </summary>
    public GameObject currentLevelObj;
    /// <summary>
    /// 玩家
    /// </summary>
    public Player player;
    /// <summary>
    /// 第一次出生点位置
    /// </summary>
    public Vector3 FirstInitPos;
    /// <summary>
    /// 玩家出生位置
    /// </summary>
    public Vector3 initPos;
    /// <summary>
    /// 相机初始位置
    /// </summary>
    public Vector3 initCamPos;
    /// <summary>
    /// Canvas
    /// </summary>
    public Canvas canvas;
    /// <summary>
    /// 主相机
    /// </summary>
    public Transform mainCamera;
    /// <summary>
    /// 跟踪摄像机
    /// </summary>
    [HideInInspector]
    public FollowCamera followCamera;
    /// <summary>
    /// 相机
    /// </summary>
    private Camera mainCam;
    /// <summary>
    /// 监听器
    /// </summary>
    private AudioListener audioListener;

    /// <summary>
    /// 中转
    /// </summary>
    public Conduit conduit;
    /// <summary>
    /// 是否需要试试游戏加持
    /// </summary>
    public bool ISTEXT;

    /// <summary>
    /// Reads the saved level id (1 on first run) and caches the camera components. The listeners
    /// registered here must match the removals in OnDestroy.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        vibrator = new Vibrator();
        currentLevelId = PlayerPrefs.GetInt("RioLevelId", 1);
        mainCamera = Camera.main.transform;
        mainCam = mainCamera.GetComponent<Camera>();
        audioListener = mainCamera.GetComponent<AudioListener>();
        followCamera = mainCamera.GetComponent<FollowCamera>();
        initCamPos = new Vector3(0, 0, -10);
        Debug.Log(initCamPos);
        EventDispatcher.AddEventListener<GameEvent<Transform>>("step enemy", StepEnemy);
        EventDispatcher.AddEventListener<GameEvent<Conduit>>("come in conduit", ConduitEvent);
    }
    void Start()
    {
        Debug.Log("----初始化----");
        //初始化计时器
        CatRioUIManager.Instance.TimerInit();
        // Assigning the stored values back to themselves runs the setters, so lifeAction and
        // coinAction fire once at start-up to refresh any listeners.
        LifeNum = LifeNum;
        Coin = Coin;
        // Sets the timer state directly from the saved lives, because the setter above only reacts
        // to a change across the 15 threshold.
        if (LifeNum < 15)
        {
            Debug.Log("++++++");
            CatRioUIManager.Instance.Timer = 60;
            CatRioUIManager.Instance.TimerActive(true);
        }
        else
        {
            Debug.Log("初始化-关闭计时");
            //关闭计时
            CatRioUIManager.Instance.Timer = 0;
            CatRioUIManager.Instance.TimerActive(false);
        }
        if (ISTEXT)
        {
            // In ISTEXT mode, the camera's right-hand limit is removed and the panels are switched
            // through InDisplay and Display.
            FollowCamera.limitXPos = float.MaxValue;
            CatRioUIManager.Instance.rioMainPanel.InDisplay();
            CatRioUIManager.Instance.rioGamePanel.Display();
        }
        if (lifeAction != null)
        {
            lifeAction();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    /// <param name="index">关卡Id</param>
    public void LoadLevel(int index)
    {
        if (currentLevelObj != null)
        {
            Destroy(currentLevelObj);
        }
        if (index < LevelObjs.Length)
        {
            currentLevelObj = Instantiate(LevelObjs[index]);
            FollowCamera.limitXPos = currentLevelObj.transform.Find("Side").position.x;
            initPos = currentLevelObj.transform.Find("InitPos").position;
            FirstInitPos = initPos;
            //所有关卡这些处理都是一致的，显示人物，设置相机
            initCamPos = new Vector3(initPos.x + 5, mainCamera.position.y, -10);
            ComingLevel();
        }
        else
        {
            Debug.Log("无更多关卡");
        }
    }

    /// <summary>
    /// 重载关卡
    /// </summary>
    public void ReLoadLevel()
    {
        if (currentLevelObj != null)
        {
            Destroy(currentLevelObj);
        }
        if ((currentLevelId - 1) < LevelObjs.Length)
        {
            currentLevelObj = Instantiate(LevelObjs[currentLevelId - 1]);
            FollowCamera.limitXPos = currentLevelObj.transform.Find("Side").position.x;
            FirstInitPos = currentLevelObj.transform.Find("InitPos").position;
            //所有关卡这些处理都是一致的，显示人物，设置相机
            player.gameObject.SetActive(true);
            player.rigid.velocity = Vector2.zero;
            // Physics is turned off while the player is moved, and turned back on only after
            // InitPlayer, so leftover velocity or collisions cannot act during the teleport.
            player.rigid.simulated = false;
            player.transform.position = initPos;
            Debug.Log(initCamPos);
            switch (currentLevelId)
            {
                // Levels 1, 2 and 4 use the same sky colour and level 3 uses transparent black;
                // any other id keeps the current background.
                case 1:
                    mainCam.backgroundColor = new Color32(155, 180, 255, 255);
                    break;
                case 2:
                    mainCam.backgroundColor = new Color32(155, 180, 255, 255);
                    break;
                case 3:
                    mainCam.backgroundColor = new Color32(0, 0, 0, 0);
                    break;
                case 4:
                    mainCam.backgroundColor = new Color32(155, 180, 255, 255);
                    break;
                default:
                    break;
            }
            mainCamera.position = initCamPos;
            player.InitPlayer();
            player.rigid.simulated = true;
            FollowCamera.isLock = false;
        }
        else
        {
            Debug.Log("无更多关卡");
        }
    }

    /// <summary>
    /// 下一关
    /// </summary>
    public void NextLevel()
    {
        if ((currentLevelId - 1) < LevelObjs.Length)
        {
            LoadLevel(currentLevelId - 1);
            return;
        }
        Debug.Log("没有下一关了");
    }

    /// <summary>
    /// 进入下一关
    /// </summary>
    private void ComingLevel()
    {
        player.gameObject.SetActive(true);
        player.rigid.velocity = Vector2.zero;
        player.rigid.simulated = false;
        player.transform.position = initPos;
        initCamPos.x = Mathf.Clamp(initCamPos.x, float.MinValue, FollowCamera.limitXPos);
        Debug.Log(initCamPos + "---" + FollowCamera.limitXPos);
        switch (currentLevelId)
        {
            case 1:
                mainCam.backgroundColor = new Color32(155, 180, 255, 255);
                break;
            case 2:
                mainCam.backgroundColor = new Color32(155, 180, 255, 255);
                break;
            case 3:
                mainCam.backgroundColor = new Color32(0, 0, 0, 0);
                break;
            case 4:
                mainCam.backgroundColor = new Color32(155, 180, 255, 255);
                break;
            default:
                break;
        }
        mainCamera.position = initCamPos;
        player.InitPlayer();
        player.rigid.simulated = true;
        FollowCamera.isLock = false;
    }

    /// <summary>
    /// 回到起点
    /// </summary>
    public void ReStart()
    {
        ReLoadLevel();
    }

    /// <summary>
    /// 回到相机开始位置
    /// </summary>
    public void ResetCamera()
    {
        mainCamera.position = initCamPos;
    }

    /// <summary>
    /// 记录玩家信息
    /// </summary>
    public void RecordInfo(Vector3 playerPos, Vector2 camPos)
    {
        initPos = playerPos;
        initCamPos = new Vector3(camPos.x, initCamPos.y, initCamPos.z);

    }

    /// <summary>
    /// 玩家碰撞死亡
    /// </summary>
    public void PlayerCollisionDead()
    {
        // The collision flag is set before PlayerDead runs, so it is already in place during the
        // death handling.
        player.isCollision = true;
        player.PlayerDead();
    }

    /// <summary>
    /// 通过踩死怪物
    /// </summary>
    /// <param name="evt"></param>
    public void StepEnemy(GameEvent<Transform> evt)
    {
        Transform trans = evt.data;
        if (trans.name.Contains("F"))
        {
            Debug.Log("踩到EnemyF敌人事件");
            trans.gameObject.SendMessage("StepEnemy");
        }
        else
        {
            Debug.Log("踩死EnemyA敌人事件");
            Destroy(trans.gameObject);
        }
    }

    /// <summary>
    /// 进入管道事件
    /// </summary>
    /// <param name="evt"></param>
    public void ConduitEvent(GameEvent<Conduit> evt)
    {
        // Reads child index 1 of the conduit, so a conduit object needs at least two children for
        // this log line.
        Debug.Log(evt.data.gameObject.name + evt.data.transform.GetChild(1).name);
        evt.data.TriggerConduit();
    }

    /// <summary>
    /// 是否可以操作下按钮
    /// </summary>
    /// <param name="active">需要按下为true 默认为false</param>
    public void DisplayDownButton(bool active)
    {
        // Enables or disables the player's down action; per the parameter docs, true allows it.
        player.isActiveDown = active;
    }

    public void FinishPlayerAnim()
    {
    }

    /// <summary>
    /// 事件清除
    /// </summary>
    private void OnDestroy()
    {
        // Uses the same event names and handler methods as Awake, so exactly those registrations
        // are removed.
        EventDispatcher.RemoveEventListener<GameEvent<Transform>>("step enemy", StepEnemy);
        EventDispatcher.RemoveEventListener<GameEvent<Conduit>>("come in conduit", ConduitEvent);
    }


    /// <summary>
    /// 获取打油词
    /// </summary>
    public string GetTauntWords()
    {
        // Random.Range with ints excludes the upper bound, giving an index from 0 to Length-1; the
        // array needs at least one entry.
        return TauntWords[Random.Range(0,TauntWords.Length)];
    }

    /// <summary>
    /// 设置声音控制
    /// </summary>
    public void AudioMuteControl(bool active)
    {
        // Passing false disables the main camera's AudioListener, muting all game audio.
        audioListener.enabled = active;
    }
    [HideInInspector]
    public bool isVibrator = true;
    private Vibrator vibrator;
    private Coroutine shockCdIns;

    /// <summary>
    /// 原生振动
    /// </summary>
    public void NativeShock(float t)
    {
        if (shockCdIns != null)
        {
            return;
        }
        shockCdIns = StartCoroutine(ShockCdProcess());
        if (!isVibrator)
        {
            return;
        }
        vibrator.vibrate((long)(t * 1000f));
    }

    /// <summary>
    /// Waits a single frame and then clears the handle, so at most one vibration request per frame
    /// gets through NativeShock.
    /// </summary>
    IEnumerator ShockCdProcess()
    {
        yield return null;
        shockCdIns = null;
    }
}
