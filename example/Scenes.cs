/*
 * Builds the game's two scenes in code and lets the host play them. The static constructor
 * registers both builders when Scenes is first touched, by the Play call in Program, so they exist
 * before Engine.Play looks the name up. The builders place objects in world coordinates through
 * Make and give them colliders and bodies through Body, and Run and Find then drive and inspect
 * the live scene.
 */
using System.Linq;
using ArcadeVP;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes built in code, in build order (0 Lobby, 1 Scene_Stage001), and the host's way
/// of playing them. Fields of the scripts keep their defaults; only links and places are set.
/// </summary>
public static class Scenes
{
    static Scenes()
    {
        Engine.AddScene("Lobby", Lobby);
        Engine.AddScene("Scene_Stage001", Stage);
    }

    /// <summary>
    /// The builder runs at once inside Engine.Play, after time, time scale, the quit flag and the
    /// input have been reset.
    /// </summary>
    public static void Play(string scene) => Engine.Play(scene);

    /// <summary>
    /// Holds the keys and moves the mouse by the given amount in each of the frames.
    /// </summary>
    public static void Run(int frames, Vector2 mouse, params KeyCode[] keys)
    {
        // The keys stay held in every frame of the loop, GetKeyDown sees them only in the first
        // frame, and the loop stops early once a script asks to quit.
        Input.Hold(mouse, keys);
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            Engine.Frame();
        }
        // Releases the keys and the mouse so that nothing carries into the next command.
        Input.Hold(new Vector2());
    }

    /// <summary>
    /// Scans scene objects in creation order and returns the first component of type T, or null
    /// when no scene object has one; prefabs are not searched.
    /// </summary>
    public static T Find<T>() => Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged", Transform parent = null)
    {
        var go = new GameObject(name) { tag = tag };
        // The parent is set before the position, so x, y and z are world coordinates: FirePoint at
        // world z -13.5 under Enemy at z -15 ends with local z 1.5.
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static Rigidbody Body(GameObject go, float x, float y, float z)
    {
        go.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
        return go.AddComponent<Rigidbody>();
    }

    /// <summary>
    /// The slab is 1 high with its centre at -0.5, so its top is at y 0, and because it has no
    /// Rigidbody it is the fixed side when bodies are pushed out.
    /// </summary>
    static void Ground(float size) => Make("Ground", 0, -0.5f, 0, "Ground").AddComponent<BoxCollider>().size = new Vector3(size, 1, size);

    static void Lobby()
    {
        Ground(50);
        // At y 1 with a box 2 high, the Walker's bottom rests on the ground's top.
        GameObject walker = Make("Walker", 0, 1, 0);
        Body(walker, 1, 2, 1);
        walker.AddComponent<Animator>();
        walker.AddComponent<s_PC_A>();
        GameObject pivot = Make("CameraPivot", 0, 2.6f, 0, parent: walker.transform);
        Make("Main Camera", 0, 2.6f, -3, "MainCamera", pivot.transform).AddComponent<Camera>();
        walker.AddComponent<v_Moving_A>().cameraPivot = pivot.transform;

        GameObject box = Make("JumpBox", 3, 0.5f, 0);
        Body(box, 1, 1, 1);
        box.AddComponent<v_Jump_A>();
        Make("LobbyManager").AddComponent<s_Manager_Lobby>();
    }

    static void Stage()
    {
        Ground(400);
        Make("Wall", 0, 5, 150, "Wall").AddComponent<BoxCollider>().size = new Vector3(400, 10, 1);
        // One explosion prefab, kept outside the scene, is shared by the Player's spear and the
        // enemy's shot.
        GameObject explosion = Engine.Prefab(new GameObject("Explosion"));

        // The Player vehicle: the enemy chases and shoots it, and it attacks with F.
        GameObject car = Make("PlayerCar", 0, 0.5f, 0, "Player");
        Rigidbody carBody = Body(car, 2, 1, 4);
        car.AddComponent<ArcadeVehicleController>();
        GameObject spear = Engine.Prefab(new GameObject("Spear") { tag = "Projectile" });
        spear.AddComponent<SphereCollider>().radius = 0.2f;
        spear.AddComponent<Rigidbody>().useGravity = false;
        spear.AddComponent<Projectile>().explosionEffectPrefab = explosion;
        // The AttackPoint has no Rigidbody, so its trigger moves with the car's body through the
        // parent chain, and because it shares that body it is never tested against the car's own
        // box. World (0, 2, 4) is 1.5 above and 4 ahead of the car's centre.
        GameObject attackPoint = Make("AttackPoint", 0, 2, 4, "MeleeAttack", car.transform);
        attackPoint.AddComponent<SphereCollider>().isTrigger = true;
        PlayerAttack attack = car.AddComponent<PlayerAttack>();
        attack.attackPoint = attackPoint.transform;
        attack.attackEffectPrefab = spear;
        attack.playerRigidbody = carBody;

        // The enemy chases the Player from behind, firing from its front.
        GameObject enemyObject = Make("Enemy", 0, 1, -15, "Enemy");
        Body(enemyObject, 2, 2, 2);
        GameObject shot = Engine.Prefab(new GameObject("EnemyShot"));
        shot.AddComponent<SphereCollider>().radius = 0.25f;
        shot.AddComponent<Rigidbody>().useGravity = false;
        shot.AddComponent<EnemyProjectile>().explosionEffect = explosion;
        EnemyAI enemy = enemyObject.AddComponent<EnemyAI>();
        enemy.player = car.transform;
        // World z -13.5 is local z 1.5, just past the front face of the enemy's 2-deep box at z
        // -14.
        enemy.firePoint = Make("FirePoint", 0, 1, -13.5f, parent: enemyObject.transform).transform;
        enemy.enemyProjectilePrefab = shot;

        GameObject chariotCar = Make("ChariotCar", -10, 0.5f, 0, "PlayerChariot");
        Body(chariotCar, 2, 1, 4);
        chariotCar.AddComponent<ArcadeVehicleController>();

        // The bike team drives along the bikes' right axis, so the bikes face it: yaw -90 makes it +z.
        var bikes = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // i % 2 picks the column and i / 2 the row: Bike1 is at x 18, z 10, Bike2 at 22, 10,
            // Bike3 at 18, 14 and Bike4 at 22, 14.
            GameObject bike = Make("Bike" + (i + 1), 18 + i % 2 * 4, 0.5f, 10 + i / 2 * 4);
            bike.transform.rotation = Quaternion.Euler(0, -90, 0);
            Body(bike, 1, 1, 1);
            bikes[i] = bike.transform;
        }
        MotorcycleGroupController team = Make("BikeTeam").AddComponent<MotorcycleGroupController>();
        team.motorcycles = bikes;
        GameObject chariot = Make("Chariot", 20, 0.5f, 4);
        Body(chariot, 2, 1, 3);
        chariot.AddComponent<ChariotController>().motorcycles = bikes;

        // The tether master is the parent bone; each bone under it is tied to one bike.
        GameObject master = Make("TetherMaster", 20, 0.5f, 2);
        master.AddComponent<Rigidbody>().useGravity = false;
        master.AddComponent<TetherMasterController>().chariot = chariot.transform;
        for (int i = 0; i < 4; i++)
        {
            // Bone i stands at z 6 + i, from 6 to 9, between the chariot at 4 and the bikes from
            // 10; it has no body of its own, so each bone moves with the master's body.
            GameObject bone = Make("TetherBone" + (i + 1), 20, 0.1f, 6 + i, parent: master.transform);
            bone.AddComponent<SphereCollider>().radius = 0.1f;
            bone.AddComponent<TetherController>().motorcycle = bikes[i];
        }

        GameObject healthHud = Make("EnemyHealthHUD");
        EnemyHealthHUD health = healthHud.AddComponent<EnemyHealthHUD>();
        health.healthBar = healthHud.AddComponent<Slider>();
        health.enemy = enemy;
        GameObject timerHud = Make("TimerHUD");
        timerHud.AddComponent<TimerHUD>().timerBar = timerHud.AddComponent<Slider>();
        GameObject speedHud = Make("SpeedHUD");
        speedHud.AddComponent<SpeedHUD>().speedText = speedHud.AddComponent<TextMeshProUGUI>();
        GameObject teamHud = Make("HUDSpeedDisplay");
        HUDSpeedDisplay display = teamHud.AddComponent<HUDSpeedDisplay>();
        display.motorcycleController = team;
        display.speedText = teamHud.AddComponent<TextMeshProUGUI>();

        GameObject panel = Make("PauseMenuPanel");
        Make("PauseMenu").AddComponent<PauseMenu>().pauseMenuUI = panel;
        Make("Crosshair").AddComponent<CrosshairManager>().crosshairTexture = new Texture2D(32, 32) { name = "crosshair" };
        Make("StageManager").AddComponent<s_Manager_to_Lobby>();
    }
}
