/*
 * Drives a launched rocket. On start it stops the rocket colliding with the player and, when the
 * player is seated in a car, with six of the car's detail colliders, then gives it an instant
 * upward kick. It explodes on its first collision or when its four-second lifespan runs out. The
 * exploded flag makes Explode and ExplodeSilent take effect once, whichever is called first.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Rocket : MonoBehaviour
{
	public Transform trans;

	public Rigidbody rb;

	public Collider coll;

	private float launchForce = 250;

	public GameObject explosion;

	private bool exploded;

	private float lifespan = 4;

	public Transform trail;

	public Transform dust;

	private GameObject player;

	public GameObject weaponAlertTrigger;

	private AudioSource aud;

	public AudioClip audioExplode;

	public virtual void Start()
	{
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
		Physics.IgnoreCollision(
			coll,
			(Collider)RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(player.GetComponent("PlayerMove"), "coll"), typeof(Collider))
		);
		if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player.GetComponent("PlayerCar"), "seated"), true))
		{
			// detailsColl must hold at least six colliders, indices 0 to 5.
			Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[0]);
			Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[1]);
			Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[2]);
			Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[3]);
			Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[4]);
			Physics.IgnoreCollision(coll, player.GetComponent<PlayerCar>().car.GetComponent<Car>().detailsColl[5]);
		}
		// VelocityChange adds 250 units per second along the rocket's up axis at once, ignoring
		// mass.
		rb.AddForce(trans.up * launchForce, ForceMode.VelocityChange);
	}

	public virtual void Update()
	{
		if (lifespan > 0)
			lifespan -= Time.deltaTime;
		else
			Explode();
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		// Explode runs before the hit is handled; Destroy takes effect after the current frame's
		// updates, so the WeakSpot or enemy Die call below still runs.
		Explode();
		if (other.transform.gameObject.GetComponent("WeakSpot"))
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("WeakSpot"), "Die", new object[0], typeof(MonoBehaviour));
		else if (other.transform.gameObject.GetComponent("EnemyEye") || other.transform.gameObject.GetComponent("EnemySlime") || other.transform.gameObject.GetComponent("EnemyFairy") || other.transform.gameObject.GetComponent("EnemyCyborg"))
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Enemy"), "Die", new object[0], typeof(MonoBehaviour));
	}

	public virtual void Explode()
	{
		if (!exploded)
		{
			exploded = true;
			UnityEngine.Object.Instantiate(explosion, trans.position, trans.rotation);
			// Unparenting the trail and dust keeps them alive when the rocket object is destroyed.
			trail.parent = null;
			dust.parent = null;
			aud.PlayOneShot(audioExplode, 0.1f);
			UnityEngine.Object.Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void ExplodeSilent()
	{
		if (!exploded)
		{
			exploded = true;
			UnityEngine.Object.Instantiate(explosion, trans.position, trans.rotation);
			trail.parent = null;
			dust.parent = null;
			UnityEngine.Object.Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
