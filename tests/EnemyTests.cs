/*
 * Builds game scenes by hand and checks how the creature scripts behave in them: sensing, chasing,
 * dying, each species' attacks, day and night changes, level of detail and world shifts.
 * EnemyScene sets up the shared scene that every fixture class inherits: a Manager and DayNight on
 * the Canvas, three players, and an AudioSource whose oneShots list records each clip played.
 * Creature assembles an Enemy from parts while it is inactive. Tests set its fields first and then
 * call Live, so the first frame already runs with those values. Time advances through Engine.Frame
 * and Engine.Run, handlers are called directly with colliders or Collisions, and Clones counts
 * spawned copies by the tags the builders give them.
 */
using System;
using Random = UnityEngine.Random;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

// Enemies: "Canvas" (Manager with the three players, DayNight), "AudioManager", and each creature built as
// the game joins it: Enemy plus its species script, a NavMeshAgent and a ListenTrigger child.
public abstract class EnemyScene : SceneTest
{
    /// <summary>
    /// Index 0 to 2 stands for Player1 to Player3, and Health(i) uses the same index.
    /// </summary>
    protected readonly GameObject[] players = new GameObject[3];
    protected readonly Manager manager;
    protected readonly DayNight dayNight;
    /// <summary>
    /// The AudioSource on the object named AudioManager. Tests read its oneShots list to check
    /// which clips played, in what order, and at what volume.
    /// </summary>
    protected readonly AudioSource aud;

    /// <summary>
    /// Everything on the Canvas is assigned before the Canvas is activated at the end. Manager and
    /// DayNight stay disabled, so tests drive fields such as dayNight.timer, dayNight.time and
    /// manager.dropSnacks1 themselves.
    /// </summary>
    protected EnemyScene()
    {
        var canvas = Hidden("Canvas");
        manager = canvas.AddComponent<Manager>();
        dayNight = canvas.AddComponent<DayNight>();
        // Both components are switched off in one chained assignment before any of their fields
        // are filled.
        manager.enabled = dayNight.enabled = false;
        dayNight.instructions = Hidden("Instructions");
        // Players stand at x = 5000, 6000 and 7000, far from the creatures the tests place near
        // the origin, until a test moves one closer.
        for (int i = 0; i < 3; i++) players[i] = Player(i + 1, new Vector3(5000 + 1000 * i, 0, 0));
        (manager.player1, manager.player2, manager.player3) = (players[0], players[1], players[2]);
        (manager.player1Trans, manager.player2Trans, manager.player3Trans) = (players[0].transform, players[1].transform, players[2].transform);
        canvas.SetActive(true);
        aud = new GameObject("AudioManager").AddComponent<AudioSource>();
    }

    /// <summary>
    /// Builds a player with a 2-unit box collider, so that colliders passed to triggers, walls and
    /// lines of sight have a body to find. Its four player scripts are added disabled, and only
    /// playerId, the damage overlay and the position are set.
    /// </summary>
    static GameObject Player(int id, Vector3 at)
    {
        var p = Hidden("Player" + id);
        p.transform.position = at;
        p.AddComponent<BoxCollider>().size = Vector3.one * 2;
        // The array holds all four scripts, so the one loop switches each of them off; tests then
        // set flags such as aiming and inCar by hand.
        foreach (var b in new MonoBehaviour[] { p.AddComponent<PlayerHealth>(), p.AddComponent<PlayerCar>(), p.AddComponent<PlayerWeapons>(), p.AddComponent<PlayerMove>() }) b.enabled = false;
        // Each player gets its own DamageOverlay, and tests read its activeSelf to see whether a
        // hit showed the overlay.
        p.GetComponent<PlayerHealth>().damageOverlay = Hidden("DamageOverlay");
        p.GetComponent<PlayerMove>().playerId = id;
        p.SetActive(true);
        return p;
    }

    /// <summary>
    /// Shortcut to a player's PlayerHealth, whose health starts at 300 in the tests below.
    /// </summary>
    protected PlayerHealth Health(int i) => players[i].GetComponent<PlayerHealth>();

    /// <summary>
    /// Adds an empty child at a local offset (the parent's origin by default) and returns its
    /// Transform. It is used for render, view, trigger, seat and door points throughout.
    /// </summary>
    protected static Transform Child(GameObject parent, string name, Vector3 local = default)
    {
        var t = new GameObject(name).transform;
        t.parent = parent.transform;
        t.localPosition = local;
        return t;
    }

    /// <summary>A prefab tagged with its name, so that its clones can be counted.</summary>
    protected static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name) { tag = name });

    /// <summary>A creature: Enemy, its species scripts (filled), a NavMeshAgent, rend, view point and listen
    /// trigger children, a spawn point where it stands. Inactive until the caller activates it.</summary>
    protected static Enemy Creature(string name, Vector3 at, params Type[] species)
    {
        // Everything below is wired while the object is still inactive, as the summary above
        // requires.
        var go = Hidden(name);
        go.transform.position = at;
        var e = go.AddComponent<Enemy>();
        e.trans = go.transform;
        e.rb = go.AddComponent<Rigidbody>();
        e.nav = go.AddComponent<NavMeshAgent>();
        // 25 is the distance the sense test relies on: a player 15 away falls inside it.
        e.nav.stoppingDistance = 25;
        e.rendTrans = Child(go, "Rend");
        e.viewPoint = Child(go, "View");
        // The spawn point is a separate root object, not a child, so it stays where the creature
        // started while the creature moves. The sense test checks that the creature returns there.
        e.spawnPoint = new GameObject(name + "Spawn").transform;
        e.spawnPoint.position = at;
        e.listenTrigger = Child(go, "ListenTrigger").gameObject;
        e.listenTrigger.AddComponent<ListenTrigger>().enemy = go;
        // -1 sets every bit, so seeing, hearing and attacking consider all layers unless a builder
        // narrows them, as the crab and cyborg builders do.
        e.maskSee = e.maskHear = e.maskAttack = -1;
        // Set by reflection on public fields with these exact names. The death tests match the
        // oneShots clip names against the audioExplode and audioDie prefixes.
        foreach (var clip in new[] { "audioExplode1", "audioExplode2", "audioExplode3", "audioDie1", "audioDie2", "audioDie3" })
            typeof(Enemy).GetField(clip).SetValue(e, new AudioClip { name = clip, length = 1 });
        // Each species script is filled right after it is added. Callers then overwrite the fields
        // the test depends on, such as trans.
        foreach (var t in species) Fill(go.AddComponent(t));
        return e;
    }

    /// <summary>
    /// Activating the creature is what makes it join the game. The returned component is whichever
    /// one the caller asks for.
    /// </summary>
    protected static T Live<T>(Enemy e) where T : Component
    {
        e.gameObject.SetActive(true);
        return e.GetComponent<T>();
    }

    /// <summary>
    /// Finds active objects by tag. Each builder tags its prefab with a name that no other object
    /// uses, so the count is the number of spawned copies.
    /// </summary>
    protected static GameObject[] Clones(string tag) => GameObject.FindGameObjectsWithTag(tag);
}

public class EnemySenseTests : EnemyScene
{
    /// <summary>
    /// An EnemyEye creature whose own trans and laserTrans are pointed at the enemy's transform and
    /// the laser that filling gave it. The death and dragon tests reuse it as a plain victim.
    /// </summary>
    internal static Enemy Eye(Vector3 at)
    {
        var e = Creature("Eye", at, typeof(EnemyEye));
        var eye = e.GetComponent<EnemyEye>();
        eye.trans = e.trans;
        eye.laserTrans = eye.laser.transform;
        return e;
    }

    [Fact]
    public void SpotsChasesSlowsNearThenGivesUpBehindAWallAndGoesHome()
    {
        // The eye stands at z = 200 and player 1 at z = 300, so the player is 100 away.
        // attackDistance 0 keeps the test on sight and chasing.
        var e = Eye(new Vector3(0, 0, 200));
        e.attackDistance = 0;
        // Five siblings. The first four have no target and should all take player 1 when the eye
        // spots it. The fifth already has the Busy object as its target and must keep it.
        e.sibling = Enumerable.Range(0, 5).Select(i => Hidden("Sibling" + i)).ToArray();
        // Each sibling gets an empty list of its own, so the alert goes no further than these
        // five.
        foreach (var s in e.sibling) s.AddComponent<Enemy>().sibling = new GameObject[0];
        var busy = new GameObject("Busy");
        e.sibling[4].GetComponent<Enemy>().target = busy;
        players[0].transform.position = new Vector3(0, 0, 300);
        Live<Enemy>(e);

        // One 0.02 s frame is enough to spot the player and alert the siblings. The destination
        // and acceleration are checked a frame later.
        Engine.Frame(0.02f);
        Assert.Same(players[0], e.target);
        Assert.False(e.idle);
        Assert.All(e.sibling.Take(4), s => Assert.Same(players[0], s.GetComponent<Enemy>().target));
        Assert.Same(busy, e.sibling[4].GetComponent<Enemy>().target);
        Engine.Frame(0.02f);
        Assert.Equal(players[0].transform.position, e.nav.destination);
        // 8 is the acceleration while the target is far. At z = 215 the player is 15 ahead, inside
        // the 25 stopping distance, and after 0.04 s the acceleration has changed to decel.
        Assert.Equal(8, e.nav.acceleration);
        players[0].transform.position = new Vector3(0, 0, 215);
        Engine.Run(0.04f);
        Assert.Equal(e.decel, e.nav.acceleration);

        // Player 1 moves behind the eye to z = 100, and a 50 by 50 wall goes up at z = 150,
        // between the two.
        players[0].transform.position = new Vector3(0, 0, 100);
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.size = new Vector3(50, 50, 1);
        wall.transform.position = new Vector3(0, 0, 150);
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
        Assert.False(e.seeTarget);
        // The target is still held a little over 6 s after sight is lost and is dropped by 6.64 s.
        // The eye then goes idle with its spawn point as targetTrans.
        Engine.Run(6);
        Assert.Same(players[0], e.target);
        Engine.Run(0.6f);
        Assert.Null(e.target);
        Assert.True(e.idle);
        Assert.Same(e.spawnPoint, e.targetTrans);
        Engine.Frame(0.02f);
        // The next frame sends the agent back to the spawn position, z = 200.
        Assert.Equal(new Vector3(0, 0, 200), e.nav.destination);
    }

    [Fact]
    public void APlayerOutsideTheFovIsUnseenAndOneBehindIsHeardOnlyWithinHearing()
    {
        // Player 1 at z = 170 is 30 behind the eye and is not picked up in 0.1 s. Player 2 is 100
        // to the side and 100 ahead and is never taken. Moving player 1 to z = 180, 20 away,
        // brings it within hearing.
        var e = Eye(new Vector3(0, 0, 200));
        e.attackDistance = 0;
        players[0].transform.position = new Vector3(0, 0, 170);
        players[1].transform.position = new Vector3(100, 0, 300);
        Live<Enemy>(e);
        Engine.Run(0.1f);
        Assert.Null(e.target);
        players[0].transform.position = new Vector3(0, 0, 180);
        Engine.Frame(0.02f);
        Assert.Same(players[0], e.target);
    }

    [Fact]
    public void AFastCarOrACyborgIsHeardAnAlertCallsIdleEnemiesAndSearchesHandCyborgsACarOrAPlayer()
    {
        var e = Eye(new Vector3(0, 0, 200));
        var listen = e.listenTrigger.GetComponent<ListenTrigger>();
        // Both hearing options are switched on, so only the speed and the cyborg checks decide.
        listen.hearMovingCar = listen.hearCyborg = true;
        var car = Hidden("Car").AddComponent<Car>();
        car.rb = car.gameObject.AddComponent<Rigidbody>();
        var carColl = car.gameObject.AddComponent<BoxCollider>();
        // A car moving at 40 along z goes unheard; at 50 it becomes the target.
        car.rb.velocity = new Vector3(0, 0, 40);
        listen.OnTriggerStay(carColl);
        Assert.Null(e.target);
        car.rb.velocity = new Vector3(0, 0, 50);
        listen.OnTriggerStay(carColl);
        Assert.Same(car.gameObject, e.target);
        var cyborg = Creature("Cyborg", Vector3.zero, typeof(EnemyCyborg), typeof(EnemyCyborgCar));
        var cyborgColl = cyborg.gameObject.AddComponent<CapsuleCollider>();
        // The cyborg has no car, so what is heard is the cyborg itself.
        cyborg.GetComponent<EnemyCyborgCar>().car = null;
        listen.OnTriggerStay(cyborgColl);
        Assert.Same(cyborg.gameObject, e.target);

        // An alert trigger gives an idle creature that enters it the alert object as its target.
        // The cyborg entering the same trigger is left without a target.
        var alert = Make<AlertTrigger>("AlertTrigger");
        var idle = Eye(new Vector3(0, 0, 300));
        alert.OnTriggerEnter(idle.gameObject.AddComponent<SphereCollider>());
        alert.OnTriggerEnter(cyborgColl);
        Assert.Same(alert.gameObject, idle.target);
        Assert.Null(cyborg.target);
        // The trigger's collider is off by 1.1 s, and the trigger object is gone by 11.1 s.
        Engine.Run(1.1f);
        Assert.False(alert.coll.enabled);
        Engine.Run(10);
        Assert.False(alert);

        // SearchTrigger hands over what depends on its type. "car to cyborg" gives the cyborg a
        // car, but only one whose cyborgCar flag is set; "target to cyborg" gives it the entering
        // player as target.
        var search = Make<SearchTrigger>(setup: s => { s.receiver = cyborg.gameObject; s.type = "car to cyborg"; });
        search.OnTriggerEnter(carColl);
        Assert.Null(cyborg.GetComponent<EnemyCyborgCar>().car);
        car.cyborgCar = true;
        search.OnTriggerEnter(carColl);
        Assert.Same(car.gameObject, cyborg.GetComponent<EnemyCyborgCar>().car);
        search.type = "target to cyborg";
        search.OnTriggerEnter(players[2].GetComponent<Collider>());
        Assert.Same(players[2], cyborg.target);
    }

    [Fact]
    public void TheEyesLaserReachesTheAimingPlayerHurtsThemAndTakesTheirColour()
    {
        // The eye is at z = 100 and player 1 at z = 130, aiming. A speed of 0 keeps the gap at 30
        // for the whole test.
        var e = Eye(new Vector3(0, 0, 100));
        e.nav.speed = 0;
        players[0].transform.position = new Vector3(0, 0, 130);
        players[0].GetComponent<PlayerWeapons>().aiming = true;
        Live<Enemy>(e);
        Engine.Run(0.1f);
        var eye = e.GetComponent<EnemyEye>();
        // While attacking, the laser, the attack iris and beam1 are shown, and beam0 and the
        // default iris are hidden.
        Assert.True(eye.attacking && eye.laser.activeSelf && eye.irisAttack.activeSelf && eye.beam1.activeSelf);
        Assert.False(eye.beam0.activeSelf || eye.irisDefault.activeSelf);
        // The laser is stretched to 29 along z across the 30-unit gap.
        Assert.Equal(29, eye.laserTrans.localScale.z, 3);
        Assert.True(Health(0).attackedByEye && Health(0).damageOverlay.activeSelf);
        // From 300, the allowed range covers 0.06 to 0.1 s of damage at 12.5 a second, plus a 0.01
        // margin; 0.1 s would take 1.25.
        Assert.InRange(Health(0).health, 300 - 12.5f * 0.1f - 0.01f, 300 - 12.5f * 0.06f);

        players[0].transform.position = new Vector3(5, 0, 130);   // seen but off the laser's line: it stops
        Engine.Frame(0.02f);
        Assert.False(eye.attacking || eye.laser.activeSelf);
        // When the attack stops, the laser's z scale is back to 1.
        Assert.Equal(1, eye.laserTrans.localScale.z);
    }
}

public class EnemyDeathTests : EnemyScene
{
    /// <summary>
    /// Builds a snack prefab whose rbPrefab is a second prefab tagged name + "Rb", carrying ItemRb
    /// and Item. The death test expects each dropped snack to be replaced by one of these within
    /// 0.06 s.
    /// </summary>
    static GameObject Snack(string name)
    {
        var rb = new GameObject(name + "Rb") { tag = name + "Rb" };
        var itemRb = rb.AddComponent<ItemRb>();
        (itemRb.rb, itemRb.trans, itemRb.rendTrans) = (rb.AddComponent<Rigidbody>(), rb.transform, Child(rb, "Rend"));
        var rbItem = rb.AddComponent<Item>();
        (rbItem.trans, rbItem.rendTrans) = (rb.transform, itemRb.rendTrans);
        Engine.Prefab(rb);
        var snack = Item(name);
        snack.GetComponent<Item>().rbPrefab = rb;
        return snack;
    }

    /// <summary>
    /// Builds an item prefab tagged with its name. origin is a separate root object rather than a
    /// child.
    /// </summary>
    static GameObject Item(string name)
    {
        var go = new GameObject(name) { tag = name };
        var item = go.AddComponent<Item>();
        (item.trans, item.rendTrans, item.origin) = (go.transform, Child(go, "Rend"), new GameObject("Origin").transform);
        return Engine.Prefab(go);
    }

    [Fact]
    public void ADyingEyeNearAPlayerExplodesDropsTheSnacksTheOutfitsAllowAndIsRemoved()
    {
        // The random sequence is fixed so that the drop outcome repeats: with the Manager allowing
        // Snack1 and Snack3, one of each drops and no Snack2.
        Random.InitState(2);
        var e = EnemySenseTests.Eye(new Vector3(0, 0, 100));
        // Player 1 stands 200 from the eye. That is near enough for the explosion, the effects and
        // both sounds, in contrast with the far eye in the next test.
        players[0].transform.position = new Vector3(0, 0, -100);
        manager.dropSnacks1 = manager.dropSnacks3 = true;
        (e.deathSnack1, e.deathSnack2, e.deathSnack3) = (Snack("Snack1"), Snack("Snack2"), Snack("Snack3"));
        (e.deathExplosion, e.deathFx, e.weaponAlertTrigger) = (Prefab("Explosion"), Prefab("DeathFx"), Prefab("Alert"));
        Live<Enemy>(e);
        Engine.Frame(0.02f);
        e.Die();
        foreach (var tag in new[] { "Explosion", "DeathFx", "Alert", "Snack1", "Snack3" }) Assert.Single(Clones(tag));
        Assert.Empty(Clones("Snack2"));
        Assert.Equal(new Vector3(0, 0, 100), Clones("Explosion")[0].transform.position);
        // The explosion clip plays first at 0.05, then the die clip at 0.2.
        Assert.Equal(new[] { 0.05f, 0.2f }, aud.oneShots.Select(s => s.volume));
        Assert.StartsWith("audioExplode", aud.oneShots[0].clip.name);
        Assert.StartsWith("audioDie", aud.oneShots[1].clip.name);
        // After 0.06 s the eye is destroyed, and the Snack1 item has been replaced by its Snack1Rb
        // prefab.
        Engine.Run(0.06f);
        Assert.False(e);
        Assert.Empty(Clones("Snack1"));
        Assert.Single(Clones("Snack1Rb"));
        Assert.Single(Clones("Snack3Rb"));
    }

    [Fact]
    public void ABlastedCyborgDiesAfterAQuarterSecondDroppingItsAmmoAndOneFarAwayDiesUnseenAndUnheard()
    {
        // The cyborg's animation script is disabled, and its ray gun ammo is set to 40, the amount
        // the dropped item should carry.
        var e = Creature("Cyborg", new Vector3(0, 0, 100), typeof(EnemyCyborgAnimation));
        e.GetComponent<EnemyCyborgAnimation>().enabled = false;
        e.GetComponent<EnemyCyborgAnimation>().ammoRayGun = 40;
        e.itemDrop = Item("RayGunAmmo");
        players[0].transform.position = new Vector3(0, 0, -100);
        Live<Enemy>(e);
        Engine.Frame(0.02f);
        // After DieDelay the cyborg is still alive at 0.2 s and gone by 0.3 s: the quarter second
        // in the test's name.
        e.DieDelay();
        Engine.Run(0.2f);
        Assert.True(e);
        Engine.Run(0.1f);
        Assert.False(e);
        var drop = Assert.Single(Clones("RayGunAmmo"));
        Assert.Equal(40, drop.GetComponent<Item>().ammo);
        // The drop appears 4 below the cyborg's position, at y = -4.
        Assert.Equal(new Vector3(0, -4, 100), drop.transform.position);
        Assert.Equal(2, aud.oneShots.Count);

        // This eye is at z = -3000, about 2900 from player 1 at z = -100 and farther from the
        // others. It dies without an explosion clone and adds nothing to the two one-shots already
        // counted.
        var far = EnemySenseTests.Eye(new Vector3(0, 0, -3000));
        far.deathExplosion = Prefab("Explosion");
        Live<Enemy>(far);
        Engine.Frame(0.02f);
        far.Die();
        Engine.Frame(0.02f);
        Assert.False(far);
        Assert.Empty(Clones("Explosion"));
        Assert.Equal(2, aud.oneShots.Count);
    }
}

public class EnemySpeciesTests : EnemyScene
{
    /// <summary>
    /// A one-second clip identified by its name, so tests can look for it in oneShots.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name, length = 1 };

    /// <summary>
    /// Builds a RocketCrystal prefab tagged with its name on layer 10, the layer the crab's sight
    /// mask leaves out. Its blast and alert prefabs are tagged Blast and Alert.
    /// </summary>
    static GameObject Crystal(string name)
    {
        var go = new GameObject(name) { tag = name, layer = 10 };
        var c = go.AddComponent<RocketCrystal>();
        (c.trans, c.rb, c.coll) = (go.transform, go.AddComponent<Rigidbody>(), go.AddComponent<SphereCollider>());
        (c.trail, c.sparkles, c.explosion, c.weaponAlertTrigger) = (Child(go, "Trail"), Child(go, "Sparkles"), Prefab("Blast"), Prefab("Alert"));
        (c.audioPoof, c.audioExplode1, c.audioExplode2, c.audioExplode3) = (Clip("poof"), Clip("boom"), Clip("boom"), Clip("boom"));
        return Engine.Prefab(go);
    }

    [Fact]
    public void ACrabFiresFiveCrystalsEveryTwoAndAHalfSecondsAtItsTarget()
    {
        // The Glow script is added and then disabled, so only the crab's attack logic runs.
        var e = Creature("Crab", new Vector3(0, 0, 100), typeof(EnemyCrab), typeof(Glow));
        var crab = e.GetComponent<EnemyCrab>();
        (crab.trans, crab.rocketDay, crab.rocketNight) = (e.trans, Crystal("CrystalDay"), Crystal("CrystalNight"));
        e.GetComponent<Glow>().enabled = false;
        e.maskSee = ~(1 << 10);   // crystals don't block the crab's view
        // The player is 40 in front of the crab.
        players[0].transform.position = new Vector3(0, 0, 140);
        Live<Enemy>(e);
        Engine.Run(0.04f);
        Assert.True(crab.attacking);
        // No crystals at 2.44 s, a volley of five by 2.64 s. All five aim at the player's position
        // as it was when fired.
        Engine.Run(2.4f);
        Assert.Empty(Clones("CrystalDay"));
        Engine.Run(0.2f);
        var volley = Clones("CrystalDay");
        Assert.Equal(5, volley.Length);
        Assert.All(volley, c => Assert.Equal(new Vector3(0, 0, 140), c.GetComponent<RocketCrystal>().target));
        // Each crystal ignores collisions with the crab's own collider, so it does not hit its
        // shooter.
        Assert.True(Physics.GetIgnoreCollision(crab.coll, volley[0].GetComponent<RocketCrystal>().coll));
        Assert.Equal(6, crab.poof0A.emitted);
        // Exactly one attack sound plays, at volume 0.1, for the whole volley.
        Assert.Single(aud.oneShots, s => s.clip == crab.audioAttack && s.volume == 0.1f);
        Engine.Run(2.6f);
        // By 5.24 s a second volley has followed. Ten crystals or blasts in total, since earlier
        // crystals may already have exploded.
        Assert.Equal(10, Clones("CrystalDay").Length + Clones("Blast").Length);
    }

    [Fact]
    public void ACrystalFliesStraightThenHomesAndHurtsAPlayerOrKillsAnEnemyOnContact()
    {
        var prefab = Crystal("Crystal");
        players[0].transform.position = new Vector3(0, 0, 150);
        // Turned 90 degrees about y, the crystal faces +x while its target lies along +z. For the
        // first 0.1 s it flies straight along +x, and by 3.1 s it has turned to within 30 degrees
        // of the target.
        var c = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.Euler(0, 90, 0)).GetComponent<RocketCrystal>();
        c.target = new Vector3(0, 0, 200);
        Engine.Run(0.1f);
        Assert.Equal(Vector3.right, c.rb.velocity.normalized);
        Engine.Run(3);
        Assert.True(Vector3.Angle(c.trans.forward, c.target - c.trans.position) < 30);

        c.trans.position = new Vector3(0, 0, 140);
        // Contact with a player costs 100, taking health from 300 to 200. The crystal is gone by
        // the next frame, leaving one blast, one alert and the poof sound.
        c.OnCollisionEnter(new Collision(players[0].GetComponent<Collider>()));
        Assert.Equal(200, Health(0).health);
        Engine.Frame(0.02f);
        Assert.False(c);
        Assert.Single(Clones("Blast"));
        Assert.Single(Clones("Alert"));
        Assert.Contains(aud.oneShots, s => s.clip.name == "poof");

        var eye = EnemySenseTests.Eye(new Vector3(0, 0, 300));
        Live<Enemy>(eye);
        var c2 = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<RocketCrystal>();
        Engine.Frame(0.02f);
        // A second crystal touching a living eye kills it within a frame.
        c2.OnCollisionEnter(new Collision(eye.gameObject.AddComponent<SphereCollider>()));
        Engine.Frame(0.02f);
        Assert.False(eye);
    }

    /// <summary>
    /// Builds a slime of a given size with jump height 2, no eyes, a SlimeTrigger child and a
    /// collider script. Both point back at the slime's object. The slime's tag is its name, so its
    /// merge and split spawns can be counted.
    /// </summary>
    static Enemy Slime(string name, Vector3 at, int size)
    {
        var e = Creature(name, at, typeof(EnemySlime));
        e.gameObject.tag = name;
        var s = e.GetComponent<EnemySlime>();
        (s.trans, s.rb, s.coll, s.rendTrans, s.size, s.jumpHeight, s.eyes) = (e.trans, e.rb, e.gameObject.AddComponent<SphereCollider>(), e.rendTrans, size, 2, new Transform[0]);
        s.slimeTrigger = Child(e.gameObject, "SlimeTrigger").gameObject;
        s.slimeTrigger.AddComponent<EnemySlimeTrigger>().slime = e.gameObject;
        e.gameObject.AddComponent<EnemySlimeCollider>().slime = e.gameObject;
        (s.fuseFx, s.splitFx) = (Prefab("FuseFx"), Prefab("SplitFx"));
        return e;
    }

    /// <summary>
    /// Makes a slime into a prefab, used as the spawn template for merges and splits. The returned
    /// prefab object is activated.
    /// </summary>
    static GameObject SlimePrefab(string name, int size)
    {
        var go = Engine.Prefab(Slime(name, Vector3.zero, size).gameObject);
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void ASlimeHopsAfterFiveToSevenAndAHalfSecondsAndLands()
    {
        // Seed 1 fixes the random wait before the first hop. No jump sound by 4.9 s.
        Random.InitState(1);
        var e = Slime("Slime", new Vector3(0, 0, 50), 1);
        var s = e.GetComponent<EnemySlime>();
        players[0].transform.position = new Vector3(0, 0, 40);
        Live<Enemy>(e);
        Engine.Run(4.9f);
        Assert.DoesNotContain(aud.oneShots, a => a.clip == s.audioJump);
        // Steps at most 150 frames (3 s) until the body rises above y = 0. The trigger is off
        // while the slime is in the air.
        for (int i = 0; i < 150 && s.rendTrans.localPosition.y <= 0; i++) Engine.Frame(0.02f);
        Assert.False(s.slimeTrigger.activeSelf);            // in the air
        // Afterwards exactly two sounds have played, jump then land, and the slime is back at unit
        // scale with its trigger and trail on.
        Engine.Run(2.7f);
        Assert.Equal(new[] { s.audioJump, s.audioLand }, aud.oneShots.Select(a => a.clip));
        Assert.Equal(Vector3.one, s.rendTrans.localScale);
        Assert.True(s.slimeTrigger.activeSelf && s.trail.emissionEnabled);
    }

    [Fact]
    public void TwoEqualSlimesMergeOnlyAfterTheirFirstSecondAndAHitSlimeSplitsInTwoHalves()
    {
        // A and B are size 1 and a unit apart. C is size 2, three units from A, and is never
        // merged.
        var a = Slime("SlimeA", new Vector3(0, 0, 50), 1);
        var b = Slime("SlimeB", new Vector3(1, 0, 50), 1);
        var big = Slime("SlimeC", new Vector3(3, 0, 50), 2);
        a.GetComponent<EnemySlime>().slime2 = SlimePrefab("Slime2", 2);
        foreach (var s in new[] { a, b, big }) Live<Enemy>(s);
        var trigger = a.GetComponent<EnemySlime>().slimeTrigger.GetComponent<EnemySlimeTrigger>();
        Engine.Frame(0.02f);
        // This first touch comes 0.02 s after activation, and nothing has merged by 1.12 s.
        // Touching the size-2 slime is then ignored, and touching B merges A and B into one Slime2
        // with one FuseFx.
        trigger.OnTriggerEnter(b.GetComponent<Collider>());
        Engine.Run(1.1f);
        Assert.Empty(Clones("Slime2"));
        trigger.OnTriggerEnter(big.GetComponent<Collider>());
        trigger.OnTriggerEnter(b.GetComponent<Collider>());
        Engine.Run(0.3f);
        Assert.False(a || b);
        Assert.True(big);
        Assert.Single(Clones("Slime2"));
        Assert.Single(Clones("FuseFx"));

        var split = big.GetComponent<EnemySlime>();
        split.slime1 = SlimePrefab("Slime1", 1);
        big.target = players[0];
        // Splitting the size-2 slime removes it within 0.1 s and leaves two Slime1 halves, each
        // targeting the player it had, and one SplitFx.
        split.StartCoroutine(split.Split());
        Engine.Run(0.1f);
        Assert.False(big);
        var halves = Clones("Slime1");
        Assert.Equal(2, halves.Length);
        Assert.All(halves, h => Assert.Same(players[0], h.GetComponent<Enemy>().target));
        Assert.Single(Clones("SplitFx"));

        split = Slime("SlimeD", Vector3.zero, 1).GetComponent<EnemySlime>();
        // Night swaps in the night death and fuse effects, and Day swaps in the day split effect.
        split.Night();
        Assert.Same(split.deathFxNight, split.GetComponent<Enemy>().deathFx);
        Assert.Same(split.fuseFxNight, split.fuseFx);
        split.Day();
        Assert.Same(split.splitFxDay, split.splitFx);
    }
}

public class EnemyWorldTests : EnemyScene
{
    /// <summary>
    /// A fairy creature tagged with its name, with its own fields pointed at the creature's
    /// transform, body and agent.
    /// </summary>
    static Enemy Fairy(string name, Vector3 at)
    {
        var e = Creature(name, at, typeof(EnemyFairy));
        e.gameObject.tag = name;
        var f = e.GetComponent<EnemyFairy>();
        (f.trans, f.rendTrans, f.rb, f.nav) = (e.trans, e.rendTrans, e.rb, e.nav);
        return e;
    }

    /// <summary>
    /// Builds a mushroom prefab whose fairyPrefab is an activated RisingFairy prefab. Its particles
    /// and light start inactive, so the burst test can see them switch on.
    /// </summary>
    GameObject MushroomPrefab()
    {
        var go = new GameObject("Mushroom") { tag = "Mushroom" };
        var m = go.AddComponent<Mushroom>();
        Fill(m);
        m.trans = go.transform;
        m.destroyParticles = Child(go, "Particles").gameObject;
        m.destroyParticlesTrans = m.destroyParticles.transform;
        m.destroyLight = Child(go, "Light").gameObject;
        m.destroyParticles.SetActive(false);
        m.destroyLight.SetActive(false);
        var fairy = Fairy("RisingFairy", Vector3.zero).gameObject;
        Engine.Prefab(fairy).SetActive(true);
        m.fairyPrefab = fairy;
        return Engine.Prefab(go);
    }

    [Fact]
    public void ByDayAFairySinksIntoAMushroomWhichAtNightRisesIntoAFairy()
    {
        // The timer starts at 3 and the time of day is left as it is. The fairy is at height 4, z
        // = 100, and player 1 is 150 behind it.
        dayNight.timer = 3;
        var e = Fairy("Fairy", new Vector3(0, 4, 100));
        e.hover = true;
        e.GetComponent<EnemyFairy>().mushroomPrefab = MushroomPrefab();
        players[0].transform.position = new Vector3(0, 0, -50);
        Live<Enemy>(e);
        Engine.Run(1);
        // Within 1 s the body sinks to about y = -1, and the fairy stops hovering and turns off
        // its collider. By 2.7 s it has been replaced by a mushroom on the ground below it.
        Assert.InRange(e.rendTrans.localPosition.y, -1.01f, -0.9f);
        Assert.False(e.hover || e.GetComponent<EnemyFairy>().coll.enabled);
        Engine.Run(1.7f);
        Assert.False(e);
        var mushroom = Assert.Single(Clones("Mushroom")).GetComponent<Mushroom>();
        Assert.True(mushroom.fairy);
        Assert.Equal(new Vector3(0, 0, 100), mushroom.transform.position);

        // At night the mushroom is gone within 3.2 s, and a RisingFairy stands at its old height
        // of 4. It stays kinematic until it has risen, then runs at speed 25.
        dayNight.time = "night";
        Engine.Run(3.2f);
        Assert.False(mushroom);
        var risen = Assert.Single(Clones("RisingFairy")).GetComponent<EnemyFairy>();
        Assert.Equal(new Vector3(0, 4, 100), risen.transform.position);
        Assert.True(risen.rb.isKinematic);
        Engine.Run(2.7f);
        Assert.Equal(0, risen.rendTrans.localPosition.y);
        Assert.Equal(25, risen.nav.speed);
        Assert.False(risen.rb.isKinematic);
    }

    [Fact]
    public void FarFromPlayersTheChangeIsInstantAndABurstMushroomLightsUpAtNightNearAPlayer()
    {
        // A 0.05 s timer and a fairy 3000 behind the origin, far from every player. The mushroom
        // appears within 0.04 s and the fairy rises within 0.1 s, with no sinking or rising shown.
        dayNight.timer = 0.05f;
        var e = Fairy("Fairy", new Vector3(0, 4, -3000));
        e.GetComponent<EnemyFairy>().mushroomPrefab = MushroomPrefab();
        Live<Enemy>(e);
        Engine.Run(0.04f);
        Assert.False(e);
        var mushroom = Assert.Single(Clones("Mushroom")).GetComponent<Mushroom>();
        (dayNight.time, dayNight.timer) = ("night", 300);
        Engine.Run(0.1f);
        Assert.False(mushroom);
        var risen = Assert.Single(Clones("RisingFairy")).GetComponent<EnemyFairy>();
        Assert.Equal(25, risen.nav.speed);

        // A mushroom 10 from player 1 bursts. Its light and particles show, the particles are
        // detached so they outlive it, the destroy sound plays, and it is gone a frame later.
        mushroom = Make<Mushroom>("Shroom", m => { m.trans = m.transform; m.destroyLight.SetActive(false); m.destroyParticles.SetActive(false); m.destroyParticlesTrans.parent = m.transform; });
        players[0].transform.position = new Vector3(0, 0, 10);
        Engine.Frame(0.02f);
        mushroom.Explode();
        Assert.True(mushroom.destroyLight.activeSelf && mushroom.destroyParticles.activeSelf);
        Assert.Null(mushroom.destroyParticlesTrans.parent);
        Assert.Single(aud.oneShots, s => s.clip == mushroom.audioDestroy);
        Engine.Frame(0.02f);
        Assert.False(mushroom);

        var cloud = Make<FairyCloud>(setup: c => c.coll = c.gameObject.AddComponent<SphereCollider>());
        ((SphereCollider)cloud.coll).radius = 5;
        Engine.Run(10.5f);
        Assert.InRange(((SphereCollider)cloud.coll).radius, 3, 4);
        Assert.False(cloud.fx1.emissionEnabled || cloud.fx2.emissionEnabled);
        Engine.Run(2);
        Assert.False(cloud.coll.enabled);
        Engine.Run(9);
        Assert.False(cloud);
    }

    /// <summary>
    /// Builds a dragon at a position, with every float[] field set to {10, 20, 30} by reflection.
    /// </summary>
    EnemyDragon Dragon(Vector3 at) => Make<EnemyDragon>("Dragon", d =>
    {
        (d.trans, d.rb) = (d.transform, d.gameObject.AddComponent<Rigidbody>());
        d.transform.position = at;
        foreach (var f in typeof(EnemyDragon).GetFields().Where(f => f.FieldType == typeof(float[]))) f.SetValue(d, new float[] { 10, 20, 30 });
    });

    [Fact]
    public void TheSeaDragonThrustsTurnsReversesAtTheEdgeOrAWallAndCyclesPoses()
    {
        // Seed 4 fixes its random choices. Kinematic, it stays put while its poses cycle from
        // neutral to attack by 20.1 s.
        Random.InitState(4);
        var d = Dragon(new Vector3(0, 0, 2000));
        d.rb.isKinematic = true;   // held in place while its poses cycle
        Engine.Run(1);
        // After 1 s it moves faster than 40 along z and is turning.
        Assert.True(d.rb.velocity.z > 40);
        Assert.NotEqual(0, d.rb.angularVelocity.y);
        Assert.Equal("neutral", UnityScript.Lang.UnityRuntimeServices.GetProperty(d, "mode"));
        Engine.Run(19.1f);
        Assert.Equal("attack", UnityScript.Lang.UnityRuntimeServices.GetProperty(d, "mode"));

        // Placed at z = 2401 facing +z, it reverses in one frame to -100 along z, with front dust
        // on and back dust off.
        d.trans.position = new Vector3(0, 0, 2401);
        d.trans.rotation = Quaternion.identity;
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(0, 0, -100), d.rb.velocity);
        Assert.True(d.dustFront.emissionEnabled);
        Assert.False(d.dustBack.emissionEnabled);

        var other = Dragon(Vector3.zero);
        Engine.Frame(0.02f);
        other.trans.rotation = Quaternion.identity;
        // A collision with an object named Walls reverses it the same way.
        other.OnCollisionEnter(new Collision(new GameObject("Walls").AddComponent<BoxCollider>()));
        Assert.Equal(new Vector3(0, 0, -100), other.rb.velocity);
    }

    [Fact]
    public void TheDragonExplodesTreesAndMushroomsRemovesBugsAndKillsEnemies()
    {
        new GameObject("Doom");
        var d = Dragon(Vector3.zero);
        var tree = Make<TreeScript>("Tree", t => { t.trans = t.transform; t.destroyPrefab = Prefab("TreeBits"); });
        var shroom = Make<Mushroom>("Shroom", m => m.trans = m.transform);
        var bug = Hidden("Bug");
        bug.AddComponent<Bug>();
        var eye = EnemySenseTests.Eye(new Vector3(0, 0, 50));
        Live<Enemy>(eye);
        Engine.Frame(0.02f);
        // Each victim gets a box collider and collides with the dragon. By the next frame the
        // tree, mushroom, bug and eye are all gone, and one TreeBits clone is left.
        foreach (var c in new Component[] { tree, shroom, bug.transform, eye })
            d.OnCollisionEnter(new Collision(c.gameObject.AddComponent<BoxCollider>()));
        Engine.Frame(0.02f);
        Assert.False(tree || shroom || bug || eye);
        Assert.Single(Clones("TreeBits"));
    }
}

public class EnemyLooksTests : EnemyScene
{
    /// <summary>
    /// Adds a filled Glow with one body renderer and no particles. Its night material is pure blue,
    /// its full night light intensity is 2, and the night light starts off.
    /// </summary>
    static Glow Glowing(GameObject go)
    {
        var g = go.AddComponent<Glow>();
        Fill(g);
        g.trans = go.transform;
        g.rends = new Renderer[] { new GameObject("Body").AddComponent<MeshRenderer>() };
        g.particles = new ParticleSystemRenderer[0];
        g.matNight.color = new Color(0, 0, 1, 1);
        g.nightLightIntensity = 2;
        g.nightLightObject.SetActive(false);
        return g;
    }

    [Fact]
    public void MaterialsLerpToNightNearAPlayerAndSwitchAtOnceFarAway()
    {
        // A 1 s timer. One glowing object sits near player 1, 100 away, and another 4000 away.
        dayNight.timer = 1;
        var near = Hidden("Near");
        var far = Hidden("Far");
        far.transform.position = new Vector3(0, 0, -4000);
        var g = Glowing(near);
        var f = Glowing(far);
        players[0].transform.position = new Vector3(0, 0, -100);
        near.SetActive(true);
        far.SetActive(true);
        Engine.Frame(0.02f);
        Assert.Same(g.matDay, g.rends[0].sharedMaterial);
        Assert.Equal(0, g.nightLight.intensity);
        Engine.Run(10);
        Assert.Equal("night", g.time);
        // After 10 s it is night. The near red channel is between 0.3 and 0.7, part way to the
        // night colour, and the far object already shows the night material.
        Assert.InRange(g.rends[0].sharedMaterial.color.r, 0.3f, 0.7f);
        Assert.True(g.nightLightObject.activeSelf && g.nightLight.intensity > 0);
        Assert.Same(f.matNight, f.rends[0].sharedMaterial);
        Engine.Run(12);
        // By 22 s the near object has the night material and light intensity 2.
        Assert.Same(g.matNight, g.rends[0].sharedMaterial);
        Assert.Equal(2, g.nightLight.intensity);
    }

    [Fact]
    public void ACreatureFarFromEveryPlayerIsSwitchedOffAndBackOnWithItsClockCarried()
    {
        dayNight.timer = 1;
        var agent = Hidden("Agent");
        agent.transform.position = new Vector3(0, 0, 100);
        var g = Glowing(agent);
        // The LOD object is a child of the agent, and the two swap parents as the agent goes
        // inactive and active again.
        var lod = Child(agent, "Lod").gameObject.AddComponent<AgentLod>();
        (lod.trans, lod.agentObject, lod.agentTrans) = (lod.transform, agent, agent.transform);
        agent.SetActive(true);
        Engine.Frame(0.02f);
        // With player 1 at z = -3000, one frame switches the agent off and puts it under the LOD
        // object.
        players[0].transform.position = new Vector3(0, 0, -3000);
        Engine.Frame(0.02f);
        Assert.False(agent.activeSelf);
        Assert.Same(lod.transform, agent.transform.parent);
        // The night that falls during the 1.2 s off is applied on return: night time and the night
        // material.
        Engine.Run(1.2f);
        players[0].transform.position = Vector3.zero;
        Engine.Frame(0.02f);
        Assert.True(agent.activeSelf);
        Assert.Same(agent.transform, lod.transform.parent);
        Assert.Equal("night", g.time);
        Assert.Same(g.matNight, g.rends[0].sharedMaterial);
    }

    [Fact]
    public void OnAWorldShiftAnAgentOnFootMovesFiveThousandBackAndOneInACarStays()
    {
        Agent MakeAgent(bool inCar)
        {
            // A Creature with no species scripts, at x = 100, z = 50, carrying an Agent whose
            // selfPrefab is tagged Self.
            var e = Creature("Walker", new Vector3(100, 0, 50));
            e.inCar = inCar;
            var a = e.gameObject.AddComponent<Agent>();
            (a.trans, a.colls, a.selfPrefab) = (e.trans, new Collider[] { e.gameObject.AddComponent<BoxCollider>() }, Prefab("Self"));
            return a;
        }
        var walker = MakeAgent(false);
        var rider = MakeAgent(true);
        // Both shift steps run on each agent in order.
        foreach (var a in new[] { walker, rider }) { a.Shift1(); a.Shift2(); }
        Engine.Frame(0.02f);
        Assert.False(walker);
        // The walker is replaced by a Self clone 5000 back along x, from x = 100 to -4900. The
        // rider stays, with its collider enabled.
        Assert.Equal(new Vector3(-4900, 0, 50), Assert.Single(Clones("Self")).transform.position);
        Assert.True(rider && rider.colls[0].enabled);
    }

    [Fact]
    public void BugsWanderAndTickFoamScrollsDamageZonesHurtOnFootPlayersAndTheBossZoneMarksThem()
    {
        var bug = Make<Bug>("Bug", b =>
        {
            (b.trans, b.rb, b.rendTrans) = (b.transform, b.gameObject.AddComponent<Rigidbody>(), Child(b.gameObject, "Rend"));
            b.transform.position = new Vector3(0, 0, 200);
        });
        // The foam's material is set before setup ends, so that reading the texture offset and
        // cutoff later has a material to read.
        var foam = Make<Foam>(setup: f => f.rend.sharedMaterial = new Material());
        Engine.Run(0.18f);
        // At 0.18 s the leg pose is checked, and the bug is moving toward +z. By 3.18 s it faces
        // back toward -z, and the foam offset and cutoff have moved into the ranges shown.
        Assert.Equal(Quaternion.Euler(-90, 135, 0), bug.legL1.localRotation);
        Assert.True(bug.rb.velocity.z > 0);
        Engine.Run(3);
        Assert.True(bug.rendTrans.forward.z < 0);
        Assert.InRange(foam.rend.material.GetTextureOffset("_MainTex").x, -0.017f, -0.015f);
        Assert.InRange(foam.rend.material.GetFloat("_Cutoff"), 0.8f, 0.87f);

        var zone = Make<DamageTrigger>();
        players[1].GetComponent<PlayerCar>().inCar = true;
        // Entering the zone hurts an on-foot player by 10 (300 to 290) and leaves a player in a
        // car at 300.
        foreach (var p in players.Take(2)) zone.SendMessage("OnTriggerEnter", p.GetComponent<Collider>());
        Assert.Equal(290, Health(0).health);
        Assert.Equal(300, Health(1).health);
        zone.continuous = true;
        // A 0.1 s frame lets a continuous zone take 1 from the player in the car, from 300 to 299.
        Engine.Frame(0.1f);
        zone.SendMessage("OnTriggerStay", players[1].GetComponent<Collider>());
        Assert.Equal(299, Health(1).health, 3);

        var boss = Make<BossTrigger>();
        // The boss zone sets nearBoss on entering and clears it on exit.
        boss.OnTriggerEnter(players[2].GetComponent<Collider>());
        Assert.True(Health(2).nearBoss);
        boss.OnTriggerExit(players[2].GetComponent<Collider>());
        Assert.False(Health(2).nearBoss);
    }
}

public class EnemyCyborgTests : EnemyScene
{
    /// <summary>
    /// Builds a car prefab tagged CyborgCar. Every Transform field that is still unset gets a child
    /// named after the field, so seats, doors and exits exist to position.
    /// </summary>
    static GameObject CarPrefab()
    {
        var go = new GameObject("CyborgCar") { tag = "CyborgCar" };
        var car = go.AddComponent<Car>();
        (car.trans, car.rb, car.coll) = (go.transform, go.AddComponent<Rigidbody>(), go.AddComponent<BoxCollider>());
        foreach (var f in typeof(Car).GetFields().Where(f => f.FieldType == typeof(Transform) && f.GetValue(car) == null))
            f.SetValue(car, Child(go, f.Name));
        return Engine.Prefab(go);
    }

    /// <summary>
    /// Builds the cyborg prefab with its species scripts, no car, and the renderer and agent wiring
    /// those scripts use. The prefab object is activated.
    /// </summary>
    static GameObject CyborgPrefab()
    {
        var e = Creature("Cyborg", Vector3.zero, typeof(EnemyCyborg), typeof(EnemyCyborgCar), typeof(EnemyCyborgAnimation));
        e.gameObject.tag = "Cyborg";
        var c = e.GetComponent<EnemyCyborgCar>();
        (c.car, c.trans, c.rb, c.nav, c.coll) = (null, e.trans, e.rb, e.nav, e.gameObject.AddComponent<CapsuleCollider>());
        // Layer 9 with every mask leaving out layer 9.
        e.gameObject.layer = 9;   // the cyborgs' own bodies don't block their view
        e.maskSee = e.maskHear = e.maskAttack = ~(1 << 9);
        var a = e.GetComponent<EnemyCyborgAnimation>();
        (a.trans, a.nav, a.rayGunWaves.sharedMaterial) = (e.trans, e.nav, new Material());
        e.GetComponent<EnemyCyborg>().trans = e.trans;
        Engine.Prefab(e.gameObject).SetActive(true);
        return e.gameObject;
    }

    [Fact]
    public void AGroupSpawnsACyborgCarAndThreeSeatedCyborgsWhoseRayGunsShowAndDrainWhileAttacking()
    {
        manager.audioRayGun = new GameObject("RayGunAudio").AddComponent<AudioSource>();
        // The group spawns one CyborgCar at z = 100, flagged as a cyborg car. Its three cyborgs
        // sit in seats 1 to 3 and share the car, and the group itself is removed.
        var group = Make<CyborgGroup>("Group", g => { (g.carPrefab, g.enemyPrefab) = (CarPrefab(), CyborgPrefab()); g.carPoint.position = new Vector3(0, 0, 100); });
        Engine.Frame(0.02f);
        var car = Assert.Single(Clones("CyborgCar")).GetComponent<Car>();
        // The car's own Update is turned off so it stays where it spawned.
        car.enabled = false;
        Assert.True(car.cyborgCar);
        var cyborgs = Clones("Cyborg").Select(c => c.GetComponent<Enemy>()).ToArray();
        Assert.Equal(new[] { car.seatPoint1, car.seatPoint2, car.seatPoint3 }, cyborgs.Select(c => c.seatTrans));
        Assert.All(cyborgs, c => Assert.Same(car.gameObject, c.car));
        Assert.False(group);

        var first = cyborgs[0];
        var gun = first.GetComponent<EnemyCyborgAnimation>();
        // Player 1 at z = -300 does not bring out the ray gun. At z = 20 it does within 1 s.
        players[0].transform.position = new Vector3(0, 0, -300);
        Engine.Frame(0.02f);
        Assert.False(gun.rayGun.activeSelf);
        float ammo = gun.ammoRayGun;
        players[0].transform.position = new Vector3(0, 0, 20);   // heard, then seen and shot
        Engine.Run(1);
        Assert.True(first.attacking && gun.rayGun.activeSelf && gun.rayGunFx.activeSelf);
        Assert.InRange(gun.ammoRayGun, ammo - 5, ammo - 2);   // 5 a second once the gun fires
        Assert.Equal(3, aud.oneShots.Count(s => s.clip == gun.audioShootRayGun));   // once for each of the three
        // The manager's ray gun loop plays at 0.15.
        Assert.Equal(0.15f, manager.audioRayGun.volume);
    }

    [Fact]
    public void APlayerInTheRayGunBeamLosesHealthAndSeesTheOverlayWhenAimingAndEnemiesInItDie()
    {
        var beam = Make<RayGunTrigger>();
        // A 0.1 s frame makes each stay in the beam cost 2.5 for player 1, from 300 to 297.5. Only
        // player 1 is aiming, so only its overlay shows.
        Engine.Frame(0.1f);
        players[0].GetComponent<PlayerWeapons>().aiming = true;
        beam.OnTriggerStay(players[0].GetComponent<Collider>());
        beam.OnTriggerStay(players[1].GetComponent<Collider>());
        Assert.Equal(297.5f, Health(0).health, 3);
        Assert.True(Health(0).damageOverlay.activeSelf);
        Assert.False(Health(1).damageOverlay.activeSelf);
        var eye = EnemySenseTests.Eye(new Vector3(0, 0, 50));
        Live<Enemy>(eye);
        Engine.Frame(0.02f);
        // An eye standing in the beam is dead a frame later.
        beam.OnTriggerStay(eye.gameObject.AddComponent<SphereCollider>());
        Engine.Frame(0.02f);
        Assert.False(eye);
    }

    /// <summary>A group's car at the origin facing +z (seat 1 front left, 2 front right, 3 back left, 4 back right, a
    /// door beside and an exit outside each) and its three cyborgs; Car's own Update, which ramps the drive force
    /// and burns fuel, is off: the force is set at the cyborg car's first-gear top. The squad targets player 1 at 300.</summary>
    Enemy[] Squad(out Car car, bool targetInCar)
    {
        var prefab = CarPrefab();
        // Seat, door and exit offsets are 1, 2.5 and 5 from the centre line, with odd numbers on
        // -x and 1 and 2 in front. Seat 3 is at (-1, 0, -1) and exit 4 at (5, 0, -1).
        for (int i = 1; i <= 4; i++)
            foreach (var (f, k) in new[] { ("seatPoint", 1f), ("door", 2.5f), ("exitPoint", 5f) })
                ((Transform)typeof(Car).GetField(f + i).GetValue(prefab.GetComponent<Car>())).localPosition = new Vector3(i % 2 == 1 ? -k : k, 0, i < 3 ? 1 : -1);
        Make<CyborgGroup>("Group", g => (g.carPrefab, g.enemyPrefab) = (prefab, CyborgPrefab()));
        Engine.Frame(0.02f);
        car = Assert.Single(Clones("CyborgCar")).GetComponent<Car>();
        (car.enabled, car.driveForce) = (false, 4000);
        players[0].transform.position = new Vector3(0, 0, 300);
        players[0].GetComponent<PlayerCar>().inCar = targetInCar;
        var squad = Clones("Cyborg").Select(c => c.GetComponent<Enemy>()).ToArray();
        // Each cyborg targets player 1 directly, so the group's behaviour starts from a known
        // target.
        foreach (var e in squad) e.Target(players[0]);
        return squad;
    }

    /// <summary>
    /// Checks that the cyborgs are out: each is off the car, agent on, unparented and not
    /// kinematic. All three passenger slots are empty, and the car is down to under 5.
    /// </summary>
    static void AllOut(Enemy[] squad, Car car)
    {
        Assert.All(squad, e => Assert.True(!e.inCar && e.nav.enabled && e.transform.parent == null && !e.rb.isKinematic));
        Assert.True(car.passenger1 == null && car.passenger2 == null && car.passenger3 == null);
        Assert.True(car.rb.velocity.magnitude < 5);
    }

    [Fact]
    public void ASquadTakesItsCarTowardAFarTargetOneDrivesAndTheyGetOutNearItOnFoot()
    {
        // Within 0.2 s all three are seated in passenger order with agents off and parented to the
        // car. By 1.2 s the car is driven and steered faster than 50, with seat 1's cyborg at seat
        // 1's position.
        var squad = Squad(out var car, false);
        Engine.Run(0.2f);
        Assert.Equal(squad.Select(e => e.gameObject), new[] { car.passenger1, car.passenger2, car.passenger3 });
        Assert.All(squad, e => Assert.True(e.inCar && !e.nav.enabled && e.transform.parent == car.trans && e.targetCar == car.trans));
        Engine.Run(1);
        Assert.True(car.beingDriven && car.beingSteered && car.rb.velocity.z > 50);
        Assert.Equal(car.seatPoint1.position, squad[0].transform.position);
        Engine.Run(2);
        AllOut(squad, car);
        // By 3.2 s they have all got out, with the car stopped between 175 and 200, short of the
        // target at 300.
        Assert.InRange(car.trans.position.z, 175, 200);
    }

    [Fact]
    public void ALoneDriverDrivesCloseToATargetInACarUntilTheFuelRunsOutThenBrakesAndGetsOut()
    {
        var squad = Squad(out var car, true);
        // Only the first cyborg stays active, so it drives alone.
        foreach (var e in squad.Skip(1)) e.gameObject.SetActive(false);
        Engine.Run(2.5f);
        // By 2.5 s it is within 125 of the target, still in the car, and going faster than 150.
        Assert.InRange(squad[0].targetDistance, 0, 125);
        Assert.True(car.beingDriven && car.rb.velocity.z > 150 && squad[0].inCar);
        // Empty fuel makes it brake and get out within 1 s.
        car.fuel = 0;
        Engine.Run(1);
        AllOut(squad.Take(1).ToArray(), car);
    }
}
