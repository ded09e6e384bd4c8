/*
 * Steers a crystal projectile toward a fixed target point and explodes it on contact. FixedUpdate
 * pushes it forward every step. Update first lets it fly straight for a short delay under the
 * initial force, then lowers that force, adds drag and turns it toward target with a steadily
 * growing turn rate until it comes within range. Start caches the three players' transforms from
 * the Manager so that ExplodeAudio can scale the blast volume by the nearest player's distance.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class RocketCrystal : MonoBehaviour
{
	public Transform trans;

	public Rigidbody rb;

	public Collider coll;

	private int flyForce = 500;

	private int flyForceMin = 100;

	private int flyForceMax = 150;

	private float turnSpeed;

	private int turnSpeedMax = 500;

	public GameObject explosion;

	private bool exploded;

	public Transform trail;

	public Transform sparkles;

	public Vector3 target;

	private float followTargetTimer = 0.125f;

	private bool followTarget;

	private bool reachedTarget;

	private float reachedTargetDistance = 12.5f;

	private int damage = 100;

	private int rando;

	public GameObject weaponAlertTrigger;

	private AudioSource aud;

	public AudioClip audioPoof;

	private AudioClip audioExplode;

	public AudioClip audioExplode1;

	public AudioClip audioExplode2;

	public AudioClip audioExplode3;

	private int audioDistance = 200;

	private float volumeMax = 0.2f;

	private GameObject manager;

	private Transform player1Trans;

	private Transform player2Trans;

	private Transform player3Trans;

	private float player1Distance = 1000;

	private float player2Distance = 1000;

	private float player3Distance = 1000;

	private float nearestPlayerDistance = 1000;

	private float vol;

	public virtual void Start()
	{
		manager = GameObject.Find("Canvas");
		player1Trans
			= (Transform)
			RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player1Trans"), typeof(Transform));
		player2Trans
			= (Transform)
			RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player2Trans"), typeof(Transform));
		player3Trans
			= (Transform)
			RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player3Trans"), typeof(Transform));
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
		// Integer Range excludes 4, so rando is 1, 2 or 3 and one of the three clips is always
		// chosen.
		rando = UnityEngine.Random.Range(1, 4);
		if (rando == 1)
			audioExplode = audioExplode1;
		else if (rando == 2)
			audioExplode = audioExplode2;
		else if (rando == 3)
			audioExplode = audioExplode3;
	}

	public virtual void Update()
	{
		if (!followTarget)
		{
			if (followTargetTimer > 0)
				followTargetTimer -= Time.deltaTime;
			else
			{
				followTarget = true;
				// flyForce becomes 100 to 149, and turnSpeed follows it, e.g. 120 gives 1.5.
				flyForce = UnityEngine.Random.Range(flyForceMin, flyForceMax);
				turnSpeed = flyForce * 0.0125f;
				rb.drag = 2;
			}
		}
		else if (!reachedTarget)
		{
			Quaternion targetRotation = Quaternion.LookRotation(target - trans.position);
			// Slerp clamps its factor to 1, so once turnSpeed times the frame time reaches 1 the
			// rocket snaps straight at the target. turnSpeed grows 12.5 per second, e.g. from 1.5
			// to 14 after one second, capped at 500.
			trans.rotation = Quaternion.Slerp(trans.rotation, targetRotation, turnSpeed * Time.deltaTime);
			if (turnSpeed < turnSpeedMax)
				turnSpeed += 12.5f * Time.deltaTime;
			else
				turnSpeed = turnSpeedMax;
			// After coming within 12.5 units, steering stops for good, and the rocket keeps flying
			// along its last heading because FixedUpdate still pushes it.
			if (UnityEngine.Vector3.Distance(trans.position, target) <= reachedTargetDistance)
				reachedTarget = true;
		}
	}

	public virtual void FixedUpdate()
		=> rb.AddForce(trans.forward * flyForce, ForceMode.Acceleration);

	public virtual void OnCollisionEnter(Collision other)
	{
		Explode();
		// A player hit takes 100 damage; otherwise any of the four enemy kinds is killed.
		if (other.transform.gameObject.GetComponent("PlayerHealth"))
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("PlayerHealth"), "Damage", new object[] { damage, true }, typeof(MonoBehaviour));
		else if (other.transform.gameObject.GetComponent("EnemyEye") || other.transform.gameObject.GetComponent("EnemySlime") || other.transform.gameObject.GetComponent("EnemyFairy") || other.transform.gameObject.GetComponent("EnemyCyborg"))
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Enemy"), "Die", new object[0], typeof(MonoBehaviour));
	}

	public virtual void Explode()
	{
		if (!exploded)
		{
			exploded = true;
			UnityEngine.Object.Instantiate(explosion, trans.position, trans.rotation);
			trail.parent = null;
			sparkles.parent = null;
			ExplodeAudio();
			UnityEngine.Object.Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Same steps as Explode minus ExplodeAudio; the shared exploded flag means only the first of
	/// the two calls has any effect.
	/// </summary>
	public virtual void ExplodeSilent()
	{
		if (!exploded)
		{
			exploded = true;
			UnityEngine.Object.Instantiate(explosion, trans.position, trans.rotation);
			trail.parent = null;
			sparkles.parent = null;
			UnityEngine.Object.Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void ExplodeAudio()
	{
		player1Distance = UnityEngine.Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = UnityEngine.Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = UnityEngine.Vector3.Distance(player3Trans.position, trans.position);
		// Each check uses <=, so on a tie nearestPlayerDistance is still set to the shared
		// smallest value.
		if (player1Distance <= player2Distance && player1Distance <= player3Distance)
			nearestPlayerDistance = player1Distance;
		if (player2Distance <= player1Distance && player2Distance <= player3Distance)
			nearestPlayerDistance = player2Distance;
		if (player3Distance <= player1Distance && player3Distance <= player2Distance)
			nearestPlayerDistance = player3Distance;
		if (nearestPlayerDistance < audioDistance)
			vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
		else
			vol = 0;
		if (vol > 0)
		{
			aud.PlayOneShot(audioPoof, vol);
			aud.PlayOneShot(audioExplode, vol);
		}
	}
}
