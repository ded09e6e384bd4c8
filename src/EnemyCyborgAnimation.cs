/*
 * Animates a cyborg enemy's legs, arms and ray gun, using the Enemy and EnemyCyborgCar components
 * on the same object. Out of a car and moving on its NavMeshAgent, the cyborg swings its legs and
 * arms between two reference poses every 0.125 s. When it stops, the legs settle to a rest pose.
 * Each frame the arms then turn either toward an aiming pose with the gun shown, or toward a
 * lowered pose with the gun hidden. While Enemy reports attacking and ammo remains, the beam
 * effect is on, its texture scrolls and ammo drains.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityScript.Lang;

[Serializable]
public class EnemyCyborgAnimation : MonoBehaviour
{
	private GameObject manager;
	
	public Transform trans;
	public NavMeshAgent nav;
	
	private bool aiming = false;
	private bool entering = false;
	
	public GameObject legs;
	public Transform jointLegL;
	public Transform jointLegR;
	public Transform refLeg0;
	public Transform refLeg1;
	public Transform refLeg2;
	
	private bool legDirection = true;
	private float legTimer;
	private float legRate = 0.125f;
	/// <summary>
	/// Limb turn speed in radians per second. The aim pose uses ten times this, 50 rad/s, so the
	/// arms come up almost at once.
	/// </summary>
	private int limbSpeed = 5;

	public Transform jointArmL;
	public Transform jointArmR;
	public Transform refArmL0;
	public Transform refArmL1;
	public Transform refArmL2;
	public Transform refArmR0;
	public Transform refArmR1;
	public Transform refArmR2;
	public Transform refArmDriveL;
	public Transform refArmDriveR;
	public Transform refArmAimGunL;
	public Transform refArmAimGunR;
	
	public GameObject rayGun;
	public GameObject rayGunFx;
	public Renderer rayGunWaves;
	
	private float wavesOffset;
	private float wavesOffsetSpeed = -0.25f;
	
	/// <summary>
	/// Start replaces this with a random whole number from 25 to 75. It drains 5 per second while
	/// firing, so 50 ammo lasts 10 s.
	/// </summary>
	public float ammoRayGun = 100f;
	
	private AudioSource aud;
	public AudioClip audioShootRayGun;
	
	/// <summary>
	/// Limits the shot sound to one play per burst. It is cleared when firing stops.
	/// </summary>
	private bool shootRayGunAudioPlayed;

	private bool shootingRayGun = false;

	public virtual void Start()
	{
		manager = GameObject.Find("Canvas");
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
		
		// The int overload of Random.Range excludes its maximum, hence 75 + 1.
		ammoRayGun = UnityEngine.Random.Range(25, 75 + 1);
	}

	public virtual void Update()
	{
		if (GetComponent<EnemyCyborgCar>().inCar == false)
		{
			if (GetComponent<Enemy>().idle == false || (GetComponent<Enemy>().idle == true && GetComponent<Enemy>().spawnDistance > 0.1f))
			{
				// The legs stride only while the agent is actually moving. At a standstill both
				// legs ease toward refLeg0.
				if (nav.velocity.magnitude > 0)
				{
					if (legDirection == true)
					{
						if (legTimer > 0)
						{
							legTimer -= Time.deltaTime;
							
							jointLegL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointLegL.forward, refLeg1.forward, limbSpeed * Time.deltaTime, 0));
							jointLegR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointLegR.forward, refLeg2.forward, limbSpeed * Time.deltaTime, 0));
							
							// Walking arm swing. The aim or rest block below turns the arms again
							// in the same frame.
							if (aiming == false || GetComponent<Enemy>().inCar == true)
							{
								jointArmL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmL.forward, refArmL1.forward, limbSpeed * Time.deltaTime, 0));
								jointArmR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmR.forward, refArmR1.forward, limbSpeed * Time.deltaTime, 0));
							}
						}
						else
						{
							legDirection = false;
							legTimer = legRate;
						}
					}
					else
					{
						if (legTimer > 0)
						{
							legTimer -= Time.deltaTime;
							
							jointLegL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointLegL.forward, refLeg2.forward, limbSpeed * Time.deltaTime, 0));
							jointLegR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointLegR.forward, refLeg1.forward, limbSpeed * Time.deltaTime, 0));
							
							if (aiming == false || GetComponent<Enemy>().inCar == true)
							{	
								jointArmL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmL.forward, refArmL2.forward, limbSpeed * Time.deltaTime, 0));
								jointArmR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmR.forward, refArmR2.forward, limbSpeed * Time.deltaTime, 0));
							}
						}
						else
						{
							legDirection = true;
							legTimer = legRate;
						}
					}
				}
				else
				{
					jointLegL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointLegL.forward, refLeg0.forward, limbSpeed * Time.deltaTime, 0));
					jointLegR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointLegR.forward, refLeg0.forward, limbSpeed * Time.deltaTime, 0));
				}
			}
			else
			{
				jointLegL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointLegL.forward, refLeg0.forward, limbSpeed * Time.deltaTime, 0));
				jointLegR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointLegR.forward, refLeg0.forward, limbSpeed * Time.deltaTime, 0));
			}
		}
		
		// Runs after the walk code every frame, so over time its arm pose wins. The gun shows only
		// when the cyborg is active, has ammo and is out of the car.
		if (GetComponent<Enemy>().idle == false && ammoRayGun > 0 && GetComponent<Enemy>().inCar == false)
		{
			rayGun.SetActive(true);	
			jointArmL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmL.forward, refArmAimGunL.forward, limbSpeed * 10 * Time.deltaTime, 0));
			jointArmR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmR.forward, refArmAimGunR.forward, limbSpeed * 10 * Time.deltaTime, 0));
		}
		else
		{
			rayGun.SetActive(false);	
			jointArmL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmL.forward, refArmL0.forward, limbSpeed * Time.deltaTime, 0));
			jointArmR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(jointArmR.forward, refArmR0.forward, limbSpeed * Time.deltaTime, 0));
		}
		
		if (GetComponent<Enemy>().attacking == true && ammoRayGun > 0)
		{
			// Called on every frame of firing, not only once per burst.
			manager.GetComponent<Manager>().ResetRayGunAudio();
			
			if (shootRayGunAudioPlayed == false)
			{
				shootRayGunAudioPlayed = true;
				aud.PlayOneShot(audioShootRayGun, 0.15f);
			}
			
			rayGunFx.SetActive(true);
			
			// Moves the beam texture by wavesOffsetSpeed per second and sets the offset back to 0
			// once it reaches 1.
			if (wavesOffset < 1)
			{
				wavesOffset += wavesOffsetSpeed * Time.deltaTime;
			}
			else
			{
				wavesOffset = 0;
			}
			
			rayGunWaves.material.SetTextureOffset("_MainTex", new Vector2(0, wavesOffset));
			
			ammoRayGun -= 5 * Time.deltaTime;
		}
		else
		{
			rayGunFx.SetActive(false);
			shootRayGunAudioPlayed = false;
		}
	}

	public virtual void Main()
	{
	}
}
