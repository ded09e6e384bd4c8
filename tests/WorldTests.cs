using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The world: the endless shift, the doom, tile population, day and night, shrines, items and small effects.
public abstract class WorldScene : SceneTest
{
    /// <summary>A GameObject with the given components; its behaviours are disabled (they run no messages).</summary>
    protected static GameObject Off(string name, bool active, params Type[] types)
    {
        var go = Hidden(name);
        foreach (var t in types) if (go.AddComponent(t) is Behaviour b) b.enabled = false;
        go.SetActive(active);
        return go;
    }

    protected static GameObject At(GameObject go, float x, float y = 0, float z = 0)
    {
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        var c = new GameObject(name);
        c.transform.SetParent(parent.transform, false);
        return c;
    }

    /// <summary>Three players (health, car seat, weapons, collider) at the given x.</summary>
    protected static GameObject[] Players(float x1, float x2, float x3) =>
        new[] { x1, x2, x3 }.Select((x, i) => At(Off("Player" + (i + 1), true, typeof(PlayerHealth), typeof(PlayerCar), typeof(PlayerWeapons), typeof(CapsuleCollider)), x)).ToArray();

    /// <summary>"Canvas" with Manager, DayNight and DayNightBloom (not running) pointing at the players.</summary>
    protected static GameObject Canvas(GameObject[] p)
    {
        var canvas = Off("Canvas", true, typeof(Manager), typeof(DayNight), typeof(DayNightBloom));
        var m = canvas.GetComponent<Manager>();
        (m.player1Trans, m.player2Trans, m.player3Trans) = (p[0].transform, p[1].transform, p[2].transform);
        canvas.GetComponent<DayNight>().instructions = Hidden("Instructions");
        return canvas;
    }

    protected static AudioSource AudioManager() => new GameObject("AudioManager").AddComponent<AudioSource>();

    protected static GameObject Ground(string name = "Ground", float x = 0, float size = 1000)
    {
        var g = At(new GameObject(name), x, -0.5f);
        g.AddComponent<BoxCollider>().size = new Vector3(size, 1, size);
        return g;
    }
}

public class WorldShiftTests : WorldScene
{
    static GameObject TilePrefab(string name) => Engine.Prefab(new GameObject(name));

    WorldGenerator World(GameObject[] p, GameObject doom) => Make<WorldGenerator>("WorldGenerator", w =>
    {
        (w.player1, w.player2, w.player3) = (p[0], p[1], p[2]);
        (w.player1Trans, w.player2Trans, w.player3Trans) = (p[0].transform, p[1].transform, p[2].transform);
        (w.doom, w.doomTrans) = (doom, doom.transform);
        var t = Enumerable.Range(0, 5).Select(i => At(new GameObject("Tile" + i), -2500 + 5000 * i)).ToArray();
        (w.tile0, w.tile1, w.tile2, w.tile3, w.tile4) = (t[0], t[1], t[2], t[3], t[4]);
        w.spawnPoint.position = new Vector3(17500, 0, 0);
        w.shiftPrefab = TilePrefab("Shift");
        w.lightningPrefab = TilePrefab("Lightning");
        w.lightningPrefab.AddComponent<ParticleSystem>();
        foreach (var l in new[] { w.lightning1, w.lightning2, w.lightning3 }) l.transform.parent = w.doomTrans;
        (w.lightningTrans1, w.lightningTrans2, w.lightningTrans3) = (w.lightning1.transform, w.lightning2.transform, w.lightning3.transform);
        w.audioDoom.clip = new AudioClip { length = 100 };
        w.tilesPhase1 = new[] { TilePrefab("TileA") };
        w.tilesPhase2 = new[] { TilePrefab("TileB") };
        w.tilesPhase3 = new[] { TilePrefab("TileC") };
    });

    [Fact]
    public void PassingX5000ShiftsTheWorldBackAndSpawnsTheNextTile()
    {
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
        fx.rend6.layer = 9;
        Engine.Prefab(car.ghostFxPrefab);
        car.SpawnGhostFx();                                  // as Car.Start does
        var oldFx = car.carFx;
        var agent = Off("Slime", true, typeof(Agent), typeof(Enemy)).GetComponent<Agent>();
        agent.tag = "Agent";
        agent.trans = At(agent.gameObject, 3000).transform;
        agent.colls = new Collider[] { agent.gameObject.AddComponent<SphereCollider>() };
        agent.selfPrefab = TilePrefab("Worm");
        var (tile0, tile1, tile4, lightning1) = (w.tile0, w.tile1, w.tile4, w.lightning1);

        Engine.Frame(0.1f);
        Assert.False(tile0);
        Assert.Same(tile1, w.tile0);
        Assert.Equal(-2500, tile1.transform.position.x);
        Assert.Same(tile4, w.tile3);
        Assert.Equal(12500, tile4.transform.position.x);
        Assert.Equal("TileA(Clone)", w.tile4.name);
        Assert.Equal(17500, w.tile4.transform.position.x);
        Assert.Equal(1, p[0].transform.position.x, 3);              // on foot: moved back
        Assert.Equal(100, p[1].transform.position.x);                // in a car: left to the car
        Assert.Equal(501, w.moon1.position.x, 3);
        Assert.Equal(200 * 0.125f * 0.1f - 5000, doom.transform.position.x, 2);
        Assert.False(lightning1);
        Assert.Equal("Lightning(Clone)", w.lightning1.name);
        Assert.Same(doom.transform, w.lightningTrans1.parent);
        Assert.Same(w.lightning1.GetComponent<ParticleSystem>(), doom.GetComponent<Doom>().lightning1);
        Assert.Same(w.lightningTrans3, doom.GetComponent<Doom>().lightningTrans3);
        Assert.False(oldFx);                                         // ShiftFx1, then ShiftFx2 takes the ghost
        Assert.Equal("GhostFx(Clone)", car.carFx.name);
        Assert.Equal(0, car.carFx.GetComponent<CarEffects>().rend6.layer);   // made visible
        Assert.False(agent);                                         // Shift1 then Shift2: a new worm 5000 back
        Assert.Equal(-2000, GameObject.Find("Worm(Clone)").transform.position.x);

        p[0].transform.position = new Vector3(5001, 0, 0);
        var next = w.tile4;
        Engine.Run(0.5f, 0.1f);
        Assert.Same(next, w.tile4);                                  // no new shift for 1 s
        Engine.Run(0.6f, 0.1f);
        Assert.Same(next, w.tile3);
        Assert.Equal("TileA(Clone)", w.tile4.name);
        p[0].transform.position = new Vector3(5001, 0, 0);
        Engine.Run(1.1f, 0.1f);
        Assert.Equal("TileB(Clone)", w.tile4.name);                  // phase 2 after phase 1's length
    }

    [Fact]
    public void TileCheckersReparentToTheTileUnderThemWithTheirParts()
    {
        var w = World(Players(0, 0, 0), new GameObject("Doom"));
        w.enabled = false;
        TileChecker Checker(string name, float x, Transform parent, params Type[] off)
        {
            var go = At(Off(name, true, off), x);
            go.transform.parent = parent;
            var c = go.AddComponent<TileChecker>();
            c.trans = go.transform;
            return c;
        }
        var enemy = Checker("Enemy", 3000, null, typeof(Enemy)).GetComponent<Enemy>();
        enemy.spawnPoint = new GameObject("SpawnPoint").transform;
        var driver = Checker("Driver", 8000, w.tile1.transform, typeof(Enemy)).GetComponent<Enemy>();
        driver.inCar = true;
        var car = Checker("Car", 8000, w.tile1.transform, typeof(Car)).GetComponent<Car>();
        car.trans = car.transform;
        car.ghostFxPrefab = Engine.Prefab(new GameObject("GhostFx"));
        car.ghostFxPrefab.AddComponent<CarEffects>();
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
        var p = Players(1700, 2000, 2500);
        var doom = new GameObject("Doom");
        var w = World(p, doom);
        Engine.Frame(0.1f);
        float d = doom.transform.position.x;
        Assert.Equal(200 * 0.125f * 0.1f, d, 4);
        Assert.True(w.audioDoom.isPlaying);
        Assert.Equal(0.375f - (1700 - (d + 1500)) * 0.000625f, w.audioDoom.volume, 4);
        Assert.Equal(0, w.doomOverlay1.color.a);
        Assert.Equal(new Vector3(2500 + 500, 62.5f, 0), w.moon3.position);

        p[0].transform.position = new Vector3(300, 0, 0);
        Engine.Frame(0.1f);
        d = doom.transform.position.x;
        Assert.Equal(0.75f - (300 - (d + 250)) * 0.00375f, w.doomOverlay1.color.a, 4);
        Assert.Equal(0, w.doomOverlay2.color.a);
        Assert.Equal(0.375f, w.audioDoom.volume);                    // the nearest player is within 1500

        w.speed = 599.99f;
        Engine.Run(0.3f, 0.1f);
        Assert.Equal(600, w.speed);
        foreach (var player in p) player.SetActive(false);
        Engine.Frame(0.1f);
        Assert.False(w.audioDoom.isPlaying);
        Assert.Equal(0, w.audioDoom.volume);
    }
}
