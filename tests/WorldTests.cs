/*
 * Exercises the world code through a scene-test harness. Each test builds a small scene of
 * GameObjects, sets component fields by hand, steps frames with Engine.Frame or Engine.Run, then
 * asserts on positions, active flags, names and recorded sounds. WorldScene holds the shared
 * builders: Off makes objects whose behaviours are switched off so that only the component under
 * test runs, Players and Canvas wire three players to the Manager and DayNight, and Template turns
 * such an object into a prefab. Several tests seed UnityEngine.Random so that their random spawns
 * repeat on every run.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

// The world: the endless shift, the doom, tile population, day and night, shrines, items and small effects.
public abstract class WorldScene : SceneTest
{
    /// <summary>A GameObject with the given components; its behaviours are disabled (they run no messages).</summary>
    protected static GameObject Off(string name, bool active, params Type[] types)
    {
        var go = Hidden(name);
        // Every added component that is a Behaviour is disabled. Colliders and rigidbodies are
        // plain Components, so they stay enabled and still take part in physics and triggers. The
        // active flag is set only after all components are added.
        foreach (var t in types) if (go.AddComponent(t) is Behaviour b) b.enabled = false;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the same object, so placement can be chained inside expressions; y and z default to
    /// 0.
    /// </summary>
    protected static GameObject At(GameObject go, float x, float y = 0, float z = 0) { go.transform.position = new Vector3(x, y, z); return go; }

    protected static GameObject Child(GameObject parent, string name)
    {
        // Parented with worldPositionStays false, so the child keeps a zero local offset from its
        // parent.
        var c = new GameObject(name);
        c.transform.SetParent(parent.transform, false);
        return c;
    }

    /// <summary>Three players (health, car seat, weapons, collider) at the given x.</summary>
    protected static GameObject[] Players(float x1, float x2, float x3) =>
        new[] { x1, x2, x3 }.Select((x, i) => At(Off("Player" + (i + 1), true, typeof(PlayerHealth), typeof(PlayerCar), typeof(PlayerWeapons), typeof(ControlPrompts), typeof(CapsuleCollider)), x)).ToArray();

    /// <summary>"Canvas" with Manager, DayNight and DayNightBloom (not running) pointing at the players.</summary>
    protected static GameObject Canvas(GameObject[] p)
    {
        // Manager, DayNight and DayNightBloom share one object named Canvas, and the shrine tests
        // later look it up by that name with GameObject.Find.
        var canvas = Off("Canvas", true, typeof(Manager), typeof(DayNight), typeof(DayNightBloom));
        var m = canvas.GetComponent<Manager>();
        (m.player1Trans, m.player2Trans, m.player3Trans) = (p[0].transform, p[1].transform, p[2].transform);
        // DayNight needs an instructions object, hidden here. The tests that switch it on check
        // that buildings and shrines wait while it shows.
        canvas.GetComponent<DayNight>().instructions = Hidden("Instructions");
        return canvas;
    }

    /// <summary>A prefab with the given components, disabled (clones keep them disabled).</summary>
    protected static GameObject Template(string name, params Type[] off) => Engine.Prefab(Off(name, true, off));

    /// <summary>
    /// Lets amount and probability arrays be written inline, as in Ints(1, 1, 1, 1).
    /// </summary>
    protected static int[] Ints(params int[] v) => v;

    /// <summary>
    /// Item and tent code plays sounds through this object, and the item tests read its oneShots
    /// list to check clip names and volumes.
    /// </summary>
    protected static AudioSource AudioManager() => new GameObject("AudioManager").AddComponent<AudioSource>();

    protected static GameObject Ground(string name = "Ground", float x = 0, float size = 1000)
    {
        var g = At(new GameObject(name), x, -0.5f);
        // A box one unit tall centred at y -0.5 has its top face at y 0, the height the population
        // tests expect spawned rocks to sit at. The default size of 1000 covers x and z from -500
        // to 500.
        g.AddComponent<BoxCollider>().size = new Vector3(size, 1, size);
        return g;
    }
}

/// <summary>
/// Checks the endless shift: once a player passes x 5000, tiles, players on foot, the doom, enemies
/// and car effects move back 5000, and a new tile is spawned at the far end.
/// </summary>
public class WorldShiftTests : WorldScene
{
    /// <summary>
    /// An empty object turned into a prefab; its clones are recognised by the "(Clone)" suffix on
    /// their names.
    /// </summary>
    static GameObject TilePrefab(string name) => Engine.Prefab(new GameObject(name));

    /// <summary>
    /// Builds a WorldGenerator wired to the three players and the doom, with one tile prefab per
    /// phase and its lightning objects parented under the doom.
    /// </summary>
    WorldGenerator World(GameObject[] p, GameObject doom) => Make<WorldGenerator>("WorldGenerator", w =>
    {
        (w.player1, w.player2, w.player3) = (p[0], p[1], p[2]);
        (w.player1Trans, w.player2Trans, w.player3Trans) = (p[0].transform, p[1].transform, p[2].transform);
        (w.doom, w.doomTrans) = (doom, doom.transform);
        // Five tiles 5000 apart, at x -2500, 2500, 7500, 12500 and 17500, so tile i spans from
        // 5000·i - 5000 to 5000·i.
        var t = Enumerable.Range(0, 5).Select(i => At(new GameObject("Tile" + i), -2500 + 5000 * i)).ToArray();
        (w.tile0, w.tile1, w.tile2, w.tile3, w.tile4) = (t[0], t[1], t[2], t[3], t[4]);
        // The spawn point matches the last tile's x, so a freshly spawned tile4 lands where the
        // old tile4 stood before it moved back.
        w.spawnPoint.position = new Vector3(17500, 0, 0);
        w.shiftPrefab = TilePrefab("Shift");
        w.lightningPrefab = TilePrefab("Lightning");
        w.lightningPrefab.AddComponent<ParticleSystem>();
        // The lightning objects sit under the doom so that they move with it; the shift test
        // checks that the replacement lightning is parented there too.
        foreach (var l in new[] { w.lightning1, w.lightning2, w.lightning3 }) l.transform.parent = w.doomTrans;
        (w.lightningTrans1, w.lightningTrans2, w.lightningTrans3) = (w.lightning1.transform, w.lightning2.transform, w.lightning3.transform);
        w.audioDoom.clip = new AudioClip { length = 100 };
        // One prefab per phase, each with its own name, so the name of a spawned tile shows which
        // phase was active.
        w.tilesPhase1 = new[] { TilePrefab("TileA") };
        w.tilesPhase2 = new[] { TilePrefab("TileB") };
        w.tilesPhase3 = new[] { TilePrefab("TileC") };
    });

    [Fact]
    public void PassingX5000ShiftsTheWorldBackAndSpawnsTheNextTile()
    {
        // Player 1 at 5001 is past the 5000 threshold and triggers the shift. Player 2 sits in a
        // car, and player 3 is inactive.
        var p = Players(5001, 100, 0);
        p[1].GetComponent<PlayerCar>().inCar = true;
        p[2].SetActive(false);
        var doom = Off("Doom", true, typeof(Doom));
        var w = World(p, doom);
        var car = Off("Car", true, typeof(Car)).GetComponent<Car>();
        car.tag = "Car";
        car.trans = car.transform;
        car.carFx = new GameObject("CarFx");
        car.ghostFxPrefab = new GameObject("GhostFx");
        var fx = car.ghostFxPrefab.AddComponent<CarEffects>();
        Fill(fx);
        // The template renderer starts on layer 9, so the assertion below can see the spawned
        // ghost effect switched to layer 0.
        fx.rend6.layer = 9;
        Engine.Prefab(car.ghostFxPrefab);
        car.SpawnGhostFx();                                  // as Car.Start does
        var oldFx = car.carFx;
        // An enemy at x 3000 inside the shifted world. Its selfPrefab is what replaces it 5000
        // further back.
        var agent = Off("Slime", true, typeof(Agent), typeof(Enemy)).GetComponent<Agent>();
        agent.tag = "Agent";
        agent.trans = At(agent.gameObject, 3000).transform;
        agent.colls = new Collider[] { agent.gameObject.AddComponent<SphereCollider>() };
        agent.selfPrefab = TilePrefab("Worm");
        // Captured before the frame, because the shift reassigns the generator's tile and
        // lightning fields.
        var (tile0, tile1, tile4, lightning1) = (w.tile0, w.tile1, w.tile4, w.lightning1);

        Engine.Frame(0.1f);
        // A destroyed Unity object converts to false, so Assert.False checks that the old tile0
        // was destroyed. Every tile slot then moves down by one: the old tile1 at 2500 is now
        // tile0 at -2500, and the old tile4 at 17500 is now tile3 at 12500.
        Assert.False(tile0);
        Assert.Same(tile1, w.tile0);
        Assert.Equal(-2500, tile1.transform.position.x);
        Assert.Same(tile4, w.tile3);
        Assert.Equal(12500, tile4.transform.position.x);
        Assert.Equal("TileA(Clone)", w.tile4.name);
        Assert.Equal(17500, w.tile4.transform.position.x);
        Assert.Equal(1, p[0].transform.position.x, 3);              // on foot: moved back
        Assert.Equal(100, p[1].transform.position.x);                // in a car: left to the car
        // The doom moves 200 · 0.125 · 0.1 = 2.5 during the 0.1 s frame and is then shifted back
        // 5000, ending at -4997.5.
        Assert.Equal(200 * 0.125f * 0.1f - 5000, doom.transform.position.x, 2);
        Assert.False(lightning1);
        Assert.Equal("Lightning(Clone)", w.lightning1.name);
        Assert.Same(doom.transform, w.lightningTrans1.parent);
        // The new lightning particle systems and transforms are also handed to the Doom component,
        // not only stored on the generator.
        Assert.Same(w.lightning1.GetComponent<ParticleSystem>(), doom.GetComponent<Doom>().lightning1);
        Assert.Same(w.lightningTrans3, doom.GetComponent<Doom>().lightningTrans3);
        Assert.False(oldFx);                                         // ShiftFx1, then ShiftFx2 takes the ghost
        Assert.Equal("GhostFx(Clone)", car.carFx.name);
        Assert.Equal(0, car.carFx.GetComponent<CarEffects>().rend6.layer);   // made visible
        Assert.False(agent);                                         // Shift1 then Shift2: a new worm 5000 back
        // The worm takes the slime's place: 3000 - 5000 = -2000.
        Assert.Equal(-2000, GameObject.Find("Worm(Clone)").transform.position.x);

        // Moved past the threshold again right after a shift, to test the cooldown.
        p[0].transform.position = new Vector3(5001, 0, 0);
        var next = w.tile4;
        Engine.Run(0.5f, 0.1f);
        Assert.Same(next, w.tile4);                                  // no new shift for 1 s
        // After 0.5 + 0.6 = 1.1 s the cooldown has run out. The tile that was tile4 becomes tile3,
        // and a fresh phase 1 tile fills tile4.
        Engine.Run(0.6f, 0.1f);
        Assert.Same(next, w.tile3);
        Assert.Equal("TileA(Clone)", w.tile4.name);
        // Put back past the threshold so that the following run shifts once more.
        p[0].transform.position = new Vector3(5001, 0, 0);
        Engine.Run(1.1f, 0.1f);
        Assert.Equal("TileB(Clone)", w.tile4.name);                  // phase 2 after phase 1's length

        // Reset clears the scene before a second world is built, and p is replaced with new
        // players.
        Engine.Reset();
        p = Players(5001, 100, 0);
        w = World(p, Off("Doom", true, typeof(Doom)));
        w.startPhase = 3;                                            // a world set to begin later on
        Engine.Frame(0.1f);
        // The very first shift already draws from tilesPhase3, and shifting is false again by the
        // end of that frame.
        Assert.Equal("TileC(Clone)", w.tile4.name);
        Assert.False(w.shifting);
    }

    [Fact]
    public void TileCheckersReparentToTheTileUnderThemWithTheirParts()
    {
        var w = World(Players(0, 0, 0), new GameObject("Doom"));
        // The generator is disabled so that no shift happens; only the TileChecker components act
        // in the frame.
        w.enabled = false;
        // Local factory: an object with the given disabled components, placed at x under an
        // optional parent, with a TileChecker whose trans points at itself.
        TileChecker Checker(string name, float x, Transform parent, params Type[] off)
        {
            var go = At(Off(name, true, off), x);
            go.transform.parent = parent;
            var c = go.AddComponent<TileChecker>();
            c.trans = go.transform;
            return c;
        }
        // At x 3000 the enemy lies over tile1, which spans 0 to 5000, so the enemy and its spawn
        // point are both moved under tile1.
        var enemy = Checker("Enemy", 3000, null, typeof(Enemy)).GetComponent<Enemy>();
        enemy.spawnPoint = new GameObject("SpawnPoint").transform;
        // The driver and the car start under tile1 but stand at x 8000, inside tile2's span from
        // 5000 to 10000.
        var driver = Checker("Driver", 8000, w.tile1.transform, typeof(Enemy)).GetComponent<Enemy>();
        driver.inCar = true;
        var car = Checker("Car", 8000, w.tile1.transform, typeof(Car)).GetComponent<Car>();
        car.trans = car.transform;
        car.ghostFxPrefab = Engine.Prefab(new GameObject("GhostFx"));
        car.ghostFxPrefab.AddComponent<CarEffects>();
        // The ghost effect clone is a part of the car and is expected to follow it to tile2.
        car.SpawnGhostFx();

        Engine.Frame(0.1f);
        Assert.Same(w.tile1.transform, enemy.transform.parent);
        Assert.Same(w.tile1.transform, enemy.spawnPoint.parent);
        Assert.Same(w.tile1.transform, driver.transform.parent);     // an enemy in a car is left to the car
        Assert.Same(w.tile2.transform, car.transform.parent);
        Assert.Same(w.tile2.transform, GameObject.Find("GhostFx(Clone)").transform.parent);
    }

    [Fact]
    public void TheDoomChasesSpeedingUpWithOverlaysSoundAndMoons()
    {
        // The nearest player, at 1700, sets how loud the doom is. Player 3, at 2500, is the
        // farthest ahead, and the moons follow that player.
        var p = Players(1700, 2000, 2500);
        var doom = new GameObject("Doom");
        var w = World(p, doom);
        Engine.Frame(0.1f);
        float d = doom.transform.position.x;
        // At speed 200 scaled by 0.125, the doom covers 2.5 in a 0.1 s frame.
        Assert.Equal(200 * 0.125f * 0.1f, d, 4);
        Assert.True(w.audioDoom.isPlaying);
        // The volume drops 0.000625 for each unit the nearest player stands beyond 1500 ahead of
        // the doom. With d = 2.5 the gap is 1700 - 1502.5 = 197.5, so the volume is 0.375 -
        // 0.1234375 = 0.2515625.
        Assert.Equal(0.375f - (1700 - (d + 1500)) * 0.000625f, w.audioDoom.volume, 4);
        Assert.Equal(0, w.doomOverlay1.color.a);
        // moon3 sits 500 ahead of the farthest player, at a height of 62.5.
        Assert.Equal(new Vector3(2500 + 500, 62.5f, 0), w.moon3.position);

        // Within 250 of the doom, the first overlay starts to fade in.
        p[0].transform.position = new Vector3(300, 0, 0);
        Engine.Frame(0.1f);
        d = doom.transform.position.x;
        // The alpha reaches 0.75 when the player is exactly 250 ahead of the doom and falls by
        // 0.00375 for each unit further. With d near 5 the player is 45 further, which gives about
        // 0.58.
        Assert.Equal(0.75f - (300 - (d + 250)) * 0.00375f, w.doomOverlay1.color.a, 4);
        Assert.Equal(0, w.doomOverlay2.color.a);
        Assert.Equal(0.375f, w.audioDoom.volume);                    // the nearest player is within 1500

        // Just under the cap, so three more frames must stop the speed at 600.
        w.speed = 599.99f;
        Engine.Run(0.3f, 0.1f);
        Assert.Equal(600, w.speed);
        // With no active player, the doom sound stops and its volume is set to 0.
        foreach (var player in p) player.SetActive(false);
        Engine.Frame(0.1f);
        Assert.False(w.audioDoom.isPlaying);
        Assert.Equal(0, w.audioDoom.volume);
    }
}

/// <summary>
/// Checks what tiles and their spawners place, and where they place it.
/// </summary>
public class PopulateTests : WorldScene
{
    /// <summary>
    /// Matches direct children only, on the exact name, so "(Clone)" names pick out spawned
    /// prefabs.
    /// </summary>
    static Transform[] Kids(GameObject go, string name) => go.transform.Cast<Transform>().Where(t => t.name == name).ToArray();

    [Fact]
    public void ATileGetsAGroundAndItsPrefabsOnTheGround()
    {
        // A fixed seed, so the picks and positions are the same on every run.
        Random.InitState(1);
        Ground();
        var tile = Make<Procgen>("Tile", g =>
        {
            (g.id, g.trans, g.spawnRange) = ("tile", g.transform, 400);
            // Twelve ground templates, of which the tile is expected to carry exactly one.
            g.groundPrefabs = Enumerable.Range(0, 12).Select(i => Template("Ground" + i)).ToArray();
            (g.prefabs1, g.amounts1, g.probabilities1) = (new[] { Template("Rock") }, Ints(3), Ints(100));
            g.prefabs2 = new[] { Template("Eye", typeof(EnemyEye)), Template("Fairy", typeof(EnemyFairy)), Template("Slime", typeof(EnemySlime)), Template("Van", typeof(Car)) };
            (g.amounts2, g.probabilities2) = (Ints(1, 1, 1, 1), Ints(100, 100, 100, 100));
            (g.prefabs3, g.amounts3, g.probabilities3) = (new[] { Template("Never") }, Ints(5), Ints(0));
        }).gameObject;
        Engine.Frame(0.1f);
        Assert.Single(tile.transform.Cast<Transform>(), t => t.name.StartsWith("Ground"));
        var rocks = Kids(tile, "Rock(Clone)");
        Assert.Equal(3, rocks.Length);
        // Spawns land on the ground top at y 0, within 400 of the tile on x and z, stand upright
        // and get different yaws.
        Assert.All(rocks, r => Assert.Equal(0, r.position.y, 4));
        Assert.All(rocks, r => Assert.True(Mathf.Abs(r.position.x) <= 400 && Mathf.Abs(r.position.z) <= 400));
        Assert.All(rocks, r => Assert.Equal(Vector3.up, r.up));
        Assert.NotEqual(rocks[0].rotation, rocks[1].rotation);
        // Eyes, fairies and vans are raised to 4 and slimes to 0.5 above the ground at 0.
        foreach (var (n, y) in new[] { ("Eye", 4), ("Fairy", 4), ("Van", 4), ("Slime", 0.5f) })
            Assert.Equal(y, Kids(tile, n + "(Clone)").Single().position.y, 4);
        Assert.Empty(Kids(tile, "Never(Clone)"));
    }

    [Fact]
    public void TheSeaSpawnsOnTheSeaColliderAndLandOnlyOnGround()
    {
        Procgen Tile(string id, float x) => Make<Procgen>("Tile", g =>
        {
            (g.id, g.trans, g.spawnRange) = (id, At(g.gameObject, x).transform, 100);
            (g.prefabs1, g.amounts1, g.probabilities1) = (new[] { Template("Buoy") }, Ints(2), Ints(100));
        });
        // The sea tile at x 0 lies over a collider named SeaCollider, and the land tile at 5000
        // lies over one named Rock.
        Ground("SeaCollider");
        Ground("Rock", 5000);
        var sea = Tile("sea", 0).gameObject;
        var land = Tile("land", 5000).gameObject;
        Engine.Frame(0.1f);
        Assert.Equal(2, Kids(sea, "Buoy(Clone)").Length);
        // Sea spawns keep within 50 on z, even though spawnRange is 100.
        Assert.All(Kids(sea, "Buoy(Clone)"), b => Assert.True(Mathf.Abs(b.position.z) <= 50));
        // The land tile's collider is not named Ground, so none of its buoys are placed.
        Assert.Empty(Kids(land, "Buoy(Clone)"));
    }

    [Fact]
    public void ASpawnerNeedsGroundUnderAllFourCornersAndSpawnChecksRemoveOverlaps()
    {
        var tile = new GameObject("Tile");
        // A 20 × 20 ground covers x and z from -10 to 10.
        Ground(size: 20);
        Spawner Spawner(float x) => Make<Spawner>("Spawner", s =>
        {
            s.trans = s.transform;
            s.transform.parent = tile.transform;
            At(s.gameObject, x);
            s.prefabs = new[] { Template("Hut") };
            s.checkCorners = true;
            s.umbrella.SetActive(false);
            var c = new[] { s.corner1, s.corner2, s.corner3, s.corner4 };
            // Corners 0 and 1 sit at x - 2 and corners 2 and 3 at x + 2; even corners are at z -2
            // and odd ones at z +2, all 10 above the ground. For the spawner at 9, corners 2 and 3
            // are at x 11, outside the ground.
            for (int i = 0; i < 4; i++) c[i].position = new Vector3(x + (i < 2 ? -2 : 2), 10, i % 2 == 0 ? -2 : 2);
        });
        var spawners = new[] { Spawner(0), Spawner(9) };           // the second's two corners hang over the edge
        GameObject Prop(float x)
        {
            var prop = At(new GameObject("Prop"), x);
            prop.AddComponent<BoxCollider>();
            // Each prop carries a SpawnCheck child whose parentObject points back at the prop.
            Make<SpawnCheck>("Check", c => { c.parentObject = prop; c.transform.SetParent(prop.transform, false); });
            return prop;
        }
        var blocked = Prop(100);
        // A rock collider one unit from the first prop blocks it; the second prop, at 200, has
        // nothing near it.
        At(new GameObject("Rock"), 101).AddComponent<BoxCollider>();
        var clear = Prop(200);

        Engine.Frame(0.1f);
        Assert.Equal(0, Kids(tile, "Hut(Clone)").Single().position.x);
        Assert.All(spawners, s => Assert.True(s.umbrella.activeSelf));
        Engine.Run(0.3f, 0.1f);
        // At 0.4 s the blocked prop is still there; by 0.6 s it is gone.
        Assert.True(blocked);
        Engine.Run(0.2f, 0.1f);
        Assert.False(blocked);
        Assert.True(clear && clear.transform.Find("Check"));
        // By 1.2 s the clear prop remains, but its check child has removed itself.
        Engine.Run(0.6f, 0.1f);
        Assert.True(clear);
        Assert.Null(clear.transform.Find("Check"));
    }

    [Fact]
    public void ItemSpawnersSpawnAtTheirChanceWithTheCloneNameFixes()
    {
        // Seed 3 fixes the random rotations.
        Random.InitState(3);
        var tile = new GameObject("Tile");
        void Spawner(string prefab, int chance) => Make<ItemSpawner>("ItemSpawner", s =>
        {
            (s.trans, s.spawnChance) = (s.transform, chance);
            s.transform.parent = tile.transform;
            s.transform.rotation = Quaternion.Euler(0, 30, 0);
            s.prefabs = new[] { Template(prefab, typeof(Item)) };
        });
        // A chance of 100 always spawns, and a chance of 0 never does.
        foreach (var n in new[] { "Soul", "EnemyEye", "EnemySlime1", "Soda" }) Spawner(n, 100);
        Spawner("Burger", 0);
        Engine.Frame(0.1f);
        var soul = Kids(tile, "Soul(Clone)").Single();
        // A soul keeps the spawner's 30° rotation and has randomizeRotation turned off, while a
        // soda gets a random rotation.
        Assert.False(soul.GetComponent<Item>().randomizeRotation);
        Assert.Equal(Quaternion.Euler(0, 30, 0), soul.rotation);
        // The prefab name decides the height: EnemyEye at 4.2 and EnemySlime1 at 0.7.
        Assert.Equal(4.2f, Kids(tile, "EnemyEye(Clone)").Single().position.y, 4);
        Assert.Equal(0.7f, Kids(tile, "EnemySlime1(Clone)").Single().position.y, 4);
        Assert.NotEqual(Quaternion.Euler(0, 30, 0), Kids(tile, "Soda(Clone)").Single().rotation);
        Assert.Empty(Kids(tile, "Burger(Clone)"));
    }

    [Fact]
    public void ALakeGetsSunkenThingsApartEachShowingOneModel()
    {
        Random.InitState(2);
        var tile = new GameObject("Tile");
        var thing = new GameObject("SunkenThing");
        // Four hidden model children; each spawned thing is expected to show exactly one of them.
        var s = thing.AddComponent<SunkenThing>();
        var r = Enumerable.Range(1, 4).Select(i => Child(thing, "Model" + i)).ToArray();
        foreach (var m in r) m.SetActive(false);
        (s.rend1, s.rend2, s.rend3, s.rend4) = (r[0], r[1], r[2], r[3]);
        Engine.Prefab(thing);
        Make<LakeSpawner>("Lake", l =>
        {
            (l.trans, l.sunkenThingPrefab) = (l.transform, thing);
            l.transform.parent = tile.transform;
            // The spawn point is parented under a pivot scaled by 1000, so any local offset of the
            // point becomes a thousand times larger in world space.
            l.sunkenThingPivot.localScale = Vector3.one * 1000;
            l.sunkenThingPoint.SetParent(l.sunkenThingPivot, false);
        });
        // Two frames. The test expects two or three things, each more than 100 from all the
        // others.
        Engine.Run(0.2f, 0.1f);
        var things = Kids(tile, "SunkenThing(Clone)");
        Assert.InRange(things.Length, 2, 3);
        foreach (var a in things)
        {
            Assert.Single(a.Cast<Transform>(), m => m.gameObject.activeSelf);
            Assert.All(things.Where(b => b != a), b => Assert.True(Vector3.Distance(a.position, b.position) > 100));
        }
    }

    [Fact]
    public void ATentShowsOneModelAndSpreadsItemSpawnersAtItsPoints()
    {
        Random.InitState(1);
        Canvas(Players(0, 0, 0));
        AudioManager();
        var tent = Make<Tent>("Tent", t =>
        {
            t.trans = t.transform;
            t.rend1.SetActive(false);
            t.rend2.SetActive(false);
            // The item spawner template is cloned at each item point.
            t.itemSpawner = Template("ItemSpawner");
            t.itemPoint1.SetParent(t.trans, false);
            t.itemPoint2.SetParent(t.trans, false);
            // itemPoint1 starts at z 5 on the tent; afterwards its local x is expected to lie
            // within ±2.5.
            t.itemPoint1.localPosition = new Vector3(0, 0, 5);
        });
        Engine.Frame(0.1f);
        // Exactly one of the two models is shown.
        Assert.True(tent.rend1.activeSelf ^ tent.rend2.activeSelf);
        var spawned = new[] { tent.itemPoint1, tent.itemPoint2 }.SelectMany(p => p.Cast<Transform>()).ToArray();
        Assert.NotEmpty(spawned);
        // Each spawned item spawner sits exactly on the point it is parented to.
        Assert.All(spawned, i => Assert.Equal(i.parent.position, i.position));
        Assert.All(spawned, i => Assert.Equal("ItemSpawner(Clone)", i.name));
        Assert.InRange(tent.itemPoint1.localPosition.x, -2.5f, 2.5f);
    }
}

/// <summary>
/// Checks the day and night cycle and what follows it: the sky, fog, sun, HUD counter, player
/// times, bloom, moons and building lights.
/// </summary>
public class DayNightTests : WorldScene
{
    /// <summary>
    /// Steps 0.1 s frames until done holds, returns the time stepped and fails once 1000 s have
    /// passed. The check runs before each frame, so a condition that is already true returns 0.
    /// </summary>
    static float Until(Func<bool> done)
    {
        float t = 0;
        for (; !done(); t += 0.1f)
        {
            Assert.True(t < 1000, "never happened");
            Engine.Frame(0.1f);
        }
        return t;
    }

    static DayNight MakeDayNight(GameObject[] p, float dayMinutes, float nightMinutes)
    {
        var dn = Canvas(p).GetComponent<DayNight>();
        Fill(dn);
        (dn.player1, dn.player2, dn.player3) = (p[0], p[1], p[2]);
        (dn.dayMinutes, dn.nightMinutes) = (dayMinutes, nightMinutes);
        // Each sky renderer gets its own material, so a swap to a day or night material shows up
        // in sharedMaterial.
        foreach (var r in new[] { dn.skyGradient1, dn.skyGradient2, dn.skyGradient3, dn.skyCeiling1, dn.skyCeiling2, dn.skyCeiling3 }) r.sharedMaterial = new Material();
        (dn.skyGradientNight.color, dn.skyCeilingNight.color) = (Color.black, Color.black);
        (dn.camColorDay, dn.camColorNight, dn.fogColorDay, dn.fogColorNight) = (Color.white, Color.black, Color.white, Color.red);
        // Canvas left DayNight disabled; it is enabled here so that it runs.
        dn.enabled = true;
        return dn;
    }

    static Building MakeBuilding() => Make<Building>("Building", b =>
    {
        // Lit objects start off and dark ones on, the daytime state the building is expected to
        // flip at night.
        GameObject[] Lights(string n, int count, bool on) => Enumerable.Range(0, count).Select(i => { var l = new GameObject(n + i); l.SetActive(on); return l; }).ToArray();
        (b.ceilingLight, b.ceilingDark, b.neonLight) = (Lights("Ceiling", 2, false), Lights("CeilingDark", 2, true), Lights("Neon", 1, false));
        (b.lampLight, b.lampDark) = (Lights("Lamp", 1, false), Lights("LampDark", 1, true));
    });

    [Fact]
    public void NightFallsAndDawnComesWithSkyHudPlayersBloomMoonsAndBuildings()
    {
        Random.InitState(1);
        var p = Players(0, 0, 0);
        // Two minutes each, so the first night starts after about 120 s and a full cycle takes 240
        // s.
        var dn = MakeDayNight(p, 2, 2);                                  // each longer than the 1000-step fade
        dn.daysPerMoonCycle = 2;
        var bloom = dn.GetComponent<DayNightBloom>();
        var b = MakeBuilding();
        var lights = b.ceilingLight.Concat(b.neonLight).Concat(b.lampLight).ToArray();

        float day = Until(() => dn.time == "night");
        Assert.InRange(day, 119.9f, 120.3f);
        Assert.Equal("night", bloom.time);
        // With two days per moon cycle, the moon turns 360 / 2 / 240 = 0.75° per second, about 90°
        // at nightfall. Precision 0 compares whole degrees.
        Assert.Equal(360f / 2 / 240 * day, Quaternion.Angle(Quaternion.identity, dn.moonRend1.localRotation), 0);
        Engine.Run(4, 0.1f);
        Assert.All(lights, l => Assert.False(l.activeSelf));          // buildings light up 5 s into the night
        Engine.Run(1.5f, 0.1f);
        Assert.All(lights, l => Assert.True(l.activeSelf));
        Assert.All(b.ceilingDark, l => Assert.False(l.activeSelf));
        // Over 30 more seconds of night, at least one light must be seen off on some frame.
        bool flickered = false;
        for (int i = 0; i < 300; i++) { Engine.Frame(0.1f); flickered |= lights.Any(l => !l.activeSelf); }
        Assert.True(flickered);
        Assert.Equal("day", p[0].GetComponent<PlayerHealth>().time);   // still fading: 1000 steps
        // Partway through the fade, the sky camera's red lies between the white of day and the
        // black of night.
        Assert.InRange(dn.skyCam1.backgroundColor.r, 0.1f, 0.9f);

        Until(() => p[0].GetComponent<PlayerHealth>().time == "night");
        Assert.All(p, x => Assert.Equal("night", x.GetComponent<PlayerHealth>().time));
        // The counter names the first night NIGHT 1 and the day after it DAY 2.
        Assert.Equal("NIGHT 1", dn.dayCounter.text);
        Assert.Same(dn.skyGradientNight, dn.skyGradient2.sharedMaterial);
        Assert.Equal(Color.black, dn.skyCam3.backgroundColor);
        Assert.Equal(Color.red, RenderSettings.fogColor);
        // At night the sun has intensity 0.625 and shadow strength 0.3125.
        Assert.Equal((0.625f, 0.3125f), (dn.sun.intensity, dn.sun.shadowStrength));

        Until(() => dn.time == "day");
        Assert.Equal("day", bloom.time);
        Assert.All(lights, l => Assert.False(l.activeSelf));          // dark at dawn
        Assert.All(b.ceilingDark.Concat(b.lampDark), l => Assert.True(l.activeSelf));
        Until(() => p[2].GetComponent<PlayerHealth>().time == "day");
        Assert.Equal("DAY 2", dn.dayCounter.text);
        Assert.Same(dn.skyCeilingDay, dn.skyCeiling1.sharedMaterial);
        Assert.Equal(Color.white, RenderSettings.fogColor);
    }

    [Fact]
    public void BuildingsWaitWhileTheInstructionsShowAndBloomIsLeftAloneAtLowGlow()
    {
        // GlowQuality is set to 0 and the bloom component is destroyed, yet the cycle must still
        // run.
        PlayerPrefs.SetInt("GlowQuality", 0);
        // A day of 0.01 minutes, which is 0.6 s, and a night of one minute.
        var dn = MakeDayNight(Players(0, 0, 0), 0.01f, 1);
        UnityEngine.Object.Destroy(dn.GetComponent<DayNightBloom>());
        dn.instructions.SetActive(true);
        var b = MakeBuilding();
        // Night has long begun after 10 s, but the building lights stay off while the instructions
        // show.
        Engine.Run(10, 0.1f);
        Assert.Equal("night", dn.time);
        Assert.All(b.ceilingLight, l => Assert.False(l.activeSelf));
        dn.instructions.SetActive(false);
        Engine.Run(6.2f, 0.1f);                                          // its own clock: night 0.6 s on, lights 5 s later
        Assert.All(b.ceilingLight, l => Assert.True(l.activeSelf));
    }
}

/// <summary>
/// Checks when a shrine lights its fire, raises its force field and boss, and pulses its tracker.
/// </summary>
public class ShrineTests : WorldScene
{
    /// <summary>
    /// Places a shrine at x 1000 and a Doom object at doomX, and puts the canvas DayNight halfway
    /// through a 200-long phase of the given time. Every part of the shrine starts inactive, with
    /// the force field at scale 0.1 and the boss sunk to -12.5.
    /// </summary>
    static Shrine MakeShrine(GameObject[] p, float doomX, string time = "night")
    {
        var dn = Canvas(p).GetComponent<DayNight>();
        (dn.time, dn.timer, dn.dayLength, dn.nightLength) = (time, 100, 200, 200);
        At(new GameObject("Doom"), doomX);
        return Make<Shrine>("Shrine", s =>
        {
            s.trans = At(s.gameObject, 1000).transform;
            s.fireLight = Enumerable.Range(0, 12).Select(i => Hidden("FireLight" + i)).ToArray();
            s.fireFlames = Enumerable.Range(0, 12).Select(i => new GameObject("Flame" + i).AddComponent<ParticleSystem>()).ToArray();
            (s.forcefieldTrans, s.bossTrans) = (s.forcefield.transform, s.boss.transform);
            s.forcefieldTrans.localScale = Vector3.one * 0.1f;
            s.bossTrans.localPosition = new Vector3(0, -12.5f, 0);
            foreach (var go in new[] { s.forcefield, s.smallForcefield, s.boss, s.fire, s.trackerTrigger, s.shrineAudio }) go.SetActive(false);
        });
    }

    [Fact]
    public void AtNightANearShrineShieldsAndSummonsItsBossAndItsTrackerAlertsCars()
    {
        // Player 1 stands 50 from the shrine, and the other players are far away.
        var p = Players(1050, -10000, -10000);
        var s = MakeShrine(p, 0);
        Engine.Frame(0.1f);
        Assert.True(s.fire.activeSelf && s.forcefield.activeSelf && s.smallForcefield.activeSelf && s.shrineAudio.activeSelf);
        // The force field grows 0.1 in this frame and reaches its full scale of 1 within the next
        // 2 s.
        Assert.Equal(0.2f, s.forcefieldTrans.localScale.y, 4);
        // The first eight flames play; the other four are checked to stop once the player moves
        // away.
        Assert.All(s.fireFlames.Take(8), f => Assert.True(f.isPlaying));
        Assert.All(s.fireLight, l => Assert.True(l.activeSelf));
        Assert.True(s.boss.activeSelf);
        // The boss rises 0.625 in a 0.1 s frame and reaches 0 after 2 s.
        Assert.Equal(-12.5f + 0.625f, s.bossTrans.localPosition.y, 4);
        Engine.Run(2, 0.1f);
        Assert.Equal(1, s.forcefieldTrans.localScale.y);
        Assert.Equal(0, s.bossTrans.localPosition.y, 3);

        var health = p[0].GetComponent<PlayerHealth>();
        // While the player is inside the trigger their shrineMultiplier is 0, and leaving restores
        // it to 1.
        s.SendMessage("OnTriggerEnter", p[0].GetComponent<Collider>());
        Assert.Equal(0, health.shrineMultiplier);
        s.SendMessage("OnTriggerExit", p[0].GetComponent<Collider>());
        Assert.Equal(1, health.shrineMultiplier);

        p[0].transform.position = new Vector3(1200, 0, 0);              // beyond twice the boss distance
        Engine.Run(2.5f, 0.1f);
        Assert.False(s.boss.activeSelf);
        Assert.Equal(-12.5f, s.bossTrans.localPosition.y);
        Assert.All(s.fireFlames.Skip(8), f => Assert.False(f.isPlaying));
        Assert.True(s.forcefield.activeSelf);                            // still within 1500

        var pulses = 0;
        // Counts the rising edges of trackerTrigger over 6 s.
        for (int i = 0; i < 60; i++) { bool was = s.trackerTrigger.activeSelf; Engine.Frame(0.1f); if (!was && s.trackerTrigger.activeSelf) pulses++; }
        Assert.Equal(2, pulses);                                         // on 0.1 s every 3 s
        // A tracker on the shrine's transform. A car staying in it stores the shrine in the car's
        // private shrine field, which is read here through reflection.
        var tracker = Make<ShrineTrackerTrigger>("Tracker", t => t.trans = s.trans);
        var car = Off("Car", true, typeof(Car), typeof(BoxCollider));
        car.GetComponent<Car>().trans = car.transform;
        tracker.SendMessage("OnTriggerStay", car.GetComponent<Collider>());
        Assert.Same(s.trans, typeof(Car).GetField("shrine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(car.GetComponent<Car>()));   // private
    }

    [Fact]
    public void NoShieldByDayNorNearTheDoomNorFarFromPlayersNorWhileTheInstructionsShow()
    {
        // Each run resets the scene, builds a shrine with player 1 at playerX and the doom at
        // doomX, and steps 1 s.
        Shrine Run(string time, float doomX, float playerX, bool instructions = false)
        {
            Engine.Reset();
            var s = MakeShrine(Players(playerX, -10000, -10000), doomX, time);
            GameObject.Find("Canvas").GetComponent<DayNight>().instructions.SetActive(instructions);
            Engine.Run(1, 0.1f);
            return s;
        }
        // Day; the doom 500 from the shrine; the player 2000 away; instructions showing. In each
        // case the shield, the boss and the first flame stay off.
        foreach (var s in new[] { Run("day", 0, 1000), Run("night", 500, 1000), Run("night", 0, 3000), Run("night", 0, 1000, true) })
        {
            Assert.False(s.forcefield.activeSelf);
            Assert.False(s.boss.activeSelf);
            Assert.False(s.fireFlames[0].isPlaying);
        }
        Assert.True(Run("night", 500, 1000).fire.activeSelf);             // the fire burns near players
        // Far from every player, the fire stays out.
        Assert.False(Run("night", 0, 3000).fire.activeSelf);
    }
}

/// <summary>
/// Checks item pickups, what blocks them, spinning, despawning, and the swap between items and
/// their physics copies.
/// </summary>
public class ItemTests : WorldScene
{
    /// <summary>
    /// Builds an item tagged with its own name, so the tests can find items and copies with
    /// FindGameObjectsWithTag("Item") and ("ItemRb"). Each item carries Rend, Origin and Fx
    /// children and a Donut with a Sprinkles child.
    /// </summary>
    static GameObject ItemTree(string name, string id)
    {
        var go = Hidden(name);
        go.tag = name;
        var i = go.AddComponent<Item>();
        (i.itemId, i.trans, i.ammo) = (id, go.transform, 40);
        (i.rendTrans, i.origin) = (Child(go, "Rend").transform, Child(go, "Origin").transform);
        i.fx = Child(go, "Fx");
        i.fxTrans = i.fx.transform;
        i.fx.SetActive(false);
        (i.audioGet, i.audioHit) = (new AudioClip { name = "get" }, new AudioClip { name = "hit" });
        var d = go.AddComponent<Donut>();
        d.donutTrans = Child(go, "Donut").transform;
        d.sprinklesTrans = Child(d.donutTrans.gameObject, "Sprinkles").transform;
        // Activated only after every field has been set.
        go.SetActive(true);
        return go;
    }

    /// <summary>An item prefab and its physics copy (kinematic: the stand-in has no drag to stop it).</summary>
    static GameObject ItemPrefab(string id)
    {
        // The item prefab and its physics copy point at each other, through itemPrefab on the copy
        // and rbPrefab on the item. This is how a knocked item becomes a copy and a settled copy
        // becomes an item again.
        var item = Engine.Prefab(ItemTree("Item", id));
        var rb = ItemTree("ItemRb", id);
        var r = rb.AddComponent<ItemRb>();
        (r.trans, r.rendTrans, r.itemPrefab) = (rb.transform, rb.GetComponent<Item>().rendTrans, item);
        r.rb = rb.AddComponent<Rigidbody>();
        r.rb.isKinematic = true;
        item.GetComponent<Item>().rbPrefab = Engine.Prefab(rb);
        return item;
    }

    /// <summary>
    /// Clones a prefab at (x, 0, 0) under the given parent, with x defaulting to 5.
    /// </summary>
    static Item Place(GameObject prefab, Transform parent, float x = 5)
    {
        var go = UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
        go.transform.parent = parent;
        return go.GetComponent<Item>();
    }

    [Fact]
    public void APlayerOnFootTakesItemsForHealthAmmoSoulsAndSongs()
    {
        var aud = AudioManager();
        var p = Players(0, 0, 0)[0];
        var (h, w) = (p.GetComponent<PlayerHealth>(), p.GetComponent<PlayerWeapons>());
        Fill(w);
        // All three manager player slots point at the one player.
        h.manager = Canvas(new[] { p, p, p });
        h.manager.GetComponent<Manager>().soulsText = h.manager.AddComponent<Text>();
        var music = h.manager.AddComponent<MusicManager>();
        // MusicManager is disabled, so only what the song pickup calls on it takes effect.
        music.enabled = false;
        music.prefabs = new[] { Template("Track") };
        var tile = new GameObject("Tile");
        var items = new[] { "soda", "pill", "donut", "burger", "gun", "bomb", "bazooka", "raygun", "soul", "song" }
            .ToDictionary(id => id, id => Place(ItemPrefab(id), tile.transform));
        Engine.Frame(0.1f);
        // Sends a trigger enter from the player, steps a frame and checks that the item is gone.
        void Take(string id) { items[id].SendMessage("OnTriggerEnter", p.GetComponent<Collider>()); Engine.Frame(0.1f); Assert.False(items[id]); }

        foreach (var (id, heal) in new[] { ("soda", 50), ("pill", 100), ("donut", 200), ("burger", 300) })
        {
            (h.health, h.healthMax) = (100, 1000);
            Take(id);
            Assert.Equal(100 + heal, h.health);
        }
        foreach (var id in new[] { "gun", "bomb", "bazooka", "raygun" }) Take(id);
        // Expected totals after one pickup of each weapon item; the ray gun's 40 matches the ammo
        // value given to every item.
        Assert.Equal((3 + 6, 3, 3, 40), (w.ammoGun, w.ammoBomb, w.ammoBazooka, w.ammoRayGun));
        var fx = items["soul"].fx;
        Take("soul");
        Assert.Equal("1 SOUL COLLECTED", h.manager.GetComponent<Manager>().soulsText.text);
        // The soul's effect is shown and unparented, so it outlives the destroyed item.
        Assert.True(fx.activeSelf && fx.transform.parent == null);
        Take("song");
        Assert.Equal(1, PlayerPrefs.GetInt("tracks"));
        Assert.Equal("Music", GameObject.Find("Music").name);
        // Ten pickup sounds, all using the get clip: 0.2 for the four healing items and 0.1 for
        // the other six.
        Assert.Equal(new[] { 0.2f, 0.2f, 0.2f, 0.2f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f }, aud.oneShots.Select(o => o.volume));
        Assert.All(aud.oneShots, o => Assert.Equal("get", o.clip.name));
    }

    [Fact]
    public void ItemsStayForSeatedPlayersFullBarsAndPhysicsCopiesSpinAndVanishFarAway()
    {
        var aud = AudioManager();
        var p = Players(0, 0, 0);
        // Player 1 is seated, and player 2 holds 24 gun ammo, which counts as full.
        p[0].GetComponent<PlayerCar>().seated = true;
        p[1].GetComponent<PlayerWeapons>().ammoGun = 24;
        var tile = new GameObject("Tile");
        var (soda, gun, soul) = (Place(ItemPrefab("soda"), tile.transform), Place(ItemPrefab("gun"), tile.transform), Place(ItemPrefab("soul"), tile.transform));
        // A physics copy placed directly, with its ItemRb disabled so it does not turn back into
        // an item during the test.
        var copy = Place(ItemPrefab("soda").GetComponent<Item>().rbPrefab, tile.transform);
        copy.GetComponent<ItemRb>().enabled = false;
        Engine.Frame(0.1f);
        soda.SendMessage("OnTriggerEnter", p[0].GetComponent<Collider>());   // seated
        soda.SendMessage("OnTriggerEnter", p[1].GetComponent<Collider>());   // full health
        gun.SendMessage("OnTriggerEnter", p[1].GetComponent<Collider>());    // full ammo
        copy.SendMessage("OnTriggerEnter", p[2].GetComponent<Collider>());   // a physics copy
        Engine.Frame(0.1f);
        Assert.True(soda && gun && copy);
        // Nothing was picked up, so no sound played.
        Assert.Empty(aud.oneShots);

        var before = (soda.rendTrans.rotation, soul.rendTrans.rotation);
        Engine.Frame(0.1f);
        // A soda's model spins 20° in a 0.1 s frame, which is 200° per second; a soul's model does
        // not turn.
        Assert.Equal(20, Quaternion.Angle(before.Item1, soda.rendTrans.rotation), 2);
        Assert.Equal(before.Item2, soul.rendTrans.rotation);
        // At 255.5 the soda is more than 250 from the players at the origin and is removed, while
        // the soul, still near, stays.
        soda.transform.position = new Vector3(5 + 250.5f, 0, 0);
        Engine.Frame(0.1f);
        Assert.False(soda);
        Assert.True(soul);
    }

    [Fact]
    public void ACarKnocksAnItemIntoAFlungCopyThatSettlesWhereItLies()
    {
        var aud = AudioManager();
        Random.InitState(0);
        // The tile is at x 10 and the item at x 5, so the checks can tell world position from
        // local position.
        var tile = At(new GameObject("Tile"), 10);
        var item = Place(ItemPrefab("donut"), tile.transform);
        var sprinkles = item.GetComponent<Donut>().sprinklesTrans;
        Engine.Frame(0.1f);
        var origin = item.origin;
        var car = Off("Car", true, typeof(Car), typeof(BoxCollider)).GetComponent<Car>();
        // Turned 90° about y, the car's forward direction is +x.
        car.transform.rotation = Quaternion.Euler(0, 90, 0);
        car.drivingForward = true;
        car.passenger1 = Off("Player1", false, typeof(PlayerCar));
        item.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Engine.Frame(0.1f);
        Assert.False(item);
        var copy = GameObject.FindGameObjectsWithTag("ItemRb").Single();
        Assert.Same(tile.transform, copy.transform.parent);
        var v = copy.GetComponent<Rigidbody>().velocity;
        // The copy gets 250 forward along +x and 125 to one side on z, with the sign of the side
        // left to chance.
        Assert.True(Vector3.Distance(new Vector3(250, 0, 125), new Vector3(v.x, v.y, Mathf.Abs(v.z))) < 1e-3f);   // forward, then sideways
        Assert.Same(origin, copy.GetComponent<Item>().origin);
        Assert.Same(copy.GetComponent<Donut>().donutTrans, sprinkles.parent);
        // One hit sound at volume 0.2.
        Assert.Equal(("hit", 0.2f), (aud.oneShots.Single().clip.name, aud.oneShots.Single().volume));

        // The copy is kinematic, so after about a second it settles back into an item at the same
        // spot, x 5, under the same tile, keeping its origin and its sprinkles.
        Engine.Run(1.1f, 0.1f);
        Assert.False(copy);
        var settled = GameObject.FindGameObjectsWithTag("Item").Single();
        Assert.Equal(new Vector3(5, 0, 0), settled.transform.position);
        Assert.Same(tile.transform, settled.transform.parent);
        Assert.Same(origin, settled.GetComponent<Item>().origin);
        Assert.False(settled.GetComponent<Item>().randomizeRotation);
        Assert.Same(settled.GetComponent<Donut>().donutTrans, sprinkles.parent);
        // The sprinkles are the donut model's only child, so no second set was made.
        Assert.Single(settled.GetComponent<Donut>().donutTrans.Cast<Transform>());
    }

    [Fact]
    public void ABreakingCrateDropsItemsThatAFrameLaterAreFlungARandomWay()
    {
        Canvas(Players(0, 0, 0));
        AudioManager();
        Random.InitState(5);
        var prefab = ItemPrefab("soda");
        Make<Crate>("Crate", c =>
        {
            c.trans = At(c.gameObject, 0, 3).transform;
            (c.items, c.randomItems) = (new[] { prefab }, new GameObject[6]);
            c.destroyParticles.SetActive(false);
        });
        Engine.Frame(0.1f);
        // The crate breaks on the first frame and drops six items.
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Item").Length);
        // By 0.4 s each item has been replaced by a physics copy flung sideways, at up to 50 on x
        // and z, and not all in the same direction.
        Engine.Run(0.3f, 0.1f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Item"));
        var velocities = GameObject.FindGameObjectsWithTag("ItemRb").Select(c => c.GetComponent<Rigidbody>().velocity).ToArray();
        Assert.Equal(6, velocities.Length);
        Assert.All(velocities, v => Assert.True(v.y == 0 && Mathf.Abs(v.x) <= 50 && Mathf.Abs(v.z) <= 50));
        Assert.True(velocities.Distinct().Count() > 1);
    }
}

/// <summary>
/// Checks floor and slime triggers and the small distance, bobbing and lifespan effects.
/// </summary>
public class FloorsAndEffectsTests : WorldScene
{
    [Fact]
    public void FloorsLiftWhatEntersAndSlimeSinksBombsAndTumbleweeds()
    {
        var floor = Make<IndoorTrigger>("Floor");
        // Each type entering a floor is set to a fixed height and set to another on exit: weapons
        // holder 4.15 and 4, bug 0.2 and 0, eye 4.2 and 4, slime 0.7 and 0.5, whatever its y was
        // before.
        foreach (var (type, inside, outside) in new[] { (typeof(PlayerWeapons), 4.15f, 4f), (typeof(Bug), 0.2f, 0f), (typeof(EnemyEye), 4.2f, 4f), (typeof(EnemySlime), 0.7f, 0.5f) })
        {
            var c = At(Off(type.Name, false, type, typeof(BoxCollider)), 3, 1, 7).GetComponent<Collider>();
            floor.SendMessage("OnTriggerEnter", c);
            Assert.Equal(new Vector3(3, inside, 7), c.transform.position);
            floor.SendMessage("OnTriggerExit", c);
            Assert.Equal(new Vector3(3, outside, 7), c.transform.position);
        }
        var slime = Make<SlimeTrigger>("Slime");
        var bomb = Off("Bomb", false, typeof(Bomb), typeof(SphereCollider), typeof(Rigidbody)).GetComponent<Bomb>();
        var weed = Off("Tumbleweed", false, typeof(Tumbleweed), typeof(SphereCollider), typeof(Rigidbody)).GetComponent<Tumbleweed>();
        (bomb.coll, bomb.rb, weed.coll, weed.rb) = (bomb.GetComponent<Collider>(), bomb.GetComponent<Rigidbody>(), weed.GetComponent<Collider>(), weed.GetComponent<Rigidbody>());
        // Falling at -10 on y before entering the slime.
        bomb.rb.velocity = weed.rb.velocity = new Vector3(1, -10, 1);
        slime.SendMessage("OnTriggerEnter", bomb.coll);
        slime.SendMessage("OnTriggerEnter", weed.coll);
        foreach (var (coll, rb) in new[] { (bomb.coll, bomb.rb), (weed.coll, weed.rb) })
        {
            Assert.False(coll.enabled);
            // In slime the collider is switched off, the fall is slowed to -1 with x and z kept,
            // and drag is set to 10.
            Assert.Equal((new Vector3(1, -1, 1), 10f), (rb.velocity, rb.drag));
        }
    }

    [Fact]
    public void SoundsFadeWithDistancePickupsBobAndEffectsEnd()
    {
        // Player 1 starts at the origin, and the other players are 500 away.
        var p = Players(0, 500, 500);
        Canvas(p);
        var sound = Make<DistanceAudio>("Sound", d => d.trans = At(d.gameObject, 40).transform);
        var bob = Make<Hover>("Pickup");
        var effect = Make<Lifespan>("Effect", l => l.lifespan = 0.5f);
        var glow = Make<LightLifespan>("Glow", l => l.lightLight.intensity = 5);
        var clip = Make<AudioLifespan>("Clip", a => { a.aud.clip = new AudioClip { length = 0.75f }; a.aud.Play(); });

        Engine.Frame(0.1f);
        // Player 1 is 40 from the sound, so its volume is 0.5 × (100 - 40) / 100 = 0.3. The player
        // is then moved to 200, 160 away, beyond the 100 at which the volume reaches 0.
        Assert.Equal(0.5f * (100 - 40) / 100, sound.aud.volume, 4);
        // The light dims 10 per second, so it goes from 5 to 4 in one frame.
        Assert.Equal(5 - 10 * 0.1f, glow.lightLight.intensity, 4);
        p[0].transform.position = new Vector3(200, 0, 0);
        Engine.Frame(0.1f);
        Assert.Equal(0, sound.aud.volume);
        float low = 0, high = 0;
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame(0.1f);
            (low, high) = (Mathf.Min(low, bob.rendTrans.localPosition.y), Mathf.Max(high, bob.rendTrans.localPosition.y));
        }
        // Over 2 s the pickup's model bobs about 0.06 above and below its rest point.
        Assert.InRange(low, -0.07f, -0.05f);
        Assert.InRange(high, 0.05f, 0.07f);
        // After 2.2 s in all, the 0.5 s effect and the 0.75 s clip are gone, and the light has
        // dimmed to 0 or below.
        Assert.False(effect);
        Assert.True(glow.lightLight.intensity <= 0);
        Assert.False(clip);
    }
}
