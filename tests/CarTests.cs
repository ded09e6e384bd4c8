/*
 * Runs the game's car scripts through whole scenes. CarScene builds the Manager canvas, three
 * players, the CarManager and cars shaped like their prefab. Each test then presses buttons with
 * Input.Set and Input.SetAxis, calls trigger and collision handlers by hand, and steps time with
 * Engine.Frame and Engine.Run. It then checks seats, forces, fuel, lights, sounds and parenting.
 * World must run first, because Player reads the canvas and CarManager that World creates, and a
 * test that builds several scenes calls Engine.Reset between them.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;
using Xunit;
using Random = UnityEngine.Random;

// A car scene: "Canvas" (Manager, DayNight: scripts off), "WorldGenerator" (off), "AudioManager", "CarManager",
// three players (transforms, or full players built by Player), and cars built as the prefab joins them.
public abstract class CarScene : SceneTest
{
    /// <summary>
    /// World sets these fields, and every helper in the subclass uses them; xUnit gives each test
    /// method a new instance, so no test sees another test's values.
    /// </summary>
    protected Manager manager;
    protected DayNight dayNight;
    protected AudioSource audioManager;
    protected CarManager carManager;
    protected WorldGenerator world;

    protected void World(string time = "day", float timer = 300, Vector3? others = null)
    {
        var canvas = Hidden("Canvas");
        manager = canvas.AddComponent<Manager>();
        dayNight = canvas.AddComponent<DayNight>();
        // Both scripts stay disabled, so only their fields take part in the scene.
        manager.enabled = dayNight.enabled = false;
        dayNight.instructions = Hidden("Instructions");
        dayNight.time = time;
        dayNight.timer = timer;
        Fill(manager);
        for (int i = 1; i <= 3; i++)
        {
            var friend = Hidden("Player" + i);
            Fill(friend.AddComponent<PlayerHealth>());
            SetPlayer(i, friend, others ?? Vector3.zero);
        }
        // The canvas is switched on only once its Manager fields and players are in place.
        canvas.SetActive(true);
        world = new GameObject("WorldGenerator").AddComponent<WorldGenerator>();
        world.enabled = false;
        audioManager = new GameObject("AudioManager").AddComponent<AudioSource>();
        carManager = Make<CarManager>("CarManager", m =>
        {
            // Each engine loop gets a looping one-second clip, so the stub's isPlaying follows
            // Play and Stop instead of running out.
            foreach (var a in new[] { m.audioDriveSlow, m.audioDriveFast }) { a.clip = new AudioClip { length = 1 }; a.loop = true; }
        });
    }

    protected void SetPlayer(int id, GameObject go, Vector3 position)
    {
        go.transform.position = position;
        Set(manager, "player" + id, go);
        Set(manager, "player" + id + "Trans", go.transform);
    }

    /// <summary>
    /// The Manager's fields are set by name through Boo's runtime; SetPlayer builds names such as
    /// player2 and player2Trans from the id.
    /// </summary>
    static void Set(object target, string name, object value) => Boo.Lang.Runtime.RuntimeServices.SetProperty(target, name, value);

    /// <summary>A player as the prefab joins it: PlayerMove and PlayerCar run, the rest is found but idle.</summary>
    protected PlayerCar Player(int id, Vector3 position, float facing)
    {
        // Stores this player's button map under keys made of the id and a letter, such as "1B" for
        // "Button1".
        foreach (var (key, value) in new[] { ("A", "Button0"), ("B", "Button1"), ("X", "Button2"), ("Y", "Button3"), ("L", "Button4"), ("R", "Button5"), ("Start", "Button7") })
            PlayerPrefs.SetString(id + key, value);
        var go = Hidden("Player" + id);
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0, facing, 0);
        var move = go.AddComponent<PlayerMove>();
        var pc = go.AddComponent<PlayerCar>();
        var rb = go.AddComponent<Rigidbody>();
        var coll = go.AddComponent<CapsuleCollider>();
        coll.height = 7;
        // These scripts are added disabled, so their Update stays idle. They still exist for the
        // car code to find, and tests can set their fields directly (aimingWeapon, healable,
        // dead).
        foreach (var t in new[] { typeof(PlayerHealing), typeof(PlayerWeapons), typeof(ControlPrompts), typeof(PlayerHealth), typeof(PlayerAnimation), typeof(PlayerSkin) })
        {
            var c = (Behaviour)go.AddComponent(t);
            c.enabled = false;
            Fill(c);
        }
        var health = go.GetComponent<PlayerHealth>();
        health.trans = go.transform;
        health.manager = GameObject.Find("Canvas");
        // Corpse and soul are prefab templates with filled scripts, so PlayerHealth holds real
        // prefabs in those fields when a player dies in the crash and wreck tests.
        health.corpse = Template("Corpse", typeof(Corpse));
        health.corpse.GetComponent<Corpse>().rends0 = Enumerable.Range(0, 6).Select(i => new GameObject("Part" + i)).ToArray();
        health.soul = Template("Soul", typeof(Item));
        move.playerId = id;
        move.trans = pc.trans = go.transform;
        move.rb = pc.rb = rb;
        move.coll = pc.coll = coll;
        move.carManager = carManager.gameObject;
        Fill(move);
        Fill(pc);
        // The player starts with no car; the enter tests show that pc.car is set only after
        // CarTrigger.OnTriggerStay reports the player.
        pc.car = null;
        // Layer 9 blocks exits: CarSeatTests keeps a player seated by putting a layer-9 rock under
        // exit 1.
        pc.exitMask = 1 << 9;
        SetPlayer(id, go, position);
        go.SetActive(true);
        return pc;
    }

    static GameObject Template(string name, Type script)
    {
        var go = Engine.Prefab(Hidden(name));
        Fill(go.AddComponent(script));
        return go;
    }

    /// <summary>A car as its prefab is built: doors, seats and exits around it (seat 1 front left, 2 front right,
    /// 3 back left, 4 back right), the ghost effects and detail collider prefabs, paints, accessories and stickers.</summary>
    protected Car MakeCar(Vector3 position, Action<Car> setup = null)
    {
        var go = Hidden("Car");
        go.tag = "Car";
        go.transform.position = position;
        var car = go.AddComponent<Car>();
        car.trans = go.transform;
        car.rb = go.AddComponent<Rigidbody>();
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(4, 2, 6);
        car.coll = box;
        // Child offsets are local to the car: doors at x ±2.5, seats at ±1 and exits at ±5, with z
        // +1 for the front pair and -1 for the back. A car at (0,4,0) therefore has door 1 at
        // (-2.5,4,1).
        Transform Child(string name, float x, float z)
        {
            var t = new GameObject(name).transform;
            t.parent = go.transform;
            t.localPosition = new Vector3(x, 0, z);
            return t;
        }
        car.rendTrans = Child("Body", 0, 0);
        car.door1 = Child("Door1", -2.5f, 1); car.door2 = Child("Door2", 2.5f, 1);
        car.door3 = Child("Door3", -2.5f, -1); car.door4 = Child("Door4", 2.5f, -1);
        car.seatPoint1 = Child("Seat1", -1, 1); car.seatPoint2 = Child("Seat2", 1, 1);
        car.seatPoint3 = Child("Seat3", -1, -1); car.seatPoint4 = Child("Seat4", 1, -1);
        car.exitPoint1 = Child("Exit1", -5, 1); car.exitPoint2 = Child("Exit2", 5, 1);
        car.exitPoint3 = Child("Exit3", -5, -1); car.exitPoint4 = Child("Exit4", 5, -1);
        car.steeringWheelPoint = Child("SteeringWheelPoint", -1, 3);
        car.carFx = Child("CarFx", 0, 0).gameObject;
        car.carFxTrans = car.carFx.transform;
        car.colors = Enumerable.Range(0, 9).Select(i => new Material { name = "Paint" + i }).ToArray();
        car.accessories = Enumerable.Range(0, 9).Select(i => Engine.Prefab(new GameObject("Accessory" + i))).ToArray();
        car.stickers = Engine.Prefab(new GameObject("Stickers"));
        car.cyborgStickers = Engine.Prefab(new GameObject("CyborgStickers"));
        car.ghostFxPrefab = new GameObject("Ghost");
        var fx = car.ghostFxPrefab.AddComponent<CarEffects>();
        fx.dustBack = new GameObject("DustBack").AddComponent<ParticleSystem>();
        fx.dustFront = new GameObject("DustFront").AddComponent<ParticleSystem>();
        fx.dustBack.transform.parent = fx.dustFront.transform.parent = car.ghostFxPrefab.transform;
        // The ghost's renderers start on layer 8; CarShiftTests expects ShiftFx2 to bring them to
        // layer 0.
        foreach (var f in new[] { "rend1", "rend2", "rend3", "rend4", "rend5", "rend6" })
        {
            var r = new GameObject(f) { layer = 8 };
            r.transform.parent = car.ghostFxPrefab.transform;
            typeof(CarEffects).GetField(f).SetValue(fx, r);
        }
        car.detailColliderPrefab = new GameObject("Detail");
        var detail = car.detailColliderPrefab.AddComponent<CarDetail>();
        detail.detailsColl = Enumerable.Range(0, 11).Select(i =>
        {
            var c = new GameObject("DetailColl" + i).AddComponent<BoxCollider>();
            c.transform.parent = car.detailColliderPrefab.transform;
            return (Collider)c;
        }).ToArray();
        detail.carTrigger = new GameObject("CarTrigger");
        detail.carTrigger.AddComponent<CarTrigger>();
        detail.carTrigger.transform.parent = car.detailColliderPrefab.transform;
        car.detailsColl = new Collider[11];
        // Ghost and detail objects are registered as prefabs only after all their children are
        // attached.
        Engine.Prefab(car.ghostFxPrefab);
        Engine.Prefab(car.detailColliderPrefab);
        Fill(car);
        // Passengers are cleared after Fill, so all four seats start free.
        car.passenger1 = car.passenger2 = car.passenger3 = car.passenger4 = null;
        // These indicators start off, so a test can see the car turn them on.
        foreach (var g in new[] { car.lightsDay, car.lightsNight, car.shrineTracker, car.shrineNeedle, car.shrineCircleLight, car.shrineCircleDark, car.fuelBorderLight })
            g.SetActive(false);
        // setup runs before the car is switched on in the next line. This puts startCar,
        // cyborgCar, a new stickers prefab or the wheel reference poses in place before the car's
        // scripts first run.
        setup?.Invoke(car);
        go.SetActive(true);
        return car;
    }

    /// <summary>Runs frames until the car's Start (a coroutine waiting a frame) is done and an Update has followed.</summary>
    protected static void Settle() => Engine.Run(0.06f);

    protected static void Press(string button, bool down = true) => Input.Set(button, down);
    /// <summary>
    /// These are the input names the tests press for the buttons the prefs map above assigns.
    /// </summary>
    protected const string A = "0Button0", B = "0Button1", L = "0Button4", R = "0Button5", StickX = "0StickX";

    /// <summary>
    /// The press is held for one frame and released in the next, so scripts see the down and the up
    /// in separate Updates; 0.04 s of game time pass.
    /// </summary>
    protected static void Tap(string button)
    {
        Press(button);
        Engine.Frame(0.02f);
        Press(button, false);
        Engine.Frame(0.02f);
    }

    /// <summary>Walks the player up to the driver's door (facing +x) and gets them seated in seat 1.</summary>
    protected PlayerCar Seated(Car car)
    {
        // Standing at (-5,0,1) from the car and facing 90°, the player looks along +x straight at
        // door 1 at (-2.5,0,1), 2.5 units ahead.
        var pc = Player(1, car.trans.position + new Vector3(-5, 0, 1), 90);
        Settle();
        // The trigger is fed by hand instead of by physics; after one frame the player holds the
        // car.
        GameObject.Find("CarTrigger").GetComponent<CarTrigger>().OnTriggerStay(pc.coll);
        Engine.Frame(0.02f);
        Tap(B);
        // Half a second lets the walk into seat 1 finish; CarEnterTests shows the player seated
        // and kinematic at seatPoint1 after the same wait.
        Engine.Run(0.5f);
        return pc;
    }
}

public class CarEnterTests : CarScene
{
    [Fact]
    public void OnFootPlayerNearTheDriverDoorPressesBAndSitsAtTheWheel()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0));
        var pc = Player(1, new Vector3(-5, 4, 1), 90);
        Settle();
        GameObject.Find("CarTrigger").GetComponent<CarTrigger>().OnTriggerStay(pc.coll);
        Engine.Frame(0.02f);
        var prompts = pc.GetComponent<ControlPrompts>();
        Assert.Same(car.gameObject, pc.car);
        Assert.True(prompts.showEnterCar);

        // The seat is claimed and the door sound plays on the press itself; sitting down follows
        // over the next half second.
        Tap(B);
        Assert.Same(pc.gameObject, car.passenger1);
        Assert.True(pc.inCar);
        Assert.Contains(pc.aud.oneShots, s => s.clip == pc.audioCarDoor);
        Engine.Run(0.5f);
        Assert.True(pc.seated && pc.driverSeat && pc.rb.isKinematic);
        Assert.Same(car.trans, pc.trans.parent);
        Assert.Equal(car.seatPoint1.position, pc.trans.position);
        Assert.True(prompts.showDriveForward && prompts.showDriveReverse);
        Assert.False(prompts.showEnterCar);
        Assert.True(Physics.GetIgnoreCollision(pc.coll, car.coll));
    }
}

public class CarEnterRuleTests : CarScene
{
    // Which seat (1-4, 0 for none) B gives a player standing at `at` (around a car at the origin) facing `facing`.
    int SeatTaken(Vector3 at, float facing, Action<Car> before = null)
    {
        // Each call builds a new scene, so the checks in one test share no players or cars.
        Engine.Reset();
        World();
        var car = MakeCar(new Vector3(0, 4, 0));
        var pc = Player(1, at + new Vector3(0, 4, 0), facing);
        Settle();
        before?.Invoke(car);
        GameObject.Find("CarTrigger").GetComponent<CarTrigger>().OnTriggerStay(pc.coll);
        Engine.Frame(0.02f);
        Tap(B);
        // IndexOf gives -1 when the player holds no seat, so the method returns 0 for none.
        return Array.IndexOf(new[] { car.passenger1, car.passenger2, car.passenger3, car.passenger4 }, pc.gameObject) + 1;
    }

    [Fact]
    public void TheDoorInViewAndFreeSeatsDecideAndAFastCarRefuses()
    {
        // From (-5,0,0), door 3 at (-2.5,-1) lies 2.5 ahead and 1 behind: atan2(2.5, -1) ≈ 111.8°.
        // Door 1 would be at atan2(2.5, 1) ≈ 68.2°.
        Assert.Equal(3, SeatTaken(new Vector3(-5, 0, 0), 111.8f));                             // facing the back door
        // The player faces door 1 squarely, but another rider already holds seat 1, so the player
        // still gets seat 3.
        Assert.Equal(3, SeatTaken(new Vector3(-5, 0, 1), 90, c => c.passenger1 = Hidden("Rider")));
        // This is the mirror case: facing -x from (5,0,1), the player looks at door 2 at (2.5,1).
        Assert.Equal(2, SeatTaken(new Vector3(5, 0, 1), 270));                                 // the right side
        // A car moving at 50 along z gives no seat.
        Assert.Equal(0, SeatTaken(new Vector3(-5, 0, 1), 90, c => c.rb.velocity = new Vector3(0, 0, 50)));
    }

    [Fact]
    public void ThePromptHidesWhileAimingOrAbleToShareAndSharingKeepsBFromTheCar()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0));
        var pc = Player(1, new Vector3(-5, 4, 1), 90);
        Settle();
        GameObject.Find("CarTrigger").GetComponent<CarTrigger>().OnTriggerStay(pc.coll);
        var prompts = pc.GetComponent<ControlPrompts>();
        // PlayerWeapons and PlayerHealing are disabled, so these fields keep the values the test
        // sets.
        pc.GetComponent<PlayerWeapons>().aimingWeapon = true;
        Engine.Frame(0.02f);
        Assert.False(prompts.showEnterCar);
        pc.GetComponent<PlayerWeapons>().aimingWeapon = false;
        pc.GetComponent<PlayerHealing>().healable = true;
        Engine.Frame(0.02f);
        Assert.False(prompts.showEnterCar);
        // While the player can heal someone, B goes to sharing, so the car is not entered.
        Tap(B);
        Assert.False(pc.inCar);
        pc.GetComponent<PlayerHealing>().healable = false;
        Engine.Frame(0.02f);
        Assert.True(prompts.showEnterCar);
    }
}

public class CarDriveTests : CarScene
{
    Car car;
    PlayerCar pc;

    void AtTheWheel()
    {
        World();
        car = MakeCar(new Vector3(0, 4, 0), c =>
        {
            // The reference poses are set before the car starts, so the drive tests can compare
            // wheelPivot1, wheelPivot2 and the steering wheel against them.
            c.wheelRefRight.localRotation = Quaternion.Euler(0, 30, 0);
            c.wheelRefLeft.localRotation = Quaternion.Euler(0, -30, 0);
            c.steeringWheelRefRight.localRotation = Quaternion.Euler(0, 0, -90);
        });
        pc = Seated(car);
        pc.GetComponent<PlayerWeapons>().ammoGun = 5;
        Input.SetAxis(StickX, -1);                  // turn from the door to the wheel
        Engine.Run(0.9f);
        Input.SetAxis(StickX, 0);
    }

    [Fact]
    public void TheDriverTakesTheWheelDrivesThroughTheGearsBrakesAndLetsGo()
    {
        AtTheWheel();
        var prompts = pc.GetComponent<ControlPrompts>();
        Tap(B);
        Assert.True(pc.steering && car.beingSteered);
        Assert.False(prompts.showSwitchWeapon);     // weapons locked

        Press(R);
        Engine.Run(1);
        Assert.True(car.beingDriven && car.drivingForward);
        // R held for one second gives a driveForce between 950 and 1000 in first gear.
        Assert.InRange(car.driveForce, 950, 1000);  // first gear climbs 1000/s
        Assert.True(Vector3.Dot(car.rb.velocity, car.trans.forward) > 0);
        Input.SetAxis(StickX, 1);
        Engine.Run(0.04f);
        Assert.True(car.rb.angularVelocity.y > 0);
        Assert.Equal(car.wheelRefRight.localRotation, car.wheelPivot1.localRotation);
        Assert.Equal(car.steeringWheelRefRight.localRotation, car.steeringWheel.localRotation);
        Assert.True(prompts.driveAmount < 0);
        Input.SetAxis(StickX, 0);
        // Twelve more seconds of R take the force through the gears to 9000.
        Engine.Run(12, 0.05f);
        Assert.Equal(9000, car.driveForce);         // third gear's top
        // The start sound is heard only once during the whole drive.
        Assert.Single(pc.aud.oneShots, s => s.clip == pc.audioCarStart);

        Tap(A);                                     // A with R alone keeps the wheel
        Assert.True(pc.steering);
        Press(L);
        float speed = car.rb.velocity.magnitude;
        // Holding L with R slows the car within a single frame.
        Engine.Frame(0.02f);
        Assert.True(car.rb.velocity.magnitude < speed);
        Press(A);                                   // A with both lets go
        Engine.Frame(0.02f);
        Assert.False(pc.steering || car.beingSteered);
        Assert.True(prompts.showSwitchWeapon);

        Press(A, false); Press(R, false); Press(L, false);
        Engine.Run(1);
        // From the 9000 top, one second without driving leaves about 9000 − 1000 = 8000.
        Assert.InRange(car.driveForce, 7950, 8050); // falls back 1000/s when not driven
    }

    [Fact]
    public void ReverseTurnsTheOtherWayAndTheWheelIsTakenOnlyWhenInView()
    {
        AtTheWheel();
        Press(L);
        Engine.Run(1);
        Assert.True(Vector3.Dot(car.rb.velocity, car.trans.forward) < 0);
        Assert.False(car.direction || car.drivingForward);
        Assert.True(pc.steering);                   // driving takes the wheel
        Input.SetAxis(StickX, 1);
        Engine.Frame(0.02f);
        // In reverse, the same right stick lowers angular velocity y from one frame to the next,
        // the opposite of forward driving, where it rose above zero.
        float turn = car.rb.angularVelocity.y;
        Engine.Frame(0.02f);
        Assert.True(car.rb.angularVelocity.y < turn);
        // In reverse, the front-right reference pose goes to wheelPivot2 instead of wheelPivot1.
        Assert.Equal(car.wheelRefRight.localRotation, car.wheelPivot2.localRotation);
        Press(L, false);
        Input.SetAxis(StickX, 0);
        Engine.Frame(0.02f);
        Tap(A);                                     // A with neither lets go
        Assert.False(pc.steering);
        // The car is stopped, so the head turn and B below act on a car at rest.
        car.rb.velocity = car.rb.angularVelocity = Vector3.zero;
        Input.SetAxis(StickX, 1);
        Engine.Run(0.9f);                           // looking right, away from the wheel
        Input.SetAxis(StickX, 0);
        Tap(B);                                     // B moves to seat 2 instead of taking the wheel
        Assert.False(pc.steering);
        Assert.Same(pc.gameObject, car.passenger2);
    }
}

public class CarSeatTests : CarScene
{
    [Fact]
    public void LookingAtAFreeSeatMovesThereAndLookingAtTheExitGetsOut()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0));
        var pc = Seated(car);                       // facing +x: seat 2 in view
        Tap(B);
        Assert.Null(car.passenger1);
        Assert.Same(pc.gameObject, car.passenger2);
        // Switching seats plays audioCarSwitch at the moment of the press.
        Assert.Contains(pc.aud.oneShots, s => s.clip == pc.audioCarSwitch);
        Engine.Run(0.5f);
        Assert.True(pc.seated && !pc.driverSeat);
        Assert.Equal(car.seatPoint2.position, pc.trans.position);
        Assert.False(pc.GetComponent<ControlPrompts>().showDriveForward);

        Tap(B);                                     // exit 2 in view
        Assert.Null(car.passenger2);
        Engine.Run(0.5f);
        Assert.False(pc.inCar || pc.rb.isKinematic);
        Assert.Null(pc.trans.parent);
        Assert.Equal(car.exitPoint2.position, pc.trans.position);
        // Getting out restores collisions between the player and the car, which were ignored while
        // the player sat inside.
        Assert.False(Physics.GetIgnoreCollision(pc.coll, car.coll));
        Assert.True(pc.legs.activeSelf);
    }

    [Fact]
    public void ABlockedExitOrAFastCarKeepsThePlayerInAndAGetsOutOnceClear()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0));
        var pc = Seated(car);
        // The rock is on layer 9, the layer in the player's exitMask. It is 2 units wide and sits
        // 2.5 below exit 1.
        var block = new GameObject("Rock") { layer = 9 };
        block.AddComponent<BoxCollider>().size = Vector3.one * 2;
        block.transform.position = car.exitPoint1.position + new Vector3(0, -2.5f, 0);
        Engine.Frame(0.02f);
        Tap(A);
        Assert.True(pc.seated);
        Assert.Same(pc.gameObject, car.passenger1);
        Assert.False(pc.GetComponent<ControlPrompts>().showExitCar);

        block.SetActive(false);
        // The exit is clear now, but a car moving at 50 still keeps the player inside.
        car.rb.velocity = new Vector3(0, 0, 50);
        Engine.Frame(0.02f);
        Tap(A);
        Assert.True(pc.seated);
        car.rb.velocity = Vector3.zero;
        Engine.Frame(0.02f);
        // The exit prompt returns as soon as the car is slow and the exit is clear.
        Assert.True(pc.GetComponent<ControlPrompts>().showExitCar);
        Tap(A);
        Engine.Run(0.5f);
        Assert.False(pc.inCar);
        Assert.Null(car.passenger1);
    }
}

public class CarFuelTests : CarScene
{
    [Fact]
    public void DrivingBurnsFuelTheBarFollowsAndAChargerRefills()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0), c => c.startCar = true);
        Settle();
        car.passenger1 = Hidden("Rider");
        car.rb.velocity = new Vector3(0, 0, 1);
        // 50.1 is just above 50, so the fuel drain crosses 50 during the run and audioLow sounds
        // once.
        car.fuel = 50.1f;
        car.beingDriven = true;
        Engine.Run(2);                              // first gear: 0.25 × 0.5 a second
        // Two seconds at 0.125 per second use 0.25: 50.1 → 49.85.
        Assert.Equal(49.85f, car.fuel, 2);
        // The bar's x scale is fuel/100, so 0.4985 here.
        Assert.Equal(car.fuel * 0.01f, car.fuelBar.localScale.x, 4);
        Assert.Same(car.fuelYellow, car.fuelBarRend.sharedMaterial);
        Assert.Single(audioManager.oneShots, s => s.clip == car.audioLow);
        car.fuel = 20;
        Engine.Frame(0.02f);
        Assert.Same(car.fuelRed, car.fuelBarRend.sharedMaterial);
        car.fuel = 0;
        Engine.Frame(0.02f);
        // With no fuel left, both driveForce and driveTorque drop to 0.
        Assert.Equal(0, car.driveForce);
        Assert.Equal(0, car.driveTorque);

        car.beingDriven = false;
        car.fuel = 70;
        var charger = Make<CarCharger>();
        // 250 frames of 0.05 s give 12.5 s at the charger; the fuel rises from 70 and stops at
        // 100.
        for (int i = 0; i < 250; i++) { charger.OnTriggerStay(car.coll); Engine.Frame(0.05f); }
        Assert.Equal(100, car.fuel);
        Assert.Same(car.fuelGreen, car.fuelBarRend.sharedMaterial);
        // The base torque of 2500 comes back once there is fuel again.
        Assert.Equal(2500, car.driveTorque);
        Assert.True(car.fuelBorderLight.activeSelf);
        Assert.False(car.fuelBorderDark.activeSelf);
        Assert.Single(audioManager.oneShots, s => s.clip == car.audioFull);
        // Leaving the charger swaps the lit fuel border for the dark one.
        charger.OnTriggerExit(car.coll);
        Assert.True(car.fuelBorderDark.activeSelf);
        Assert.False(car.fuelBorderLight.activeSelf);
    }

    [Fact]
    public void TheLowSoundWaitsForTheBandAgainAndNotWhileCharging()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0), c => c.startCar = true);
        Settle();
        car.passenger1 = Hidden("Rider");
        car.rb.velocity = new Vector3(0, 0, 1);
        // At 49.5 the fuel is in the warning band from the start, so the first warning comes at
        // once.
        car.fuel = 49.5f;
        Engine.Run(1);
        car.fuel = 30;
        Engine.Run(11);                             // out of the band long enough to sound again
        car.fuel = 24.5f;
        Engine.Run(1);
        // The two warnings are the one at 49.5 and the one at 24.5, after 11 s at 30 outside the
        // band.
        Assert.Equal(2, audioManager.oneShots.Count(s => s.clip == car.audioLow));
        car.fuel = 30;
        Engine.Run(11);
        var charger = Make<CarCharger>();
        car.fuel = 24.5f;
        // This time the car is at a charger when it drops to 24.5, so no third warning sounds.
        charger.OnTriggerStay(car.coll);
        Engine.Frame(0.02f);
        Assert.Equal(2, audioManager.oneShots.Count(s => s.clip == car.audioLow));
    }
}

public class CarLookTests : CarScene
{
    /// <summary>
    /// Builds nine stickers, each inactive and with one renderer child per side, and fills every
    /// Material[] field of CarStickers with nine named materials. This lets a chosen sticker index
    /// be checked against the material each side receives.
    /// </summary>
    static GameObject StickerPrefab()
    {
        var go = new GameObject("Stickers");
        var s = go.AddComponent<CarStickers>();
        s.stickers = Enumerable.Range(0, 9).Select(i => { var g = new GameObject("Sticker" + i); g.SetActive(false); g.transform.parent = go.transform; return g; }).ToArray();
        Renderer[] Rends(string n) => s.stickers.Select(g => { var r = new GameObject(n).AddComponent<Renderer>(); r.transform.parent = g.transform; return r; }).ToArray();
        s.stickerRends1 = Rends("Side1");
        s.stickerRends2 = Rends("Side2");
        foreach (var f in typeof(CarStickers).GetFields().Where(f => f.FieldType == typeof(Material[])))
            f.SetValue(s, Enumerable.Range(0, 9).Select(i => new Material { name = f.Name + i }).ToArray());
        return Engine.Prefab(go);
    }

    static void Prefs(int color, int sticker, int back, int middle, int front)
    {
        PlayerPrefs.SetInt("CarColor", color);
        PlayerPrefs.SetInt("CarSticker", sticker);
        PlayerPrefs.SetInt("CarAccessoryBack", back);
        PlayerPrefs.SetInt("CarAccessoryMiddle", middle);
        PlayerPrefs.SetInt("CarAccessoryFront", front);
    }

    Car PlayersCar()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0), c => { c.startCar = true; c.stickers = StickerPrefab(); });
        Settle();
        // One more frame after Settle before the car's looks are read.
        Engine.Frame(0.02f);
        return car;
    }

    [Fact]
    public void ThePlayersCarWearsTheChosenPaintPartsAndStickerAndGoesFaster()
    {
        Prefs(3, 2, 1, 5, 6);
        var car = PlayersCar();
        Assert.Same(car.colors[3], car.rendMain.sharedMaterial);
        // Only back accessory 1 and the sticker clone end up under rendTrans.
        Assert.Equal(new[] { "Accessory1(Clone)", "Stickers(Clone)" }, car.rendTrans.Cast<Transform>().Select(t => t.name));
        Assert.True(car.shrineTracker.activeSelf);
        var stickers = GameObject.Find("Stickers(Clone)").GetComponent<CarStickers>();
        // Only sticker 2, the chosen one, is switched on.
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 9).Where(i => stickers.stickers[i].activeSelf));
        // The sides are crossed: side 2 gets Yellow1 and side 1 gets Yellow2.
        Assert.Same(stickers.stickerColorsYellow1[2], stickers.stickerRends2[2].sharedMaterial);
        Assert.Same(stickers.stickerColorsYellow2[2], stickers.stickerRends1[2].sharedMaterial);
        car.beingDriven = true;                     // speed sticker and back part: gears top out at 15000
        Engine.Run(20, 0.05f);
        Assert.Equal(15000, car.driveForce);
    }

    [Fact]
    public void StickersAndPartsRaiseAccelerationSteeringAndEnergyAsUpdateStatsSays()
    {
        // sticker, back, front → driveForce after 1 s, driveTorque, fuel used in 1 s of first gear
        foreach (var (sticker, back, front, accel, torque, fuel) in new[]
        {
            (0, 0, 0, 1000, 2500, 0.125f), (3, 2, 0, 2000, 2500, 0.125f), (4, 0, 7, 1500, 3750, 0.125f),
            (5, 0, 7, 1000, 5000, 0.125f), (6, 0, 0, 1000, 3750, 0.125f), (7, 0, 8, 1000, 2500, 0.0625f), (0, 0, 8, 1000, 2500, 0.09375f),
        })
        {
            Engine.Reset();
            // Middle part 3 leaves the shrine tracker off, unlike part 5 in the test above.
            Prefs(0, sticker, back, 3, front);
            var car = PlayersCar();
            Assert.False(car.shrineTracker.activeSelf);
            // rendTrans holds one child for the front part, plus one each for a back part and a
            // sticker when they are chosen.
            Assert.Equal(1 + (back != 0 ? 1 : 0) + (sticker != 0 ? 1 : 0), car.rendTrans.childCount);   // front part, no middle part
            car.beingDriven = true;
            Engine.Run(1);
            Assert.Equal(accel, car.driveForce, 0);
            Assert.Equal(torque, car.driveTorque);
            Assert.InRange(100 - car.fuel, fuel - 0.005f, fuel + 0.005f);
        }
    }

    [Fact]
    public void ACyborgCarIsBlackWithCyborgStickersAndOtherCarsGetARandomPaint()
    {
        World();
        var cyborg = MakeCar(new Vector3(0, 4, 0), c => c.cyborgCar = true);
        Settle();
        // Reseeding with 7 replays the same two draws. This predicts the other car's paint and
        // fuel, provided the car draws Range(0, 8) and then Range(10, 101) first.
        Random.InitState(7);
        int paint = Random.Range(0, 8), fuel = Random.Range(10, 101);
        Random.InitState(7);
        var other = MakeCar(new Vector3(0, 4, 100));
        Settle();
        Assert.Same(cyborg.colorBlack, cyborg.rendMain.sharedMaterial);
        Assert.Same(cyborg.colorWheel, cyborg.rendLight1.sharedMaterial);
        Assert.Equal(new[] { "CyborgStickers(Clone)", "Accessory2(Clone)" }, cyborg.rendTrans.Cast<Transform>().Select(t => t.name));
        // A cyborg car's fuel lies between 60 and 89.
        Assert.InRange(cyborg.fuel, 60, 89);
        Assert.Same(other.colors[paint], other.rendMain.sharedMaterial);
        Assert.Equal(fuel, other.fuel);
    }
}

public class CarLightTests : CarScene
{
    [Fact]
    public void HeadlightsFollowTheCarsClockAndTheTrackerPointsAtTheShrineAtNight()
    {
        // Middle accessory 5 fits the shrine tracker.
        PlayerPrefs.SetInt("CarAccessoryMiddle", 5);
        World("night", 1);
        var car = MakeCar(new Vector3(0, 4, 0), c => c.startCar = true);
        Settle();
        Assert.True(car.lightsNight.activeSelf);
        Assert.False(car.lightsDay.activeSelf);
        var shrine = Make<ShrineTrackerTrigger>("Shrine", s => s.trans.position = new Vector3(1000, 0, 1000));
        shrine.OnTriggerStay(car.coll);
        Engine.Frame(0.02f);
        Assert.True(car.shrineNeedle.activeSelf && car.shrineCircleLight.activeSelf);
        Assert.False(car.shrineCircleDark.activeSelf);
        // Seen from a car at (0,4,0), the shrine at (1000,0,1000) sets the compass flat along
        // (1,0,1)/√2; the 4-unit height difference does not count.
        Assert.Equal(new Vector3(1, 0, 1).normalized, car.shrineCompass.forward);
        Assert.Equal(car.shrineCompass.localRotation, car.shrineNeedleTrans.localRotation);

        Engine.Run(1.1f);                           // the car's clock turns to day
        Assert.True(car.lightsDay.activeSelf);
        Assert.False(car.lightsNight.activeSelf || car.shrineNeedle.activeSelf);
        Assert.True(car.shrineCircleDark.activeSelf);

        // Moving all three of the Manager's players 1501 away switches both sets of lights off.
        foreach (var id in new[] { 1, 2, 3 }) ((Transform)typeof(Manager).GetField("player" + id + "Trans").GetValue(manager)).position = new Vector3(1501, 0, 0);
        Engine.Frame(0.02f);
        Assert.False(car.lightsDay.activeSelf || car.lightsNight.activeSelf);
    }

    [Fact]
    public void NightWithoutFuelShowsDayLightsAndTheNearestShrineWinsWithin3750()
    {
        World("night", 100);
        var car = MakeCar(new Vector3(0, 4, 0), c => c.startCar = true);
        Settle();
        // At night with no fuel, the day lights show instead of the night ones.
        car.fuel = 0;
        Engine.Frame(0.02f);
        Assert.True(car.lightsDay.activeSelf);
        Assert.False(car.lightsNight.activeSelf);

        Engine.Reset();
        PlayerPrefs.SetInt("CarAccessoryMiddle", 5);
        World("night", 100);
        car = MakeCar(new Vector3(0, 4, 0), c => c.startCar = true);
        Settle();
        ShrineTrackerTrigger Shrine(float x, float z) => Make<ShrineTrackerTrigger>("Shrine", s => s.trans.position = new Vector3(x, 0, z));
        // Seen from the origin, these shrines are 3000, 2000 and 2500 away.
        Shrine(0, 3000).OnTriggerStay(car.coll);
        Shrine(-2000, 0).OnTriggerStay(car.coll);    // nearer: it wins
        Shrine(0, -2500).OnTriggerStay(car.coll);    // farther: ignored
        Engine.Frame(0.02f);
        Assert.Equal(Vector3.left, car.shrineCompass.forward);
        car.trans.position = new Vector3(1800, 4, 0);   // now 3800 away: lost
        Engine.Frame(0.02f);
        Assert.False(car.shrineNeedle.activeSelf);
        Assert.True(car.shrineCircleDark.activeSelf);
    }
}

public class CarCrashTests : CarScene
{
    GameObject Victim(string name, params Type[] scripts)
    {
        var go = Hidden(name);
        foreach (var t in scripts) Fill(go.AddComponent(t));
        return go;
    }

    [Fact]
    public void RammingKillsWhatTheSpeedAllowsAndHurtsThePassengers()
    {
        World();
        new GameObject("Doom");
        var car = MakeCar(new Vector3(0, 4, 0));
        var rider = Player(2, new Vector3(0, 4, 500), 0);
        var player = Player(1, new Vector3(0, 4, 300), 0).GetComponent<PlayerHealth>();
        var immune = Player(3, new Vector3(0, 4, 400), 0).GetComponent<PlayerHealth>();
        immune.immuneToCars = true;
        car.passenger2 = rider.gameObject;
        GameObject Slime(int size) { var s = Victim("Slime", typeof(Enemy), typeof(EnemySlime)); s.GetComponent<EnemySlime>().size = size; return s; }
        var props = new Func<GameObject>[] { () => Make<Barrel>().gameObject, () => Make<Tent>(setup: t => t.preplaced = true).gameObject, () => Make<Mushroom>().gameObject };
        // Each entry gives the lowest speed that kills that victim; 0 means any hit kills it.
        var victims = new (Func<GameObject> make, float speed)[]
        {
            (() => Slime(4), 50), (() => Victim("Eye", typeof(Enemy), typeof(EnemyEye)), 18.75f), (() => Victim("Cyborg", typeof(Enemy), typeof(EnemyCyborg)), 18.75f),
            (() => Slime(2), 18.75f), (() => Victim("Fairy", typeof(Enemy), typeof(EnemyFairy)), 12.5f), (() => Slime(1), 12.5f),
            (props[0], 6.25f), (props[1], 0), (props[2], 0),
        };
        Settle();
        foreach (var (make, speed) in victims)
            foreach (var v in speed > 0 ? new[] { speed * 0.99f, speed } : new[] { speed })
            {
                var victim = make();
                Engine.Frame(0.02f);
                car.rb.velocity = new Vector3(v, 0, 0);
                car.OnCollisionStay(new Collision(victim.GetComponent<Collider>() ?? victim.AddComponent<BoxCollider>()));
                Engine.Frame(0.02f);
                // The car goes back to the origin, so each hit starts from the same place.
                car.trans.position = new Vector3(0, 4, 0);
                // victim == null uses Object's overloaded ==, which is true once the victim is
                // destroyed.
                Assert.True(victim == null == (v == speed), victim.name + " at " + v);
            }
        Assert.Equal(100, rider.GetComponent<PlayerHealth>().health);   // hurt once by the eye and once by the cyborg
        car.rb.velocity = new Vector3(50, 0, 0);
        // At 50 the immune player survives, while the ordinary player is killed and deactivated.
        car.OnCollisionStay(new Collision(immune.GetComponent<Collider>()));
        car.OnCollisionStay(new Collision(player.GetComponent<Collider>()));
        Assert.False(immune.dead);
        Assert.True(player.dead);
        Assert.False(player.gameObject.activeSelf);
    }
}

public class CarWreckTests : CarScene
{
    [Fact]
    public void AHardHitOnSceneryNearAPlayerSoundsButNotOnCreaturesOrFarAway()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0));
        Settle();
        var rock = new GameObject("Rock").AddComponent<BoxCollider>();
        var eye = Hidden("Eye");
        eye.AddComponent<EnemyEye>();
        // A 60 hit on a creature is silent, and so is a 50 hit on scenery.
        car.OnCollisionEnter(new Collision(eye.AddComponent<BoxCollider>(), new Vector3(60, 0, 0)));
        car.OnCollisionEnter(new Collision(rock, new Vector3(50, 0, 0)));
        Assert.Empty(audioManager.oneShots);
        car.OnCollisionEnter(new Collision(rock, new Vector3(60, 0, 0)));
        Assert.Single(audioManager.oneShots, s => s.clip == car.audioImpact);
        // At 101 units from the players, who stand at the origin, the same 60 hit makes no sound.
        car.trans.position = new Vector3(0, 4, 101);
        Engine.Frame(0.02f);
        car.OnCollisionEnter(new Collision(rock, new Vector3(60, 0, 0)));
        Assert.Single(audioManager.oneShots);
    }

    [Fact]
    public void ExplodeSpawnsTheBlastKillsEveryPassengerAndRemovesTheCar()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0));
        var pc = Seated(car);
        var enemy = Hidden("Cyborg");
        enemy.AddComponent<Enemy>();
        // An enemy rides in seat 2, so the blast must remove it along with the player.
        car.passenger2 = enemy;
        car.Explode();
        Engine.Frame(0.02f);
        Assert.NotNull(GameObject.Find(car.explosion.name + "(Clone)"));
        Assert.True(pc.GetComponent<PlayerHealth>().dead);
        Assert.False(pc.inCar);
        Assert.True(enemy == null && car == null);
        Assert.Null(GameObject.Find("Ghost(Clone)") ?? GameObject.Find("Detail(Clone)"));   // its parts beside it go too
        // The destroy sound is played through the AudioManager at a volume above 0.09.
        Assert.Single(audioManager.oneShots, s => s.clip == car.audioDestroy && s.volume > 0.09f);
    }
}

public class CarShiftTests : CarScene
{
    [Fact]
    public void GhostEffectsFollow5000BehindAndTakeOverOnAShiftAndPartsFollowTheTile()
    {
        World();
        var car = MakeCar(new Vector3(100, 4, 0), c => c.gameObject.AddComponent<TileChecker>().trans = c.trans);
        Fill(world);
        // The tiles sit at x = 0, 5000, 10000, 15000 and 20000.
        for (int i = 0; i < 5; i++) ((GameObject)typeof(WorldGenerator).GetField("tile" + i).GetValue(world)).transform.position = new Vector3(5000 * i, 0, 0);
        Settle();
        var ghost = GameObject.Find("Ghost(Clone)");
        var detail = GameObject.Find("Detail(Clone)");
        // The ghost follows 5000 behind on x: 100 − 5000 = −4900.
        Assert.Equal(new Vector3(-4900, 4, 0), ghost.transform.position);
        Assert.Same(world.tile0.transform, car.trans.parent);       // TileChecker → UpdateParents
        Assert.Same(world.tile0.transform, ghost.transform.parent);
        Assert.Same(world.tile0.transform, detail.transform.parent);

        var oldFx = car.carFx;                      // as WorldGenerator calls them around a shift
        world.shifting = true;
        // Called by name through UnityScript's runtime.
        UnityRuntimeServices.Invoke(car, "ShiftFx1", new object[0], typeof(MonoBehaviour));
        Engine.Frame(0.02f);
        Assert.True(oldFx == null);
        // Moving the car back 5000 puts it at x = −4900, where the ghost stood.
        car.trans.position -= new Vector3(5000, 0, 0);
        UnityRuntimeServices.Invoke(car, "ShiftFx2", new object[0], typeof(MonoBehaviour));
        Assert.Same(ghost, car.carFx);
        Assert.Equal(car.trans.position, ghost.transform.position);
        // The adopted ghost's renderers have moved from layer 8 to layer 0.
        Assert.All(new[] { "rend1", "rend2", "rend3", "rend4", "rend5", "rend6" }, f => Assert.Equal(0, ((GameObject)typeof(CarEffects).GetField(f).GetValue(ghost.GetComponent<CarEffects>())).layer));
        world.shifting = false;
        Engine.Frame(0.02f);
        var newGhost = world.tile0.transform.Cast<Transform>().Single(t => t.name == "Ghost(Clone)" && t.gameObject != ghost);
        // A new ghost appears under tile 0, again 5000 behind the car.
        Assert.Equal(car.trans.position - new Vector3(5000, 0, 0), newGhost.position);
    }
}

public class CarEngineSoundTests : CarScene
{
    /// <summary>
    /// Reads one of CarManager's flags by name through UnityScript's runtime.
    /// </summary>
    bool Flag(string name) => (bool)UnityRuntimeServices.GetProperty(carManager, name);

    [Fact]
    public void TheSlowLoopPlaysWhileDrivingTheFastOneWhileFastAndNeitherOtherwise()
    {
        World();
        var car = MakeCar(new Vector3(0, 4, 0));
        var pc = Seated(car);
        // Sitting in the car does not start either engine loop.
        Assert.False(carManager.audioDriveSlow.isPlaying || carManager.audioDriveFast.isPlaying);
        Press(R);
        Engine.Run(0.1f);
        Assert.True(Flag("player1Driving"));
        Assert.True(carManager.audioDriveSlow.isPlaying);
        Assert.False(carManager.audioDriveFast.isPlaying);
        Engine.Run(1);                              // past 5: fast
        Assert.True(carManager.audioDriveFast.isPlaying);
        Assert.False(carManager.audioDriveSlow.isPlaying);
        Press(L);
        Engine.Run(1);                              // braking below 5 while still driving
        Assert.True(carManager.audioDriveSlow.isPlaying);
        Assert.False(carManager.audioDriveFast.isPlaying);
        Press(R, false); Press(L, false);
        Engine.Run(0.1f);
        Assert.False(carManager.audioDriveSlow.isPlaying || carManager.audioDriveFast.isPlaying);
    }

    [Fact]
    public void EachPlayersFlagsLandInTheirOwnSlot()
    {
        World();
        var pc = Player(2, new Vector3(0, 4, 0), 0);
        // Player 2's flags are set directly, with no car, to check that CarManager files them
        // under player 2.
        pc.driving = true;
        Engine.Run(0.1f);
        Assert.True(Flag("player2Driving"));
        Assert.False(Flag("player1Driving") || Flag("player3Driving") || Flag("player2DrivingFast"));
        Assert.True(carManager.audioDriveSlow.isPlaying);
        pc.drivingFast = true;
        Engine.Run(0.1f);
        Assert.True(Flag("player2DrivingFast"));
        Assert.True(carManager.audioDriveFast.isPlaying);
    }
}
