/*
 * Runs one player's health each frame: it drains health by day, night or loneliness, shows it on
 * three 100-point hearts, flashes the heart outlines and shows damage effects, and kills the
 * player at zero. Update does the per-frame work. Damage only starts a short damage-visual window
 * that Update then plays out and ends. Die runs once per life because of the dead flag: it
 * detaches the camera, spawns the remains and resets car, weapon and healing state on sibling
 * components before deactivating the object. FriendDie and FriendRes move healthMax in steps of
 * 100 and lonelyMultiplier in steps of 10, and the heart branches rely on those steps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PlayerHealth : MonoBehaviour
{
	/// <summary>
	/// Compared with 1, 2 and 3 in Update; this player's own slot is given the 2500 distance, so it
	/// never counts as a nearby friend.
	/// </summary>
	public int playerId;

	public Transform trans;
	public Transform rendTrans;

	public Camera cam;
	public Transform camTrans;
	public Camera skyCam;
	public Transform skyGradientTrans;

	public Transform head;
	public Transform shoulders;
	public Transform armL;
	public Transform armR;
	public Transform legL;
	public Transform legR;

	public GameObject manager;

	public GameObject explosion;
	public GameObject corpse;
	public GameObject soul;
	
	/// <summary>
	/// Only "day" and "night" drain health in Update; any other value drains nothing unless the
	/// player is lonely.
	/// </summary>
	public string time = "day";

	public bool nearBoss;
	/// <summary>
	/// Recomputed every frame: true only while nearBoss is set and the manager holds at least one
	/// soul.
	/// </summary>
	public bool canDepositSouls;
	
	// health
	
	public float health = 300;
	public float healthMax = 300; // max health player can have, scales upwards based on friends they have
	private float healMultiplier = 1; // healing rate
	private int hungerRate = 1; // hunger rate
	private float dayMultiplier = 1; // how fast health depletes during the day
	private float nightMultiplier = 1; // how fast health depletes during the night
	private bool lonely;
	/// <summary>
	/// The 2500 given to inactive or self slots is above this, so those slots always count as far
	/// away.
	/// </summary>
	private int lonelyDistance = 1250; // distance from friends when player becomes lonely
	/// <summary>
	/// With hungerRate 1 this drains 30 health per second at full friends, 20 after one FriendDie
	/// and 10 after two.
	/// </summary>
	private int lonelyMultiplier = 30; // how fast health depletes when player is lonely (scales with # of friends lost)
	public bool dead;
	/// <summary>
	/// Applied only in the night drain, never by day or while lonely.
	/// </summary>
	public int shrineMultiplier = 1;

	public GameObject hearts;
		
	public Image heart1;
	public Image heart2;
	public Image heart3;
	
	public Image heartOutline1;
	public Image heartOutline2;
	public Image heartOutline3;

	public GameObject heartShadow1;
	public GameObject heartShadow2;
	public GameObject heartShadow3;

	public GameObject lonelyText;
	public Text lonelyTextText;
	/// <summary>
	/// Blink period of the lonely text: its colour swaps between black and red every 0.2 seconds.
	/// </summary>
	private float lonelyTimer = 0.2f;
	private float lonelyTimerMax = 0.2f;
	
	// friends
	
	private int players = 3; // max friends
	
	public GameObject player1;
	public GameObject player2;
	public GameObject player3;
	
	public Transform player1Trans;
	public Transform player2Trans;
	public Transform player3Trans;
	
	private float player1Distance;
	private float player2Distance;
	private float player3Distance;
	
	// damage
	
	private bool visualizeDamage;
	/// <summary>
	/// Set only when a Damage call opens a new visual window with bubble true.
	/// </summary>
	private bool visualizeDamageBubble;
	private float visualizeDamageTimer = 0.25f;
	private float visualizeDamageTimerMax = 0.25f;
	
	private bool damageFlash;
	/// <summary>
	/// Toggle period of the outline colour while flashing.
	/// </summary>
	private float damageFlashTimer = 0.1f;
	private float damageFlashTimerMax = 0.1f;
	/// <summary>
	/// Calm countdown: flashing stops only after 0.25 seconds with no damage visual and health
	/// above 50.
	/// </summary>
	private float damageFlashTimerTimer = 0.1f;
	private float damageFlashTimerTimerMax = 0.25f;
	
	public GameObject damage1;
	public GameObject damage3;
	public ParticleSystem damageFx;
	
	public GameObject damageUi;
	public GameObject damageOverlay;
	
	public GameObject weaponAlertTrigger;
	
	// audio
	
	public AudioSource aud;
	public AudioClip audioLonely;
	public AudioClip audioExplode;
	
	private bool lonelyAudioPlayed;
	/// <summary>
	/// Keeps the lonely sound from replaying until the player has stayed not lonely for a full
	/// second.
	/// </summary>
	private float lonelyAudioTimer = 1f;
	private float lonelyAudioTimerMax = 1f;
	
	// misc
	
	public bool attackedByEye;
	public bool immuneToCars;
	/// <summary>
	/// Counts down only while alive, so immunity set by Die lasts through death and ends one second
	/// into the next life.
	/// </summary>
	private float immuneTimer = 1f;
	private float immuneTimerMax = 1f;
	
	void Update ()
	{
		if (immuneToCars == true)
		{
			if (!dead)
			{
				if (immuneTimer > 0)
				{
					immuneTimer -= Time.deltaTime;
				}
				else
				{
					immuneToCars = false;
				}
			}
		}
		
		if (lonely == true)
		{
			// Held at max while lonely, so the sound plays once per lonely episode.
			lonelyAudioTimer = lonelyAudioTimerMax;
			
			if (!lonelyAudioPlayed)
			{
				lonelyAudioPlayed = true;
				aud.PlayOneShot(audioLonely, 0.2f);
			}
		}
		else if (lonelyAudioPlayed == true)
		{
			if (lonelyAudioTimer > 0)
			{
				lonelyAudioTimer -= Time.deltaTime;
			}
			else
			{
				lonelyAudioPlayed = false;
				lonelyAudioTimer = lonelyAudioTimerMax;
			}
		}
		
		if (nearBoss == true && manager.GetComponent<Manager>().souls > 0)
		{
			canDepositSouls = true;
		}
		else
		{
			canDepositSouls = false;
		}
		
		// Each heart stands for 100 health. At 250, heart3 is 0.5 and hearts 2 and 1 are full; at
		// 50, heart1 is 0.5 and the others are empty. Negative health matches no branch and keeps
		// the last fills until the clamp below.
		if (health >= 200)
		{
			heart3.fillAmount = (health - 200) / 100;
			heart2.fillAmount = 1;
			heart1.fillAmount = 1;
		}
		else if (health >= 100)
		{
			heart3.fillAmount = 0;
			heart2.fillAmount = (health - 100) / 100;
			heart1.fillAmount = 1;
		}
		else if (health >= 0)
		{
			heart3.fillAmount = 0;
			heart2.fillAmount = 0;
			heart1.fillAmount = health / 100;
		}
		
		// Distances are recomputed every frame; an inactive friend counts as 2500 away.
		if (playerId != 1)
		{
			if (player1.activeSelf == true)
			{
				player1Distance = Vector3.Distance(trans.position, player1Trans.position);
			}
			else
			{
				player1Distance = 2500;
			}
		}
		else
		{
			player1Distance = 2500;
		}
		
		if (playerId != 2)
		{
			if (player2.activeSelf == true)
			{
				player2Distance = Vector3.Distance(trans.position, player2Trans.position);
			}
			else
			{
				player2Distance = 2500;
			}
		}
		else
		{
			player2Distance = 2500;
		}
		
		if (playerId != 3)
		{
			if (player3.activeSelf == true)
			{
				player3Distance = Vector3.Distance(trans.position, player3Trans.position);
			}
			else
			{
				player3Distance = 2500;
			}
		}
		else
		{
			player3Distance = 2500;
		}
		
		// Lonely only when all three distances exceed 1250.
		if (player1Distance > lonelyDistance && player2Distance > lonelyDistance && player3Distance > lonelyDistance)
		{
			lonely = true;
			lonelyText.SetActive(true);
			// A zero-damage call every frame keeps the damage visual and flashing alive while
			// lonely, and calls Die if health is already 0 or less.
			Damage(0, true);
			
			if (lonelyTimer > 0)
			{
				lonelyTimer -= Time.deltaTime;
			}
			else
			{
				lonelyTimer = lonelyTimerMax;
				
				if (lonelyTextText.color == Color.black)
				{
					lonelyTextText.color = Color.red;
				}
				else
				{
					lonelyTextText.color = Color.black;
				}
			}
		}
		else
		{
			lonely = false;
			lonelyTextText.color = Color.red;
			lonelyText.SetActive(false);
		}
		
		if (lonely == false)
		{
			if (time == "day")
			{
				// Example: 1 × 1 = 1 health per second, so 300 health lasts 300 seconds with no
				// healing.
				health -= hungerRate * dayMultiplier * Time.deltaTime;
			}
			else if (time == "night")
			{
				health -= hungerRate * nightMultiplier * shrineMultiplier * Time.deltaTime;
			}
		}
		else
		{
			health -= hungerRate * lonelyMultiplier * Time.deltaTime;
		}
		
		// Flashing starts on a damage visual or at 50 health or below, and restarts its timers
		// each time it starts.
		if (damageFlash == false && (visualizeDamage == true || health <= 50))
		{
			damageFlash = true;
			damageFlashTimerTimer = damageFlashTimerTimerMax;
			damageFlashTimer = damageFlashTimerMax;
			
			heartOutline1.color = Color.red;
			heartOutline2.color = Color.red;
			heartOutline3.color = Color.red;
		}
		else if (damageFlash == true)
		{
			if (damageFlashTimer > 0)
			{
				damageFlashTimer -= Time.deltaTime;
			}
			else
			{
				damageFlashTimer = damageFlashTimerMax;
				
				if (heartOutline1.color == Color.red)
				{
					heartOutline1.color = Color.white;
					heartOutline2.color = Color.white;
					heartOutline3.color = Color.white;
				}
				else
				{
					heartOutline1.color = Color.red;
					heartOutline2.color = Color.red;
					heartOutline3.color = Color.red;
				}
			}
			
			if (damageFlashTimerTimer > 0)
			{
				// The calm countdown resets while damage or low health continues, so flashing goes
				// on until both stop.
				if (visualizeDamage == false && health > 50)
				{
					damageFlashTimerTimer -= Time.deltaTime;
				}
				else
				{
					damageFlashTimerTimer = damageFlashTimerTimerMax;
				}
			}
			else if (visualizeDamage == false && health > 50)
			{
				damageFlash = false;
				damageFlashTimerTimer = damageFlashTimerTimerMax;
			}
		}
		else
		{
			heartOutline1.color = Color.white;
			heartOutline2.color = Color.white;
			heartOutline3.color = Color.white;
		}
		
		// Each Damage call refreshes this window to 0.25 seconds. The bubble case also shows
		// damageUi, and damage3 only when not aiming.
		if (visualizeDamage == true)
		{
			ParticleSystem.EmissionModule damageFxEmission = damageFx.emission;
			damageFxEmission.enabled = true;
			
			if (visualizeDamageTimer > 0)
			{
				visualizeDamageTimer -= Time.deltaTime;
				
				if (visualizeDamageBubble == true)
				{
					damage1.SetActive(true);
					
					if (GetComponent<PlayerWeapons>().aiming == false)
					{
						damage3.SetActive(true);
					}
					else
					{
						damage3.SetActive(false);
					}
					
					damageUi.SetActive(true);
				}
				else
				{
					damage1.SetActive(false);
					damage3.SetActive(false);
				}
			}
			else
			{
				visualizeDamage = false;
				visualizeDamageBubble = false;
				visualizeDamageTimer = visualizeDamageTimerMax;
			}
		}
		else
		{
			damage1.SetActive(false);
			damage3.SetActive(false);
			
			damageUi.SetActive(false);
			
			ParticleSystem.EmissionModule damageFxEmission = damageFx.emission;
			damageFxEmission.enabled = false;
			
			damageOverlay.SetActive(false);
			// The eye-attack flag is cleared once no damage visual is active.
			attackedByEye = false;
		}

		// Clamps health to zero before dying; Die's dead guard makes later calls do nothing.
		if (health < 0)
		{
			health = 0;
			Die();
		}
	}
	
	/// <summary>
	/// Ignored while lonely. The result is capped at healthMax: health 280 plus amount 50 gives
	/// 300, not 330.
	/// </summary>
	public void GetHealth (int amount)
	{
		if (lonely == false)
		{
			if (health + amount * healMultiplier < healthMax)
			{
				health += amount * healMultiplier;
			}
			else
			{
				health = healthMax;
			}
		}
	}
	
	/// <summary>
	/// Forwards to the Manager component on manager.
	/// </summary>
	public void GetSoul ()
	{
		manager.GetComponent<Manager>().GetSoul();
	}
	
	/// <summary>
	/// If the hit would bring health to zero or below, Die runs and health is not reduced. The
	/// bubble flag is set only when no visual window is active, but each surviving hit refreshes
	/// the timer.
	/// </summary>
	public void Damage (int damageAmount, bool bubble)
	{
		if (health - damageAmount > 0)
		{
			visualizeDamageTimer = visualizeDamageTimerMax;
			
			if (visualizeDamage == false)
			{
				visualizeDamage = true;
				
				if (bubble == true)
				{
					visualizeDamageBubble = true;
				}
			}
			
			health -= damageAmount;
		}
		else
		{
			Die();
		}
	}
	
	/// <summary>
	/// The guard on dead stops a second explosion, corpse and soul on the same life.
	/// </summary>
	public void Die ()
	{
		if (!dead)
		{
			dead = true;
			
			immuneToCars = true;
			immuneTimer = immuneTimerMax;
			
			attackedByEye = false;
			
			// Unparenting happens before the object is deactivated at the end, because in Unity a
			// deactivated parent also deactivates its children, such as the camera.
			trans.parent = null;
			camTrans.parent = null;
			skyGradientTrans.parent = null;
			
			hearts.SetActive(false);
			GetComponent<PlayerWeapons>().ammoDisplay.SetActive(false);
			damageUi.SetActive(false);
			damageOverlay.SetActive(false);
			GetComponent<PlayerWeapons>().crosshairGun.SetActive(false);
			GetComponent<PlayerWeapons>().crosshairBazooka.SetActive(false);
			
			manager.GetComponent<Manager>().Death(playerId);
			
			GameObject boom = Instantiate(explosion, trans.position, trans.rotation) as GameObject;
			GameObject weaponAlert = Instantiate(weaponAlertTrigger, trans.position, trans.rotation) as GameObject;
			
			GameObject deadBody = Instantiate(corpse, trans.position, rendTrans.rotation) as GameObject;
			deadBody.GetComponent<Corpse>().ActivateSkin(GetComponent<PlayerSkin>().skin);
			
			// The soul spawns 4 units below the player and keeps the body's rotation.
			GameObject lostSoul = Instantiate(soul, new Vector3(trans.position.x, trans.position.y - 4, trans.position.z), rendTrans.rotation) as GameObject;
			lostSoul.GetComponent<Item>().randomizeRotation = false;
			
			aud.PlayOneShot(audioExplode, 0.05f);
			GetComponent<PlayerAnimation>().walking = false;
			
			GetComponent<PlayerCar>().driving = false;
			
			// Frees whichever of the car's four passenger slots matches the player's seat point.
			if (GetComponent<PlayerCar>().seated == true)
			{	
				GetComponent<PlayerCar>().seated = false;
				
				if (GetComponent<PlayerCar>().seatPoint == GetComponent<PlayerCar>().seatPoint1)
				{
					GetComponent<PlayerCar>().car.GetComponent<Car>().passenger1 = null;
				}
				
				if (GetComponent<PlayerCar>().seatPoint == GetComponent<PlayerCar>().seatPoint2)
				{
					GetComponent<PlayerCar>().car.GetComponent<Car>().passenger2 = null;
				}
				
				if (GetComponent<PlayerCar>().seatPoint == GetComponent<PlayerCar>().seatPoint3)
				{
					GetComponent<PlayerCar>().car.GetComponent<Car>().passenger3 = null;
				}
				
				if (GetComponent<PlayerCar>().seatPoint == GetComponent<PlayerCar>().seatPoint4)
				{
					GetComponent<PlayerCar>().car.GetComponent<Car>().passenger4 = null;
				}
			}
			
			GetComponent<PlayerCar>().seated = false;
			GetComponent<PlayerCar>().inCar = false;
			GetComponent<PlayerCar>().entering = false;
			GetComponent<PlayerCar>().exiting = false;
			GetComponent<PlayerCar>().exitable = false;
			GetComponent<PlayerCar>().seated = false;
			GetComponent<PlayerCar>().switching = false;
			GetComponent<PlayerCar>().driverSeat = false;
			GetComponent<PlayerCar>().steering = false;
			GetComponent<PlayerCar>().cameraLockedToCar = false;
			
			GetComponent<PlayerCar>().driving = false;
			GetComponent<PlayerCar>().drivingFast = false;
			
			GetComponent<ControlPrompts>().showExitCar = false;
			GetComponent<ControlPrompts>().showDriveForward = false;
			GetComponent<ControlPrompts>().showDriveReverse = false;
			
			// Turns collision between the player and car colliders back on, and the rigidbody
			// becomes non-kinematic again for later physics.
			Physics.IgnoreCollision(GetComponent<PlayerCar>().coll, GetComponent<PlayerCar>().carColl, false);
			trans.parent = null;
			GetComponent<PlayerCar>().rb.isKinematic = false;
			
			GetComponent<PlayerCar>().legs.SetActive(true);
			
			GetComponent<PlayerWeapons>().aiming = false;
			GetComponent<PlayerWeapons>().aimingWeapon = false;
			GetComponent<PlayerWeapons>().aimingBazooka = false;
			GetComponent<PlayerWeapons>().fov = 60;
			GetComponent<PlayerWeapons>().indoors = false;
			GetComponent<PlayerWeapons>().WeaponLockout(false);
			
			GetComponent<PlayerWeapons>().gun.SetActive(false);
			GetComponent<PlayerWeapons>().gunFlashFx.SetActive(false);
			GetComponent<PlayerWeapons>().bomb.SetActive(false);
			GetComponent<PlayerWeapons>().bazooka.SetActive(false);
			GetComponent<PlayerWeapons>().rayGun.SetActive(false);
			GetComponent<PlayerWeapons>().rayGunFx.SetActive(false);
			
			GetComponent<PlayerHealing>().healable = false;
			GetComponent<PlayerHealing>().healing = false;
			var healFxHeartsEmission = GetComponent<PlayerHealing>().healFxHearts.emission;
			healFxHeartsEmission.enabled = false;
			var healFxSparklesEmission = GetComponent<PlayerHealing>().healFxSparkles.emission;
			healFxSparklesEmission.enabled = false;

			// Deactivating stops this Update, so timers and drain freeze while dead.
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only acts when dead. It reattaches the camera and sky gradient at fixed offsets under the
	/// player, and leaves both crosshairs hidden.
	/// </summary>
	public void Res ()
	{	
		if (dead == true)
		{
			dead = false;
			camTrans.parent = trans;
			camTrans.localPosition = new Vector3(0, 5, -17.5f);
			camTrans.localRotation = Quaternion.Euler(new Vector3(15, 0, 0));
			skyGradientTrans.parent = rendTrans;
			skyGradientTrans.localPosition = new Vector3(0, 100, -505);
			skyGradientTrans.localRotation = Quaternion.Euler(new Vector3(0, -180, 0));
			
			hearts.SetActive(true);
			GetComponent<PlayerWeapons>().ammoDisplay.SetActive(true);
			damageUi.SetActive(true);
			damageOverlay.SetActive(true);
			GetComponent<PlayerWeapons>().crosshairGun.SetActive(false);
			GetComponent<PlayerWeapons>().crosshairBazooka.SetActive(false);
			
			// Refills to the current healthMax, which reflects any friend deaths.
			health = healthMax;
		}
	}
	
	/// <summary>
	/// Hides the top heart for the current maximum. Example: from 300, heart3 is hidden, healthMax
	/// becomes 200, lonelyMultiplier 20, and health above 200 is clamped.
	/// </summary>
	public void FriendDie ()
	{
		if (healthMax == 300)
		{
			heart3.gameObject.SetActive(false);
			heartOutline3.gameObject.SetActive(false);
			heartShadow3.SetActive(false);
		}
		else if (healthMax == 200)
		{
			heart2.gameObject.SetActive(false);
			heartOutline2.gameObject.SetActive(false);
			heartShadow2.SetActive(false);
		}
		
		// The heart branches above rely on healthMax moving only in steps of 100.
		healthMax -= 100;
		lonelyMultiplier -= 10;
		
		if (health > healthMax)
		{
			health = healthMax;
		}
	}
	
	/// <summary>
	/// Reverses FriendDie. From 200, heart3 is shown again and healthMax becomes 300.
	/// </summary>
	public void FriendRes ()
	{
		if (healthMax == 200)
		{
			heart3.gameObject.SetActive(true);
			heartOutline3.gameObject.SetActive(true);
			heartShadow3.SetActive(true);
		}
		else if (healthMax == 100)
		{
			heart2.gameObject.SetActive(true);
			heartOutline2.gameObject.SetActive(true);
			heartShadow2.SetActive(true);
		}
		
		healthMax += 100;
		lonelyMultiplier += 10;
		// Health gains the same 100 as the cap, so a player at full health stays full.
		health += 100;
	}

	/// <summary>
	/// Forwards to the MusicManager component on manager.
	/// </summary>
	public void GetSong()
	{
		manager.GetComponent<MusicManager>().GetSong();
	}
}
