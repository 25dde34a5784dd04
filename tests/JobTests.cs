/*
 * Exercises the example's scenes job by job: each test loads a scene through Scenes.Play, steps
 * frames with held keys through the Frames helpers, then asserts on components looked up by object
 * name. Run steps with a zero mouse delta, Errors collects what those frames write to
 * Console.Error, and QuietEnemyAt loads the stage with the enemy moved and its projectile prefab
 * cleared. Every test begins by loading a scene, and all tests share one world and statics such as
 * Time.timeScale and Cursor. Expected values are written as the arithmetic behind them, using a
 * 0.02 s frame step.
 */
using System;
using System.IO;
using System.Linq;
using ArcadeVP;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Frames;

// The engine stand-in is one process-wide world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Frames
{
    /// <summary>
    /// Only the listed keys are held and the mouse does not move; tests that need mouse motion call
    /// Scenes.Run with a delta themselves.
    /// </summary>
    public static void Run(int frames, params KeyCode[] keys) => Scenes.Run(frames, new Vector2(), keys);

    // What the frames log as errors.
    public static string Errors(Action frames)
    {
        // The finally block puts the real error stream back even when a frame throws, so later
        // tests do not write into this buffer; with no errors the result is an empty string.
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            frames();
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }

    public static T Get<T>(string name) => Scenes.Find(name).GetComponent<T>();

    // The stage, with its enemy moved to the place and firing no shots.
    public static EnemyAI QuietEnemyAt(Vector3 place)
    {
        Scenes.Play("Scene_Stage001");
        EnemyAI enemy = Scenes.Find<EnemyAI>();
        enemy.enemyProjectilePrefab = null;
        enemy.transform.position = place;
        return enemy;
    }
}

/// <summary>
/// One test for each job in shared/JOBS.md, numbered as there, through the example's scenes.
/// </summary>
public class JobTests
{
    [Fact]
    public void Job01_QInTheLobbyStartsTheStage()
    {
        Scenes.Play("Lobby");
        Run(1, KeyCode.Q);
        Assert.Equal("Scene_Stage001", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job02_QOnTheStageGoesBackToTheLobby()
    {
        Scenes.Play("Scene_Stage001");
        Run(1, KeyCode.Q);
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job03_WalkerLooksWithTheMouseWalksAlongThePivotAndJumpsFromTheGround()
    {
        Scenes.Play("Lobby");
        Transform walker = Scenes.Find("Walker").transform, pivot = Scenes.Find("CameraPivot").transform;
        // Ten frames of mouse delta (3, 0) turn the walker to face +x, then ten of (0, -10) pitch
        // the pivot 45 degrees down, which the next two asserts read as 1 and -0.7071.
        Scenes.Run(10, new Vector2(3, 0));
        Scenes.Run(10, new Vector2(0, -10));
        Run(25, KeyCode.W);
        Assert.Equal(1f, walker.forward.x, 3);
        Assert.Equal(-0.7071f, pivot.forward.y, 3);
        // Movement follows the tilted pivot, whose horizontal part is 0.7071: 24 steps of 0.02 s
        // at speed 5 give 24 × 0.02 × 5 × 0.7071 ≈ 1.70 along x, so one of the 25 W frames is not
        // counted.
        Assert.Equal(24 * 0.02f * 5 * 0.7071f, walker.position.x, 2);
        Assert.Equal(0f, walker.position.z, 3);
        Animator animator = walker.GetComponent<Animator>();
        Assert.Equal(5f, animator.values["Speed"]);
        Run(1, KeyCode.W, KeyCode.D);
        // Adding D to W gives a -z velocity of 5 × 0.7071 ≈ -3.54, which is a speed of 5 along the
        // normalised diagonal.
        Assert.Equal(-5 * 0.7071f, walker.GetComponent<Rigidbody>().velocity.z, 2);
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        Run(1, KeyCode.Space);
        Assert.Equal(5f, walker.GetComponent<Rigidbody>().velocity.y, 3);
        Assert.Equal(true, animator.values["IsJumping"]);
    }

    [Fact]
    public void Job04_BoxJumpsOnEveryPressInTheAirToo()
    {
        Scenes.Play("Lobby");
        Rigidbody box = Get<Rigidbody>("JumpBox");
        Run(1, KeyCode.Space);
        Assert.Equal(5f, box.velocity.y, 3);
        Run(1, KeyCode.Space);
        // The second press comes while the box is airborne and adds another 5, so after one
        // gravity step the velocity is 5 + 5 - 9.81 × 0.02 ≈ 9.804.
        Assert.Equal(10f - 9.81f * 0.02f, box.velocity.y, 3);
    }

    [Fact]
    public void Job05_BikeTeamDrivesAlongTheBikesRightAxisAndTurns()
    {
        Scenes.Play("Scene_Stage001");
        MotorcycleGroupController team = Scenes.Find<MotorcycleGroupController>();
        Transform bike = team.motorcycles[3];
        Vector3 start = bike.position;
        Run(50, KeyCode.W);
        Assert.Equal(10f, team.GetCurrentSpeed(), 3);
        // Speed rises 0.2 a frame and reaches 10 on frame 50, so the bike covers 0.02 × 0.2 × (1 +
        // 2 + … + 50) = 0.02 × 0.2 × 1275 = 5.1 along z while x stays put.
        Assert.Equal(0.02f * 0.2f * 50 * 51 / 2, bike.position.z - start.z, 3);
        Assert.Equal(start.x, bike.position.x, 3);
        Run(45, KeyCode.D);
        Assert.Equal(1f, bike.right.x, 3);
    }

    [Fact]
    public void Job06_HudShowsTheBikeTeamSpeed()
    {
        Scenes.Play("Scene_Stage001");
        Run(50, KeyCode.W);
        Assert.Equal("Speed: 10 km/h", Get<TextMeshProUGUI>("HUDSpeedDisplay").text);
    }

    [Fact]
    public void Job07_ChariotIsMadeHeavyAndFollowsTheBikes()
    {
        Scenes.Play("Scene_Stage001");
        Transform chariot = Scenes.Find("Chariot").transform;
        // No key is held; the expected z of 4 + 20 × 0.1 = 6 is a drift of 0.1 a frame from z 4.
        Run(20);
        Assert.Equal(300f, chariot.GetComponent<Rigidbody>().mass);
        Assert.Equal(4f + 20 * 0.1f, chariot.position.z, 2);
        Assert.True(chariot.forward.x < -0.5f);
    }

    [Fact]
    public void Job08_TetherBonesAreChainedToTheirParentAndSprungToTheirBike()
    {
        Scenes.Play("Scene_Stage001");
        Run(1);
        // Every object is scanned for a TetherController; the stage must hold exactly four, and
        // each one gets the same joint settings.
        TetherController[] bones = Engine.objects.Select(o => o.GetComponent<TetherController>()).Where(t => t != null).ToArray();
        Assert.Equal(4, bones.Length);
        foreach (TetherController bone in bones)
        {
            ConfigurableJoint chain = bone.GetComponent<ConfigurableJoint>();
            SpringJoint spring = bone.GetComponent<SpringJoint>();
            Assert.NotNull(bone.GetComponent<Rigidbody>());
            Assert.Same(bone.transform.parent.GetComponent<Rigidbody>(), chain.connectedBody);
            Assert.Equal((ConfigurableJointMotion.Limited, ConfigurableJointMotion.Locked), (chain.zMotion, chain.angularYMotion));
            Assert.Same(bone.motorcycle.GetComponent<Rigidbody>(), spring.connectedBody);
            Assert.Equal((700f, 200f, 0f, 1.5f, false), (spring.spring, spring.damper, spring.minDistance, spring.maxDistance, spring.autoConfigureConnectedAnchor));
            Assert.Equal(Vector3.zero, spring.connectedAnchor);
        }
        // A bone that starts before its parent bone is chained all the same.
        Scenes.Play("Scene_Stage001");
        Scenes.Find("TetherBone1").transform.parent = Scenes.Find("TetherBone2").transform;
        Run(1);
        Assert.Same(Get<Rigidbody>("TetherBone2"), Get<ConfigurableJoint>("TetherBone1").connectedBody);
    }

    [Fact]
    public void Job09_TetherMasterFollowsTheChariot()
    {
        Scenes.Play("Scene_Stage001");
        Transform master = Scenes.Find("TetherMaster").transform, chariot = Scenes.Find("Chariot").transform;
        Run(50);
        Assert.InRange(chariot.position.z - master.position.z, 0f, 0.5f);
    }

    [Fact]
    public void Job10_HudShowsThePlayerChariotSpeedInKmh()
    {
        Scenes.Play("Scene_Stage001");
        Run(50, KeyCode.W);
        // 36 km/h is 10 m/s × 3.6, shown without the Speed: prefix that the bike HUD uses.
        Assert.Equal("36 km/h", Get<TextMeshProUGUI>("SpeedHUD").text);
    }

    [Fact]
    public void Job11_EnemyChasesFiresAndDiesOfItsWounds()
    {
        Scenes.Play("Scene_Stage001");
        EnemyAI enemy = Scenes.Find<EnemyAI>();
        Rigidbody body = enemy.GetComponent<Rigidbody>();
        Run(20);
        Assert.Equal(10f, body.velocity.z, 0);
        Assert.NotEqual(0f, body.velocity.x);
        Assert.NotNull(Scenes.Find("EnemyShot(Clone)"));
        float speed = body.velocity.z;
        // TakeDamage acts at once, with no frame run: 40 damage leaves 60 health and cuts the z
        // velocity by 50.
        enemy.TakeDamage(40);
        Assert.Equal(60f, enemy.GetCurrentHealth());
        Assert.Equal(speed - 50f, body.velocity.z, 3);
        enemy.TakeDamage(60);
        Run(1);
        // Comparing with == uses Unity's overloaded equality, under which a destroyed object
        // compares equal to null; Assert.Null would not see the destruction.
        Assert.True(enemy == null);
    }

    [Fact]
    public void Job12_HealthBarFollowsTheEnemy()
    {
        Scenes.Play("Scene_Stage001");
        Run(1);
        Scenes.Find<EnemyAI>().TakeDamage(30);
        Run(1);
        Slider bar = Get<Slider>("EnemyHealthHUD");
        Assert.Equal((100f, 70f), (bar.maxValue, bar.value));
    }

    [Fact]
    public void Job13_EnemyShotSlowsThePlayerAndExplodes()
    {
        Scenes.Play("Scene_Stage001");
        Run(35);
        Assert.Null(Scenes.Find("EnemyShot(Clone)"));
        Assert.NotNull(Scenes.Find("Explosion(Clone)"));
        Run(60, KeyCode.W);
        Assert.Equal(10f, Get<ArcadeVehicleController>("PlayerCar").carVelocity.magnitude, 3);
    }

    [Fact]
    public void Job14_MeleeHurtsTheEnemyAheadAndThrowsASpear()
    {
        EnemyAI enemy = QuietEnemyAt(new Vector3(0, 1, -15));
        Run(20, KeyCode.W);
        Transform car = Scenes.Find("PlayerCar").transform;
        enemy.transform.position = car.position + new Vector3(0, 0.5f, 8.5f);
        Run(1, KeyCode.F);
        Assert.Equal(70f, enemy.GetCurrentHealth());
        GameObject spear = Scenes.Find("Spear(Clone)");
        Assert.Equal(Vector3.one * 5, spear.transform.localScale);
        Assert.Equal(car.GetComponent<Rigidbody>().velocity, spear.GetComponent<Rigidbody>().velocity);
        // Counting the F frame, the spear survives 71 frames and is gone by frame 77.
        Run(70);
        Assert.False(spear == null);
        Run(6);
        Assert.True(spear == null);
    }

    [Fact]
    public void Job15_SpearExplodesOnTouchHurtingTheEnemyDirectlyAndAround()
    {
        EnemyAI enemy = QuietEnemyAt(new Vector3(0, 1, 5.5f));
        Run(1, KeyCode.F);
        Run(1);
        // The expected 30 is 100 less three hits: 30 from the melee, as in Job14, then 25 and 15
        // once the spear touches on the next frame.
        Assert.Equal(100f - 30 - 25 - 15, enemy.GetCurrentHealth());
        Assert.Null(Scenes.Find("Spear(Clone)"));
        Assert.Equal(Vector3.one * 6, Scenes.Find("Explosion(Clone)").transform.localScale);
        Run(101);
        Assert.Null(Scenes.Find("Explosion(Clone)"));
    }

    [Fact]
    public void Job16_EscapePausesAndResumesAndTheButtonsWork()
    {
        Scenes.Play("Scene_Stage001");
        GameObject panel = Scenes.Find("PauseMenuPanel");
        // Escape toggles the pause: the first press sets timeScale to 0 and shows the panel, and
        // the second restores 1 and hides it.
        Run(1, KeyCode.Escape);
        Assert.Equal((0f, true), (Time.timeScale, panel.activeSelf));
        Run(1, KeyCode.Escape);
        Assert.Equal((1f, false), (Time.timeScale, panel.activeSelf));
        Run(1, KeyCode.Escape);
        Scenes.Find<PauseMenu>().Resume();
        Assert.Equal((1f, false), (Time.timeScale, panel.activeSelf));
        Scenes.Find<PauseMenu>().ExitGame();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Job17_CountdownRunsDownAndReloadsTheSceneAtZero()
    {
        Scenes.Play("Scene_Stage001");
        TimerHUD timer = Scenes.Find<TimerHUD>();
        // At 0.02 s a frame, 500 frames are 10 s and leave the slider at 50; 2501 more make 3001
        // frames, or 60.02 s, just past zero, so the scene has reloaded and the old timer is
        // destroyed.
        Run(500);
        Assert.Equal(50f, Get<Slider>("TimerHUD").value, 2);
        Run(2501);
        Assert.True(timer == null);
        Assert.Equal("Scene_Stage001", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job18_CrosshairIsDrawnCentredOnTheMouse()
    {
        Scenes.Play("Scene_Stage001");
        Event.current.mousePosition = new Vector2(100, 200);
        Run(1);
        (Rect rect, Texture texture) = Assert.Single(GUI.drawn);
        // A 50 × 50 rect centred on the mouse at (100, 200) starts at (100 - 25, 200 - 25) = (75,
        // 175).
        Assert.Equal((75f, 175f, 50f, 50f), (rect.x, rect.y, rect.width, rect.height));
        Assert.Same(Scenes.Find<CrosshairManager>().crosshairTexture, texture);
        Assert.Equal((CursorLockMode.Confined, false), (Cursor.lockState, Cursor.visible));
    }
}
