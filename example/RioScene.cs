/*
 * Builds the game's scene in code: a camera, the game controller, the player, a canvas with its
 * panels and texts, an audio object, and a level template and an enemy template registered with
 * Host as prefabs. Build sets the public fields that the components read, so every reference has
 * to be in place before Host runs the first frame. Level and Enemy are made from Box, Box from
 * Add, and Ui adds a RectTransform before its other components.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 场景：Unity 会加载的物体和在场景里设置的字段
/// </summary>
public static class RioScene
{
    public static GameController Build()
    {
        GameObject cam = Add("Main Camera", null, new Vector3(0, 0, -10), typeof(Camera), typeof(AudioListener), typeof(FollowCamera));
        // The MainCamera tag is what Unity's main-camera lookup matches on; the follow script
        // starts disabled.
        cam.tag = "MainCamera";
        cam.GetComponent<FollowCamera>().enabled = false;
        GameController game = Add("GameController", null, new Vector3(0, 0), typeof(GameController)).GetComponent<GameController>();
        // The death taunt is taken from these words; the side-kill test checks that the shown text
        // is one of them.
        game.TauntWords = new[] { "就这？", "再来一次吧！", "猫都比你跳得好。" };

        GameObject player = Box("Player", null, new Vector3(0, 0), new Vector2(1, 1), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(PlayerMng), typeof(Player));
        player.tag = "Player";
        // The player starts inactive, so its Update and physics do not run until it is activated.
        player.SetActive(false);
        game.player = player.GetComponent<Player>();
        game.player.rigid = player.GetComponent<Rigidbody2D>();
        game.player.playerRenderer = player.GetComponent<SpriteRenderer>();
        game.player.playerMng = player.GetComponent<PlayerMng>();
        // The Words text sits one unit above the player's centre and moves with it as a child.
        game.player.playerMng.textMesh = Add("Words", player.transform, new Vector3(0, 1), typeof(TextMesh)).GetComponent<TextMesh>();

        GameObject canvas = Ui("Canvas", null, typeof(Canvas), typeof(CatRioUIManager));
        game.canvas = canvas.GetComponent<Canvas>();
        CatRioUIManager ui = canvas.GetComponent<CatRioUIManager>();
        ui.rioMainPanel = Ui("MainPanel", canvas.transform, typeof(RioMainPanel)).GetComponent<RioMainPanel>();
        GameObject gamePanel = Ui("GamePanel", canvas.transform, typeof(RioGamePanel));
        // Only the main panel starts visible; the game panel and its finish panel start hidden.
        gamePanel.SetActive(false);
        RioGamePanel panel = ui.rioGamePanel = gamePanel.GetComponent<RioGamePanel>();
        panel.lifeTxt = Ui("LifeTxt", gamePanel.transform, typeof(Text)).GetComponent<Text>();
        panel.timerTxt = Ui("TimerTxt", gamePanel.transform, typeof(Text)).GetComponent<Text>();
        // These child names are looked up by path elsewhere ("PlayPanel/CoinTxt", "SliderImg",
        // "FinishPanel/Panel/Txt"), so renaming any of them breaks those Find calls.
        panel.playPanel = (RectTransform)Ui("PlayPanel", gamePanel.transform).transform;
        Ui("PausePanel", panel.playPanel).SetActive(false);
        Ui("SliderImg", panel.playPanel);
        Ui("CoinTxt", panel.playPanel, typeof(Text));
        panel.finishPanel = (RectTransform)Ui("FinishPanel", gamePanel.transform).transform;
        panel.finishPanel.gameObject.SetActive(false);
        Ui("Txt", Ui("Panel", panel.finishPanel).transform, typeof(Text));
        ui.mask = Ui("Mask", canvas.transform);
        ui.mask.SetActive(false);

        Add("Audio", null, new Vector3(0, 0), typeof(AudioSource), typeof(RioAudioManager)).GetComponent<RioAudioManager>().finishClip = new AudioClip { name = "finish" };
        GameObject level = Level();
        Host.AddPrefab(level);
        // Both entries are the same template, so either index builds this one level.
        game.LevelObjs = new[] { level, level };
        // The enemy template is also kept under a resource path. It has no parent and sits at the
        // origin.
        Host.AddPrefab(Enemy(null, new Vector3(0, 0)), "Enemys/EnemyA");
        return game;
    }

    /// <summary>
    /// 一个小关卡：高台上出生，走下来踩敌人，到旗杆过关
    /// </summary>
    static GameObject Level()
    {
        // The root stays at the origin, so the world positions set on its children are also their
        // positions inside the level.
        Transform level = new GameObject("Level").transform;
        Box("Ground", level, new Vector3(20, -5), new Vector2(60, 1.8f));
        // The platform spans x -10..2 and its top is at -2.1. A 1x1 player placed at InitPos
        // (-6,-1.6) has its bottom at -2.1, so it starts standing on the platform.
        Box("Platform", level, new Vector3(-4, -3.1f), new Vector2(12, 2));
        Add("InitPos", level, new Vector3(-6, -1.6f));
        Add("Side", level, new Vector3(40, 0));
        // The enemy is centred at -3.6, so its bottom rests on the ground's top at -5+0.9=-4.1.
        Enemy(level, new Vector3(8, -3.6f));
        // The flag's collider spans y -4..2 and x 29.8..30.2.
        GameObject flag = Box("Flag", level, new Vector3(30, -1), new Vector2(0.4f, 6), typeof(FinishPoint));
        FinishPoint finishPoint = flag.GetComponent<FinishPoint>();
        finishPoint.speedY = 5;
        finishPoint.speedX = 3;
        finishPoint.colliders = new[] { flag.GetComponent<Collider2D>() };
        // The castle is a child of the flag but sits at world (34,-3.1). Its Finish tag is what
        // Player.OnTriggerEnter2D checks. Its trigger starts disabled, so the level cannot be
        // finished until it is enabled.
        GameObject castle = Box("Castle", flag.transform, new Vector3(34, -3.1f), new Vector2(1, 2));
        castle.tag = "Finish";
        finishPoint.finishCollider = castle.GetComponent<Collider2D>();
        finishPoint.finishCollider.isTrigger = true;
        finishPoint.finishCollider.enabled = false;
        return level.gameObject;
    }

    public static GameObject Enemy(Transform parent, Vector3 position)
    {
        GameObject enemy = Box("EnemyA", parent, position, new Vector2(1, 1), typeof(Rigidbody2D), typeof(EnemyA));
        // The Enemy tag is what Player.OnCollisionEnter2D checks before it decides between a stomp
        // and a death.
        enemy.tag = "Enemy";
        enemy.GetComponent<EnemyA>().rigid = enemy.GetComponent<Rigidbody2D>();
        return enemy;
    }

    public static GameObject Box(string name, Transform parent, Vector3 position, Vector2 size, params Type[] components)
    {
        GameObject go = Add(name, parent, position, components);
        // The collider is added after the given components. Scripts that call
        // GetComponent<Collider2D> get this box.
        go.AddComponent<BoxCollider2D>().size = size;
        return go;
    }

    public static GameObject Add(string name, Transform parent, Vector3 position, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // The parent is set before the position, so the position is in world space. A null parent
        // leaves the object at the root.
        go.transform.SetParent(parent);
        go.transform.position = position;
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        // RectTransform is created with the object, so the UI components added next use it.
        GameObject go = Add(name, parent, new Vector3(0, 0), typeof(RectTransform));
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }
}
