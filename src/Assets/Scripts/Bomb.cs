/*
 * Drives a thrown bomb. Start tosses it away from the thrower and stops it colliding with them.
 * Update burns down the fuse and explodes the bomb once the fuse is gone. Touching an enemy or a
 * fast car sets it off early. After Sink, Explode skips the blast and sound but still spawns the
 * weapon alert trigger.
 */
using System;

[Serializable]
public class Bomb : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform trans;

	public UnityEngine.Rigidbody rb;

	public UnityEngine.Collider coll;

	public UnityEngine.Transform fuse;

	public UnityEngine.Transform fuseTop;

	public UnityEngine.Transform flame;

	public float rate = 0.375f;

	public float tossForce = 28.125f;

	public float tossTorque = 6.25f;

	private UnityEngine.GameObject player;

	public UnityEngine.GameObject explosion;

	private bool exploded;

	private bool sinking;

	public UnityEngine.GameObject weaponAlertTrigger;

	private UnityEngine.AudioSource aud;

	public UnityEngine.AudioClip audioBounce;

	public UnityEngine.AudioClip audioExplode;

	public virtual void Start()
	{
		aud = UnityEngine.GameObject.Find("AudioManager").GetComponent<UnityEngine.AudioSource>();
		// Collisions with the thrower, and with eleven detail colliders of their car when driving,
		// are ignored so the bomb does not hit them on release; detailsColl must hold at least
		// eleven entries.
		UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerMove>().coll, true);
		if (player.GetComponent<PlayerCar>().inCar == true)
		{
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[0], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[1], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[2], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[3], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[4], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[5], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[6], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[7], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[8], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[9], true);
			UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[10], true);
		}
		// VelocityChange ignores mass: the bomb gets 28.125 upward and 28.125 along -forward, or
		// 56.25 along -forward when the thrower walks forward, plus a spin about -right.
		rb.AddTorque(-trans.right * tossTorque, UnityEngine.ForceMode.VelocityChange);
		rb.AddForce(UnityEngine.Vector3.up * tossForce, UnityEngine.ForceMode.VelocityChange);
		if (player.GetComponent<PlayerMove>().walkingForward == false)
		{
			rb.AddForce(-trans.forward * tossForce, UnityEngine.ForceMode.VelocityChange);
		}
		else
		{
			rb.AddForce(-trans.forward * tossForce * 2, UnityEngine.ForceMode.VelocityChange);
		}
	}

	public virtual void Update()
	{
		// The fuse shortens along z by rate per second, so at 0.375 each unit of fuse scale burns
		// in about 2.67 seconds; the flame is kept at the fuse tip.
		if (!(fuse.localScale.z <= 0))
		{
			UnityEngine.Vector3 fuseScale = fuse.localScale;
			fuseScale.z = fuse.localScale.z - rate * UnityEngine.Time.deltaTime;
			fuse.localScale = fuseScale;
			flame.position = fuseTop.position;
			// Below 0.75 the thrower's own collider can hit the bomb again; only the player
			// collider is restored here, not the car colliders.
			if (fuse.localScale.z < 0.75f)
			{
				UnityEngine.Physics.IgnoreCollision(coll, player.GetComponent<PlayerMove>().coll, false);
			}
		}
		else
		{
			UnityEngine.Vector3 zeroScale = fuse.localScale;
			zeroScale.z = 0;
			fuse.localScale = zeroScale;
			Explode();
		}
	}

	public virtual void FixedUpdate()
	{
		// Applies Physics.gravity as an acceleration every physics step, so the pull does not
		// depend on mass.
		rb.AddForce(UnityEngine.Physics.gravity, UnityEngine.ForceMode.Acceleration);
	}

	public virtual void Explode()
	{
		// The exploded flag stops a second trigger from spawning another explosion. A sinking bomb
		// skips the blast and sound but still spawns the alert trigger.
		if (!exploded)
		{
			exploded = true;
			if (!sinking)
			{
				UnityEngine.Object.Instantiate(explosion, trans.position, trans.rotation);
				aud.PlayOneShot(audioExplode, 0.1f);
			}
			UnityEngine.Object.Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void OnCollisionEnter(UnityEngine.Collision other)
	{
		if (other.transform.gameObject.GetComponent("Enemy"))
		{
			Explode();
		}
		else if (rb.velocity.magnitude >= 25f)
		{
			aud.PlayOneShot(audioBounce, 0.2f);
		}
	}

	public virtual void OnCollisionStay(UnityEngine.Collision other)
	{
		// The && chain checks for a parent first, then that the parent is named CarDetail, then
		// that the car moves at 12.5 or faster. Only then does it damage that car's passengers and
		// detonate.
		if (other.transform.parent != null && other.transform.parent.name == "CarDetail" && other.transform.GetComponentInParent<CarDetail>().carTrigger.GetComponent<CarTrigger>().car.GetComponent<Car>().rb.velocity.magnitude >= 12.5f)
		{
			other.transform.GetComponentInParent<CarDetail>().carTrigger.GetComponent<CarTrigger>().car.GetComponent<Car>().PassengerDamage();
			Explode();
		}
	}

	public virtual void Sink()
	{
		// Turning off the collider and adding heavy drag lets the bomb settle slowly. Vertical
		// speed drops to a tenth, so -20 becomes -2.
		coll.enabled = false;
		rb.angularVelocity = UnityEngine.Vector3.zero;
		UnityEngine.Vector3 velocity = rb.velocity;
		velocity.y = rb.velocity.y * 0.1f;
		rb.velocity = velocity;
		rb.drag = 10f;
		sinking = true;
	}
}
