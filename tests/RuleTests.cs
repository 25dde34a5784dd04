/*
 * Checks the branches behind the job tests with the same Frames helpers. Each test loads a scene,
 * removes or moves one thing (a reference, a tag, a wall or a trigger), runs frames and asserts on
 * what changed or stayed the same. Error paths are matched by a word in the captured Console.Error
 * text, and removal is checked with == so that destroyed objects count as null.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Frames;

/// <summary>
/// The branches and error paths that the jobs rest on, grouped by part.
/// </summary>
public class RuleTests
{
    [Fact]
    public void Walker_DoesNotJumpInTheAir()
    {
        Scenes.Play("Lobby");
        Rigidbody walker = Get<Rigidbody>("Walker");
        Run(1, KeyCode.Space);
        Run(5);
        float rising = walker.velocity.y;
        // Five frames after the jump the walker is still rising, so the second press adds nothing
        // and only one gravity step of 9.81 × 0.02 comes off.
        Run(1, KeyCode.Space);
        Assert.Equal(rising - 9.81f * 0.02f, walker.velocity.y, 3);
    }

    [Fact]
    public void Walker_WithoutACameraPivotLogsAnErrorAndStays()
    {
        Scenes.Play("Lobby");
        Scenes.Find<v_Moving_A>().cameraPivot = null;
        // With the pivot cleared, ten frames of W log an error that names it and leave z at
        // exactly 0.
        Assert.Contains("Camera Pivot", Errors(() => Run(10, KeyCode.W)));
        Assert.Equal(0f, Scenes.Find("Walker").transform.position.z);
    }

    [Fact]
    public void Bikes_ReverseNoFasterThanHalfMaxSpeedAndEaseWithNoKey()
    {
        Scenes.Play("Scene_Stage001");
        MotorcycleGroupController team = Scenes.Find<MotorcycleGroupController>();
        Vector3 start = team.motorcycles[0].position;
        Run(150, KeyCode.S);
        // 150 frames of S cap the reverse speed at 25, which is reported as a positive number
        // while the bike moves to lower z.
        Assert.Equal(25f, team.GetCurrentSpeed());
        Assert.True(team.motorcycles[0].position.z < start.z);
        // Ten frames with no key give 25 × 0.96^10 ≈ 16.62.
        Run(10);
        Assert.Equal(16.62f, team.GetCurrentSpeed(), 2); // eased by 4% a frame
    }

    [Fact]
    public void Chariot_StaysWithFewerThanFourBikes()
    {
        Scenes.Play("Scene_Stage001");
        ChariotController chariot = Scenes.Find<ChariotController>();
        // With only three bikes, the chariot's z stays unchanged over 20 frames.
        chariot.motorcycles = chariot.motorcycles.Take(3).ToArray();
        Vector3 start = chariot.transform.position;
        Run(20);
        Assert.Equal(start.z, chariot.transform.position.z);
    }

    [Fact]
    public void Tether_BoneWhoseBikeHasNoBodyGetsABodyButNoJoints()
    {
        Scenes.Play("Scene_Stage001");
        TetherController bone = Scenes.Find<TetherController>();
        // Wall is used as a bike with no Rigidbody: the bone logs an error but still adds its own
        // body, and neither joint is created.
        bone.motorcycle = Scenes.Find("Wall").transform;
        Assert.Contains("Rigidbody", Errors(() => Run(1)));
        Assert.NotNull(bone.GetComponent<Rigidbody>());
        Assert.Null(bone.GetComponent<ConfigurableJoint>());
        Assert.Null(bone.GetComponent<SpringJoint>());
    }

    [Fact]
    public void Enemy_KeepsBaseSpeedOutOfDetectionRangeAndMaxSpeedInAttackRange()
    {
        Scenes.Play("Scene_Stage001");
        EnemyAI enemy = Scenes.Find<EnemyAI>();
        Rigidbody body = enemy.GetComponent<Rigidbody>();
        Transform car = Scenes.Find("PlayerCar").transform;
        // At x 150 the car is out of detection range, and the enemy holds a z velocity of 5.
        car.position = new Vector3(150, 0.5f, 0);
        Run(150);
        Assert.Equal(5f, body.velocity.z, 1);
        // Moving the car onto the enemy before each of 30 frames keeps it in attack range until
        // the z velocity reaches 30.5.
        for (int i = 0; i < 30; i++)
        {
            car.position = enemy.transform.position;
            Run(1);
        }
        Assert.Equal(30.5f, body.velocity.z, 1);
    }

    [Fact]
    public void Shot_ExplodesOnAWall()
    {
        Scenes.Play("Scene_Stage001");
        Scenes.Find("Wall").transform.position = new Vector3(0, 5, -8);
        Run(20);
        Assert.Null(Scenes.Find("EnemyShot(Clone)"));
        Assert.NotNull(Scenes.Find("Explosion(Clone)"));
    }

    [Fact]
    public void Shot_IsRemovedByTheMeleeTrigger()
    {
        Scenes.Play("Scene_Stage001");
        Scenes.Find("AttackPoint").transform.position = new Vector3(0, 0.6f, -6);
        Run(24);
        Assert.Null(Scenes.Find("EnemyShot(Clone)"));
        Assert.NotNull(Scenes.Find("Explosion(Clone)"));
    }

    [Fact]
    public void Shot_RemovesAProjectileItHits()
    {
        Scenes.Play("Scene_Stage001");
        // A bare object tagged Projectile with a collider, placed on the shot's path, is destroyed
        // along with the shot.
        var thrown = new GameObject("Thrown") { tag = "Projectile" };
        thrown.transform.position = new Vector3(0, 0.7f, -6);
        thrown.AddComponent<BoxCollider>();
        Run(24);
        Assert.True(thrown == null);
        Assert.Null(Scenes.Find("EnemyShot(Clone)"));
    }

    [Fact]
    public void Shot_WithNoPlayerLogsAnErrorAndIsRemoved()
    {
        Scenes.Play("Scene_Stage001");
        Scenes.Find("PlayerCar").tag = "Untagged";
        // Untagging the car leaves the shot with no Player to find; it logs an error and is gone
        // within two frames.
        Assert.Contains("Player", Errors(() => Run(2)));
        Assert.Null(Scenes.Find("EnemyShot(Clone)"));
    }

    [Fact]
    public void Melee_LeavesOutAnEnemyBehindThePlayer()
    {
        EnemyAI enemy = QuietEnemyAt(new Vector3(3, 1, 0));
        Run(1, KeyCode.F);
        Assert.Equal(100f, enemy.GetCurrentHealth());
    }

    [Fact]
    public void Spear_ExplosionLeavesAnEnemyOutsideItsRadiusWhole()
    {
        EnemyAI enemy = QuietEnemyAt(new Vector3(0, 1, 10.5f));
        // The wall at z 5.2 stops the spear short, and its explosion, about 5.3 from the enemy at
        // 10.5, does no damage.
        Scenes.Find("Wall").transform.position = new Vector3(0, 5, 5.2f);
        Run(1, KeyCode.F);
        Run(1);
        Assert.NotNull(Scenes.Find("Explosion(Clone)"));
        Assert.Equal(100f, enemy.GetCurrentHealth());
    }

    [Fact]
    public void SpeedHud_WithoutAPlayerChariotShowsDashesAndLogsAnError()
    {
        Scenes.Play("Scene_Stage001");
        Scenes.Find("ChariotCar").tag = "Untagged";
        Assert.Contains("PlayerChariot", Errors(() => Run(1)));
        Assert.Equal("Speed: -- km/h", Get<TextMeshProUGUI>("SpeedHUD").text);
    }

    [Fact]
    public void Pause_StopsTheCountdown()
    {
        Scenes.Play("Scene_Stage001");
        Slider timer = Get<Slider>("TimerHUD");
        Run(1, KeyCode.Escape);
        // The game is paused on the first frame, and the slider then keeps the same value through
        // 100 frames.
        float paused = timer.value;
        Run(100);
        Assert.Equal(paused, timer.value);
    }

    [Fact]
    public void Pause_RestartGameSetsTheTimeScaleBackAndReloadsTheScene()
    {
        Scenes.Play("Scene_Stage001");
        PauseMenu menu = Scenes.Find<PauseMenu>();
        Run(1, KeyCode.Escape);
        menu.RestartGame();
        Run(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(menu == null);
        // RestartGame restores timeScale 1 and reloads build index 1, which destroys the old menu.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
