/*
 * Drives one car in a Unity scene: appearance, tuning, fuel, gears, lights, sounds, shrine compass
 * and collision effects. Start runs as a coroutine. It reads the three players from the Manager on
 * the "Canvas" object, waits briefly, then copies the day/night state from DayNight. It applies
 * saved or random looks and stats, sets fuel, and spawns a ghost effects copy and a detail
 * collider. Update then burns fuel, steps driveForce through the gears, and keeps the spawned
 * objects on the car; fxReady keeps the effect syncing off until Start has finished. ShiftFx1 and
 * ShiftFx2 swap the ghost effects in as the live ones, and Explode removes the car together with
 * its passengers and companions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable] public class Car : MonoBehaviour {
	public Transform trans;
	public Transform rendTrans;
	public Rigidbody rb;
	public Collider coll;
	
	public GameObject passenger1;
	public GameObject passenger2;
	public GameObject passenger3;
	public GameObject passenger4;
	
	GameObject manager;
	GameObject worldGenerator;
	
	GameObject player1;
	GameObject player2;
	GameObject player3;
	Transform player1Trans;
	Transform player2Trans;
	Transform player3Trans;
	/// <summary>
	/// Each starts at 1000 and is measured only in Update (and DestroyAudio), so until then
	/// OnCollisionEnter treats every player as too far away for the impact sound.
	/// </summary>
	float player1Distance = 1000;
	float player2Distance = 1000;
	float player3Distance = 1000;
	
	GameObject carManager;
	
	public bool beingDriven;
	public bool beingSteered;
	public bool direction = true;
	/// <summary>
	/// Grows and shrinks each frame in Update between gearMin and gearMax of the current gear; it
	/// drops to 0 when fuel runs out.
	/// </summary>
	public float driveForce;
	public int driveTorque = 2500;
	/// <summary>
	/// Update copies this back into driveTorque on every frame with fuel and sets driveTorque to 0
	/// when empty, so torque upgrades must change this value too.
	/// </summary>
	int driveTorqueDefault = 2500;
	float acceleration = 1000;
	float acceleration1 = 1000;
	float acceleration2 = 1250;
	float acceleration3 = 1500;
	/// <summary>
	/// Runs from 1 to 3 while there is fuel; Update sets it to 0 when the tank is empty.
	/// </summary>
	int gear = 1;
	float gearMin;
	/// <summary>
	/// gearMax is the ceiling of the current gear, and gearMax1 to gearMax3 hold the ceilings per
	/// gear; the floor (gearMin) of gear n is the ceiling of gear n-1.
	/// </summary>
	float gearMax = 3000;
	float gearMax1 = 3000;
	float gearMax2 = 6000;
	float gearMax3 = 9000;
	/// <summary>
	/// Within this distance of gearMax the acceleration drops to a tenth. With the defaults
	/// (gearMax 3000, acceleration 1000), 0 to 2900 takes 2.9 s and the last 100 takes another 1 s.
	/// </summary>
	int gearDelay = 100;
	bool braking;
	/// <summary>
	/// While braking is true, Update skips all fuel and driveForce work and only counts brakeTimer
	/// down to zero before clearing it.
	/// </summary>
	float brakeTimer;
	
	public Transform door1;
	public Transform door2;
	public Transform door3;
	public Transform door4;
	
	public Transform seatPoint1;
	public Transform seatPoint2;
	public Transform seatPoint3;
	public Transform seatPoint4;
	
	public Transform exitPoint1;
	public Transform exitPoint2;
	public Transform exitPoint3;
	public Transform exitPoint4;
	
	public Transform wheelPivot1;
	public Transform wheelPivot2;
	public Transform wheelPivot3;
	public Transform wheelPivot4;
	
	public Transform steeringWheel;
	public Transform steeringWheelPoint;
	
	float wheelSpeed = 3.6f;
	/// <summary>
	/// 1 turns the front wheels to the right reference, -1 to the left, and any other value centres
	/// them.
	/// </summary>
	public int steeringDirection;
	public Transform wheelRefDefault;
	public Transform wheelRefLeft;
	public Transform wheelRefRight;
	public Transform steeringWheelRefLeft;
	public Transform steeringWheelRefRight;
	
	public  GameObject carFx;
	public Transform carFxTrans;
	/// <summary>
	/// A second effects object kept 5000 units along -x from the car. ShiftFx2 promotes it to the
	/// live carFx.
	/// </summary>
	GameObject ghostFx;
	Transform ghostFxTrans;
	public GameObject ghostFxPrefab;
	public ParticleSystem dustBack;
	public ParticleSystem dustFront;
	ParticleSystem dustBackGhost;
	ParticleSystem dustFrontGhost;
	public bool drivingForward;
	
	GameObject detailCollider;
	Transform detailColliderTrans;
	public GameObject detailColliderPrefab;
	public Collider[] detailsColl;
	
	/// <summary>
	/// Set only at the end of Start. Until then the ghost and detail transforms are null, and
	/// Update must not touch them.
	/// </summary>
	bool fxReady;
	
	public GameObject explosion;
	
	public bool startCar;
	public bool cyborgCar;
	
	public Material[] colors;
	public Material colorBlack;
	public Material colorWheel;
	public Renderer rendMain;
	public Renderer rendWheel1;
	public Renderer rendWheel2;
	public Renderer rendWheel3;
	public Renderer rendWheel4;
	public Renderer rendLight1;
	public Renderer rendLight2;
	public Renderer rendLight3;
	public Renderer rendLight4;

	int rando;
	
	public GameObject lightsDay;
	public GameObject lightsNight;
	public GameObject dayNight;
	
	string time = "day";
	/// <summary>
	/// Local copy of the day/night cycle. Start copies it from DayNight, and Update counts it down
	/// and flips time between "day" and "night".
	/// </summary>
	float timer = 300;
	float dayLength;
	float nightLength;
	bool lerping;
	float lerpTimer;
	float lerpSpeed = 0.001f;
	
	/// <summary>
	/// Kept in the range 0 to 100. The bar below scales by fuel*0.01 and turns green above 50,
	/// yellow above 25 and red otherwise.
	/// </summary>
	public float fuel = 100;
	public Transform fuelBar;
	public Renderer fuelBarRend;
	public Material fuelGreen;
	public Material fuelYellow;
	public Material fuelRed;
	public GameObject fuelBorderDark;
	public GameObject fuelBorderLight;
	/// <summary>
	/// Fuel per second, scaled by the gear multiplier. With the defaults, gear 1 burns 0.25*0.5 =
	/// 0.125/s (100 fuel lasts 800 s) and gear 3 burns 0.25/s (400 s).
	/// </summary>
	float fuelUseRate = 0.25f;
	float fuelGearMultiplier1 = 0.5f;
	float fuelGearMultiplier2 = 0.75f;
	float fuelGearMultiplier3 = 1.0f;
	/// <summary>
	/// When true, it suppresses the low-fuel cue in Update.
	/// </summary>
	bool charging;
	
	public GameObject[] accessories;
	public GameObject stickers;
	
	AudioSource aud;
	public AudioClip audioImpact;
	
	public GameObject audioDrive1;
	public GameObject audioDrive2;
	public GameObject audioDrive3;
	
	public AudioClip audioLow;
	/// <summary>
	/// Latch so the low-fuel cue plays once per band. After fuel leaves the band, a 10 s countdown
	/// must run out before the cue can sound again.
	/// </summary>
	bool lowAudioPlayed;
	float lowAudioTimer = 10;
	float lowAudioTimerMax = 10;
	
	public AudioClip audioFull;
	/// <summary>
	/// Starts as true, so a car that begins at full fuel does not chime until fuel has been below
	/// 100 for 10 s.
	/// </summary>
	bool fullAudioPlayed = true;
	float fullAudioTimer = 10;
	float fullAudioTimerMax = 10;
	
	public AudioClip audioDestroy;
	int audioDistance = 100;
	/// <summary>
	/// Destroy sound fades linearly from volumeMax at distance 0 to silence at audioDistance (100).
	/// </summary>
	float volumeMax = 0.1f;
	float nearestPlayerDistance = 1000;
	float vol;
	
	/// <summary>
	/// Set in Start only when the middle accessory is 5. shrine holds the closest shrine offered
	/// through Alert.
	/// </summary>
	bool shrineTrackable;
	Transform shrine;
	public GameObject shrineTracker;
	public GameObject shrineCircleDark;
	public GameObject shrineCircleLight;
	public GameObject shrineNeedle;
	public Transform shrineNeedleTrans;
	public Transform shrineCompass;
	
	/// <summary>
	/// Levels 0 to 2, set by UpdateStats and turned into tuning values in Start.
	/// </summary>
	int upgradeSpeed;
	int upgradeAccel;
	int upgradeSteer;
	int upgradeEnergy;
	
	public GameObject cyborgStickers;
	public GameObject instructions;

    public IEnumerator Start() {
		manager = GameObject.Find("Canvas");
		worldGenerator = GameObject.Find("WorldGenerator");
		
		carManager = GameObject.Find("CarManager");
		
		player1 = manager.GetComponent<Manager>().player1;
		player2 = manager.GetComponent<Manager>().player2;
		player3 = manager.GetComponent<Manager>().player3;
		player1Trans = manager.GetComponent<Manager>().player1Trans;
		player2Trans = manager.GetComponent<Manager>().player2Trans;
		player3Trans = manager.GetComponent<Manager>().player3Trans;
		
		// Everything read from DayNight below happens only after this short wait; the Manager
		// reads above run at once.
		yield return new WaitForSeconds(Time.deltaTime);
		// Overwrites any inspector value with the same "Canvas" object that manager points to.
		dayNight = GameObject.Find("Canvas");
		
		instructions = dayNight.GetComponent<DayNight>().instructions;
		
		time = dayNight.GetComponent<DayNight>().time;
		timer = dayNight.GetComponent<DayNight>().timer;
		// Minutes become seconds; for example, 5 minutes gives a countdown of 300.
		dayLength = dayNight.GetComponent<DayNight>().dayMinutes*60;
		nightLength = dayNight.GetComponent<DayNight>().nightMinutes*60;
		
		// fuel here is still the field's value, because the spawn-type fuel is set only further
		// down.
		if(time == "night" && fuel > 0)
			lightsNight.SetActive(true);
		else
			lightsDay.SetActive(true);
		
		
		// Every one-shot sound of the car plays through this shared source on the AudioManager
		// object.
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
		
		if(startCar) {
			// The saved colour index selects colors directly. Index 0 also paints the wheels, and
			// index 8 switches the lights to colorWheel.
			rendMain.material = colors[PlayerPrefs.GetInt("CarColor", 0)];
			
			if(PlayerPrefs.GetInt("CarColor", 0) == 0) {
				rendWheel1.material = colors[0];
				rendWheel2.material = colors[0];
				rendWheel3.material = colors[0];
				rendWheel4.material = colors[0];
			}
			if(PlayerPrefs.GetInt("CarColor", 0) == 8) {
				rendLight1.material = colorWheel;
				rendLight2.material = colorWheel;
				rendLight3.material = colorWheel;
				rendLight4.material = colorWheel;
			}
			
			// The upgrade levels must be known before the tables below can read them. For example,
			// speed level 1 sets the gear ceilings to 4000/8000/12000 and level 2 sets them to
			// 5000/10000/15000. gearMax is reset with gearMax1 because the car starts in gear 1.
			UpdateStats();
			
			if(upgradeSpeed == 1) {
				gearMax3 = 12000;
				gearMax2 = 8000;
				gearMax1 = 4000;
				gearMax = 4000;
			}
			else if(upgradeSpeed == 2) {
				gearMax3 = 15000;
				gearMax2 = 10000;
				gearMax1 = 5000;
				gearMax = 5000;
			}
			
			// Level 1 multiplies the base acceleration by 1.5 (1000 to 1500) and level 2 doubles
			// it (2000).
			if(upgradeAccel == 1) {
				acceleration = 1500;
				acceleration1 = 1500;
				acceleration2 = 1875;
				acceleration3 = 2250;
			}
			else if(upgradeAccel == 2) {
				acceleration = 2000;
				acceleration1 = 2000;
				acceleration2 = 2500;
				acceleration3 = 3000;
			}
			
			if(upgradeSteer == 1) {
				driveTorque = 3750;
				driveTorqueDefault = 3750;
			}
			else if(upgradeSteer == 2) {
				driveTorque = 5000;
				driveTorqueDefault = 5000;
			}
			
			// Level 1 cuts the burn to 75% (0.1875) and level 2 to 50% (0.125).
			if(upgradeEnergy == 1)
				fuelUseRate = 0.1875f;
			else if(upgradeEnergy == 2)
				fuelUseRate = 0.125f;
		}
		else if(cyborgCar) {
			rendMain.material = colorBlack;
			
			rendLight1.material = colorWheel;
			rendLight2.material = colorWheel;
			rendLight3.material = colorWheel;
			rendLight4.material = colorWheel;
			
			gearMax3 = 12000;
			gearMax2 = 8000;
			gearMax1 = 4000;
			gearMax = 4000;
			acceleration = 1250;
			acceleration1 = 1250;
			acceleration2 = 1500;
			acceleration3 = 1750;
			
			GameObject stickersClone = Instantiate(cyborgStickers, rendTrans.position, rendTrans.rotation);
			stickersClone.transform.parent = rendTrans;
			
			GameObject clone = Instantiate(accessories[2], rendTrans.position, rendTrans.rotation);
			clone.transform.parent = rendTrans;
		}
		else {
			
			// The integer Range excludes its maximum, so the result runs from 0 to
			// colors.Length-2, and the last material is never picked here.
			rando = UnityEngine.Random.Range(0, colors.Length-1);
			
			if(rando == 0) {
				rendMain.material = colors[0];
				rendWheel1.material = colors[0];
				rendWheel2.material = colors[0];
				rendWheel3.material = colors[0];
				rendWheel4.material = colors[0];
			}
			else {
				rendMain.material = colors[rando];
				if(rando == 8) {
					rendLight1.material = colorWheel;
					rendLight2.material = colorWheel;
					rendLight3.material = colorWheel;
					rendLight4.material = colorWheel;
				}
			}
			
		}
		
		if(startCar) {
			// Back value 0 spawns nothing. The middle slot spawns for every value except 3 and 5,
			// so 0 spawns accessories[0], and 5 turns on shrine tracking. The front slot spawns
			// for every value but 6.
			if(PlayerPrefs.GetInt("CarAccessoryBack", 0) != 0) {
				GameObject clone = Instantiate(accessories[PlayerPrefs.GetInt("CarAccessoryBack", 0)], rendTrans.position, rendTrans.rotation);
				clone.transform.parent = rendTrans;
			}
			
			if(PlayerPrefs.GetInt("CarAccessoryMiddle", 0) != 3 && PlayerPrefs.GetInt("CarAccessoryMiddle", 0) != 5) {
				GameObject clone2 = Instantiate(accessories[PlayerPrefs.GetInt("CarAccessoryMiddle", 0)], rendTrans.position, rendTrans.rotation);
				clone2.transform.parent = rendTrans;
			}
			if(PlayerPrefs.GetInt("CarAccessoryMiddle", 0) == 5)
				shrineTrackable = true;
			
			if(PlayerPrefs.GetInt("CarAccessoryFront", 0) != 6) {
				GameObject clone3 = Instantiate(accessories[PlayerPrefs.GetInt("CarAccessoryFront", 0)], rendTrans.position, rendTrans.rotation);
				clone3.transform.parent = rendTrans;
			}
			
			// Any nonzero sticker spawns the same prefab. Which sticker was chosen matters only to
			// the stats in UpdateStats.
			if(PlayerPrefs.GetInt("CarSticker", 0) != 0) {
				GameObject clone4 = Instantiate(stickers, rendTrans.position, rendTrans.rotation);
				clone4.transform.parent = rendTrans;
			}
		}
		
		// The integer Range excludes its maximum: cyborg cars start with 60 to 89, other cars with
		// 10 to 100.
		if(startCar)
			fuel = 100;
		else if(cyborgCar)
			fuel = UnityEngine.Random.Range(60, 90);
		else
			fuel = UnityEngine.Random.Range(10, 101);
		
		// These are spawned last, and fxReady is set after them, so Update never syncs transforms
		// that do not exist yet.
		SpawnGhostFx();
		SpawnDetailCollider();
		
		fxReady = true;
	}
	
	/// <summary>
	/// Places the ghost 5000 units along -x under the car's parent and caches its two dust systems,
	/// so Update can drive them in step with the live ones.
	/// </summary>
	public virtual void SpawnGhostFx() {
		ghostFx = Instantiate(ghostFxPrefab, new Vector3(trans.position.x-5000, trans.position.y, trans.position.z), trans.rotation);
	 	ghostFxTrans = ghostFx.transform;
	 	ghostFxTrans.parent = trans.parent;
	 	
	 	dustBackGhost = ghostFx.GetComponent<CarEffects>().dustBack;
	 	dustFrontGhost = ghostFx.GetComponent<CarEffects>().dustFront;
	}
	
	/// <summary>
	/// Copies each slot of the CarDetail array into detailsColl by index, so this array must not be
	/// longer than CarDetail's. It also points the prefab's CarTrigger back at this car.
	/// </summary>
	public virtual void SpawnDetailCollider() {
		detailCollider = Instantiate(detailColliderPrefab, trans.position, trans.rotation);
		detailColliderTrans = detailCollider.transform;
		detailColliderTrans.parent = trans.parent;
		
		for(int x = 0; x < detailsColl.Length; x++)
				detailsColl[x] = detailCollider.GetComponent<CarDetail>().detailsColl[x];
	 	
	 	detailCollider.GetComponent<CarDetail>().carTrigger.GetComponent<CarTrigger>().car = this.gameObject;
	}
	
	public virtual void Update() {
		if(shrineTrackable) {
			if(!shrineTracker.activeSelf)
				shrineTracker.SetActive(true);
			
			// Only Alert sets shrine. The compass shows a target only while night lights are on
			// and the shrine is within 3750; otherwise shrine is cleared and must be offered
			// again.
			if(shrine != null) {
				
				if(!lightsNight.activeSelf || Vector3.Distance(trans.position, shrine.position) > 3750) {
					shrine = null;
					shrineNeedle.SetActive(false);
					shrineCircleLight.SetActive(false);
					shrineCircleDark.SetActive(true);
				}
				else {
					shrineCircleDark.SetActive(false);
					shrineCircleLight.SetActive(true);
					shrineNeedle.SetActive(true);
					// Aims the compass at the shrine at the compass's own height, so it only turns
					// around the vertical axis; the needle copies that local rotation.
					shrineCompass.rotation = Quaternion.LookRotation(new Vector3(shrine.position.x, shrineCompass.position.y, shrine.position.z) - shrineCompass.position);
					shrineNeedleTrans.localRotation = shrineCompass.localRotation;
				}
			}
		}
		
		// Picks the engine loop for gear 1 to 3; in gear 0 (empty tank) no loop plays even while
		// the car is steered.
		if(beingSteered) {
			if(gear == 1) {
				audioDrive1.SetActive(true);
				audioDrive2.SetActive(false);
				audioDrive3.SetActive(false);
			}
			if(gear == 2) {
				audioDrive1.SetActive(false);
				audioDrive2.SetActive(true);
				audioDrive3.SetActive(false);
			}
			if(gear == 3) {
				audioDrive1.SetActive(false);
				audioDrive2.SetActive(false);
				audioDrive3.SetActive(true);
			}
		}
		else {
			audioDrive1.SetActive(false);
			audioDrive2.SetActive(false);
			audioDrive3.SetActive(false);
		}
		
		Vector3 fuelScale = fuelBar.localScale;
		fuelScale.x = fuel*0.01f;
		fuelBar.localScale = fuelScale;
		
		if(fuel > 50)
			fuelBarRend.material = fuelGreen;
		else if(fuel > 25)
			fuelBarRend.material = fuelYellow;
		else
			fuelBarRend.material = fuelRed;
		
		if(fuel > 0)
			driveTorque = driveTorqueDefault;
		else
			driveTorque = 0;
		
		// Bands of one unit just below 25 and 50. The cue needs passenger1, motion and no
		// charging. In gear 1 at the default rate, fuel crosses a band in 8 s, and the timer is
		// held at its maximum the whole time.
		if(((fuel < 25 && fuel > 24) || (fuel < 50 && fuel > 49)) && passenger1 != null && rb.velocity.magnitude > 0 && !charging) {
			lowAudioTimer = lowAudioTimerMax;
			if(!lowAudioPlayed) {
				lowAudioPlayed = true;
				aud.PlayOneShot(audioLow, 0.1f);
			}
		}
		else {
			if(lowAudioPlayed) {
				if(lowAudioTimer > 0)
					lowAudioTimer -= Time.deltaTime;
				else {
					lowAudioPlayed = false;
					lowAudioTimer = lowAudioTimerMax;
				}
			}
		}
		
		// Exact comparison: only fuel equal to 100 counts as full, and only with at least one
		// passenger.
		if(fuel == 100) {
			if(passenger1 != null || passenger2 != null || passenger3 != null || passenger4 != null) {
				fullAudioTimer = fullAudioTimerMax;
				if(!fullAudioPlayed) {
					fullAudioPlayed = true;
					aud.PlayOneShot(audioFull, 0.15f);
				}
			}
		}
		else {
			if(fuel < 100) {
				if(fullAudioPlayed) {
					if(fullAudioTimer > 0)
						fullAudioTimer -= Time.deltaTime;
					else {
						fullAudioPlayed = false;
						fullAudioTimer = fullAudioTimerMax;
					}
				}
			}
		}
		
		// The cycle, distances and lights update only while the instructions object exists and is
		// hidden. The distances measured here are also used by OnCollisionEnter.
		if(instructions != null) {
			if(!instructions.activeSelf) {
				player1Distance = Vector3.Distance(player1Trans.position, trans.position);
				player2Distance = Vector3.Distance(player2Trans.position, trans.position);
				player3Distance = Vector3.Distance(player3Trans.position, trans.position);
				
				if(timer > 0) {
					timer -= Time.deltaTime;
				}
				else {
					if(time == "day") {
						timer = nightLength;
						time = "night";
					}
					else if(time == "night") {
						timer = dayLength;
						time = "day";
					}
				}
				
				// If every player is more than 1500 away, both light sets are switched off;
				// otherwise night lights need both night and fuel.
				if(player1Distance > 1500 && player2Distance > 1500 && player3Distance > 1500) {
					lightsDay.SetActive(false);
					lightsNight.SetActive(false);
				}
				else {
					
					if(time == "night" && fuel > 0) {
						lightsNight.SetActive(true);
						lightsDay.SetActive(false);
					}
					else {
						lightsDay.SetActive(true);
						lightsNight.SetActive(false);
					}
				
				}
			}
		}
		
		if(fxReady) {
			
			// While the world generator is shifting, the companions are left where they are rather
			// than following the car.
			if(worldGenerator.GetComponent<WorldGenerator>().shifting == false) {
				carFxTrans.position = trans.position;
				carFxTrans.rotation = trans.rotation;
				
				ghostFxTrans.position = new Vector3(trans.position.x-5000, trans.position.y, trans.position.z);
				ghostFxTrans.rotation = trans.rotation;
				
				detailColliderTrans.position = rendTrans.position;
				detailColliderTrans.rotation = rendTrans.rotation;
			}
			
			if(beingDriven) {
				
				if(steeringDirection == 1) {
					wheelPivot1.localRotation = wheelRefRight.localRotation;
					wheelPivot2.localRotation = wheelRefRight.localRotation;
					steeringWheel.localRotation = steeringWheelRefRight.localRotation;
				}
				else if(steeringDirection == -1) {
					wheelPivot1.localRotation = wheelRefLeft.localRotation;
					wheelPivot2.localRotation = wheelRefLeft.localRotation;
					steeringWheel.localRotation = steeringWheelRefLeft.localRotation;
				}
				else {
					wheelPivot1.localRotation = wheelRefDefault.localRotation;
					wheelPivot2.localRotation = wheelRefDefault.localRotation;
					// In the centred case the steering wheel uses the wheel reference, not a
					// steering-wheel reference.
					steeringWheel.localRotation = wheelRefDefault.localRotation;
				}
				
				// Dust appears only at speed 50 or above: from the back when driving forward, from
				// the front otherwise. The ghost copies the same choice.
				if(rb.velocity.magnitude >= 50) {
					if(drivingForward) {
						var backEmission = dustBack.emission;
						backEmission.enabled = true;
						
						var frontEmission = dustFront.emission;
						frontEmission.enabled = false;
						
						var backGhostEmission = dustBackGhost.emission;
						backGhostEmission.enabled = true;
						
						var frontGhostEmission = dustFrontGhost.emission;
						frontGhostEmission.enabled = false;
					}
					else {
						var frontEmission = dustFront.emission;
						frontEmission.enabled = true;
						
						var backEmission = dustBack.emission;
						backEmission.enabled = false;
						
						var frontGhostEmission = dustFrontGhost.emission;
						frontGhostEmission.enabled = true;
						
						var backGhostEmission = dustBackGhost.emission;
						backGhostEmission.enabled = false;
					}
				}
				else {
					var backEmission = dustBack.emission;
					backEmission.enabled = false;
					
					var frontEmission = dustFront.emission;
					frontEmission.enabled = false;
					
					var backGhostEmission = dustBackGhost.emission;
					backGhostEmission.enabled = false;
					
					var frontGhostEmission = dustFrontGhost.emission;
					frontGhostEmission.enabled = false;
				}
			
			}
			else {
				
				steeringDirection = 0;
				wheelPivot1.localRotation = wheelRefDefault.localRotation;
				wheelPivot2.localRotation = wheelRefDefault.localRotation;
				steeringWheel.localRotation = wheelRefDefault.localRotation;
				var backEmission = dustBack.emission;
				backEmission.enabled = false;
				var frontEmission = dustFront.emission;
				frontEmission.enabled = false;
				var backGhostEmission = dustBackGhost.emission;
				backGhostEmission.enabled = false;
				var frontGhostEmission = dustFrontGhost.emission;
				frontGhostEmission.enabled = false;
			}
		
		}
		
		// Worked example with the defaults: driven from rest, driveForce reaches 3000 in about 3.9
		// s. GearShift then sets gearMin to 3000 and gearMax to 6000.
		if(!braking) {
			if(beingDriven) {
				if(fuel > 0) {
					if(gear == 1)
						fuel -= fuelUseRate*fuelGearMultiplier1*Time.deltaTime;
					else if(gear == 2)
						fuel -= fuelUseRate*fuelGearMultiplier2*Time.deltaTime;
					else if(gear == 3)
						fuel -= fuelUseRate*fuelGearMultiplier3*Time.deltaTime;
					
					if(driveForce < gearMax) {
						
					// Adds an acceleration delay when nearing maximum speed for current gear
						if(driveForce < gearMax - gearDelay)
							driveForce += acceleration*Time.deltaTime;
						else
							driveForce += acceleration*0.1f*Time.deltaTime;
			    	}
			 		
			     // Performs a gear shift if not in highest gear
					else if(gear < 3)
						GearShift(true);
					else
						driveForce = gearMax;
				}
				else {
					driveForce = 0;
					// gearMin is kept here. In gear 0 no burn branch matches, and the first
					// GearShift(true) only raises gear to 1 without changing the bounds.
					gear = 0;
					gearMax = gearMax1;
				}
			}
			else {
				if(fuel > 0) {
			  	 // Slows down until fallen below minimum speed for current gear
					if(driveForce > gearMin)
						driveForce -= acceleration*Time.deltaTime;
						
			 	 // Downshifts if not in 1st gear
					else if(gear > 1)
						GearShift(false);
					else
						driveForce = gearMin;
				}
				else {
					driveForce = 0;
					gear = 0;
					gearMax = gearMax1;
				}
			}
		}
		else {
			if(brakeTimer > 0)
				brakeTimer -= Time.deltaTime;
			else
				braking = false;
		}
	}
	
	/// <summary>
	/// Sets gearMin and gearMax from the per-gear ceilings for the new gear. For example, shifting
	/// down from 2 to 1 gives 0 and gearMax1. Gears outside 1 to 3 change the counter but leave the
	/// bounds as they were.
	/// </summary>
	public virtual void GearShift(bool shiftUp) {
		if(shiftUp == true) {
			gear++;
			if(gear == 2) {
				gearMin = gearMax1;
				gearMax = gearMax2;
			}
			else if(gear == 3) {
				gearMin = gearMax2;
				gearMax = gearMax3;
			}
		}
		else {
			gear--;
			if(gear == 1) {
				gearMin = 0;
				gearMax = gearMax1;
			}
			else if(gear == 2) {
				gearMin = gearMax1;
				gearMax = gearMax2;
			}
			else if(gear == 3) {
				gearMin = gearMax2;
				gearMax = gearMax3;
			}
		}
	}
	

	/// <summary>
	/// Plays the impact sound when the relative speed is above 50, the other object is none of the
	/// listed types, and a player was within 100 at the last measurement.
	/// </summary>
	public virtual void OnCollisionEnter(Collision other) {
		if(other.relativeVelocity.magnitude > 50) {
			if(other.transform.gameObject.GetComponent<Item>())
				return;
			
			if(other.transform.gameObject.GetComponent<Tent>())
				return;
			
			if(other.transform.gameObject.GetComponent<Tumbleweed>())
				return;
			
			if(other.transform.gameObject.GetComponent<Bug>())
				return;
			
			if(other.transform.gameObject.GetComponent<Bomb>())
				return;
			
			if(other.transform.gameObject.GetComponent<Mushroom>())
				return;
			
			if(other.transform.gameObject.GetComponent<EnemyEye>())
				return;
			
			if(other.transform.gameObject.GetComponent<EnemySlime>())
				return;
			
			if(other.transform.gameObject.GetComponent<EnemyFairy>())
				return;
			
			if(other.transform.gameObject.GetComponent<EnemyCyborg>())
				return;
			
			if(player1Distance <= 100 || player2Distance <= 100 || player3Distance <= 100) {
				aud.PlayOneShot(audioImpact, 0.1f);
			}
		}
	}
	
	/// <summary>
	/// Uses the car's own speed, and the tiers add up: at 20, eyes, cyborgs, fairies and slimes of
	/// size 2 and 1 die and barrels explode, but players and size-4 slimes survive. The 0 tier
	/// always matches. Killing an eye or cyborg also calls PassengerDamage.
	/// </summary>
	public virtual void OnCollisionStay(Collision other) {
		if(rb.velocity.magnitude >= 50) {
			if(other.transform.gameObject.GetComponent<PlayerHealth>()) {
				if(other.transform.gameObject.GetComponent<PlayerHealth>().immuneToCars == false)
					other.transform.gameObject.GetComponent<PlayerHealth>().Die();
			}
			if(other.transform.gameObject.GetComponent<EnemySlime>() && other.transform.gameObject.GetComponent<EnemySlime>().size == 4)
				other.transform.gameObject.GetComponent<Enemy>().Die();
		}
		if(rb.velocity.magnitude >= 18.75f) {
			if(other.transform.gameObject.GetComponent<EnemyEye>() || other.transform.gameObject.GetComponent<EnemyCyborg>()) {
				other.transform.gameObject.GetComponent<Enemy>().Die();
				PassengerDamage();
			}
			if(other.transform.gameObject.GetComponent<EnemySlime>() && other.transform.gameObject.GetComponent<EnemySlime>().size == 2)
				other.transform.gameObject.GetComponent<Enemy>().Die();
		}
		if(rb.velocity.magnitude >= 12.5f) {
			if(other.transform.gameObject.GetComponent<EnemyFairy>())
				other.transform.gameObject.GetComponent<Enemy>().Die();
			if(other.transform.gameObject.GetComponent<EnemySlime>() && other.transform.gameObject.GetComponent<EnemySlime>().size == 1)
				other.transform.gameObject.GetComponent<Enemy>().Die();
		}
		if(rb.velocity.magnitude >= 6.25f) {
			if(other.transform.gameObject.GetComponent<Barrel>())
				other.transform.gameObject.GetComponent<Barrel>().Explode();
		}
		if(rb.velocity.magnitude >= 0) {
			if(other.transform.gameObject.GetComponent<Tent>())
				other.transform.gameObject.GetComponent<Tent>().Explode();
			
			if(other.transform.gameObject.GetComponent<Mushroom>())
				other.transform.gameObject.GetComponent<Mushroom>().Explode();
		}
	}
	
	/// <summary>
	/// Player passengers take Damage(100, true) and enemy passengers die; PlayerHealth is checked
	/// first.
	/// </summary>
	public virtual void PassengerDamage() {
		if(passenger1 != null) {
			if(passenger1.GetComponent<PlayerHealth>())
				passenger1.GetComponent<PlayerHealth>().Damage(100, true);
			else if(passenger1.GetComponent<Enemy>())
				passenger1.GetComponent<Enemy>().Die();
		}
		if(passenger2 != null) {
			if(passenger2.GetComponent<PlayerHealth>())
				passenger2.GetComponent<PlayerHealth>().Damage(100, true);
			else if(passenger2.GetComponent<Enemy>())
				passenger2.GetComponent<Enemy>().Die();
		}
		if(passenger3 != null) {
			if(passenger3.GetComponent<PlayerHealth>())
				passenger3.GetComponent<PlayerHealth>().Damage(100, true);
			else if(passenger3.GetComponent<Enemy>())
				passenger3.GetComponent<Enemy>().Die();
		}
		if(passenger4 != null) {
			if(passenger4.GetComponent<PlayerHealth>())
				passenger4.GetComponent<PlayerHealth>().Damage(100, true);
			else if(passenger4.GetComponent<Enemy>())
				passenger4.GetComponent<Enemy>().Die();
		}
	}

	/// <summary>
	/// Runs after Update each frame: it keeps only the yaw and pins the height at 4, so the car
	/// never tilts or leaves that plane.
	/// </summary>
	public virtual void LateUpdate() {
		trans.localEulerAngles = new Vector3(0, trans.localEulerAngles.y, 0);
		Vector3 pos = trans.position;
		pos.y = 4;
		trans.position = pos;
	}
	
	/// <summary>
	/// First half of a pair: it removes the live effects. ShiftFx2 must follow, because it takes
	/// the ghost as the new carFx.
	/// </summary>
	public virtual void ShiftFx1() {
		carFx.SetActive(false);
	 	Destroy(carFx);
	}
	
	/// <summary>
	/// Promotes the ghost to the live effects, rebinds the dust systems Update toggles, snaps the
	/// ghost onto the car and shows it, then spawns a fresh ghost.
	/// </summary>
	public virtual void ShiftFx2() {
		carFx = ghostFx;
	 	carFxTrans = carFx.transform;
	 	 
	 	dustBack = carFx.GetComponent<CarEffects>().dustBack;
	 	dustFront = carFx.GetComponent<CarEffects>().dustFront;
		
		carFxTrans.parent = trans.parent;
		carFxTrans.position = trans.position;
		carFxTrans.rotation = trans.rotation;
		
		carFx.GetComponent<CarEffects>().MakeVisible();
		
		SpawnGhostFx();
	}
	
	/// <summary>
	/// Detaches and reattaches the companions under the car's current parent. The null checks cover
	/// calls before Start has spawned them.
	/// </summary>
	public virtual void UpdateParents() {
		if(ghostFxTrans != null) {
			ghostFxTrans.parent = null;
			ghostFxTrans.parent = trans.parent;
		}
		
		if(detailColliderTrans != null) {
			detailColliderTrans.parent = null;
		 	detailColliderTrans.parent = trans.parent;
		}
	}

	/// <summary>
	/// Spawns the explosion and kills every passenger. The destroy sound must play while the car's
	/// transform still exists, and then the three companions are destroyed with the car.
	/// </summary>
	public virtual void Explode() {
		Instantiate(explosion, trans.position, trans.rotation);
		
		if(passenger1 != null) {
			if(passenger1.GetComponent<PlayerHealth>())
				passenger1.GetComponent<PlayerHealth>().Die();
			else if(passenger1.GetComponent<Enemy>())
				passenger1.GetComponent<Enemy>().Die();
		}
		if(passenger2 != null) {
			if(passenger2.GetComponent<PlayerHealth>())
				passenger2.GetComponent<PlayerHealth>().Die();
			else if(passenger2.GetComponent<Enemy>())
				passenger2.GetComponent<Enemy>().Die();
		}
		if(passenger3 != null) {
			if(passenger3.GetComponent<PlayerHealth>())
				passenger3.GetComponent<PlayerHealth>().Die();
			else if(passenger3.GetComponent<Enemy>())
				passenger3.GetComponent<Enemy>().Die();
		}
		if(passenger4 != null) {
			if(passenger4.GetComponent<PlayerHealth>())
				passenger4.GetComponent<PlayerHealth>().Die();
			else if(passenger4.GetComponent<Enemy>())
				passenger4.GetComponent<Enemy>().Die();
		}
		
		DestroyAudio();
		Destroy(carFx);
		Destroy(ghostFx);
		Destroy(detailCollider);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Takes the nearest of the three players (ties give the same value) and fades linearly: at
	/// distance 25, vol = 0.1*(75/100) = 0.075. At 100 or more nothing plays.
	/// </summary>
	public virtual void DestroyAudio() {
		player1Distance = Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = Vector3.Distance(player3Trans.position, trans.position);
		
		if(player1Distance <= player2Distance && player1Distance <= player3Distance)
			nearestPlayerDistance = player1Distance;
		if(player2Distance <= player1Distance && player2Distance <= player3Distance)
			nearestPlayerDistance = player2Distance;
		if(player3Distance <= player1Distance && player3Distance <= player2Distance)
			nearestPlayerDistance = player3Distance;
		
		if(nearestPlayerDistance < audioDistance)
			vol = volumeMax*((audioDistance-nearestPlayerDistance)/audioDistance);
		else
			vol = 0;
		
		if(vol > 0)
			aud.PlayOneShot(audioDestroy, vol);
	}

	/// <summary>
	/// Keeps only the closest shrine offered. A farther one is ignored until Update clears the
	/// current one.
	/// </summary>
	public virtual void Alert(Transform trackedShrine) {
		if(shrine == null)
			shrine = trackedShrine;
		else if(Vector3.Distance(trans.position, trackedShrine.position) < Vector3.Distance(trans.position, shrine.position))
			shrine = trackedShrine;
	}
	
	/// <summary>
	/// Each stat adds 1 for its sticker pair and 1 for its accessory, up to 2. For example, sticker
	/// 3 with back accessory 2 gives accel 2. The back slot holds one value, so its speed bonus (1)
	/// and accel bonus (2) never apply together; the front bonuses (7 and 8) work the same way.
	/// </summary>
	public virtual void UpdateStats() {
		if(PlayerPrefs.GetInt("CarSticker", 0) == 1 || PlayerPrefs.GetInt("CarSticker", 0) == 2) {
			if(PlayerPrefs.GetInt("CarAccessoryBack", 0) == 1)
				upgradeSpeed = 2;
			else
				upgradeSpeed = 1;
		}
		else {
			if(PlayerPrefs.GetInt("CarAccessoryBack", 0) == 1)
				upgradeSpeed = 1;
			else
				upgradeSpeed = 0;
		}
		
		if(PlayerPrefs.GetInt("CarSticker", 0) == 3 || PlayerPrefs.GetInt("CarSticker", 0) == 4) {
			if(PlayerPrefs.GetInt("CarAccessoryBack", 0) == 2)
				upgradeAccel = 2;
			else
				upgradeAccel = 1;
		}
		else {
			if(PlayerPrefs.GetInt("CarAccessoryBack", 0) == 2)
				upgradeAccel = 1;
			else
				upgradeAccel = 0;
		}
		
		if(PlayerPrefs.GetInt("CarSticker", 0) == 5 || PlayerPrefs.GetInt("CarSticker", 0) == 6) {
			if(PlayerPrefs.GetInt("CarAccessoryFront", 0) == 7)
				upgradeSteer = 2;
			else
				upgradeSteer = 1;
		}
		else {
			if(PlayerPrefs.GetInt("CarAccessoryFront", 0) == 7)
				upgradeSteer = 1;
			else
				upgradeSteer = 0;
		}
		
		if(PlayerPrefs.GetInt("CarSticker", 0) == 7 || PlayerPrefs.GetInt("CarSticker", 0) == 8) {
			if(PlayerPrefs.GetInt("CarAccessoryFront", 0) == 8)
				upgradeEnergy = 2;
			else
				upgradeEnergy = 1;
		}
		else {
			if(PlayerPrefs.GetInt("CarAccessoryFront", 0) == 8)
				upgradeEnergy = 1;
			else
				upgradeEnergy = 0;
		}
	}

}
