/*
 * Throws a Bomb from two players, one sitting in a car and one walking forward. The test checks
 * that the bomb ignores collisions with the car's last detail collider and with the thrower's
 * capsule. It also checks that the walking throw leaves with twice the standing throw's backward z
 * speed. Toss builds a fresh Bomb prefab for each throw, clones it, and runs one frame so the
 * clone's scripts can act on the player.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using Xunit;

// Bomb reads the player's car through PlayerCar and the forward walk through PlayerMove.walkingForward.
public class BuildTests : SceneTest
{
    GameObject MakePlayer()
    {
        var player = Hidden("Player1");
        player.AddComponent<PlayerMove>().coll = player.AddComponent<CapsuleCollider>();
        player.AddComponent<PlayerCar>();
        return player;
    }

    Bomb Toss(GameObject player)
    {
        var prefab = Engine.Prefab(new GameObject("Bomb"));
        var bomb = prefab.AddComponent<Bomb>();
        Fill(bomb);
        bomb.trans = prefab.transform;
        bomb.rb = prefab.AddComponent<Rigidbody>();
        bomb.coll = prefab.AddComponent<SphereCollider>();
        bomb.fuse.localScale = Vector3.one;
        var go = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        // The player is set on the clone by name through Boo's runtime, before the frame runs.
        RuntimeServices.SetProperty(go.GetComponent("Bomb"), "player", player);
        Engine.Frame(0.01f);
        return go.GetComponent<Bomb>();
    }

    [Fact]
    public void BombTossedFromACarIgnoresTheCarsDetailsAndAWalkingTossPushesTwiceAsFar()
    {
        new GameObject("AudioManager").AddComponent<AudioSource>();
        var carObject = Hidden("Car");
        var car = carObject.AddComponent<Car>();
        car.detailsColl = new Collider[11];
        for (int i = 0; i < 11; i++) car.detailsColl[i] = new GameObject("Detail" + i).AddComponent<BoxCollider>();
        var driver = MakePlayer();
        driver.GetComponent<PlayerCar>().inCar = true;
        driver.GetComponent<PlayerCar>().car = carObject;

        var fromCar = Toss(driver);
        Assert.True(Physics.GetIgnoreCollision(fromCar.coll, car.detailsColl[10]));
        Assert.True(Physics.GetIgnoreCollision(fromCar.coll, driver.GetComponent<PlayerMove>().coll));
        // The throw heads toward -z, so it is negated to get a positive speed to compare.
        float standing = -fromCar.rb.velocity.z;

        var walker = MakePlayer();
        walker.GetComponent<PlayerMove>().walkingForward = true;
        var walking = Toss(walker);
        Assert.Equal(2 * standing, -walking.rb.velocity.z, 3);
        Assert.True(standing > 0);
    }
}
