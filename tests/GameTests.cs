/*
 * Runs xUnit tests that build the example scene and advance it frame by frame with Host.Run,
 * pressing keys and buttons in between. The constructor resets Host and every static flag the game
 * keeps, because statics such as Player.isDead and RioGamePanel.usedLifeNum outlive each test's
 * objects. Enter starts the first level. Put, Trigger and Prop place configured objects inside
 * that level. Touch moves the player away and back, so enter callbacks fire again on every call.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scene of the example, played on the stand-in engine; the engine is one for all, so tests run one at a time.
public class GameTests
{
    GameController game;
    CatRioUIManager ui;
    Player player;
    Transform level;

    public GameTests()
    {
        // Reset runs before Build, so objects from the previous test are gone before the new scene
        // is made.
        Host.Reset();
        // These statics belong to their classes, not to the rebuilt objects, so each test clears
        // them itself.
        Player.isDead = Player.isFinish = FollowCamera.isLock = false;
        RioGamePanel.usedLifeNum = 0;
        game = RioScene.Build();
        ui = game.canvas.GetComponent<CatRioUIManager>();
        player = game.player;
    }

    void Enter()
    {
        // One frame lets the new components start before the next-level button is pressed.
        Host.Run(1);
        ui.NextLevel();
        // The tests rely on 40 frames being enough for the level to be built and the player placed
        // before currentLevelObj is read.
        Host.Run(40);
        level = game.currentLevelObj.transform;
    }

    GameObject Put(string name, float x, float y, params Type[] components)
    {
        // New objects are 1x1 boxes parented to the current level, so they are destroyed along
        // with it when the level reloads.
        return RioScene.Box(name, level, new Vector3(x, y), new Vector2(1, 1), components);
    }

    EnemyTrigger Trigger(EnemyTrigger.TriggerType type, float x, Transform target = null)
    {
        // At y -1.6 the trigger is level with a player standing on the platform.
        GameObject go = Put("Trigger", x, -1.6f, typeof(EnemyTrigger));
        go.GetComponent<Collider2D>().isTrigger = true;
        EnemyTrigger trigger = go.GetComponent<EnemyTrigger>();
        trigger.triggerType = type;
        trigger.target = target;
        return trigger;
    }

    // The player leaves, then walks into what is at that place.
    void Touch(Component thing, float dx = 0)
    {
        // At x -9 the player is clear of any placed object. The frame there lets the earlier
        // contact end, so the next move is a fresh enter.
        player.transform.position = new Vector3(-9, -1.6f);
        Host.Run(1);
        // The dx offset lets a test choose which side of the target the player lands on.
        player.transform.position = thing.transform.position + new Vector3(dx, 0);
        Host.Run(1);
    }

    string Text(string path) { return ui.rioGamePanel.transform.Find(path).GetComponent<Text>().text; }

    [Fact]
    public void StartUpReadsTheSavedGameAndTimesLivesUnder15()
    {
        // Saved values are set before the first frames run, so start-up reads them. Ten lives is
        // under 15, so the refill timer runs and starts near 60.
        PlayerPrefs.SetInt("RioLevelId", 2);
        PlayerPrefs.SetInt("RioLife", 10);
        PlayerPrefs.SetInt("RioCoin", 7);
        Host.Run(2);
        Assert.Equal(2, GameController.currentLevelId);
        Assert.Equal(7, game.Coin);
        Assert.True(ui.rioGamePanel.timerTxt.gameObject.activeSelf);
        Assert.InRange(ui.Timer, 59, 60);
    }

    [Fact]
    public void StartUpWithFullLivesStopsTheTimerAndIsTextGoesStraightToTheGame()
    {
        // ISTEXT skips the main panel. With no saved lives, start-up is expected to give 15 lives
        // and no timer.
        game.ISTEXT = true;
        Host.Run(2);
        Assert.Equal(15, game.LifeNum);
        Assert.Equal(0, ui.Timer);
        Assert.False(ui.rioGamePanel.timerTxt.gameObject.activeSelf);
        Assert.False(ui.rioMainPanel.gameObject.activeSelf);
        Assert.Equal("15", ui.rioGamePanel.lifeTxt.text);
    }

    [Fact]
    public void NextLevelMakesTheLevelAndPlacesPlayerAndCamera()
    {
        Enter();
        Assert.Equal("Level(Clone)", game.currentLevelObj.name);
        Assert.Equal("(-6.00, -1.60, 0.00)", player.transform.position.ToString());
        // The camera is expected at x -1, with z kept at -10, once the player is at InitPos.
        Assert.Equal(new Vector3(-1, 0, -10), game.mainCamera.position);
        Assert.Equal((Color)new Color32(155, 180, 255, 255), game.mainCamera.GetComponent<Camera>().backgroundColor);
        Assert.False(ui.rioMainPanel.gameObject.activeSelf);
        Assert.True(ui.rioGamePanel.playPanel.gameObject.activeSelf);
        Assert.Equal("<color=black>x</color> 0", Text("PlayPanel/CoinTxt"));
    }

    [Fact]
    public void ALostLifeComesBackWhenTheTimerEnds()
    {
        Enter();
        game.LifeNum = 14;
        // After 49 frames of a lost life, the timer is expected to show 59.
        Host.Run(49);
        Assert.Equal("59", ui.rioGamePanel.timerTxt.text);
        Assert.Equal("14", ui.rioGamePanel.lifeTxt.text);
        // Setting the timer just above zero lets one frame finish it, and the test then expects
        // the life to come back.
        ui.Timer = 0.01f;
        Host.Run(1);
        Assert.Equal(15, game.LifeNum);
        Assert.Equal("15", ui.rioGamePanel.lifeTxt.text);
        Assert.False(ui.rioGamePanel.timerTxt.gameObject.activeSelf);
    }

    [Fact]
    public void AnEnemyFromTheSideKillsAndTheLevelReloadsAtTheCheckpoint()
    {
        Enter();
        GameObject old = game.currentLevelObj;
        // The checkpoint records the player position (-2,-1.6) and the camera position (3,0).
        // After the reload the test expects the player back at that position and the camera at x
        // 3.
        game.RecordInfo(new Vector3(-2, -1.6f), new Vector2(3, 0));
        // This enemy is level with the player and 0.1 away at its side, so the contact is a side
        // hit and kills the player.
        RioScene.Enemy(level, new Vector3(-4.9f, -1.6f));
        Host.Run(10);
        Assert.True(Player.isDead);
        Assert.Equal(14, game.LifeNum);
        Assert.Equal(1, RioGamePanel.usedLifeNum);
        Assert.Contains(player.playerMng.textMesh.text, game.TauntWords);
        // Sixty frames cover the one-second wait in DeadProcess, so the old level is gone by the
        // time it is checked.
        Host.Run(60);
        Assert.True(old == null);
        Assert.False(Player.isDead);
        Assert.Equal("(-2.00, -1.60, 0.00)", player.transform.position.ToString());
        Assert.Equal(3, game.mainCamera.position.x);
    }

    [Fact]
    public void SteppingOnAnEnemyKillsAButOnlyTellsF()
    {
        Enter();
        GameObject a = RioScene.Enemy(level, new Vector3(-6, -1.6f));
        // The player drops from y 0 onto an enemy centred at -1.6, which is 1.6 below, so the
        // landing counts as a stomp.
        player.transform.position = new Vector3(-6, 0);
        Host.Run(30);
        Assert.True(a == null);
        // A second enemy of the turtle kind at the same spot is only disabled when stomped. It
        // stays in the scene and the player survives.
        GameObject f = Put("EnemyF", -6, -1.6f, typeof(Rigidbody2D), typeof(EnemyB));
        f.tag = "Enemy";
        EnemyB turtle = f.GetComponent<EnemyB>();
        turtle.rigid = f.GetComponent<Rigidbody2D>();
        player.transform.position = new Vector3(-6, 0);
        player.rigid.velocity = Vector2.zero;
        Host.Run(30);
        Assert.False(f == null);
        Assert.False(turtle.enabled);
        Assert.False(Player.isDead);
    }

    [Fact]
    public void DownOnAPipeComesOutAtItsExit()
    {
        Enter();
        GameObject pipe = Put("Pipe", -3, -1.6f, typeof(Conduit));
        RioScene.Add("Top", pipe.transform, new Vector3(-3, -1));
        RioScene.Add("Exit", pipe.transform, new Vector3(20, -3.6f));
        // Landing on the pipe is expected to enable the down key. Pressing it then moves the
        // player to the Exit's x of 20.
        player.transform.position = new Vector3(-3, 0);
        Host.Run(30);
        Assert.True(player.isActiveDown);
        Host.Press(KeyCode.DownArrow);
        Host.Run(40);
        Assert.Equal(20, player.transform.position.x);
        Assert.False(player.isActiveDown);
    }

    [Fact]
    public void CameraAndProgressBarFollowThePlayerUpToTheSide()
    {
        Enter();
        player.transform.position = new Vector3(17, -3.6f);
        Host.Run(2);
        Assert.Equal(22, game.mainCamera.position.x);
        // With the player at x 17, the test expects the camera at 22 and the progress bar 223.5
        // wide, to two places.
        Assert.Equal(223.5f, ui.rioGamePanel.playPanel.Find("SliderImg").GetComponent<RectTransform>().sizeDelta.x, 2);
        player.transform.position = new Vector3(39, -3.6f);
        Host.Run(1);
        Assert.Equal(40, game.mainCamera.position.x);
    }

    [Fact]
    public void TheFlagSlidesThePlayerDownAndWalksHimToTheFinish()
    {
        Enter();
        // The used lives set here are what the finish text is expected to report.
        RioGamePanel.usedLifeNum = 2;
        player.transform.position = new Vector3(28.5f, 1);
        Host.Press(KeyCode.RightArrow);
        Host.Run(20);
        Assert.Equal(29.4f, player.transform.position.x, 3);
        Assert.InRange(player.transform.position.y, -3.5f, 0);
        Host.Run(200);
        Assert.True(Player.isFinish);
        Assert.Contains("共消耗了 2生命", Text("FinishPanel/Panel/Txt"));
        // The finish is expected to have saved the next level id 2 under "RioLevelId".
        Assert.Equal(2, PlayerPrefs.GetInt("RioLevelId"));
    }

    [Fact]
    public void ContinueLoadsTheNextLevelAndReturnGoesToTheMainPanel()
    {
        Enter();
        GameObject first = game.currentLevelObj;
        // The level id is set by hand, so Continue loads with that id.
        GameController.currentLevelId = 2;
        ui.rioGamePanel.ContinueBtnClick();
        Host.Run(40);
        Assert.True(first == null);
        Assert.Equal("(-6.00, -1.60, 0.00)", player.transform.position.ToString());
        ui.rioGamePanel.ComeBackMainPanelClick();
        Host.Run(40);
        Assert.True(game.currentLevelObj == null);
        Assert.Equal(new Vector3(0, 0, -10), game.mainCamera.position);
        Assert.True(ui.rioMainPanel.gameObject.activeSelf);
        Assert.False(ui.rioGamePanel.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTheGameUntilContinueOrHome()
    {
        Enter();
        // While paused, holding RightArrow for 10 frames is expected to leave the player at -6.
        // After continuing, it moves.
        ui.rioGamePanel.PauseBtnClick();
        Host.Press(KeyCode.RightArrow);
        Host.Run(10);
        Assert.Equal(-6, player.transform.position.x);
        ui.rioGamePanel.PauseContinueBtnClick();
        Host.Run(10);
        Assert.True(player.transform.position.x > -6);
        ui.rioGamePanel.PauseBtnClick();
        ui.rioGamePanel.PauseHomeBtnClick();
        Host.Run(40);
        // Going home from pause is expected to set time back to normal speed, deactivate the
        // player and show the main panel.
        Assert.Equal(1, Time.timeScale);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(ui.rioMainPanel.gameObject.activeSelf);
    }

    NormalProp Prop(NormalProp.PropType type, float x, bool isTrigger)
    {
        GameObject go = Put("Prop", x, -1.6f, typeof(SpriteRenderer), typeof(NormalProp));
        // isTrigger decides whether the prop is entered like a pickup or stood on like ground.
        go.GetComponent<Collider2D>().isTrigger = isTrigger;
        go.GetComponent<NormalProp>().propType = type;
        return go.GetComponent<NormalProp>();
    }

    [Fact]
    public void TriggersShowWhatTheyHide()
    {
        Enter();
        // The targets sit high at y 3, clear of the player. After one frame, each trigger is
        // expected to have hidden its targets.
        GameObject cat = Put("Cat", 0, 3), a = Put("A", 1, 3), b = Put("B", 2, 3), back = Put("Back", 3, 3);
        EnemyTrigger show = Trigger(EnemyTrigger.TriggerType.触发敌人, -4, cat.transform);
        EnemyTrigger many = Trigger(EnemyTrigger.TriggerType.触发若干敌人, -2);
        many.targets = new[] { a.transform, b.transform };
        EnemyTrigger reverse = Trigger(EnemyTrigger.TriggerType.EnemyC反向触发, 0, back.transform);
        Host.Run(1);
        Assert.False(cat.activeSelf || a.activeSelf || b.activeSelf || back.activeSelf);
        Touch(show);
        Touch(many);
        // The reverse trigger is expected to show its target only when the player arrives 0.3 to
        // the right of its centre, not 0.3 to the left.
        Touch(reverse, -0.3f);
        Assert.False(back.activeSelf);
        Touch(reverse, 0.3f);
        Assert.True(cat.activeSelf && a.activeSelf && b.activeSelf && back.activeSelf);
    }

    [Fact]
    public void TriggersDropABlockAndSendTheYellowWoods()
    {
        Enter();
        GameObject block = Put("Block", -4, 3), wood = Put("Wood", -2, 3, typeof(SpriteRenderer)), wood2 = Put("Wood2", 0, 3);
        EnemyTrigger drop = Trigger(EnemyTrigger.TriggerType.怪物掉落, -4, block.transform);
        drop.endPosY = 0;
        drop.time = 0.5f;
        EnemyTrigger yellow = Trigger(EnemyTrigger.TriggerType.黄色木板, -2, wood.transform);
        yellow.target2 = wood2.transform;
        yellow.endPosX = 5;
        yellow.target2EndPosX = 10;
        yellow.time = 0.5f;
        Host.Run(1);
        Assert.False(wood.GetComponent<SpriteRenderer>().enabled);
        Touch(drop);
        Touch(yellow);
        Assert.True(wood.GetComponent<SpriteRenderer>().enabled);
        Host.Run(30);
        Assert.Equal(0, block.transform.position.y);
        // After 30 frames the block is expected at its end height 0, and the drop trigger and the
        // first wood are expected to be destroyed.
        Assert.True(drop == null && wood == null);
        Assert.InRange(wood2.transform.position.x, 0.01f, 1);
    }

    [Fact]
    public void TheEnemyCatComesAgainOnlyOnceTheLastIsGone()
    {
        Enter();
        GameObject cat = Put("Cat", 0, 3);
        EnemyTrigger trigger = Trigger(EnemyTrigger.TriggerType.触发敌方猫, -4, cat.transform);
        // With two trigger times, a copy of the cat is expected as the trigger's first child after
        // start-up.
        trigger.triggerTimes = 2;
        Host.Run(2);
        Transform copy = trigger.transform.GetChild(0);
        Touch(trigger);
        // A second touch while the first cat still exists is expected to leave the copy hidden.
        // Only after the cat is destroyed does the next touch show the copy.
        Touch(trigger);
        Assert.True(cat.activeSelf);
        Assert.False(copy.gameObject.activeSelf);
        UnityEngine.Object.Destroy(cat);
        Touch(trigger);
        Assert.True(copy.gameObject.activeSelf);
    }

    [Fact]
    public void TriggersWakeTheirEnemies()
    {
        Enter();
        GameObject turtle = Put("EnemyF", 15, -3.6f, typeof(Rigidbody2D), typeof(EnemyB));
        turtle.GetComponent<EnemyB>().rigid = turtle.GetComponent<Rigidbody2D>();
        GameObject faller = RioScene.Enemy(level, new Vector3(17, 0));
        GameObject pole = Put("Pole", 19, 3, typeof(Rigidbody2D), typeof(EnemyPoint));
        pole.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        pole.GetComponent<EnemyPoint>().speed = new Vector2(0, -2);
        EnemyTrigger wakeTurtle = Trigger(EnemyTrigger.TriggerType.乌龟, -4, turtle.transform);
        EnemyTrigger drop = Trigger(EnemyTrigger.TriggerType.掉落敌人, -2);
        drop.downEnemyAs = new[] { faller.GetComponent<EnemyA>() };
        EnemyTrigger deathPole = Trigger(EnemyTrigger.TriggerType.触发死亡旗杆, 0, pole.transform);
        EnemyTrigger enemy = Trigger(EnemyTrigger.TriggerType.敌人, 1);
        enemy.enemyAPos = new Vector3(12, -3.6f);
        // Ten frames before any touch check that every enemy stays put until its trigger fires.
        Host.Run(10);
        Assert.Equal("(15.00, -3.60, 0.00)", turtle.transform.position.ToString());
        Assert.Equal(0, faller.transform.position.y);
        Touch(wakeTurtle);
        Touch(drop);
        Touch(deathPole);
        Touch(enemy);
        Host.Run(10);
        Assert.True(turtle.transform.position.x < 14.9f);
        Assert.True(faller.transform.position.y < 0);
        Assert.True(pole.transform.position.y < 3);
        EnemyA made = level.Find("EnemyA(Clone)").GetComponent<EnemyA>();
        // The enemy made by the 敌人 trigger is expected as a clone under the level, walking left
        // from x 12.
        Assert.True(made.XSpeed < 0 && made.transform.position.x < 12);
    }

    [Fact]
    public void FlowerKillsAndPIconAndStarCoinChangeTheLevel()
    {
        Enter();
        GameObject hide = Put("Hide", 0, 3), show = Put("Show", 1, 3), star = Put("Star", 2, 3), block = Put("Block", 3, 3);
        show.SetActive(false);
        star.SetActive(false);
        NormalProp p = Prop(NormalProp.PropType.P图标, -4, true);
        p.PHideTargets = new[] { hide };
        p.PActiveTargets = new[] { show };
        NormalProp coin = Prop(NormalProp.PropType.生成若干星星的不明金币, -2, true);
        coin.starAs = new[] { star };
        coin.target = block.transform;
        NormalProp flower = Prop(NormalProp.PropType.花, 0, true);
        Host.Run(1);
        Touch(p);
        Touch(coin);
        Assert.True(!hide.activeSelf && show.activeSelf && star.activeSelf && p == null && coin == null);
        // The star coin is expected to move its target block from y 3 to 0.03.
        Assert.Equal(0.03f, block.transform.position.y, 3);
        Touch(flower);
        Assert.True(Player.isDead && flower == null);
        Assert.Equal("啊！好烫啊！", player.playerMng.textMesh.text);
    }

    [Fact]
    public void TheHiddenMusicBlockShootsThePlayerUpToTheSky()
    {
        Enter();
        // The music block's bottom is at y 0.5, above the player's top at -1.1, so the jump
        // reaches it.
        GameObject block = Put("Music", -6, 1, typeof(SpriteRenderer), typeof(NormalProp));
        block.GetComponent<NormalProp>().propType = NormalProp.PropType.隐藏音乐砖块;
        Host.Run(1);
        Assert.False(block.GetComponent<SpriteRenderer>().enabled);
        Host.Press(KeyCode.Space);
        Host.Run(20);
        Assert.True(block.GetComponent<SpriteRenderer>().enabled);
        Assert.True(player.rigid.velocity.y > 19);
        Host.Run(60);
        // After the launch, the test expects the player at x -6.48, the camera fixed at y 34.9 and
        // locked, and control still on.
        Assert.Equal(-6.48f, player.transform.position.x);
        Assert.Equal("(0.00, 34.90, -10.00)", game.mainCamera.position.ToString());
        Assert.True(FollowCamera.isLock && player.isControl);
    }

    [Fact]
    public void BouncyGroundBouncesAndTheSpringShootsThePlayerAway()
    {
        Enter();
        Prop(NormalProp.PropType.弹力地面, 0, false);
        Prop(NormalProp.PropType.弹簧, -3, false);
        // From y -0.4 the player falls onto the bouncy ground centred at -1.6 and is expected to
        // rise above 0.5.
        player.transform.position = new Vector3(0, -0.4f);
        Host.Run(30);
        Assert.True(player.transform.position.y > 0.5f);
        player.transform.position = new Vector3(-3, -0.4f);
        player.rigid.velocity = Vector2.zero;
        Host.Run(15);
        // The spring is expected to make the player Kinematic and move it up at 20, and then to
        // kill it with the player hidden.
        Assert.Equal(RigidbodyType2D.Kinematic, player.rigid.bodyType);
        Assert.Equal(20, player.rigid.velocity.y);
        Host.Run(35);
        Assert.True(Player.isDead);
        Assert.False(player.playerRenderer.enabled);
    }

    [Fact]
    public void BoardsBreakDropAndPushThePlayer()
    {
        Enter();
        GameObject left = Put("Left", -4, 3, typeof(Rigidbody2D)), right = Put("Right", -4, 3, typeof(Rigidbody2D));
        left.SetActive(false);
        right.SetActive(false);
        RioBoard broken = Put("Broken", -4, -1.6f, typeof(RioBoard)).GetComponent<RioBoard>();
        broken.GetComponent<Collider2D>().isTrigger = true;
        broken.board1Targets = new[] { left.GetComponent<Rigidbody2D>(), right.GetComponent<Rigidbody2D>() };
        broken.board1TargetSpeed = new Vector2(2, 3);
        RioBoard falling = Put("Falling", -8, -1, typeof(Rigidbody2D), typeof(RioBoard)).GetComponent<RioBoard>();
        falling.boardType = RioBoard.BoardType.黄板掉落;
        RioBoard green = Put("Green", -1, -1.6f, typeof(RioBoard)).GetComponent<RioBoard>();
        green.boardType = RioBoard.BoardType.绿板向左施加速度;
        green.greenXSpeed = -3;
        Host.Run(1);
        Touch(broken);
        Host.Run(5);
        Assert.True(broken == null && left.activeSelf && right.activeSelf);
        // The broken board's halves are expected to fly apart from x -4, one to each side.
        Assert.True(left.transform.position.x < -4 && right.transform.position.x > -4);
        player.transform.position = new Vector3(-8, 0.5f);
        Host.Run(30);
        Assert.True(falling.transform.position.y < -1.1f);
        player.transform.position = new Vector3(-1, -0.5f);
        Host.Run(10);
        // The green board pushes the player to the left while it stands on it. The push ends 40
        // frames later, with the player past x -2.
        Assert.True(player.isOutForce);
        Host.Run(40);
        Assert.False(player.isOutForce);
        Assert.True(player.transform.position.x < -2);
        Host.Run(250);
        Assert.True(left == null && right == null);
    }

    [Fact]
    public void WoodsMoveAndPhysicsWoodComesBackFromTheOtherEnd()
    {
        // No level is entered, so the woods are built at the root and only the first start-up
        // frame runs.
        Host.Run(1);
        PhysicsWood up = RioScene.Box("Up", null, new Vector3(0, 0), new Vector2(1, 1), typeof(Rigidbody2D), typeof(PhysicsWood)).GetComponent<PhysicsWood>();
        PhysicsWood down = RioScene.Box("Down", null, new Vector3(2, 0), new Vector2(1, 1), typeof(Rigidbody2D), typeof(PhysicsWood)).GetComponent<PhysicsWood>();
        RioYellowWood yellow = RioScene.Box("Yellow", null, new Vector3(4, 0), new Vector2(1, 1), typeof(Rigidbody2D), typeof(RioYellowWood)).GetComponent<RioYellowWood>();
        up.GetComponent<Rigidbody2D>().bodyType = down.GetComponent<Rigidbody2D>().bodyType = yellow.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        up.speed = -5;
        up.targetPosY = 1.05f;
        down.direction = PhysicsWood.Direction.下;
        down.speed = 5;
        down.targetPosY = -1.05f;
        yellow.XSpeed = 2;
        Host.Run(10);
        Assert.Equal(1, up.transform.position.y, 3);
        Assert.Equal(-1, down.transform.position.y, 3);
        // The expected values fit 0.02 seconds per frame: the yellow wood moves 2*10*0.02=0.4,
        // from 4 to 4.4. The wood moving up at speed -5 likewise reaches 1 in ten frames.
        Assert.Equal(4.4f, yellow.transform.position.x, 3);
        Host.Run(1);
        // One more frame moves each wood past its target of ±1.05, and it is expected at the
        // opposite end.
        Assert.Equal(-1.05f, up.transform.position.y, 3);
        Assert.Equal(1.05f, down.transform.position.y, 3);
    }

    [Fact]
    public void SwitchGroundChangesLayerAsThePlayerPassesAboveAndBelow()
    {
        Host.Run(1);
        GameObject ground = RioScene.Box("Switch", null, new Vector3(0, 0), new Vector2(1, 1), typeof(RioSwitchGround));
        // Layer 14 is the starting value. The test expects layer 0 while the player is above the
        // ground and 14 again once the player is below.
        ground.layer = 14;
        player.transform.position = new Vector3(0, 2);
        Host.Run(2);
        Assert.Equal(0, ground.layer);
        player.transform.position = new Vector3(0, -1);
        Host.Run(1);
        Assert.Equal(14, ground.layer);
    }

    [Fact]
    public void MuteVibrationAndEscape()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Host.Run(1);
        // Passing false to the mute control is expected to switch off the camera's AudioListener.
        game.AudioMuteControl(false);
        Assert.False(game.mainCamera.GetComponent<AudioListener>().enabled);
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console output is captured so the vibration lines can be counted, and it is restored
        // before the asserts.
        Console.SetOut(output);
        game.NativeShock(0.2f);
        game.NativeShock(0.2f);
        Host.Run(2);
        game.isVibrator = false;
        game.NativeShock(0.2f);
        Host.Press(KeyCode.Escape);
        Host.Run(1);
        Console.SetOut(console);
        // Splitting on the 200 ms line gives 2 parts, so only one vibration is written. Neither
        // the immediate repeat nor the call after isVibrator is turned off writes one.
        Assert.Equal(2, output.ToString().Split("[振动] 200ms").Length);
        // Escape is expected to reach Application.Quit, which raises the quitting event.
        Assert.True(quit);
    }
}
