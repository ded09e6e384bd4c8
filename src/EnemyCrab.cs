/*
 * Drives a crab enemy's leg animation, step sounds and rocket attack. Each frame it swings six
 * legs between paired reference poses. Each time a leg phase ends, it plays a step sound whose
 * volume depends on the nearest of three players. While attacking is set, it fires five rockets at
 * the Enemy component's target on a fixed interval. It reads idle, spawnDistance and targetTrans
 * from the Enemy component on the same object, and the day or night setting from Glow. Start must
 * run before the first step sound, because WalkAudio uses the player transforms and the
 * AudioSource cached there.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityScript.Lang;

[Serializable]
public class EnemyCrab : MonoBehaviour
{
	public Transform trans;
	
	public NavMeshAgent nav;
	public Collider coll;
	
	public Transform rendTrans;
	
	public Transform legL1;
	public Transform legL2;
	public Transform legL3;
	
	public Transform legR1;
	public Transform legR2;
	public Transform legR3;
	
	/// <summary>
	/// Largest leg turn in radians per second given to RotateTowards. A 0.25 s phase turns a leg at
	/// most 0.25 rad, so a leg can start back before it reaches its reference pose.
	/// </summary>
	private float legSpeed = 1f;
	private bool legDirection = true;
	/// <summary>
	/// Time left in the current leg phase. The first phase lasts 0.375 s and every later one lasts
	/// legRate, 0.25 s.
	/// </summary>
	private float legTimer = 0.375f;
	private float legRate = 0.25f;
	
	/// <summary>
	/// Each leg has an a and a b reference. Walking moves the legs between them in opposite groups,
	/// and standing still returns every leg to a.
	/// </summary>
	public Transform refLegL1a;
	public Transform refLegL1b;
	
	public Transform refLegL2a;
	public Transform refLegL2b;
	
	public Transform refLegL3a;
	public Transform refLegL3b;
	
	public Transform refLegR1a;
	public Transform refLegR1b;
	
	public Transform refLegR2a;
	public Transform refLegR2b;
	
	public Transform refLegR3a;
	public Transform refLegR3b;
	
	public Transform armL1;
	public Transform armL2;
	
	public Transform armR1;
	public Transform armR2;
	
	public bool attacking = false;
	/// <summary>
	/// Counts down only while attacking is true and keeps its value when attacking turns off. The
	/// first volley comes after whatever time is left, 2.5 s at the start.
	/// </summary>
	public float attackTimer = 2.5f;
	public float attackTimerMax = 2.5f;
	
	public Transform shooter0;
	public Transform shooterL1;
	public Transform shooterL2;
	public Transform shooterR1;
	public Transform shooterR2;
	
	/// <summary>
	/// Prefab chosen again for each volley from rocketDay or rocketNight.
	/// </summary>
	private GameObject rocket;
	
	public GameObject rocketDay;
	public GameObject rocketNight;
	
	public ParticleSystem poof0A;
	public ParticleSystem poof0B;
	
	public ParticleSystem poofL1A;
	public ParticleSystem poofL1B;
	
	public ParticleSystem poofL2A;
	public ParticleSystem poofL2B;
	
	public ParticleSystem poofR1A;
	public ParticleSystem poofR1B;
	
	public ParticleSystem poofR2A;
	public ParticleSystem poofR2B;
	
	private AudioSource aud;

	public AudioClip audioAttack;
	public AudioClip audioWalk;
	
	/// <summary>
	/// The step sound fades linearly from volumeMax at distance 0 to silence at this distance.
	/// </summary>
	private int audioDistance = 500;
	private float volumeMax = 0.2f;
	
	private GameObject manager;
	
	private Transform player1Trans;
	private Transform player2Trans;
	private Transform player3Trans;

	private float player1Distance = 1000f;
	private float player2Distance = 1000f;
	private float player3Distance = 1000f;
	
	/// <summary>
	/// Keeps the smallest of the three player distances from the last WalkAudio call.
	/// </summary>
	private float nearestPlayerDistance = 1000f;

	public virtual void Start()
	{
		// Needs an object named Canvas with a Manager and one named AudioManager with an
		// AudioSource. If either is missing, these calls fail with a null reference.
		manager = GameObject.Find("Canvas");
		player1Trans = manager.GetComponent<Manager>().player1Trans;
		player2Trans = manager.GetComponent<Manager>().player2Trans;
		player3Trans = manager.GetComponent<Manager>().player3Trans;
		
		// All crab sounds play on this one scene-wide AudioSource.
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
	}

	public virtual void LateUpdate()
	{
		// Runs after every Update each frame and forces the height to 0, whatever moved the crab.
		trans.position = new Vector3(trans.position.x, 0, trans.position.z);
	}

	public virtual void Update()
	{
		// Legs keep walking while active, or while idle but still more than 0.1 from the spawn
		// point. Otherwise they ease back to their a poses.
		if (GetComponent<Enemy>().idle == false || (GetComponent<Enemy>().idle == true && GetComponent<Enemy>().spawnDistance > 0.1f))
		{
			// Phase true turns L1, L3 and R2 toward b and L2, R1 and R3 toward a. Phase false
			// swaps the groups, so the legs alternate in two sets of three.
			if (legDirection == true)
			{
				if (legTimer > 0)
				{
					legTimer -= Time.deltaTime;
					legL1.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL1.forward, refLegL1b.forward, legSpeed * Time.deltaTime, 0));
					legL2.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL2.forward, refLegL2a.forward, legSpeed * Time.deltaTime, 0));
					legL3.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL3.forward, refLegL3b.forward, legSpeed * Time.deltaTime, 0));
					legR1.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR1.forward, refLegR1a.forward, legSpeed * Time.deltaTime, 0));
					legR2.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR2.forward, refLegR2b.forward, legSpeed * Time.deltaTime, 0));
					legR3.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR3.forward, refLegR3a.forward, legSpeed * Time.deltaTime, 0));
				}
				else
				{
					// When a phase ends it flips direction, restarts the timer and plays one step
					// sound, about four steps per second.
					legDirection = false;
					legTimer = legRate;
					WalkAudio();
				}
			}
			else
			{
				if (legTimer > 0)
				{
					legTimer -= Time.deltaTime;
					legL1.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL1.forward, refLegL1a.forward, legSpeed * Time.deltaTime, 0));
					legL2.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL2.forward, refLegL2b.forward, legSpeed * Time.deltaTime, 0));
					legL3.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL3.forward, refLegL3a.forward, legSpeed * Time.deltaTime, 0));
					legR1.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR1.forward, refLegR1b.forward, legSpeed * Time.deltaTime, 0));
					legR2.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR2.forward, refLegR2a.forward, legSpeed * Time.deltaTime, 0));
					legR3.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR3.forward, refLegR3b.forward, legSpeed * Time.deltaTime, 0));
				}
				else
				{
					legDirection = true;
					legTimer = legRate;
					WalkAudio();
				}
			}
		}
		else
		{
			// Standing still: every leg eases toward its a reference at the same speed.
			legL1.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL1.forward, refLegL1a.forward, legSpeed * Time.deltaTime, 0));
			legL2.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL2.forward, refLegL2a.forward, legSpeed * Time.deltaTime, 0));
			legL3.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legL3.forward, refLegL3a.forward, legSpeed * Time.deltaTime, 0));
			legR1.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR1.forward, refLegR1a.forward, legSpeed * Time.deltaTime, 0));
			legR2.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR2.forward, refLegR2a.forward, legSpeed * Time.deltaTime, 0));
			legR3.rotation = Quaternion.LookRotation(Vector3.RotateTowards(legR3.forward, refLegR3a.forward, legSpeed * Time.deltaTime, 0));
		}
		
		if (attacking == true)
		{
			if (attackTimer > 0)
			{
				attackTimer -= Time.deltaTime;
			}
			else
			{
				attackTimer = attackTimerMax;
				Attack();
			}
		}
	}

	public virtual void Attack()
	{
		// Any value other than the exact string day selects the night rocket.
		if (GetComponent<Glow>().time == "day")
		{
			rocket = rocketDay;
		}
		else
		{
			rocket = rocketNight;
		}
		
		GameObject rocketObj0 = (GameObject)Instantiate(rocket, shooter0.position, shooter0.rotation);
		GameObject rocketObjL1 = (GameObject)Instantiate(rocket, shooterL1.position, shooterL1.rotation);
		GameObject rocketObjL2 = (GameObject)Instantiate(rocket, shooterL2.position, shooterL2.rotation);
		GameObject rocketObjR1 = (GameObject)Instantiate(rocket, shooterR1.position, shooterR1.rotation);
		GameObject rocketObjR2 = (GameObject)Instantiate(rocket, shooterR2.position, shooterR2.rotation);
		
		// Makes the physics engine ignore contacts between each new rocket and the crab's own
		// collider, so a rocket cannot hit the crab that fired it.
		Physics.IgnoreCollision(coll, rocketObj0.GetComponent<RocketCrystal>().coll, true);
		Physics.IgnoreCollision(coll, rocketObjL1.GetComponent<RocketCrystal>().coll, true);
		Physics.IgnoreCollision(coll, rocketObjL2.GetComponent<RocketCrystal>().coll, true);
		Physics.IgnoreCollision(coll, rocketObjR1.GetComponent<RocketCrystal>().coll, true);
		Physics.IgnoreCollision(coll, rocketObjR2.GetComponent<RocketCrystal>().coll, true);
		
		// Each barrel gets a small burst of 6 particles and a larger one of 18.
		poof0A.Emit(6);
		poof0B.Emit(18);
		
		poofL1A.Emit(6);
		poofL1B.Emit(18);
		
		poofL2A.Emit(6);
		poofL2B.Emit(18);
		
		poofR1A.Emit(6);
		poofR1B.Emit(18);
		
		poofR2A.Emit(6);
		poofR2B.Emit(18);

		// The target position is copied as a Vector3 when the rocket fires, so later moves of
		// targetTrans do not change it.
		rocketObj0.GetComponent<RocketCrystal>().target = GetComponent<Enemy>().targetTrans.position;
		rocketObjL1.GetComponent<RocketCrystal>().target = GetComponent<Enemy>().targetTrans.position;
		rocketObjL2.GetComponent<RocketCrystal>().target = GetComponent<Enemy>().targetTrans.position;
		rocketObjR1.GetComponent<RocketCrystal>().target = GetComponent<Enemy>().targetTrans.position;
		rocketObjR2.GetComponent<RocketCrystal>().target = GetComponent<Enemy>().targetTrans.position;
		
		aud.PlayOneShot(audioAttack, 0.1f);
	}

	public virtual void WalkAudio()
	{
		player1Distance = Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = Vector3.Distance(player3Trans.position, trans.position);
		
		// Three separate checks find the minimum. On a tie more than one check matches, but they
		// all assign the same value.
		if (player1Distance <= player2Distance && player1Distance <= player3Distance)
		{
			nearestPlayerDistance = player1Distance;
		}
		
		if (player2Distance <= player1Distance && player2Distance <= player3Distance)
		{
			nearestPlayerDistance = player2Distance;
		}
		
		if (player3Distance <= player1Distance && player3Distance <= player2Distance)
		{
			nearestPlayerDistance = player3Distance;
		}
		
		float difference;
		
		// Volume is volumeMax × (audioDistance − d) / audioDistance. For example, d = 100 gives
		// 0.2 × 400 / 500 = 0.16. Any d of 500 or more gives 0, and no sound plays.
		if (nearestPlayerDistance < audioDistance)
		{
			difference = audioDistance - nearestPlayerDistance;
			difference = difference / audioDistance;
			difference = volumeMax * difference;
		}
		else
		{
			difference = 0;
		}
			
		if (difference > 0)
		{
			aud.PlayOneShot(audioWalk, difference);
		}
	}

	public virtual void OnCollisionEnter(Collision other)
	{
		// Touching a Balloon makes it explode. Every other collision is ignored here.
		if (other.transform.gameObject.GetComponent("Balloon"))
		{
			other.transform.gameObject.GetComponent<Balloon>().Explode();
		}
	}

	public virtual void Main()
	{
	}
}
