/*
 * Tests the player scripts of a three-player game by driving them through a simulated engine and
 * checking the results. Each test calls Build to create the scene, enables only the components it
 * needs with On, then feeds input with Input.Set, Input.SetAxis and Press. It advances time with
 * Engine.Frame or Engine.Run, then asserts on fields, PlayerPrefs keys, spawned "(Clone)" objects
 * and audio one-shots. The reflection helpers Set and Get wire and read scripts by member name,
 * without the editor. Tracks and Mortal add prefabs that only some tests need, so they must run
 * after Build.
 */
using System;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityScript.Lang;
using Xunit;

// Players, weapons, health, souls, healing, HUD and music: three players (every script on them off
// until a test turns it on), the manager object "Canvas" with Manager and MusicManager, "AudioManager".
public class PlayerTests : SceneTest
{
    protected GameObject canvas;
    protected Manager manager;
    protected MusicManager music;
    /// <summary>
    /// Indexed by player id: slot 0 stays null, so p[id] lines up with the ids used in Button names
    /// and PlayerPrefs keys.
    /// </summary>
    protected GameObject[] p;

    /// <summary>
    /// Each player gets one of each of these, in this order; Wire runs on each one as soon as it is
    /// added.
    /// </summary>
    static readonly Type[] Parts = { typeof(PlayerMove), typeof(PlayerWeapons), typeof(PlayerHealth), typeof(PlayerHealing),
        typeof(PlayerCar), typeof(ControlPrompts), typeof(PlayerSkin), typeof(PlayerAnimation) };

    /// <summary>
    /// GetField finds only public fields, and the ?. makes an unknown name a no-op, so Wire can
    /// push trans, rb, playerId and so on into every script whether or not it declares them.
    /// </summary>
    protected static void Set(object c, string field, object value) => c.GetType().GetField(field)?.SetValue(c, value);
    /// <summary>
    /// Returns object, so callers cast or compare against boxed values, for example
    /// Assert.Equal(true, ...) or "none".
    /// </summary>
    protected static object Get(object c, string member) => UnityRuntimeServices.GetProperty(c, member);
    /// <summary>
    /// For example, Button(1, 5) gives "1Button5", the same form as move.buttonB, which the first
    /// test expects to be "1Button1".
    /// </summary>
    protected static string Button(int id, int n) => id + "Button" + n;

    /// <summary>
    /// Allows a distance of 0.001 for vectors that come out of rotations or normalisation and are
    /// not bit-exact; the failure message prints both vectors.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    /// <summary>
    /// Used for corpse limbs, the rocket's trail and dust, and the soul's origin and renderer
    /// transform.
    /// </summary>
    protected static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // Joins a script to the scene as the editor would: own transform, body, the manager, the players;
    // six renderers per outfit array; colliders on hidden objects (out of the queries); then Fill; off.
    void Wire(MonoBehaviour c, int id, Rigidbody rb)
    {
        // The manager and music scripts are wired with id 0 and a null body.
        Set(c, "trans", c.transform); Set(c, "rb", rb); Set(c, "manager", canvas); Set(c, "playerId", id);
        // Every script gets all three players, its own player included, as player1..3 and
        // player1Trans..3Trans.
        for (int i = 1; i <= 3; i++) { Set(c, "player" + i, p[i]); Set(c, "player" + i + "Trans", p[i].transform); }
        foreach (var f in c.GetType().GetFields())
        {
            // Every GameObject[] field is replaced, even if already set, with six new hidden
            // objects named after the field; the outfit tests later check arrays such as rends0
            // and rends4.
            if (f.FieldType == typeof(GameObject[])) f.SetValue(c, Enumerable.Range(0, 6).Select(_ => Hidden(f.Name)).ToArray());
            // Only a null Collider field gets a new capsule, so a collider that is already
            // assigned is kept.
            if (f.FieldType == typeof(Collider) && f.GetValue(c) == null) f.SetValue(c, Hidden(f.Name).AddComponent<CapsuleCollider>());
        }
        // Fill runs after the references above are in place.
        Fill(c);
        // No Update runs until a test turns the script on with On<T>.
        c.enabled = false;
    }

    protected void Build()
    {
        // Made with new GameObject rather than Hidden; GameObject.Find only returns active
        // objects, and later tests find it to read its one-shots.
        new GameObject("AudioManager").AddComponent<AudioSource>();
        canvas = Hidden("Canvas");
        p = new[] { null, Hidden("Player1"), Hidden("Player2"), Hidden("Player3") };
        manager = canvas.AddComponent<Manager>();
        music = canvas.AddComponent<MusicManager>();
        // Both managers sit on the canvas, so each gets its own six-element GameObject[] arrays
        // and default colliders.
        Wire(manager, 0, null); Wire(music, 0, null);
        manager.instructions.SetActive(false);
        // Shared by all three players through the PlayerMove.carManager assignment below.
        var carManager = Hidden("CarManager");
        carManager.AddComponent<CarManager>();
        for (int id = 1; id <= 3; id++)
        {
            var go = p[id];
            // The players are spaced 10 apart on x: player 1 at 0, player 2 at 10, player 3 at 20.
            // Tests that need players face to face move them explicitly.
            go.transform.position = new Vector3(10 * (id - 1), 0, 0);
            // A single body per player, passed to every one of its scripts as rb.
            var rb = go.AddComponent<Rigidbody>();
            foreach (var t in Parts) Wire((MonoBehaviour)go.AddComponent(t), id, rb);
            go.GetComponent<PlayerMove>().carManager = carManager;
            var h = go.GetComponent<PlayerHealth>();
            // Both damage overlays start off, so the health test can see Damage turn them on.
            h.damage1.SetActive(false); h.damage3.SetActive(false);
            PlayerPrefs.SetInt(id + "ControllerId", id);
            // This is the default layout: A is Button0, B Button1, X Button2, Y Button3, L
            // Button4, R Button5 and Start Button7. Button6 is unused. Keys are prefixed with the
            // id, for example "1B".
            foreach (var (key, n) in new[] { ("A", 0), ("B", 1), ("X", 2), ("Y", 3), ("L", 4), ("R", 5), ("Start", 7) })
                PlayerPrefs.SetString(id + key, "Button" + n);
        }
        // The canvas and players are activated only after all wiring and prefs are in place.
        canvas.SetActive(true);
        for (int id = 1; id <= 3; id++) p[id].SetActive(true);
    }

    /// <summary>
    /// Enables the component and returns it. Tests that only call methods directly, such as Shoot
    /// or GetAmmo, use Of&lt;T&gt; instead, which leaves the component disabled.
    /// </summary>
    protected T On<T>(int id) where T : Behaviour
    {
        var c = p[id].GetComponent<T>();
        c.enabled = true;
        return c;
    }

    protected T Of<T>(int id) => p[id].GetComponent<T>();

    protected static void Press(string button)
    {
        // One 0.02 s frame held and one released. Input.Set is global state, so a button set
        // without Press stays held until a test clears it.
        Input.Set(button, true); Engine.Frame(0.02f);
        Input.Set(button, false); Engine.Frame(0.02f);
    }

    /// <summary>
    /// Builds a template object with trans and rb set, lets setup fill the rest, runs Fill, then
    /// registers it. Spawned copies are later found by name with the "(Clone)" suffix, for example
    /// "Bomb(Clone)".
    /// </summary>
    protected static GameObject Prefab<T>(string name, Action<T> setup) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        var c = go.AddComponent<T>();
        Set(c, "trans", go.transform);
        Set(c, "rb", go.AddComponent<Rigidbody>());
        setup(c);
        Fill(c);
        return Engine.Prefab(go);
    }

    // The game's music: 13 track prefabs that play on awake, 13 titles, the overlay.
    protected void Tracks()
    {
        // Each track prefab has its own clip named "song0".."song12" and 100 s long; the music
        // tests identify the chosen track by that name.
        music.prefabs = Enumerable.Range(0, 13).Select(i =>
        {
            var go = new GameObject("Track" + i);
            go.AddComponent<AudioSource>().clip = new AudioClip { name = "song" + i, length = 100 };
            return Engine.Prefab(go);
        }).ToArray();
        music.titles = Enumerable.Range(0, 13).Select(i => new GameObject("Title" + i).AddComponent<Text>()).ToArray();
        // The titles start fully transparent, so the tests can watch a title fade up to about 1
        // and back down.
        foreach (var t in music.titles) t.color = new Color(1, 1, 1, 0);
        music.overlay.color = new Color(0, 0, 0, 0);
    }

    // Move
    [Fact]
    public void MoveTurnsPushesAndStrafesByThePlayersBindingsAndStaysUpright()
    {
        Build();
        // Replaces player 1's stick X binding; the script prefixes the id, so stickX becomes
        // "1AxisH", while stickY keeps its default "1StickY".
        PlayerPrefs.SetString("1StickX", "AxisH");
        var move = On<PlayerMove>(1);
        var t = p[1].transform;
        // The player starts tilted; one frame later its up vector must match world up, so pitch
        // and roll are removed.
        t.rotation = Quaternion.Euler(20, 0, 10);
        Engine.Frame(0.1f);
        Assert.Equal("1AxisH", move.stickX);
        Assert.Equal("1StickY", move.stickY);
        Assert.Equal("1Button1", move.buttonB);
        Assert.True(Vector3.Angle(t.up, Vector3.up) < 0.01f);

        Input.SetAxis("1AxisH", 1);
        Engine.Frame(0.1f);
        // Full stick for 0.1 s turns 10 degrees, which is 100 degrees per second, the same
        // turnSpeed the weapons test sees restored.
        Assert.Equal(10, t.eulerAngles.y, 2);
        Input.SetAxis("1AxisH", 0.2f);                 // inside the dead zone
        Engine.Frame(0.1f);
        // The yaw is still 10, so a 0.2 input does not turn the player.
        Assert.Equal(10, t.eulerAngles.y, 2);

        t.rotation = Quaternion.identity;
        Input.SetAxis("1AxisH", 0);
        // A stick Y of -1 counts as forward, and two frames later velocity.z is 250.
        Input.SetAxis("1StickY", -1);
        Engine.Frame(0.1f); Engine.Frame(0.1f);
        Assert.Equal(250, move.rb.velocity.z, 1);
        Assert.True(move.walkingForward);
        // moveAmount has dropped below 1 after walking forward.
        Assert.True((float)Get(Of<ControlPrompts>(1), "moveAmount") < 1);

        Input.SetAxis("1StickY", 0);
        move.rb.velocity = Vector3.zero;
        // Button5 is R in Build's layout; holding it pushes the body to +x and clears
        // walkingForward.
        Input.Set(Button(1, 5), true);
        Engine.Frame(0.1f); Engine.Frame(0.1f);
        Assert.True(move.rb.velocity.x > 0);
        Assert.False(move.walkingForward);
    }

    [Fact]
    public void NoMoveInACarWhileSharingHealthOrPaused()
    {
        Build();
        var move = On<PlayerMove>(1);
        var t = p[1].transform;
        Of<PlayerHealing>(1).targetTrans.position = new Vector3(0, 0, 1);
        Engine.Frame(0.02f);
        Input.SetAxis("1StickX", 1);
        Input.SetAxis("1StickY", -1);
        // Each blocker is switched on alone and then off again, so each one is shown to stop both
        // turning and pushing by itself. A timeScale of 0 stands for the pause.
        foreach (var stop in new Action<bool>[] { b => Of<PlayerCar>(1).inCar = b, b => Of<PlayerHealing>(1).healing = b, b => Time.timeScale = b ? 0 : 1 })
        {
            stop(true);
            Engine.Frame(0.1f); Engine.Frame(0.1f);
            Assert.Equal(Vector3.zero, move.rb.velocity);
            Assert.Equal(0, t.eulerAngles.y, 3);
            stop(false);
        }
        Engine.Frame(0.1f); Engine.Frame(0.1f);
        // Once every blocker is cleared, the held stick turns the player again.
        Assert.NotEqual(0, t.eulerAngles.y, 3);
    }

    // Buttons
    [Fact]
    public void XboxPadSwapsAAndBAndEachButtonReachesWeaponsOrCar()
    {
        Build();
        // With the "xbox" pad type, Button0 and Button1 trade roles, as the comments on the
        // presses below trace.
        PlayerPrefs.SetString("1Type", "xbox");
        var move = On<PlayerMove>(1);
        var w = Of<PlayerWeapons>(1);
        var pc = Of<PlayerCar>(1);
        var car = Hidden("Car").AddComponent<Car>();
        // Player 1 sits in the driver's seat, which the steering presses need.
        pc.inCar = pc.seated = pc.driverSeat = true;
        pc.car = car.gameObject;
        Engine.Frame(0.02f);

        Press(Button(1, 3));                           // Y aims
        Assert.True(w.aiming && w.aimingWeapon);
        Press(Button(1, 0));                           // the pad's A is the game's B: shoot
        // The gun starts with 3 rounds in a fresh Build, so one shot leaves 2.
        Assert.Equal(2, w.ammoGun);
        Press(Button(1, 1));                           // the pad's B is the game's A: un-aim
        Assert.False(w.aiming);
        Press(Button(1, 0));                           // not aiming: B takes the wheel
        Assert.True(pc.steering && car.beingSteered);
        Press(Button(1, 1));                           // A lets go of it
        Assert.False(pc.steering);
        // Steering set the weapon to "none"; after letting go of the wheel, X cycles back to the
        // gun.
        Assert.Equal("none", Get(w, "selectedWeapon"));  // steering locked the weapons out
        Press(Button(1, 2));                           // X switches weapon
        Assert.Equal("gun", Get(w, "selectedWeapon"));
    }

    [Fact]
    public void BClicksEmptyWeaponsAndDoesNothingMoreWhileHealthCanBeShared()
    {
        Build();
        var move = On<PlayerMove>(1);
        var w = Of<PlayerWeapons>(1);
        var pc = Of<PlayerCar>(1);
        pc.inCar = pc.seated = pc.driverSeat = true;
        pc.car = Hidden("Car").AddComponent<Car>().gameObject;
        // With an empty gun, B while aiming plays only the empty click, and that click is the one
        // and only one-shot on the move script's source.
        w.ammoGun = 0;
        Engine.Frame(0.02f);
        w.Aim(true);
        Press(Button(1, 1));
        Assert.Equal(move.audioShootEmpty, move.aud.oneShots.Single().clip);
        w.Aim(false);

        // While healable is set, B neither shoots nor steers; once it is cleared, the same press
        // takes the wheel.
        Of<PlayerHealing>(1).healable = true;
        Press(Button(1, 1));
        Assert.False(pc.steering);
        Of<PlayerHealing>(1).healable = false;
        Press(Button(1, 1));
        Assert.True(pc.steering);
    }

    // Weapons
    [Fact]
    public void WeaponsCycleSkippingEmptyOnesShowTheirModelsAndAmmoAndLockOut()
    {
        Build();
        var w = Of<PlayerWeapons>(1);
        var move = Of<PlayerMove>(1);
        w.GetAmmo("bomb", 5);
        w.GetAmmo("bazooka", 10);
        w.GetAmmo("gun", 30);
        // The totals are below what was picked up: 3 starting gun rounds plus 30 leave 24, and 10
        // rockets leave 6, so pickups are limited.
        Assert.Equal((24, 5, 6), (w.ammoGun, w.ammoBomb, w.ammoBazooka));
        Assert.Equal(("24", "SHOOT"), (w.ammoText.text, w.shootText.text));
        w.Aim(true);
        Assert.True(w.gun.activeSelf && w.crosshairGun.activeSelf);

        w.SwitchWeapon();
        Assert.True(w.bomb.activeSelf && !w.gun.activeSelf);
        Assert.Equal(("5", "TOSS"), (w.ammoText.text, w.shootText.text));
        w.SwitchWeapon();
        Assert.True(w.bazooka.activeSelf && w.crosshairBazooka.activeSelf && w.aimingBazooka);
        // The bazooka narrows fov to 15 and slows turning to 25; switching away to "none" restores
        // 60 and 100.
        Assert.Equal((15, 25f), (w.fov, move.turnSpeed));
        Assert.Equal(("6", "LAUNCH"), (w.ammoText.text, w.shootText.text));
        w.SwitchWeapon();                              // no ray gun ammo: none
        Assert.Equal(("", 60, 100f), (w.ammoText.text, w.fov, move.turnSpeed));
        // The cycle wraps from "none" back to the gun.
        w.SwitchWeapon();
        Assert.Equal("gun", Get(w, "selectedWeapon"));

        // While lockout is on, switching only reaches "none".
        w.WeaponLockout(true);
        w.SwitchWeapon();
        Assert.Equal("none", Get(w, "selectedWeapon"));
        w.WeaponLockout(false);
        w.SwitchWeapon();
        Assert.Equal("gun", Get(w, "selectedWeapon"));

        // Firing the last round drops back to "none" and hides the gun model.
        w.ammoGun = 1;
        w.Shoot();
        Assert.Equal("none", Get(w, "selectedWeapon"));
        Assert.False(w.gun.activeSelf);
    }

    // Gun shot
    [Fact]
    public void AGunShotDamagesAPlayerAndSoundsTheSurfaceItHits()
    {
        Build();
        var w = On<PlayerWeapons>(1);
        // Player 2 stands 10 ahead of player 1, who faces +z, and gets a collider so the shot can
        // hit it; the wood-tagged wall is 10 behind.
        p[2].transform.position = new Vector3(0, 0, 10);
        p[2].AddComponent<BoxCollider>();
        var wall = new GameObject("Wall") { tag = "Wood" };
        wall.AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(0, 0, -10);
        w.Aim(true);
        w.Shoot();
        // Health starts at 300, as the drain test shows, so one hit takes 100.
        Assert.Equal(200, Of<PlayerHealth>(2).health);
        Assert.Equal(2, w.ammoGun);
        Assert.Contains(w.aud.oneShots, s => s.clip == w.audioShootGun);
        Assert.True(w.gunFlashFx.activeSelf);
        Assert.NotNull(GameObject.Find("weaponAlertTrigger(Clone)"));
        // The muzzle flash is off again within 0.2 s.
        Engine.Run(0.2f);
        Assert.False(w.gunFlashFx.activeSelf);

        // Turned to face the wall, the shot plays the wood impact sound. The unit box at z -10 has
        // its near face at -9.5, which is where the hit effect spawns.
        p[1].transform.rotation = Quaternion.Euler(0, 180, 0);
        w.Shoot();
        Assert.Contains(w.aud.oneShots, s => s.clip == w.audioBulletWood);
        Assert.Equal(new Vector3(0, 0, -9.5f), GameObject.Find("gunshotFx(Clone)").transform.position);
    }

    [Fact]
    public void AGunShotKillsAnEyeAndBreaksAVendingMachine()
    {
        Build();
        var w = Of<PlayerWeapons>(1);
        var eye = Hidden("Eye");
        eye.AddComponent<BoxCollider>();
        eye.transform.position = new Vector3(0, 0, 10);
        // Both scripts are disabled, so only the shot acts on the eye.
        eye.AddComponent<EnemyEye>().enabled = false;
        eye.AddComponent<Enemy>().enabled = false;
        eye.SetActive(true);
        w.Shoot();
        Engine.Frame(0.02f);
        // Assert.False on a UnityEngine.Object passes once the object has been destroyed.
        Assert.False(eye);

        int seed = 0;                                  // a seed whose machine is not already broken at Start
        do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(0, 4) == 0);
        // Re-seeding with the found seed makes the machine's Start see the same first draw that
        // passed the check above.
        UnityEngine.Random.InitState(seed);
        var vm = Hidden("Vending").AddComponent<VendingMachine>();
        vm.trans = vm.transform;
        vm.trans.position = new Vector3(0, 0, 5);
        vm.coll = vm.gameObject.AddComponent<BoxCollider>();
        Fill(vm);
        vm.gameObject.SetActive(true);
        vm.glassBroken.SetActive(false);
        vm.itemColl.enabled = false;
        Engine.Frame(0.02f);
        Assert.True(vm.gameObject.activeSelf, "seed " + seed);
        w.Shoot();
        // The eye shot already used one round, so the shot at the machine leaves 3 − 2 = 1.
        Assert.Equal(1, w.ammoGun);
        Assert.True(vm.glassBroken.activeSelf && !vm.lights.activeSelf);
        Assert.False(vm.rend.enabled || vm.coll.enabled);
        // Breaking the machine plays one sound on the AudioManager source.
        Assert.Single(GameObject.Find("AudioManager").GetComponent<AudioSource>().oneShots);
        Engine.Run(1);
        // The item collider is enabled within a second of the break.
        Assert.True(vm.itemColl.enabled);
    }

    // Bomb toss and rocket launch
    [Fact]
    public void ABombIsTossedFromTheModelAndARocketLaunchesFromTheSeatAtTheBazookasHit()
    {
        Build();
        var w = Of<PlayerWeapons>(1);
        w.bombPrefab = Prefab<Bomb>("Bomb", b => b.coll = b.gameObject.AddComponent<SphereCollider>());
        w.rocketPrefab = Prefab<Rocket>("Rocket", r =>
        {
            r.coll = r.gameObject.AddComponent<CapsuleCollider>();
            r.trail = Child(r.gameObject, "trail").transform;
            r.dust = Child(r.gameObject, "dust").transform;
        });
        var car = Hidden("Car").AddComponent<Car>();
        // Eleven detail colliders; the asserts below show index 5 ignored by the rocket and index
        // 6 not.
        car.detailsColl = Enumerable.Range(0, 11).Select(i => Hidden("Detail" + i).AddComponent<BoxCollider>()).ToArray();
        var pc = Of<PlayerCar>(1);
        // Seated but not in the driver's seat.
        pc.inCar = pc.seated = true;
        pc.car = car.gameObject;
        w.bomb.transform.position = new Vector3(0, 3, 1);
        w.bazooka.transform.position = new Vector3(1, 1, 0);
        var target = new GameObject("Target");
        target.AddComponent<BoxCollider>();
        target.transform.position = new Vector3(0, 1.5f, 20);
        // With an empty gun, the first switch lands on the bomb, and the next on the bazooka.
        w.ammoGun = 0;
        w.GetAmmo("bomb", 1);
        w.GetAmmo("bazooka", 1);

        w.SwitchWeapon();
        w.Aim(true);
        w.Shoot();
        var bomb = GameObject.Find("Bomb(Clone)");
        // The bomb spawns at the bomb model's position, with player 1 as its thrower.
        Assert.Equal(new Vector3(0, 3, 1), bomb.transform.position);
        Assert.Same(p[1], Get(bomb.GetComponent("Bomb"), "player"));

        w.SwitchWeapon();
        w.Shoot();
        var rocket = GameObject.Find("Rocket(Clone)").GetComponent<Rocket>();
        // The rocket keeps the bazooka model's x and z, but its y differs from the model's 1.
        Assert.Equal(new Vector3(1, 1.46875f, 0), rocket.transform.position);
        Assert.Same(p[1], Get(rocket, "player"));
        Engine.Frame(0.02f);
        // The target's unit box has its near face at z 19.5. From x 1 toward that face the
        // direction is (-1, 0, 19.5), at a speed of 250.
        Near(new Vector3(-1, 0, 19.5f).normalized * 250, rocket.rb.velocity);
        // The rocket ignores its own player's collider.
        Assert.True(Physics.GetIgnoreCollision(rocket.coll, Of<PlayerMove>(1).coll));
        Assert.True(Physics.GetIgnoreCollision(rocket.coll, car.detailsColl[5]));
        Assert.False(Physics.GetIgnoreCollision(rocket.coll, car.detailsColl[6]));
        // Firing the only rocket leaves "none" selected.
        Assert.Equal("none", Get(w, "selectedWeapon"));
    }

    // Ray gun
    [Fact]
    public void HoldingBWithTheRayGunAimedShowsTheBeamDrainsAmmoAndKeepsItsLoop()
    {
        Build();
        manager.enabled = true;
        On<PlayerMove>(1);
        var w = On<PlayerWeapons>(1);
        // A material is given so the waves' texture offset can be read.
        w.rayGunWaves.sharedMaterial = new Material();
        // The gun, bomb and bazooka are all empty, so the one switch lands on the ray gun.
        w.ammoGun = 0;
        w.GetAmmo("raygun", 100);
        w.SwitchWeapon();
        w.Aim(true);
        Engine.Frame(0.02f);
        Input.Set(Button(1, 1), true);
        Engine.Run(1);
        Assert.True(w.rayGunFx.activeSelf);
        // Holding B for one second drains 5 to 6 of the 100 charge.
        Assert.InRange(w.ammoRayGun, 94, 95);
        Assert.Equal(-0.25f, w.rayGunWaves.material.GetTextureOffset("_MainTex").y, 2);
        Assert.Equal(0.15f, manager.audioRayGun.volume);
        // The shoot sound plays once, not once per frame, while the loop runs at 0.15.
        Assert.Single(w.aud.oneShots, s => s.clip == w.audioShootRayGun);

        Input.Set(Button(1, 1), false);
        Engine.Frame(0.02f);
        Assert.False(w.rayGunFx.activeSelf);
        // The loop volume holds for a frame after release and reaches 0 within 0.2 s.
        Assert.Equal(0.15f, manager.audioRayGun.volume);
        Engine.Run(0.2f);
        Assert.Equal(0, manager.audioRayGun.volume);
    }

    // Health, hunger and loneliness
    [Fact]
    public void HealthDrainsFillsTheHeartsHealsAndShowsDamageAndLoneliness()
    {
        Build();
        var h = On<PlayerHealth>(1);
        Engine.Run(1);
        // Health drains by 1 per second. Each heart holds 100, so at 299 hearts 1 and 2 are full
        // and heart 3 reads 0.99.
        Assert.Equal(299, h.health, 2);
        Assert.Equal((1f, 1f), (h.heart1.fillAmount, h.heart2.fillAmount));
        Assert.Equal(0.99f, h.heart3.fillAmount, 2);

        // Night with a shrineMultiplier of 2 drains 2 per second: 299 becomes 297.
        h.time = "night"; h.shrineMultiplier = 2;
        Engine.Run(1);
        Assert.Equal(297, h.health, 2);

        // Healing 50 from 297 stops at the 300 maximum.
        h.GetHealth(50);
        Assert.Equal(300, h.health);
        // 150 damage leaves 150: heart 1 full and heart 2 half.
        h.Damage(150, true);
        Engine.Frame(0.02f);
        Assert.True(h.damage1.activeSelf && h.damage3.activeSelf && h.damageUi.activeSelf);
        Assert.Equal(0.5f, h.heart2.fillAmount, 2);
        // The damage visuals clear within 0.3 s.
        Engine.Run(0.3f);
        Assert.False(h.damage1.activeSelf || h.damageUi.activeSelf);

        // With both friends 1300 away, player 1 loses 30 over one second, shows the lonely text,
        // plays the lonely sound once, and healing does not raise health.
        p[2].transform.position = p[3].transform.position = new Vector3(0, 0, 1300);
        float before = h.health;
        Engine.Run(1);
        Assert.Equal(before - 30, h.health, 1);
        Assert.True(h.lonelyText.activeSelf);
        Assert.Single(h.aud.oneShots, s => s.clip == h.audioLonely);
        h.GetHealth(50);
        Assert.Equal(before - 30, h.health, 1);
    }

    protected void Mortal(int id)
    {
        // Gives the player a corpse prefab and a soul prefab, both of which Die spawns.
        var h = Of<PlayerHealth>(id);
        h.corpse = Prefab<Corpse>("Corpse", c =>
        {
            // Every GameObject[] field on Corpse gets six inactive children; the death test checks
            // that only the array for the worn skin is switched on.
            foreach (var f in typeof(Corpse).GetFields().Where(f => f.FieldType == typeof(GameObject[])))
                f.SetValue(c, Enumerable.Range(0, 6).Select(_ => { var r = Child(c.gameObject, f.Name); r.SetActive(false); return r; }).ToArray());
            foreach (var part in new[] { "head", "dress", "armL", "armR", "legL", "legR" })
            {
                var go = Child(c.gameObject, part);
                Set(c, part + "Trans", go.transform);
                Set(c, part + "Rb", go.AddComponent<Rigidbody>());
            }
            c.explosionPoint = Child(c.gameObject, "explosionPoint").transform;
            // The explosion point sits one unit below the corpse's origin.
            c.explosionPoint.localPosition = Vector3.down;
        });
        // The soul is an Item whose itemId is "soul".
        h.soul = Prefab<Item>("Soul", s => { s.itemId = "soul"; s.origin = Child(s.gameObject, "origin").transform; s.rendTrans = Child(s.gameObject, "rend").transform; });
    }

    // Death, resurrection and game over
    [Fact]
    public void ADyingPlayerLeavesACorpseAndASoulAndIsBroughtBackForSoulsUntilAllThreeDie()
    {
        Build();
        manager.enabled = true;
        manager.deathOverlay0.color = new Color(0, 0, 0, 0);
        for (int id = 1; id <= 3; id++) Mortal(id);
        Engine.Frame(0.02f);
        var h = Of<PlayerHealth>(1);
        // Skin 3 is worn, so the corpse should show rends3 and hide rends0.
        Of<PlayerSkin>(1).skin = 3;
        Of<PlayerCar>(1).inCar = true;
        // 400 damage is more than the 300 health, so the player dies. It also leaves the car, and
        // the two survivors' maximum health drops to 200.
        h.Damage(400, true);
        Assert.True(h.dead);
        Assert.False(p[1].activeSelf);
        Assert.False(Of<PlayerCar>(1).inCar);
        Assert.Equal((200f, 200f), (Of<PlayerHealth>(2).healthMax, Of<PlayerHealth>(3).healthMax));
        Assert.True(manager.deathOverlay1.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("explosion(Clone)"));
        var corpse = GameObject.Find("Corpse(Clone)").GetComponent<Corpse>();
        Assert.All(corpse.rends3, r => Assert.True(r.activeSelf));
        Assert.All(corpse.rends0, r => Assert.False(r.activeSelf));
        Assert.False(GameObject.Find("Soul(Clone)").GetComponent<Item>().randomizeRotation);
        Engine.Frame(0.02f);
        // One frame later the head limb is thrown upward faster than 15.
        Assert.True(corpse.headRb.velocity.y > 15);

        // With one soul, holding B for 2.5 s revives player 1 at full health. Souls drop to 0, and
        // the cost of the next revival shows as "-2 SOULS".
        manager.souls = 1;
        Input.Set(Button(1, 1), true);
        Engine.Run(2.5f);
        Input.Set(Button(1, 1), false);
        Assert.False(h.dead);
        Assert.True(p[1].activeSelf);
        Assert.Equal(300, h.health);
        // The revived player appears at a distance of √2 from player 3.
        Assert.Equal(Mathf.Sqrt(2), Vector3.Distance(p[1].transform.position, p[3].transform.position), 3);
        // The survivors' maximum is back to 300 and player 2 is at full health.
        Assert.Equal((300f, 300f), (Of<PlayerHealth>(2).healthMax, Of<PlayerHealth>(2).health));
        Assert.Equal((0, "(-2 SOULS)"), (manager.souls, manager.deathCost1.text));
        Assert.Equal("0 SOULS COLLECTED", manager.soulsText.text);

        // Once all three are dead, no scene has loaded after 3 s, and the main menu has loaded by
        // 5 s.
        for (int id = 1; id <= 3; id++) Of<PlayerHealth>(id).Die();
        Engine.Run(3);
        Assert.Null(SceneManager.loadedScene);
        Engine.Run(2);
        Assert.Equal("MainMenu", SceneManager.loadedScene);
    }

    // Souls
    [Fact]
    public void SoulsAreCollectedAndDepositedAtTheBoss()
    {
        Build();
        manager.enabled = true;
        On<PlayerMove>(1); On<PlayerHealing>(1);
        var h = On<PlayerHealth>(1);
        var cp = Of<ControlPrompts>(1);
        Engine.Frame(0.02f);
        h.GetSoul();
        // The count text uses "SOUL" for one and "SOULS" for more.
        Assert.Equal("1 SOUL COLLECTED", manager.soulsText.text);
        h.GetSoul();
        Assert.Equal("2 SOULS COLLECTED", manager.soulsText.text);

        // The trigger is called directly with a new capsule on player 1, which sets
        // canDepositSouls and the deposit prompt.
        new GameObject("Boss").AddComponent<BossTrigger>().OnTriggerEnter(p[1].AddComponent<CapsuleCollider>());
        Engine.Frame(0.02f);
        Assert.True(h.canDepositSouls);
        Assert.Equal(true, Get(cp, "showDepositSouls"));
        Press(Button(1, 1));
        // The deposit writes 8 to the "souls" pref, clears the carried count and plays the deposit
        // sound on the AudioManager.
        Assert.Equal(8, PlayerPrefs.GetInt("souls"));
        Assert.Equal("0 SOULS COLLECTED", manager.soulsText.text);
        Assert.Equal("SOULS DEPOSITED", manager.soulsText1.text);
        Assert.Contains(GameObject.Find("AudioManager").GetComponent<AudioSource>().oneShots, s => s.clip == manager.audioDeposit);
        Assert.False(h.canDepositSouls);

        // Starting from 998, depositing 2 more stops at 999; DepositSouls(2) writes its message to
        // soulsText2.
        PlayerPrefs.SetInt("souls", 998);
        h.GetSoul(); h.GetSoul();
        manager.DepositSouls(2);
        Assert.Equal(999, PlayerPrefs.GetInt("souls"));
        Assert.Equal("SOULS DEPOSITED", manager.soulsText2.text);
    }

    // Health sharing
    [Fact]
    public void TwoFacingPlayersHoldingBShareHealthUntilOneLetsGo()
    {
        Build();
        // Player 2 stands 1.5 ahead, turned 180 degrees to face player 1, and has 100 health
        // against player 1's 300.
        p[2].transform.position = new Vector3(0, 0, 1.5f);
        p[2].transform.rotation = Quaternion.Euler(0, 180, 0);
        Of<PlayerHealth>(2).health = 100;
        foreach (int id in new[] { 1, 2 }) { On<PlayerMove>(id); On<PlayerHealing>(id); }
        // The HealingManager gets all three players in the same field layout that Wire uses.
        Make<HealingManager>(setup: m => { for (int i = 1; i <= 3; i++) { Set(m, "player" + i, p[i]); Set(m, "player" + i + "Trans", p[i].transform); } });
        var heal1 = Of<PlayerHealing>(1);
        Engine.Frame(0.02f); Engine.Frame(0.02f);
        Assert.True(heal1.healable);
        Assert.Equal(true, Get(Of<ControlPrompts>(1), "showShareHealth"));

        Input.Set(Button(1, 1), true);
        Input.Set(Button(2, 1), true);
        Engine.Run(1);
        Assert.True(heal1.healing && Of<PlayerHealing>(2).healing);
        Assert.True(heal1.healFxHearts.emissionEnabled && heal1.healFxSparkles.emissionEnabled);
        Assert.Equal("none", Get(Of<PlayerWeapons>(1), "selectedWeapon"));
        // In one second, 20 health moves from player 1 to player 2: 300 becomes 280 and 100
        // becomes 120.
        Assert.Equal(280, Of<PlayerHealth>(1).health, 0);
        Assert.Equal(120, Of<PlayerHealth>(2).health, 0);
        // The gun keeps its 3 rounds while sharing.
        Assert.Equal(3, Of<PlayerWeapons>(1).ammoGun);
        Assert.True((bool)Get(Of<PlayerWeapons>(1), "weaponLockout"));     // kept while they share

        // When one player lets go, sharing stops for both, with the stop sound and the effects
        // turned off.
        Input.Set(Button(2, 1), false);
        Engine.Frame(0.02f);
        Assert.False(heal1.healing);
        Assert.False(heal1.healFxHearts.emissionEnabled);
        Assert.Contains(heal1.aud.oneShots, s => s.clip == heal1.audioKissStop);
        Assert.False((bool)Get(Of<PlayerWeapons>(1), "weaponLockout"));
    }

    [Fact]
    public void SharingStopsWhenTheHealthsMeetAndNeedsFacingFriendsOnFootAndApart()
    {
        Build();
        p[2].transform.position = new Vector3(0, 0, 1.5f);
        p[2].transform.rotation = Quaternion.Euler(0, 180, 0);
        // From 300 and 280, the two healths meet near 290 within the second, and sharing ends by
        // itself.
        Of<PlayerHealth>(2).health = 280;
        foreach (int id in new[] { 1, 2 }) { On<PlayerMove>(id); On<PlayerHealing>(id); }
        Make<HealingManager>(setup: m => { for (int i = 1; i <= 3; i++) { Set(m, "player" + i, p[i]); Set(m, "player" + i + "Trans", p[i].transform); } });
        var heal1 = Of<PlayerHealing>(1);
        Input.Set(Button(1, 1), true);
        Input.Set(Button(2, 1), true);
        Engine.Run(1);
        Assert.False(heal1.healing);
        Assert.InRange(Of<PlayerHealth>(1).health - Of<PlayerHealth>(2).health, -0.5f, 0.5f);
        Assert.False(heal1.healable);                 // under 12.5 apart now
        Input.Set(Button(1, 1), false);
        Input.Set(Button(2, 1), false);
        Of<PlayerHealth>(2).health = 100;
        // Each blocker is set and then cleared, so each alone shows that it prevents sharing:
        // player 2 in a car, player 1 aiming, player 2 turned away by 90 degrees, and player 2
        // standing 7 away.
        foreach (var block in new Action<bool>[] {
            b => Of<PlayerCar>(2).inCar = b,
            b => Of<PlayerWeapons>(1).aimingWeapon = b,
            b => p[2].transform.rotation = Quaternion.Euler(0, b ? 90 : 180, 0),
            b => p[2].transform.position = new Vector3(0, 0, b ? 7 : 1.5f) })
        {
            block(true);
            Engine.Frame(0.02f);
            Assert.False(heal1.healable);
            block(false);
            Engine.Frame(0.02f);
            Assert.True(heal1.healable);
        }
    }

    [Fact]
    public void ThreeFriendsPressingBTogetherShareInOnePairOnly()
    {
        Build();
        // The centroid of an equilateral triangle with side 3: the three players stand at its
        // corners, each facing the middle.
        var middle = new Vector3(1.5f, 0, 0.866f);
        for (int id = 1; id <= 3; id++)
        {
            p[id].transform.position = new[] { Vector3.zero, new Vector3(3, 0, 0), new Vector3(1.5f, 0, 2.598f) }[id - 1];
            p[id].transform.rotation = Quaternion.LookRotation(middle - p[id].transform.position);
            // Health is 300, 200 and 100 for players 1, 2 and 3.
            Of<PlayerHealth>(id).health = 400 - 100 * id;
            On<PlayerMove>(id); On<PlayerHealing>(id);
            Input.Set(Button(id, 1), true);
        }
        Make<HealingManager>(setup: m => { for (int i = 1; i <= 3; i++) { Set(m, "player" + i, p[i]); Set(m, "player" + i + "Trans", p[i].transform); } });
        Engine.Run(0.1f);
        Assert.True(Of<PlayerHealing>(1).healing && Of<PlayerHealing>(2).healing);
        Assert.False(Of<PlayerHealing>(3).healing);
        // Only players 1 and 2 pair up; player 3 stays at 100. Player 1 falls by 2 in 0.1 s, the
        // same 20 per second as in the two-player test.
        Assert.Equal(100, Of<PlayerHealth>(3).health);
        Assert.Equal(298, Of<PlayerHealth>(1).health, 2);
    }

    [Fact]
    public void TheOldHealingScriptRunsInAGameOfOne()
    {
        Build();
        var old = p[1].AddComponent<PlayerHealingOld>();
        Wire(old, 1, null);
        (old.player2, old.player3, old.enabled) = (null, null, true);
        Of<PlayerHealth>(1).nearBoss = true;
        manager.souls = 1;
        Engine.Frame(0.02f);
        Assert.Equal(true, Get(Of<ControlPrompts>(1), "showDepositSouls"));
    }

    // Pause
    [Fact]
    public void StartPausesAndResumesAndLPlusRByThePauserLeaves()
    {
        Build();
        Tracks();
        // The stored SFX volume of -10 is the value the mixer returns to after the pause.
        PlayerPrefs.SetInt("VolumeSfx", -10);
        var song = new GameObject("Music").AddComponent<AudioSource>();
        song.clip = new AudioClip { length = 100 };
        song.Play();
        manager.enabled = music.enabled = true;
        Engine.Frame(0.02f); Engine.Frame(0.02f);
        // Player 2 pauses: time stops, the mixer Volume drops to -80, and the playing song is
        // routed to the lowpass group.
        Press(Button(2, 7));
        Assert.Equal(0, Time.timeScale);
        Assert.True(manager.pause2 && manager.pauseText2.activeSelf && manager.pauseDisplay.activeSelf);
        Assert.False(Of<ControlPrompts>(1).objectPrompts.activeSelf);
        manager.mixer.GetFloat("Volume", out float volume);
        Assert.Equal(-80, volume);
        Assert.Same(music.mixerLowpass, song.outputAudioMixerGroup);

        Press(Button(1, 7));                           // not the pauser
        Assert.Equal(0, Time.timeScale);
        // Only the pauser resumes, which restores the volume of -10 and the default group.
        Press(Button(2, 7));
        Assert.Equal(1, Time.timeScale);
        manager.mixer.GetFloat("Volume", out volume);
        Assert.Equal(-10, volume);
        Assert.Same(music.mixerDefault, song.outputAudioMixerGroup);
        Assert.True(Of<ControlPrompts>(1).objectPrompts.activeSelf);

        // Player 1 pauses. L and R held by player 2 do nothing, while L and R (Button4 and
        // Button5) held by player 1 load the main menu.
        Press(Button(1, 7));
        Input.Set(Button(2, 4), true); Input.Set(Button(2, 5), true);
        Engine.Frame(0.02f);
        Assert.Null(SceneManager.loadedScene);
        Input.Set(Button(1, 4), true); Input.Set(Button(1, 5), true);
        Engine.Frame(0.02f);
        Assert.Equal("MainMenu", SceneManager.loadedScene);
    }

    // Ambient danger sounds
    [Fact]
    public void DangerLoopsFollowDamageEyesAndLowHealth()
    {
        Build();
        manager.enabled = true;
        var h2 = On<PlayerHealth>(2);
        Engine.Frame(0.02f);
        Assert.Equal((0f, 0f, 0f), (manager.audioDamage.volume, manager.audioEyeAttack.volume, manager.audioDeathTimer.volume));
        h2.Damage(10, true);
        Engine.Frame(0.02f); Engine.Frame(0.02f);
        // Damage raises the damage loop to 0.05, and it falls back to 0 within 0.4 s.
        Assert.Equal(0.05f, manager.audioDamage.volume);
        Engine.Run(0.4f);
        Assert.Equal(0, manager.audioDamage.volume);

        // An eye attack on any player sets its loop to 0.05, and player 1 at 40 health sets the
        // death timer to 0.5.
        Of<PlayerHealth>(3).attackedByEye = true;
        Of<PlayerHealth>(1).health = 40;
        Engine.Frame(0.02f);
        Assert.Equal((0.05f, 0.5f), (manager.audioEyeAttack.volume, manager.audioDeathTimer.volume));
        Of<PlayerHealth>(3).attackedByEye = false;
        // A dead player's low health no longer counts, so both loops stop.
        Of<PlayerHealth>(1).dead = true;
        Engine.Frame(0.02f);
        Assert.Equal((0f, 0f), (manager.audioEyeAttack.volume, manager.audioDeathTimer.volume));
    }

    // Outfit perks
    [Fact]
    public void TheEquippedOutfitShowsAndDoublesAmmoPickups()
    {
        Build();
        // The outfit is read from "Skin" plus the player id.
        PlayerPrefs.SetInt("Skin1", 4);
        var skin = On<PlayerSkin>(1);
        Engine.Frame(0.02f);
        Assert.Equal(4, skin.skin);
        Assert.All(skin.rends4, r => Assert.True(r.activeSelf));
        Assert.All(skin.rends0, r => Assert.False(r.activeSelf));
        Of<PlayerWeapons>(1).GetAmmo("gun", 5);
        // Outfit 4 doubles pickups: 3 + 2 × 5 = 13.
        Assert.Equal(13, Of<PlayerWeapons>(1).ammoGun);
    }

    [Fact]
    public void OutfitPerksEaseDayOrNightDoubleHealingDropSnacksOrFillTheRayGun()
    {
        Build();
        var skin = Of<PlayerSkin>(1);
        var h = On<PlayerHealth>(1);
        skin.ActivateSkin(1);
        Engine.Run(1);
        // Outfit 1 halves the day drain to 0.5 per second: 300 becomes 299.5.
        Assert.Equal(299.5f, h.health, 2);
        skin.ActivateSkin(2);
        h.time = "night";
        Engine.Run(1);
        // Outfit 2 at night costs 0.5 in the second: 299.5 becomes 299.
        Assert.Equal(299, h.health, 2);
        skin.ActivateSkin(3);
        h.health = 100;
        h.GetHealth(10);
        // Outfit 3 doubles healing: 10 becomes 20.
        Assert.Equal(120, h.health);
        Assert.False(manager.dropSnacks1);
        skin.ActivateSkin(5);
        // Outfit 5 sets the snack drop for player 1 only.
        Assert.True(manager.dropSnacks1 && !manager.dropSnacks2);
        skin.ActivateSkin(6);
        Assert.Equal(100, Of<PlayerWeapons>(1).ammoRayGun);
        skin.ActivateSkin(0);
        // Outfit 6 fills the ray gun to 100, and going back to outfit 0 empties it.
        Assert.Equal(0, Of<PlayerWeapons>(1).ammoRayGun);
    }

    // Control hints
    [Fact]
    public void HintsFollowThePadAndFadeInWhileShownAndOutOnceDone()
    {
        Build();
        // A "playstation" pad puts the triangle on aim, and shooting uses the alternate image with
        // the X sprite.
        PlayerPrefs.SetString("1Type", "playstation");
        var cp = On<ControlPrompts>(1);
        var shoot = cp.imageShootAlt;
        Engine.Run(0.3f);
        Assert.Same(cp.spriteTriangle, cp.imageAim.sprite);
        Assert.Same(shoot, cp.imageShoot);
        Assert.Same(cp.spriteX, shoot.sprite);
        Assert.True(shoot.color.a <= 0);
        // A hint fades in within 0.3 s while it is shown and fades out once it is confirmed.
        cp.showShoot = true;
        Engine.Run(0.3f);
        Assert.True(shoot.color.a >= 1);
        cp.confirmShoot = true;
        Engine.Run(0.3f);
        Assert.True(shoot.color.a <= 0);

        cp.HideAll();
        Assert.False(cp.objectPrompts.activeSelf || cp.objectSwitchWeapon.activeSelf);
        cp.MaybeUnhideAll();
        Assert.True(cp.objectPrompts.activeSelf && cp.objectSwitchWeapon.activeSelf);
    }

    [Fact]
    public void AlwaysOnKeepsDoneHintsAndNeverHidesThem()
    {
        Build();
        // The prompt mode is read when each script first runs, so the pref is set before each
        // frame: 1 is always, 0 is at first, and 2 is never.
        PlayerPrefs.SetInt("ControlPrompts", 1);
        var always = On<ControlPrompts>(1);
        Engine.Frame(0.02f);
        PlayerPrefs.SetInt("ControlPrompts", 0);
        var atFirst = On<ControlPrompts>(2);
        Engine.Frame(0.02f);
        PlayerPrefs.SetInt("ControlPrompts", 2);
        var never = On<ControlPrompts>(3);
        foreach (var o in never.promptObjects) o.SetActive(true);
        Engine.Frame(0.02f);
        // A negative moveAmount and confirmAim mark the move and aim hints as done.
        foreach (var cp in new[] { always, atFirst }) { RuntimeServices.SetProperty(cp, "moveAmount", -1f); cp.confirmAim = true; }
        Engine.Run(0.5f);
        Assert.Equal((1f, 1f), (always.imageMove.color.a, always.imageAim.color.a));
        Assert.True(atFirst.imageMove.color.a <= 0 && atFirst.imageAim.color.a <= 0);
        Assert.All(never.promptObjects, o => Assert.False(o.activeSelf));
        never.HideAll();
        never.MaybeUnhideAll();
        // In the never mode, MaybeUnhideAll leaves the prompts hidden and only UnhideAll brings
        // them back.
        Assert.False(never.objectPrompts.activeSelf);
        never.UnhideAll();
        Assert.True(never.objectPrompts.activeSelf);
    }

    // Music
    [Fact]
    public void ASongPickupUnlocksATrackAndStartsTheMusicWithItsTitle()
    {
        Build();
        Tracks();
        music.enabled = true;
        Of<PlayerHealth>(1).GetSong();
        // The first song pickup sets "tracks" to 1 and starts a "Music" source playing song0.
        Assert.Equal(1, PlayerPrefs.GetInt("tracks"));
        var song = GameObject.Find("Music").GetComponent<AudioSource>();
        Assert.Equal("song0", song.clip.name);
        Assert.True(song.isPlaying);
        Engine.Run(2.1f);
        // By 2.1 s the title has faded in and the overlay is at 0.5; by 5.3 s the title has faded
        // out, and the same source is still playing.
        Assert.InRange(music.titles[0].color.a, 0.99f, 1.02f);
        Assert.Equal(0.5f, music.overlay.color.a, 1);
        Engine.Run(3.2f);
        Assert.True(music.titles[0].color.a <= 0);
        Assert.Same(song, GameObject.Find("Music").GetComponent<AudioSource>());

        music.Lowpass(true);
        Assert.Same(music.mixerLowpass, song.outputAudioMixerGroup);
        // The music object survives loading the main menu.
        SceneManager.LoadScene("MainMenu");
        Engine.Frame(0.02f);
        Assert.True(song);
    }

    [Fact]
    public void NextTracksFollowTheChoiceRulesAndTheLastTrackNeedsEveryUnlock()
    {
        Build();
        Tracks();
        music.enabled = true;
        // Picks the next track, lets one frame pass, and returns the clip name of the "Music"
        // source.
        string Next() { music.FindNewTrack(); Engine.Frame(0.02f); return GameObject.Find("Music").GetComponent<AudioSource>().clip.name; }
        PlayerPrefs.SetInt("tracks", 2);
        // With 2 unlocked, the tracks alternate; with 3, they run song2, song0, song1.
        Assert.Equal(new[] { "song1", "song0", "song1" }, new[] { Next(), Next(), Next() });
        PlayerPrefs.SetInt("tracks", 3);
        Assert.Equal(new[] { "song2", "song0", "song1" }, new[] { Next(), Next(), Next() });
        PlayerPrefs.SetInt("tracks", 12);
        var played = Enumerable.Range(0, 30).Select(_ => Next()).ToList();
        // With 12 unlocked, a track never repeats any of the three played before it.
        for (int i = 3; i < played.Count; i++) Assert.DoesNotContain(played[i], played.Skip(i - 3).Take(3));

        Of<PlayerHealth>(1).GetSong();
        // At 12, a song pickup does not unlock the last track while the skin, car colour, sticker
        // and accessory keys are unset.
        Assert.Equal(12, PlayerPrefs.GetInt("tracks"));
        foreach (var key in new[] { "Skin1", "Skin2", "Skin3" }.SelectMany(s => Enumerable.Range(1, 6).Select(i => s + i))
                     .Concat(Enumerable.Range(0, 9).SelectMany(i => new[] { "CarColor" + i, "CarSticker" + i }))
                     .Concat(new[] { "CarAccessoryBack0", "CarAccessoryBack1", "CarAccessoryBack2", "CarAccessoryMiddle3", "CarAccessoryMiddle4", "CarAccessoryMiddle5", "CarAccessoryFront6", "CarAccessoryFront7", "CarAccessoryFront8" }))
            PlayerPrefs.SetInt(key, 1);
        Of<PlayerHealth>(1).GetSong();
        Of<PlayerHealth>(1).GetSong();
        // Once all those keys are 1, the pickups bring "tracks" to 13.
        Assert.Equal(13, PlayerPrefs.GetInt("tracks"));
    }

    // Body animation
    [Fact]
    public void ArmsTakeTheWeaponsPoseLegsWalkAtSpeedAndTheBodySitsInTheSeat()
    {
        Build();
        var anim = On<PlayerAnimation>(1);
        anim.refArmAimGunL.rotation = Quaternion.Euler(-90, 0, 0);
        anim.refArmHealL.rotation = Quaternion.Euler(0, 90, 0);
        // While aiming, the left arm joint takes the gun-aim reference pose; once healing is set,
        // it takes the heal pose instead.
        Of<PlayerWeapons>(1).Aim(true);
        Engine.Run(0.1f);
        Near(anim.refArmAimGunL.forward, anim.jointArmL.forward);
        Of<PlayerHealing>(1).healing = true;
        Engine.Run(0.5f);
        Near(anim.refArmHealL.forward, anim.jointArmL.forward);

        // At speed 12 the legs walk and footprints emit, and the footprint emitter swaps to the
        // other side within 0.2 s; at speed 5 the player is no longer walking.
        anim.rb.velocity = new Vector3(0, 0, 12);
        Engine.Frame(0.02f);
        Assert.True(anim.walking && anim.footprints.emissionEnabled);
        float x = anim.footprintsTrans.localPosition.x;
        Engine.Run(0.2f);
        Assert.Equal(-x, anim.footprintsTrans.localPosition.x);
        anim.rb.velocity = new Vector3(0, 0, 5);
        Engine.Frame(0.02f);
        Assert.False(anim.walking || anim.footprints.emissionEnabled);

        var pc = Of<PlayerCar>(1);
        pc.car = Hidden("Car");
        Fill(pc.car.AddComponent<Car>());
        pc.RegisterCar();
        // While entering the car at a seat distance of 0.5, the legs are hidden.
        pc.inCar = pc.entering = true;
        RuntimeServices.SetProperty(pc, "seatDistance", 0.5f);
        Engine.Frame(0.02f);
        Assert.False(anim.legs.activeSelf);
        // Once seated, the body is placed at the seat point.
        pc.seated = true;
        pc.seatPoint = pc.seatPoint1;
        pc.seatPoint.position = new Vector3(3, 1, 4);
        Engine.Frame(0.02f);
        Near(new Vector3(3, 1, 4), p[1].transform.position);
    }
}
