/*
 * Tests for level props: scenery that smashes, breakables, explosives, balloon supply drops, storm
 * effects and decor, all built on one shared scene. PropScene's constructor builds a canvas
 * holding Manager and DayNight, an audio source, a Doom transform, corpse and soul prefabs, and
 * three players, with every script disabled so only what a test calls or steps will run. Its
 * static helpers add components while the object is inactive, make props and prefabs, and make
 * tagged prefabs whose clones can be counted. Each test places props, advances time with
 * Engine.Frame or Engine.Run, and triggers behaviour by calling methods directly. It then checks
 * tag counts, active flags, destroyed objects and the oneShots recorded on the audio source.
 * Random.InitState seeds make the random rolls repeat the same way on every run.
 */
using System;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>The level's shared part: "Canvas" (Manager with three players, DayNight), "AudioManager", "Doom".
/// Its scripts are disabled; the players' scripts too, but each player can take damage and die.</summary>
public abstract class PropScene : SceneTest
{
    /// <summary>
    /// Disabled, but its player fields and death overlay are wired up so that a player's death can
    /// reach it; MineTouchingAPlayer expects the overlay to become active.
    /// </summary>
    protected readonly Manager manager;
    protected readonly DayNight dayNight;
    protected readonly AudioSource aud;
    protected readonly Transform doom;
    protected readonly GameObject[] players;

    protected PropScene()
    {
        var canvas = new GameObject("Canvas");
        manager = canvas.AddComponent<Manager>();
        manager.enabled = false;
        // The death overlay starts on an object from Hidden, and a test expects that object to be
        // active after player 1 dies.
        manager.deathOverlay1 = Hidden("Death1").AddComponent<UnityEngine.UI.Image>();
        dayNight = canvas.AddComponent<DayNight>();
        dayNight.enabled = false;
        // Props that read this clock, such as billboards and barrel fires in DecorTests, see
        // 10-second phases unless a test overrides these values.
        dayNight.timer = dayNight.dayLength = dayNight.nightLength = 10;
        dayNight.instructions = Hidden("Instructions");
        aud = new GameObject("AudioManager").AddComponent<AudioSource>();
        doom = new GameObject("Doom").transform;
        // The corpse prefab gets six skin objects, indices 0 to 5, in its rends0 array.
        var corpse = Prefab<Corpse>("Corpse", c => c.rends0 = Enumerable.Range(0, 6).Select(i => Hidden("Skin" + i)).ToArray()).gameObject;
        var soul = Prefab<Item>("Soul", i => i.enabled = false).gameObject;
        // Ids run 1 to 3, so player id n sits at index n - 1; Player needs the corpse and soul
        // prefabs, which is why they are made first.
        players = Enumerable.Range(1, 3).Select(id => Player(id, canvas, corpse, soul)).ToArray();
        manager.player1 = players[0]; manager.player2 = players[1]; manager.player3 = players[2];
        manager.player1Trans = players[0].transform; manager.player2Trans = players[1].transform; manager.player3Trans = players[2].transform;
    }

    // Far from the props (2000, 4000, 6000 along z); a test moves player 1 near.
    static GameObject Player(int id, GameObject canvas, GameObject corpse, GameObject soul)
    {
        // For example, id 2 gives "Player2" at z 4000.
        var go = new GameObject("Player" + id);
        go.transform.position = new Vector3(0, 0, 2000 * id);
        var coll = go.AddComponent<CapsuleCollider>();
        // Each of the eight scripts goes through Add, so it is disabled in setup before the object
        // is active again; its OnEnable never runs while it is disabled.
        foreach (var t in new[] { typeof(PlayerWeapons), typeof(PlayerCar), typeof(PlayerMove), typeof(PlayerAnimation), typeof(ControlPrompts), typeof(PlayerHealing), typeof(PlayerSkin), typeof(PlayerHealth) })
            Add(go, t, c => ((MonoBehaviour)c).enabled = false);
        go.GetComponent<PlayerMove>().coll = coll;
        var health = go.GetComponent<PlayerHealth>();
        // Health points at the canvas object, not the Manager component, and at the shared corpse
        // and soul prefabs.
        health.playerId = id; health.manager = canvas; health.corpse = corpse; health.soul = soul;
        return go;
    }

    /// <summary>
    /// P1 is player 1; Health takes a zero-based index, so Health(0) is player 1 and Health(1) is
    /// player 2.
    /// </summary>
    protected Transform P1 => players[0].transform;
    protected PlayerHealth Health(int i) => players[i].GetComponent<PlayerHealth>();

    /// <summary>Adds a component with its `trans` pointing at its own transform and the other engine fields filled.</summary>
    protected static Component Add(GameObject go, Type type, Action<Component> setup = null)
    {
        // The object is deactivated around AddComponent so that, in Unity, the new component's
        // Awake and OnEnable wait until setup has run; restoring activeSelf keeps an already
        // inactive object, such as one from Burst, inactive.
        bool active = go.activeSelf;
        go.SetActive(false);
        var c = go.AddComponent(type);
        // GetField with default binding finds only public fields; a type with no trans field, or
        // one of another type, is left alone.
        var trans = type.GetField("trans");
        if (trans?.FieldType == typeof(Transform)) trans.SetValue(c, go.transform);
        Fill(c);
        setup?.Invoke(c);
        go.SetActive(active);
        return c;
    }
    /// <summary>
    /// With a null setup the wrapped lambda does nothing, so callers may omit it.
    /// </summary>
    protected static T Add<T>(GameObject go, Action<T> setup = null) where T : Component => (T)Add(go, typeof(T), c => setup?.Invoke((T)c));

    protected static T Prop<T>(Vector3 at, Action<T> setup = null) where T : Component
    {
        // The object is named after the component type and placed at the given position before Add
        // runs.
        var go = new GameObject(typeof(T).Name);
        go.transform.position = at;
        return Add(go, setup);
    }

    /// <summary>
    /// The bare object goes through Engine.Prefab before Add attaches T; the component is returned,
    /// not the object.
    /// </summary>
    protected static T Prefab<T>(string name, Action<T> setup = null) where T : Component => Add(Engine.Prefab(new GameObject(name)), setup);

    /// <summary>A plain prefab whose clones carry the tag, to be counted.</summary>
    protected static GameObject Tagged(string tag) => Engine.Prefab(new GameObject(tag) { tag = tag });
    /// <summary>
    /// Unity's FindGameObjectsWithTag returns only active objects; after one barrel blast the tests
    /// expect Count("Boom") to be 1, so the tagged prefab itself does not add to the count.
    /// </summary>
    protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    /// <summary>
    /// Reuses the object's own collider when GetComponent gives one, otherwise adds a BoxCollider,
    /// so trigger handlers get a collider on the target itself.
    /// </summary>
    protected static Collider Body(GameObject go) => go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>();
    /// <summary>
    /// Builds a stand-alone collider whose object also carries T, for handlers that look up T on
    /// what they touch; the name defaults to T's name, and tests pass names such as "Rock" or
    /// "DragonCollider" where the name matters.
    /// </summary>
    protected static Collider Body<T>(string name = null) where T : Component
    {
        var go = Hidden(name ?? typeof(T).Name);      // found by GetComponent, runs nothing
        go.AddComponent<T>();
        return go.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Any of the three fields the type has gets a tagged prefab, and missing fields are skipped by
    /// ?.; both alert fields share the "Alert" tag, so Count("Alert") cannot tell them apart.
    /// </summary>
    protected T Explosive<T>(Vector3 at) where T : Component => Prop<T>(at, c =>
    {
        foreach (var (field, tag) in new[] { ("explosion", "Boom"), ("weaponAlertTrigger", "Alert"), ("alertTrigger", "Alert") })
            typeof(T).GetField(field)?.SetValue(c, Tagged(tag));
    });

    /// <summary>
    /// Each call makes a new Bomb prefab at the origin with its own Rigidbody and SphereCollider,
    /// then returns a clone at the given point whose player property names player 1.
    /// </summary>
    protected Bomb Toss(Vector3 at)
    {
        var prefab = Explosive<Bomb>(Vector3.zero).gameObject;
        Engine.Prefab(prefab);
        var b = prefab.GetComponent<Bomb>();
        b.rb = prefab.AddComponent<Rigidbody>();
        b.coll = prefab.AddComponent<SphereCollider>();
        // Unity's Instantiate remaps references to components inside the cloned object, so the
        // clone's rb and coll are its own, as the slime case later relies on.
        var bomb = UnityEngine.Object.Instantiate(prefab, at, Quaternion.identity).GetComponent<Bomb>();
        // The player property is set by name through Boo's RuntimeServices.SetProperty rather than
        // by a typed assignment.
        RuntimeServices.SetProperty(bomb, "player", players[0]);
        return bomb;
    }

    /// <summary>An effect waiting, inactive, under its prop.</summary>
    protected static GameObject Burst(Transform parent)
    {
        // Tests check that such a burst becomes active and loses its parent once its prop is
        // destroyed.
        var go = new GameObject("Burst");
        go.transform.parent = parent;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// For example, Mats("Day", 3) gives Day0, Day1 and Day2; billboard tests pair panels by
    /// replacing "Day" with "Night" in these names.
    /// </summary>
    protected static Material[] Mats(string name, int n) => Enumerable.Range(0, n).Select(i => new Material { name = name + i }).ToArray();

    /// <summary>
    /// Returns the clips of the recorded one-shots in the order they were played.
    /// </summary>
    protected static AudioClip[] Clips(AudioSource a) => a.oneShots.Select(s => s.clip).ToArray();
}

/// <summary>
/// Scenery that breaks into debris when exploded, checked for where the debris lands, sound volume
/// and random choices.
/// </summary>
public class SmashTests : PropScene
{
    [Fact]
    public void SmashedSceneryLeavesDebrisInPlaceUnderItsParentAndASoundScaledByTheNearestPlayer()
    {
        // A fixed seed makes the destructible's sound pick and the billboard's material pick
        // repeat on every run.
        Random.InitState(3);
        var tile = new GameObject("Tile").transform;
        tile.position = new Vector3(10, 0, 0);
        var turn = Quaternion.Euler(0, 30, 0);
        P1.position = new Vector3(10, 0, 40);                 // 40 away: 0.1 * (100 - 40) / 100
        // Player 2 stands 90 away, farther than player 1, so the nearest player sets the volume:
        // 0.1 * (100 - 40) / 100 = 0.06, as checked below.
        players[1].transform.position = new Vector3(10, 0, 90);
        // Every smashable sits at the tile's position, turned 30 degrees and parented to the tile;
        // destroyPrefab is set by reflection only on types that have that field.
        T Smashable<T>() where T : Component
        {
            var c = Prop<T>(tile.position, s => s.GetType().GetField("destroyPrefab")?.SetValue(s, Tagged("Debris")));
            c.transform.rotation = turn;
            c.transform.parent = tile;
            return c;
        }
        var tree = Smashable<TreeScript>();
        var mill = Smashable<Windmill>();
        var thing = Smashable<Destructible>();
        var ufo = Smashable<Ufo>();
        var board = Smashable<Billboard>();
        board.imagesDay = new[] { new Material { name = "Day0" }, new Material { name = "Day1" } };
        board.imagesNight = new[] { new Material { name = "Night0" }, new Material { name = "Night1" } };
        // The billboard's debris is itself a Billboard marked destroyed and tagged Debris, so it
        // can be found later and its panels checked.
        board.destroyPrefab = Prefab<Billboard>("BillboardDebris", b => b.destroyed = true).gameObject;
        board.destroyPrefab.tag = "Debris";
        var car = Smashable<CrashedCar>();
        // The crashed car gets a colour list and a Boom explosion; it adds a blast but no debris
        // and no one-shot, which is why the expected counts are 5 and 5.
        car.colors = new[] { new Material() };
        car.explosion = Tagged("Boom");
        // One frame runs first so that each prop's start-up runs before Explode.
        Engine.Frame(0.02f);

        // The billboard is exploded twice; only one debris copy is expected from it.
        tree.Explode(); mill.Explode(); thing.Explode(); ufo.Explode(); board.Explode(); board.Explode(); car.Explode();
        Engine.Frame(0.02f);
        var debris = GameObject.FindGameObjectsWithTag("Debris");
        Assert.Equal(5, debris.Length);                        // the billboard breaks once
        Assert.All(debris, d => Assert.Equal(tile.position, d.transform.position));
        Assert.All(debris, d => Assert.True(turn == d.transform.rotation, d.transform.rotation.eulerAngles.ToString()));
        // Of the five debris pieces, four keep the tile as parent; the one that does not comes
        // from the ufo.
        Assert.Equal(4, debris.Count(d => d.transform.parent == tile));   // the ufo's debris lies loose
        Assert.Equal(1, Count("Boom"));
        // A destroyed Unity object converts to false, so this checks that all six props are gone.
        Assert.False(tree || mill || thing || ufo || board || car);
        Assert.Equal(5, aud.oneShots.Count);
        Assert.All(aud.oneShots, s => Assert.Equal(0.06f, s.volume, 4));
        Assert.Equal(new[] { tree.audioDestroy, mill.audioDestroy, thing.audioDestroy, ufo.audioDestroy, board.audioDestroy }, Clips(aud));
        Assert.Contains(thing.audioDestroy, new[] { thing.audioDestroy1, thing.audioDestroy2, thing.audioDestroy3 });
        // Single(b => b) picks the one debris object with a live Billboard component, because a
        // missing component converts to false.
        var kept = debris.Select(d => d.GetComponent<Billboard>()).Single(b => b);
        Assert.StartsWith("Day", kept.imageDay1.sharedMaterial.name);
        // The night panel's material name equals the day panel's with "Day" replaced by "Night",
        // so the two are paired by index.
        Assert.Equal(kept.imageDay1.sharedMaterial.name.Replace("Day", "Night"), kept.imageNight2.sharedMaterial.name);
    }

    [Fact]
    public void SmashedFarFromEveryPlayerIsSilentAndDebrisPiecesFlyOutwardAndUp()
    {
        // A Destroyed prefab whose explosion point is its own transform, with one piece at +1 on x
        // and one at -1 on z.
        var debris = Prefab<Destroyed>("Debris", d =>
        {
            d.explosionPoint = d.transform;
            d.rb = new[] { new Vector3(1, 0, 0), new Vector3(0, 0, -1) }.Select(at =>
            {
                var piece = new GameObject("Piece");
                piece.transform.parent = d.transform;
                piece.transform.localPosition = at;
                return piece.AddComponent<Rigidbody>();
            }).ToArray();
        }).gameObject;
        // The tree stands at the origin while the players are at z 2000 or beyond, so nobody is
        // close enough to hear it.
        var tree = Prop<TreeScript>(new Vector3(0, 0, 0), t => t.destroyPrefab = debris);
        Engine.Frame(0.02f);
        tree.Explode();
        Engine.Frame(0.02f);
        Assert.Empty(aud.oneShots);
        // The clone is found by the "(Clone)" suffix Unity adds to instantiated names.
        var pieces = GameObject.Find("Debris(Clone)").GetComponent<Destroyed>().rb;
        // Each piece is expected to move away from the explosion point along its own offset,
        // faster than 4, and upward faster than 9.
        Assert.True(pieces[0].velocity.x > 4 && pieces[0].velocity.y > 9);
        Assert.True(pieces[1].velocity.z < -4 && pieces[1].velocity.y > 9);
        Assert.NotEqual(Vector3.zero, pieces[0].angularVelocity);
    }
}

public class BreakableTests : PropScene
{
    /// <summary>
    /// Every test here starts with player 1 40 away from props at the origin.
    /// </summary>
    public BreakableTests() { P1.position = new Vector3(0, 0, 40); }

    /// <summary>
    /// The broken glass starts inactive, so a break is seen when it turns on.
    /// </summary>
    Tv MakeTv() => Prop<Tv>(Vector3.zero, t => t.glassBroken.SetActive(false));

    VendingMachine MakeMachine() => Prop<VendingMachine>(Vector3.zero, v =>
    {
        v.glassBroken.SetActive(false); v.buttonsBroken.SetActive(false); v.itemColl.enabled = false;
    });

    [Fact]
    public void BrokenTvShowsGlassAndGoesDarkWithASound()
    {
        // With seed 0 the TV does not start broken; the activeSelf check right after the first
        // frame confirms this.
        Random.InitState(0);
        var tv = MakeTv();
        Engine.Frame(0.02f);
        Assert.True(tv.gameObject.activeSelf);
        tv.Break();
        Assert.True(tv.glassBroken.activeSelf);
        Assert.False(tv.lights.activeSelf || tv.gameObject.activeSelf);
        Assert.Equal(0.04f, aud.oneShots.Single().volume, 4);     // 0.2 * (50 - 40) / 50
    }

    [Fact]
    public void BrokenVendingMachineFreesItsItemAfterAShortDelay()
    {
        Random.InitState(0);
        var vm = MakeMachine();
        Engine.Frame(0.02f);
        // Break is a coroutine here; StartCoroutine runs it up to its first yield at once, so the
        // checks just below see the immediate effects without a frame.
        vm.StartCoroutine(vm.Break());
        Assert.True(vm.glassBroken.activeSelf && vm.buttonsBroken.activeSelf);
        Assert.False(vm.rend.enabled || vm.coll.enabled || vm.lights.activeSelf);
        Assert.Equal(0.04f, aud.oneShots.Single().volume, 4);
        // The item collider turns back on between 0.5 and 0.7 seconds after the break.
        Engine.Run(0.5f);
        Assert.False(vm.itemColl.enabled);
        Engine.Run(0.2f);
        Assert.True(vm.itemColl.enabled);                         // 30 frames later
    }

    [Fact]
    public void SomeTvsAndMachinesStartBroken()
    {
        Random.InitState(14);                                     // a TV's first roll of 8 is 0
        var tv = MakeTv();
        Engine.Frame(0.02f);
        Assert.True(tv.glassBroken.activeSelf);
        Assert.False(tv.gameObject.activeSelf || tv.lights.activeSelf);

        Random.InitState(1);                                      // a machine's first roll of 4 is 0
        var vm = MakeMachine();
        Engine.Frame(0.02f);
        Assert.True(vm.glassBroken.activeSelf && vm.buttonsBroken.activeSelf);
        Assert.False(vm.gameObject.activeSelf || vm.item.activeSelf || vm.lights.activeSelf);
        // Props that start broken play no sound.
        Assert.Empty(aud.oneShots);
    }

    [Fact]
    public void LampPicksItsLightsByShadowQualityAndBreaksOnce()
    {
        // Lights and the broken light renderer start off, so the lamp's start-up choice shows
        // which set it turned on.
        Lamp MakeLamp() => Prop<Lamp>(Vector3.zero, l => { l.lights.SetActive(false); l.lightRendBroken.SetActive(false); });
        var full = MakeLamp();
        Engine.Frame(0.02f);
        // ShadowQuality is set to 0 only after the first lamp's first frame, so only the second
        // lamp starts at quality 0.
        PlayerPrefs.SetInt("ShadowQuality", 0);
        var low = MakeLamp();
        Engine.Frame(0.02f);
        Assert.True(full.lights.activeSelf);
        Assert.False(full.lightsLow.activeSelf);
        Assert.True(low.lightsLow.activeSelf);
        Assert.False(low.lights.activeSelf);

        full.Break();
        Assert.False(full.lights.activeSelf || full.lightRendDefault.activeSelf || full.lightShadeDefault.activeSelf || full.darkRendDefault.activeSelf);
        Assert.True(full.lightRendBroken.activeSelf && full.lightShadeBroken.activeSelf && full.darkRendBroken.activeSelf);
        // The default renderer is turned back on before a second Break; it stays on, which shows
        // that a lamp breaks only once.
        full.lightRendDefault.SetActive(true);
        full.Break();
        Assert.True(full.lightRendDefault.activeSelf);
    }
}

/// <summary>
/// Barrels, mines, bombs and blast triggers: when they go off, what they alert, what they hurt, and
/// when they stay silent.
/// </summary>
public class ExplosiveTests : PropScene
{
    [Fact]
    public void BarrelExplodesOnceNearAPlayerAndAlertsWeapons()
    {
        // Player 1 is 100 away from the barrel, within the 250 hearing range noted in the next
        // test.
        P1.position = new Vector3(0, 0, 100);
        var barrel = Explosive<Barrel>(Vector3.zero);
        // The barrel starts tilted 80 degrees; after its first frame its rotation must be
        // identity.
        barrel.transform.rotation = Quaternion.Euler(0, 0, 80);
        Engine.Frame(0.02f);
        Assert.True(barrel.transform.rotation == Quaternion.identity);
        // A second Explode on the same barrel adds no blast, alert or sound.
        barrel.Explode();
        barrel.Explode();
        Engine.Frame(0.02f);
        Assert.False(barrel);
        Assert.Equal(1, Count("Boom"));
        Assert.Equal(1, Count("Alert"));
        // Each one-shot compares as a (clip, volume) pair, so this checks both the clip and the
        // volume 0.1.
        Assert.Equal((barrel.audioExplode, 0.1f), aud.oneShots.Single());
    }

    [Fact]
    public void ExplosionsSeenButNotHeardMakeNoSoundAndOnlyBarrelsStillAlert()
    {
        P1.position = new Vector3(0, 0, 500);                  // within sight (1500, 1000), past hearing (250)
        var barrel = Explosive<Barrel>(Vector3.zero);
        var mine = Explosive<Mine>(Vector3.zero);
        Engine.Frame(0.02f);
        barrel.Explode();
        mine.Explode();
        Engine.Frame(0.02f);
        Assert.False(barrel || mine);
        Assert.Equal(2, Count("Boom"));
        Assert.Empty(aud.oneShots);
        Assert.Equal(1, Count("Alert"));                       // a mine alerts only when heard
    }

    [Fact]
    public void MineTouchingAPlayerExplodesAndKillsThem()
    {
        P1.position = new Vector3(0, 4, 10);
        var mine = Explosive<Mine>(Vector3.zero);
        Engine.Frame(0.02f);
        // Gives the mine a collision whose collider is player 1's capsule.
        mine.OnCollisionEnter(new Collision(P1.GetComponent<Collider>()));
        Engine.Frame(0.02f);
        Assert.False(mine);
        Assert.Equal(1, Count("Boom"));
        Assert.Equal(mine.audioExplode, aud.oneShots[0].clip);
        // Player 1 dies and is deactivated, and the manager's death overlay appears; player 2's
        // healthMax is checked at 200.
        Assert.True(Health(0).dead);
        Assert.False(players[0].activeSelf);
        Assert.True(manager.deathOverlay1.gameObject.activeSelf);
        Assert.Equal(200, Health(1).healthMax);
    }

    [Fact]
    public void BombFuseBurnsDownAndExplodesAtZero()
    {
        P1.position = new Vector3(0, 0, 10);
        var bomb = Toss(Vector3.zero);
        // After 1 second the fuse has shrunk to 0.625 of its length, so 0.375 burns per second and
        // it reaches zero at about 2.67 seconds: still there at 2.6 seconds, gone by 2.7.
        Engine.Run(1);
        Assert.Equal(1 - 0.375f, bomb.fuse.localScale.z, 3);
        Assert.True(bomb);
        Engine.Run(1.6f);
        Assert.True(bomb);
        Engine.Run(0.1f);
        Assert.False(bomb);
        Assert.Equal(1, Count("Boom"));
        Assert.Equal(1, Count("Alert"));
        Assert.Equal((bomb.audioExplode, 0.1f), aud.oneShots.Single());
    }

    [Fact]
    public void BombGoesOffEarlyOnEnemiesBouncesOffOthersAndSinksSilentlyInSlime()
    {
        // Three bombs at the origin: one to be hit, one to be seen by the trigger that belongs to
        // it, and one to sink in slime.
        var hit = Toss(Vector3.zero);
        var seen = Toss(Vector3.zero);
        var sunk = Toss(Vector3.zero);
        var trigger = Prop<BombTrigger>(Vector3.zero, t => t.parentObject = seen.gameObject);
        Engine.Frame(0.02f);
        hit.OnCollisionEnter(new Collision(Body<PlayerHealth>("Rock")));   // fast: a bounce
        // A tumbleweed entering the bomb's trigger sets nothing off; only the bounce sound has
        // played so far.
        trigger.OnTriggerEnter(Body<Tumbleweed>());
        Assert.Equal(new[] { hit.audioBounce }, Clips(aud));
        // An Enemy hit and an EnemySlime in the trigger each set off their bomb; the SlimeTrigger
        // makes the third bomb sink.
        hit.OnCollisionEnter(new Collision(Body<Enemy>()));
        trigger.OnTriggerEnter(Body<EnemySlime>());
        new GameObject("Slime").AddComponent<SlimeTrigger>().OnTriggerEnter(sunk.coll);
        Engine.Frame(0.02f);
        Assert.False(hit || seen);
        Assert.Equal(2, Count("Boom"));
        Assert.False(sunk.coll.enabled);
        // Sinking turns the collider off and raises drag to 10, and the bomb is gone within 3
        // seconds.
        Assert.Equal(10, sunk.rb.drag);
        Engine.Run(3);
        Assert.False(sunk);
        Assert.Equal(2, Count("Boom"));                     // sunk: no blast, no sound
        Assert.Equal(3, Count("Alert"));
        // The three one-shots are the bounce and the two blasts; the sunk bomb adds neither a
        // sound nor a Boom.
        Assert.Equal(3, aud.oneShots.Count);

        // A car moving at 12.5 along z carries player 2 as passenger1; a CarDetail links, through
        // its CarTrigger, to that car, and the Part collider sits under the detail.
        var car = Body<Car>("Car").GetComponent<Car>();     // thrown on foot, against another car's moving part
        (car.rb, car.passenger1) = (car.gameObject.AddComponent<Rigidbody>(), players[1]);
        car.rb.velocity = new Vector3(0, 0, 12.5f);
        var detail = new GameObject("CarDetail").AddComponent<CarDetail>();
        detail.carTrigger = new GameObject("CarTrigger");
        detail.carTrigger.AddComponent<CarTrigger>().car = car.gameObject;
        var part = new GameObject("Part").AddComponent<BoxCollider>();
        part.transform.parent = detail.transform;
        var mine = Toss(Vector3.zero);
        Engine.Frame(0.02f);
        // Contact through OnCollisionStay with the detail's part sets the bomb off, and player 2
        // is expected to lose exactly 100 health.
        mine.OnCollisionStay(new Collision(part));
        Engine.Frame(0.02f);
        Assert.False(mine);
        Assert.Equal(Health(1).healthMax - 100, Health(1).health);
    }

    [Fact]
    public void BlastHurtsPlayersKillsEnemiesLaterSetsOffExplosivesLaterAndBreaksBreakables()
    {
        // Player 1 stands 10 from the blast at the origin.
        P1.position = new Vector3(0, 0, 10);
        var enemy = Prop<Enemy>(Vector3.zero, e =>
        {
            e.spawnPoint.position = new Vector3(10, 0, 0);
            e.itemDrop = null;                                  // an eye drops no ray gun
            (e.listenTrigger = Hidden("Listen")).AddComponent<ListenTrigger>();
        });
        // The enemy also carries a disabled EnemyEye.
        Add<EnemyEye>(enemy.gameObject, e => e.enabled = false);
        var mine = Explosive<Mine>(Vector3.zero);
        var barrel = Explosive<Barrel>(Vector3.zero);
        var tent = Explosive<Tent>(Vector3.zero);
        tent.preplaced = true;
        var balloon = Prop<Balloon>(Vector3.zero);
        // Seed 0, as in the first breakable test, makes this TV start unbroken.
        Random.InitState(0);
        var tv = Prop<Tv>(Vector3.zero, t => t.glassBroken.SetActive(false));
        var vm = Prop<VendingMachine>(Vector3.zero, v => v.itemColl.enabled = false);
        var lamp = Prop<Lamp>(Vector3.zero);
        var blast = Prop<ExplosionTrigger>(Vector3.zero);
        Engine.Frame(0.02f);
        // Each target's own collider, or a new BoxCollider, enters the blast trigger in turn.
        foreach (var target in new Component[] { P1, enemy, mine, barrel, tent, balloon, tv, vm, lamp })
            blast.OnTriggerEnter(Body(target.gameObject));
        // Player 1 is checked to be alive with 200 health after the blast.
        Assert.Equal(200, Health(0).health);
        Assert.False(Health(0).dead);
        // Breakables react at once, while the enemy and the explosives are still there at 0.2
        // seconds and gone by 0.3.
        Assert.False(tv.gameObject.activeSelf);
        Assert.False(vm.rend.enabled);
        Assert.True(lamp.lightRendBroken.activeSelf);
        Engine.Run(0.2f);
        Assert.True(enemy && mine && barrel && tent && balloon);
        Engine.Run(0.1f);
        Assert.False(enemy || mine || barrel || tent || balloon);
        Engine.Run(0.4f);
        // The vending machine's item collider is back on by 0.7 seconds, as in the breakable test.
        Assert.True(vm.itemColl.enabled);
    }
}

/// <summary>
/// Balloons that bob in the air and drop a crate which breaks into flung items.
/// </summary>
public class SupplyDropTests : PropScene
{
    /// <summary>
    /// The balloon's renderer starts at height 87.5 and its crate point at 80; three inactive
    /// bursts wait under it, and a given crate prefab replaces its own.
    /// </summary>
    Balloon MakeBalloon(GameObject crate = null) => Prop<Balloon>(Vector3.zero, b =>
    {
        b.rendTrans.position = new Vector3(0, 87.5f, 0);
        b.cratePoint.position = new Vector3(0, 80, 0);
        b.destroyParticles0 = Burst(b.transform); b.destroyParticlesTrans0 = b.destroyParticles0.transform;
        b.destroyParticles1 = Burst(b.transform); b.destroyParticlesTrans1 = b.destroyParticles1.transform;
        b.destroyParticles2 = Burst(b.transform); b.destroyParticlesTrans2 = b.destroyParticles2.transform;
        b.crate = crate ?? b.crate;
    });

    [Fact]
    public void BalloonBobsAroundItsHeight()
    {
        var balloon = MakeBalloon();
        float min = 100, max = 0;
        // 250 frames of 0.02 seconds make 5 seconds of bobbing, whose lowest and highest points
        // come to 87.5 minus and plus 0.4.
        for (int i = 0; i < 250; i++)
        {
            Engine.Frame(0.02f);
            min = Mathf.Min(min, balloon.rendTrans.position.y);
            max = Mathf.Max(max, balloon.rendTrans.position.y);
        }
        Assert.Equal(87.1f, min, 1);
        Assert.Equal(87.9f, max, 1);
    }

    [Fact]
    public void PoppedBalloonDropsACrateThatFallsAndBreaksIntoSixFlungItems()
    {
        Random.InitState(2);
        // Player 1 stands above the origin at height 80 and 50 along z.
        P1.position = new Vector3(0, 80, 50);
        // The ItemRb prefab is tagged SnackRb, and each snack prefab is tagged Snack and points at
        // it, so the two stages of the crate's items can be counted apart.
        var snackRb = Prefab<ItemRb>("SnackRb", r => { r.rb = r.gameObject.AddComponent<Rigidbody>(); r.gameObject.tag = "SnackRb"; });
        Add<Item>(snackRb.gameObject, i => i.enabled = false);
        var snacks = new[] { "soda", "pill" }.Select(id => Prefab<Item>(id, i => { i.itemId = id; i.rbPrefab = snackRb.gameObject; i.gameObject.tag = "Snack"; }).gameObject).ToArray();
        snackRb.itemPrefab = snacks[0];
        // The crate has six random item slots to fill from the two snack prefabs.
        var crate = Prefab<Crate>("Crate", c => { c.items = snacks; c.randomItems = new GameObject[6]; c.destroyParticles = Burst(c.transform); c.destroyParticlesTrans = c.destroyParticles.transform; });
        var balloon = MakeBalloon(crate.gameObject);
        Engine.Frame(0.02f);

        balloon.Explode();
        Engine.Frame(0.02f);
        Assert.False(balloon);
        // Burst 0 is always freed and shown; exactly one of bursts 1 and 2 is.
        Assert.True(balloon.destroyParticles0 && balloon.destroyParticles0.activeSelf && balloon.destroyParticlesTrans0.parent == null);
        Assert.Single(new[] { balloon.destroyParticles1, balloon.destroyParticles2 }, b => b && b.activeSelf);
        Assert.Equal(balloon.audioDestroy, aud.oneShots[0].clip);
        Assert.Equal(0.8f * 200 / 250, aud.oneShots[0].volume, 2);
        var falling = GameObject.Find("Crate(Clone)").transform;
        Engine.Run(0.5f);
        // Half a second after the pop the crate, released at height 80, is expected between 35 and
        // 45.
        Assert.InRange(falling.position.y, 35, 45);

        while (falling) Engine.Frame(0.02f);
        // When the crate is gone, six Snack items exist and the crate's sound has played as the
        // second one-shot.
        Assert.Equal(6, Count("Snack"));
        Assert.Equal(crate.audioDestroy, aud.oneShots[1].clip);
        Engine.Frame(0.02f);
        // One frame later the Snack items are gone, replaced by six SnackRb bodies moving only
        // sideways: y velocity 0 with some x or z.
        Assert.Equal(0, Count("Snack"));
        var flung = GameObject.FindGameObjectsWithTag("SnackRb").Select(g => g.GetComponent<Rigidbody>().velocity).ToArray();
        Assert.Equal(6, flung.Length);
        Assert.All(flung, v => Assert.True(v.y == 0 && (v.x != 0 || v.z != 0)));
    }
}

/// <summary>
/// The storm: lightning bolts, deadly contact, wind, and the flapping and spinning of nearby props.
/// </summary>
public class DoomTests : PropScene
{
    Enemy Foe() => Hidden("Enemy").AddComponent<Enemy>();   // dies without its own updates

    [Fact]
    public void LightningBoltsJumpToRandomPlacesEveryHalfToOneSecond()
    {
        // Doom is added to the scene's Doom object, which sits at the origin.
        var storm = Add<Doom>(doom.gameObject);
        var bolts = new[] { storm.lightningTrans1, storm.lightningTrans2, storm.lightningTrans3 };
        // Until 0.9 seconds the bolts stay at z 0 and the first bolt does not play.
        Engine.Run(0.9f);
        Assert.All(bolts, b => Assert.Equal(0, b.position.z));
        Assert.False(storm.lightning1.isPlaying);
        Engine.Run(0.2f);
        Assert.True(storm.lightning1.isPlaying && storm.lightning2.isPlaying && storm.lightning3.isPlaying);
        var first = bolts.Select(b => b.position.z).ToArray();
        Assert.All(first, z => Assert.InRange(z, -2250, 2250));
        // By 1.1 seconds all three play at three different z values between -2250 and 2250.
        Assert.Equal(3, first.Distinct().Count());
        Engine.Run(1.05f);
        // Zip pairs each bolt with its earlier z; after another 1.05 seconds every bolt must have
        // moved.
        Assert.All(bolts.Zip(first), p => Assert.NotEqual(p.Second, p.First.position.z));
    }

    [Fact]
    public void TouchingLightningKillsAndSetsOffWhatItTouches()
    {
        P1.position = new Vector3(0, 0, 10);
        var storm = Add<Doom>(doom.gameObject);
        var foe = Foe();
        var mine = Explosive<Mine>(Vector3.zero);
        var barrel = Explosive<Barrel>(Vector3.zero);
        var tent = Explosive<Tent>(Vector3.zero);
        tent.preplaced = true;
        var mushroom = Prop<Mushroom>(Vector3.zero);
        var weed = Prop<Tumbleweed>(Vector3.zero);
        var bomb = Toss(Vector3.zero);
        var shot = Explosive<Rocket>(Vector3.zero);
        // The rocket prefab gets its collider before it is cloned, and the clone is credited to
        // player 1.
        shot.coll = Body(shot.gameObject);
        var rocket = UnityEngine.Object.Instantiate(Engine.Prefab(shot.gameObject), Vector3.zero, Quaternion.identity).GetComponent<Rocket>();
        RuntimeServices.SetProperty(rocket, "player", players[0]);  // fired by player 1, as PlayerWeapons does
        Engine.Frame(0.02f);
        // Every target's collider enters the storm's trigger; player 1 must die and all the others
        // must be destroyed.
        foreach (var target in new Component[] { P1, foe, mine, barrel, tent, mushroom, weed, bomb, rocket })
            storm.OnTriggerEnter(Body(target.gameObject));
        Engine.Frame(0.02f);
        Assert.True(Health(0).dead);
        Assert.False(foe || mine || barrel || tent || mushroom || weed || bomb || rocket);
        Assert.Equal(4, Count("Boom"));                        // mine, barrel, bomb and rocket blow up
    }

    [Fact]
    public void WindPushesTumbleweedsAlongXAndPopsBalloonsTentsAndMushrooms()
    {
        var wind = Prop<DoomWind>(Vector3.zero);
        var weed = Prop<Tumbleweed>(Vector3.zero);
        var balloon = Prop<Balloon>(Vector3.zero);
        var tent = Explosive<Tent>(Vector3.zero);
        tent.preplaced = true;
        var mushroom = Prop<Mushroom>(Vector3.zero);
        Engine.Frame(0.02f);
        // The tumbleweed enters twice, so it is pushed twice.
        foreach (var target in new Component[] { weed, weed, balloon, tent, mushroom })
            wind.OnTriggerEnter(Body(target.gameObject));
        Assert.Equal(new Vector3(90, 0, 0), weed.rb.velocity);  // 50, then 40
        Engine.Frame(0.02f);
        Assert.False(balloon || tent || mushroom);
        Assert.True(weed);
    }

    [Fact]
    public void NearTheDoomFrondsFlapAndWindmillsSpeedUp()
    {
        // Each tree has ref1B turned 90 degrees; the tree at x 1000 is expected to flap its fronds
        // within 3 seconds and the one at 2000 not.
        TreeScript Tree(float x) => Prop<TreeScript>(new Vector3(x, 0, 0), t => t.ref1B.rotation = Quaternion.Euler(0, 90, 0));
        var near = Tree(1000);
        var far = Tree(2000);
        var millNear = Prop<Windmill>(new Vector3(1000, 0, 0));
        var millFar = Prop<Windmill>(new Vector3(2000, 0, 0));
        Engine.Run(3);
        Assert.NotEqual(Quaternion.identity, near.frond1.rotation);
        Assert.Equal(Quaternion.identity, far.frond1.rotation);
        // Measures one frame's turn: at 120 degrees a second, 0.02 seconds gives 2.4 degrees.
        float Turn(Windmill m) { var before = m.blades.rotation; Engine.Frame(0.02f); return Quaternion.Angle(before, m.blades.rotation); }
        Assert.Equal(2.4f, Turn(millFar), 1);                  // 120 degrees a second
        // More than 8 degrees in a 0.02-second frame means more than 400 degrees a second.
        Assert.True(Turn(millNear) > 8);                       // 120 + 100 a second, up to 600
    }

    [Fact]
    public void DragonsDestroyTriggerSmashesWhatItTouchesOnlyForTheDragon()
    {
        P1.position = new Vector3(0, 0, 10);
        var tree = Prop<TreeScript>(Vector3.zero, t => t.destroyPrefab = Tagged("Debris"));
        var car = Prop<CrashedCar>(Vector3.zero, c => { c.colors = new[] { new Material() }; c.explosion = Tagged("Boom"); });
        var thing = Prop<Destructible>(Vector3.zero, d => d.destroyPrefab = Tagged("Debris"));
        var foe = Foe();
        Engine.Frame(0.02f);
        // Each trigger's parentObject is one target; the triggers themselves stand at the origin.
        DragonDestroyTrigger On(Component c) => Prop<DragonDestroyTrigger>(Vector3.zero, d => d.parentObject = c.gameObject);
        var triggers = new Component[] { P1, tree, car, thing, foe }.Select(On).ToArray();
        // A body named "Rock" smashes nothing and hurts no one; the next body, named
        // "DragonCollider", smashes everything.
        foreach (var t in triggers) t.OnTriggerEnter(Body<Rigidbody>("Rock"));
        Engine.Frame(0.02f);
        Assert.True(tree && car && thing && foe && !Health(0).dead);
        foreach (var t in triggers) t.OnTriggerEnter(Body<Rigidbody>("DragonCollider"));
        Engine.Frame(0.02f);
        Assert.True(Health(0).dead);
        Assert.False(tree || car || thing || foe);
        // The tree and the destructible leave debris, and the crashed car leaves a blast.
        Assert.Equal(2, Count("Debris"));
        Assert.Equal(1, Count("Boom"));
    }
}

/// <summary>
/// Decor that changes with day and night, distance or random rolls.
/// </summary>
public class DecorTests : PropScene
{
    [Fact]
    public void BillboardSwapsItsPanelsOnItsOwnClockOnceTheInstructionsAreGone()
    {
        // The timer starts at 1 second, with 2-second days and 3-second nights.
        dayNight.timer = 1; dayNight.dayLength = 2; dayNight.nightLength = 3;
        dayNight.instructions.SetActive(true);
        var board = Prop<Billboard>(Vector3.zero, b => { b.imagesDay = Mats("Day", 3); b.imagesNight = Mats("Night", 3); b.rendNight.SetActive(false); });
        // While the instructions are showing, the board keeps its day panel for the whole 2
        // seconds.
        Engine.Run(2);
        Assert.True(board.rendDay.activeSelf);
        Assert.Contains(board.imageDay1.sharedMaterial, board.imagesDay);
        // Night panel 1 matches day panel 2 by name, following the Day-to-Night naming from Mats.
        Assert.Equal(board.imageDay2.sharedMaterial.name.Replace("Day", "Night"), board.imageNight1.sharedMaterial.name);

        dayNight.instructions.SetActive(false);
        // Once the instructions are gone, the remaining 1 second of timer runs out and the board
        // switches to night.
        Engine.Run(1.04f);
        Assert.True(board.rendNight.activeSelf);
        Assert.False(board.rendDay.activeSelf);
        dayNight.time = "night";                               // the canvas's clock is read only at the start
        // The 3-second night then passes and the board is back to day, even though the canvas now
        // says night.
        Engine.Run(3.04f);
        Assert.True(board.rendDay.activeSelf);
        Assert.False(board.rendNight.activeSelf);

        var late = Prop<Billboard>(Vector3.zero, b => { b.imagesDay = Mats("Day", 1); b.imagesNight = Mats("Night", 1); b.rendNight.SetActive(false); });
        Engine.Frame(0.02f);
        // A board made after the canvas says night starts with its night panel.
        Assert.True(late.rendNight.activeSelf);
        Assert.False(late.rendDay.activeSelf);
    }

    [Fact]
    public void BarrelFireBurnsOnlyAtNightNearTheDoomWithAPlayerWithin1500()
    {
        // It is night, with 1 second left, and player 1 is 100 from the barrel at the origin.
        dayNight.time = "night"; dayNight.timer = 1;
        P1.position = new Vector3(0, 0, 100);
        Barrel Make(float x) => Prop<Barrel>(new Vector3(x, 0, 0), b => { b.fire.SetActive(false); b.fireLight.SetActive(false); b.bubbles.SetActive(false); });
        var near = Make(0);
        var far = Make(1000);                                   // 625 or more past the doom
        Engine.Frame(0.02f);
        // Near the doom the whole fire shows; the far barrel keeps only its fire object, without
        // light or flames.
        Assert.True(near.fire.activeSelf && near.bubbles.activeSelf && near.fireLight.activeSelf && near.fireFlames.isPlaying && near.fireSparks.isPlaying);
        Assert.True(far.fire.activeSelf);
        Assert.False(far.fireLight.activeSelf || far.fireFlames.isPlaying);
        // After the timer runs out it is day: the fire object stays but its light and flames stop.
        Engine.Run(1.04f);                                      // day
        Assert.False(near.fireLight.activeSelf || near.fireFlames.isPlaying);
        Assert.True(near.fire.activeSelf);
        // Player 1 at 1600 is beyond 1500, so fire and bubbles turn off.
        P1.position = new Vector3(0, 0, 1600);
        Engine.Frame(0.02f);
        Assert.False(near.fire.activeSelf || near.bubbles.activeSelf);
    }

    [Fact]
    public void DonutsWindmillsAndMinesGetRandomTurnsColoursAndHeights()
    {
        // Seed 4 fixes the random turns, colours and heights checked below.
        Random.InitState(4);
        var colors = Mats("Colour", 3);
        // T and R each make four fresh transforms or renderers, so no two props share them.
        Transform[] T() => Enumerable.Range(0, 4).Select(i => new GameObject("T" + i).transform).ToArray();
        Renderer[] R() => Enumerable.Range(0, 4).Select(i => new GameObject("R" + i).AddComponent<MeshRenderer>()).ToArray();
        var donut = Prop<Donut>(Vector3.zero, d => { d.sprinklesB = T(); d.sprinklesC = T(); d.rends = R(); d.colors = colors; });
        var plain = Prop<Donut>(Vector3.zero, d => { d.randomizeSprinkles = false; d.sprinklesB = T(); d.sprinklesC = T(); d.rends = R(); d.colors = colors; });
        var donut2 = Prop<Donut2>(Vector3.zero, d => { d.sprinklesB = T(); d.sprinklesC = T(); d.rends = R(); d.colors = colors; d.localPositionZ = 0.5f; });
        var donut3 = Prop<Donut3>(Vector3.zero, d => { d.pivotsC = T(); d.rends = R(); d.colors = colors; });
        var mill = Prop<WindmillFake>(Vector3.zero);
        var tile = new GameObject("Tile").transform;
        var mine = Prop<Mine>(Vector3.zero, m => m.transform.parent = tile);
        Engine.Frame(0.02f);

        float Tilt(Transform t) => Quaternion.Angle(Quaternion.identity, t.localRotation);
        Assert.All(donut.sprinklesB, t => Assert.InRange(Tilt(t), 0, 30.1f));
        // Sprinkles in set B tilt at most 30 degrees; set C and the pivots of the third donut type
        // tilt at most 90.
        Assert.All(donut.sprinklesC.Concat(donut2.sprinklesC).Concat(donut3.pivotsC), t => Assert.InRange(Tilt(t), 0, 90.1f));
        Assert.Contains(donut.sprinklesB.Concat(donut.sprinklesC), t => Tilt(t) > 1);
        Assert.All(donut.rends.Concat(donut2.rends).Concat(donut3.rends), r => Assert.Contains(r.sharedMaterial, colors));
        Assert.All(plain.sprinklesB, t => Assert.Equal(0, Tilt(t)));
        // With randomizeSprinkles off, nothing turns and no colour is set.
        Assert.All(plain.rends, r => Assert.Null(r.sharedMaterial));
        // The second donut type keeps its B sprinkles at the given z of 0.5, with y within 0.25.
        Assert.All(donut2.sprinklesB, t => Assert.True(t.localPosition.z == 0.5f && Mathf.Abs(t.localPosition.y) <= 0.25f));
        Assert.True(Tilt(mill.blades) > 1);
        Assert.InRange(mine.transform.position.y, 3.95f, 4.05f);
        Assert.True(Tilt(mine.transform) > 1);
        // The mine's umbrella ends up under the tile that the mine is parented to.
        Assert.Equal(tile, mine.umbrella.parent);

        var before = mill.blades.rotation;
        Engine.Frame(0.02f);
        Assert.Equal(2.4f, Quaternion.Angle(before, mill.blades.rotation), 1);  // 120 degrees a second
        float low = 5, high = 0;
        for (int i = 0; i < 100; i++) { Engine.Frame(0.02f); low = Mathf.Min(low, mine.transform.position.y); high = Mathf.Max(high, mine.transform.position.y); }
        // Over 100 frames the mine hovers between 3.94 and 4.06, with a low point under 3.96 and a
        // high point over 4.04.
        Assert.True(low < 3.96f && high > 4.04f && low > 3.94f && high < 4.06f);  // hovers 4 +- 0.05

        var copy = Prop<Donut>(Vector3.zero, d => d.randomizeSprinkles = false);
        donut.sprinklesTrans.localRotation = Quaternion.Euler(0, 40, 0);
        // CopySprinkles moves this donut's sprinkles under the copy's donutTrans, makes the copy
        // use them, and resets their local rotation.
        donut.CopySprinkles(copy.gameObject);
        Assert.Equal(copy.donutTrans, donut.sprinklesTrans.parent);
        Assert.Same(donut.sprinklesTrans, copy.sprinklesTrans);
        Assert.Equal(Quaternion.identity, donut.sprinklesTrans.localRotation);
    }
}

public class TumbleweedTests : PropScene
{
    [Fact]
    public void TumbleweedIsBlownEverWeakerSlowsInSlimeAndBursts()
    {
        // The tumbleweed gets a sphere collider and an inactive burst under it.
        var weed = Prop<Tumbleweed>(Vector3.zero, t => { t.coll = t.gameObject.AddComponent<SphereCollider>(); t.destroyParticles = Burst(t.transform); t.destroyParticlesTrans = t.destroyParticles.transform; });
        for (int i = 0; i < 6; i++) weed.Blow();
        // Each Blow adds a push that is 10 smaller than the last, down to 10, which then repeats.
        Assert.Equal(new Vector3(160, 0, 0), weed.rb.velocity);   // 50 + 40 + 30 + 20 + 10 + 10
        weed.rb.velocity = new Vector3(160, -10, 0);
        weed.rb.angularVelocity = Vector3.one;
        // In slime the collider turns off, the fall slows from -10 to -1 while x stays 160, spin
        // stops and drag becomes 10.
        new GameObject("Slime").AddComponent<SlimeTrigger>().OnTriggerEnter(weed.coll);
        Assert.False(weed.coll.enabled);
        Assert.Equal(new Vector3(160, -1, 0), weed.rb.velocity);
        Assert.Equal(Vector3.zero, weed.rb.angularVelocity);
        Assert.Equal(10, weed.rb.drag);

        weed.Explode();
        Engine.Frame(0.02f);
        Assert.False(weed);
        // After Explode the burst is active and no longer parented to the destroyed weed.
        Assert.True(weed.destroyParticles && weed.destroyParticles.activeSelf);
        Assert.Null(weed.destroyParticlesTrans.parent);
    }

    [Fact]
    public void AnythingEnteringAMushroomsDestroyTriggerBurstsItWithALightAtNight()
    {
        // Player 1 is 5 away, giving 0.15 * (25 - 5) / 25 = 0.12 volume for each burst.
        P1.position = new Vector3(0, 0, 5);
        Mushroom Make() => Prop<Mushroom>(Vector3.zero, m => { m.destroyLight.SetActive(false); m.destroyParticles = Burst(m.transform); m.destroyParticlesTrans = m.destroyParticles.transform; });
        var day = Make();
        Engine.Frame(0.02f);
        // One frame after the clock reads night, the second mushroom is made, so only it starts in
        // night mode.
        dayNight.time = "night";
        Engine.Frame(0.02f);
        var night = Make();
        Engine.Frame(0.02f);
        // Each mushroom gets its own DestroyTrigger, fired through SendMessage with a Rigidbody
        // body named "Anything".
        foreach (var m in new[] { day, night })
            Prop<DestroyTrigger>(Vector3.zero, t => t.parentObject = m.gameObject).SendMessage("OnTriggerEnter", Body<Rigidbody>("Anything"));
        Engine.Frame(0.02f);
        Assert.False(day || night);
        Assert.False(day.destroyLight.activeSelf);
        // Only the mushroom made at night shows its destroy light.
        Assert.True(night.destroyLight.activeSelf);
        Assert.True(day.destroyParticles.activeSelf && night.destroyParticles && night.destroyParticlesTrans.parent == null);
        Assert.Equal(2, aud.oneShots.Count);
        Assert.All(aud.oneShots, s => Assert.Equal(0.12f, s.volume, 4));   // 0.15 * (25 - 5) / 25
    }
}
