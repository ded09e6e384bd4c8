/*
 * Tracks the player's four weapons (gun, bomb, bazooka and ray gun), with their ammo counts, which
 * one is selected, and the aiming state that drives weapon models, crosshairs, camera field of
 * view and turn speed. Selection runs through SelectWeapon, which toggles every weapon's visuals
 * and then calls UpdateAmmo; UpdateAmmo in turn drops back to "none" when the selected weapon has
 * run dry. Shoot fires the gun, bomb or bazooka once per call, while the ray gun drains
 * continuously in Update for as long as the player aims and holds the fire button. The current
 * weapon is held as a string compared against the literals "none", "gun", "bomb", "bazooka" and
 * "raygun". Prompt, steering and turning state on the ControlPrompts, PlayerCar and PlayerMove
 * components of the same GameObject is read and written throughout.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class PlayerWeapons : MonoBehaviour
{
	public GameObject manager;
	public Transform trans;
	public Camera cam;
	public Transform camTrans;
	public Transform refCam;
	public Camera skyCam;
	/// <summary>
	/// Holds one of the five weapon literals. It starts as "gun" from the constructor, and apart
	/// from the constructor only SelectWeapon writes it.
	/// </summary>
	private string selectedWeapon;
	public int ammoGun;
	public int ammoGunMax;
	public int ammoBomb;
	public int ammoBombMax;
	public int ammoBazooka;
	public int ammoBazookaMax;
	/// <summary>
	/// Fractional ray gun ammo. ammoRayGun is its truncation, so a drain of 5 per second shows as
	/// whole units: 10.0 minus 5 * 0.016 gives 9.92, which displays as 9.
	/// </summary>
	private float ammoRayGunContinuous;
	public int ammoRayGun;
	public int ammoRayGunMax;
	/// <summary>
	/// Scales every pickup amount in GetAmmo. The constructor sets it to 1.0.
	/// </summary>
	private float ammoMultiplier;
	/// <summary>
	/// While true, SwitchWeapon does nothing and UpdateAmmo hides the switch prompt. It changes
	/// only through WeaponLockout.
	/// </summary>
	private bool weaponLockout;
	public GameObject crosshairGun;
	public GameObject crosshairBazooka;
	public GameObject ammoDisplay;
	public Text ammoText;
	public GameObject ammoIconGun;
	public GameObject ammoIconBomb;
	public GameObject ammoIconBazooka;
	public GameObject ammoIconRayGun;
	public Text shootText;
	public bool aiming;
	public bool aimingWeapon;
	public bool aimingBazooka;
	/// <summary>
	/// Target field of view that Update copies to both cameras while aiming. It is 15 while the
	/// bazooka is aimed and 60 otherwise.
	/// </summary>
	public int fov;
	public bool indoors;
	private float shootDistance;
	private RaycastHit hitShoot;
	public LayerMask maskShoot;
	private float bazookaDistance;
	private RaycastHit hitBazooka;
	public LayerMask maskShootBazooka;
	public GameObject gun;
	public GameObject gunFlashFx;
	private float gunFlashTimer;
	/// <summary>
	/// Seconds the muzzle flash stays visible after a gun shot (0.1 from the constructor).
	/// </summary>
	private float gunFlashTimerMax;
	public GameObject gunshotFx;
	public GameObject bomb;
	public GameObject bombPrefab;
	public GameObject bazooka;
	public GameObject rocketPrefab;
	public ParticleSystem poofFx1;
	public ParticleSystem poofFx2;
	private bool rotateRocket;
	public GameObject rayGun;
	public GameObject rayGunFx;
	public Renderer rayGunWaves;
	private float wavesOffset;
	private float wavesOffsetSpeed;
	public GameObject weaponAlertTrigger;
	public AudioSource aud;
	public AudioClip audioAimGun;
	public AudioClip audioAimBomb;
	public AudioClip audioAimBazooka;
	public AudioClip audioAimRayGun;
	public AudioClip audioShootGun;
	public AudioClip audioShootBomb;
	public AudioClip audioShootBazooka;
	public AudioClip audioShootRayGun;
	public AudioClip audioBulletBone;
	public AudioClip audioBulletCrystal;
	public AudioClip audioBulletGlass;
	public AudioClip audioBulletMetalHollow;
	public AudioClip audioBulletMetalSolid;
	public AudioClip audioBulletWall;
	public AudioClip audioBulletWood;
	private bool shootRayGunAudioPlayed;

	public void UpdateAmmo()
	{
		// The switch prompt is shown only when not locked out and at least one weapon has ammo.
		if(!weaponLockout && (ammoGun > 0 || ammoBomb > 0 || ammoBazooka > 0 || ammoRayGun > 0))
		{
			this.gameObject.GetComponent<ControlPrompts>().showSwitchWeapon = true;
		}
		else
		{
			this.gameObject.GetComponent<ControlPrompts>().showSwitchWeapon = false;
		}
		
		if(selectedWeapon == "none")
		{
			ammoText.text = string.Empty;
			shootText.text = string.Empty;
			this.gameObject.GetComponent<ControlPrompts>().showShoot = false;
		}
		else if(selectedWeapon == "gun")
		{
			// When the selected weapon is empty, SelectWeapon("none") calls back into UpdateAmmo.
			// That inner call takes the "none" branch and clears both texts, so the recursion
			// stops after one level.
			if(ammoGun > 0)
			{
				ammoText.text = string.Empty + ammoGun + string.Empty;
				shootText.text = "SHOOT";
				
				// These branches only ever set showShoot to true. Clearing it is left to the
				// "none" branch and to Aim(false).
				if(aiming == true)
				{
					this.gameObject.GetComponent<ControlPrompts>().showShoot = true;
				}
			}
			else
			{
				SelectWeapon("none");
			}
		}
		else if(selectedWeapon == "bomb")
		{
			if(ammoBomb > 0)
			{
				ammoText.text = string.Empty + ammoBomb + string.Empty;
				shootText.text = "TOSS";
				
				if(aiming == true)
				{
					this.gameObject.GetComponent<ControlPrompts>().showShoot = true;
				}
			}
			else
			{
				SelectWeapon("none");
			}
		}
		else if(selectedWeapon == "bazooka")
		{
			if(ammoBazooka > 0)
			{
				ammoText.text = string.Empty + ammoBazooka + string.Empty;
				shootText.text = "LAUNCH";
				
				if(aiming == true)
				{
					this.gameObject.GetComponent<ControlPrompts>().showShoot = true;
				}
			}
			else
			{
				SelectWeapon("none");
			}
		}
		else if(selectedWeapon == "raygun")
		{
			if(ammoRayGun > 0)
			{
				ammoText.text = string.Empty + ammoRayGun + string.Empty;
				shootText.text = "SHOOT";
				
				if(aiming == true)
				{
					this.gameObject.GetComponent<ControlPrompts>().showShoot = true;
				}
			}
			else
			{
				SelectWeapon("none");
			}
		}
	}
	
	/// <summary>
	/// Cycles in the fixed order gun, bomb, bazooka, raygun, none, skipping weapons with no ammo.
	/// For example, holding the gun with ammoBomb 0 and ammoBazooka 2 selects the bazooka. From
	/// "none" it picks the first weapon with ammo and stays put if all are empty; from "raygun" it
	/// always goes to "none".
	/// </summary>
	public void SwitchWeapon()
	{
		if(!weaponLockout)
		{
			if(selectedWeapon == "none")
			{
				if(ammoGun > 0)
				{
					SelectWeapon("gun");
				}
				else if(ammoBomb > 0)
				{
					SelectWeapon("bomb");
				}
				else if(ammoBazooka > 0)
				{
					SelectWeapon("bazooka");
				}
				else if(ammoRayGun > 0)
				{
					SelectWeapon("raygun");
				}
			}
			else if(selectedWeapon == "gun")
			{
				if(ammoBomb > 0)
				{
					SelectWeapon("bomb");
				}
				else if(ammoBazooka > 0)
				{
					SelectWeapon("bazooka");
				}
				else if(ammoRayGun > 0)
				{
					SelectWeapon("raygun");
				}
				else
				{
					SelectWeapon("none");
				}
			}
			else if(selectedWeapon == "bomb")
			{
				if(ammoBazooka > 0)
				{
					SelectWeapon("bazooka");
				}
				else if(ammoRayGun > 0)
				{
					SelectWeapon("raygun");
				}
				else
				{
					SelectWeapon("none");
				}
			}
			else if(selectedWeapon == "bazooka")
			{
				if(ammoRayGun > 0)
				{
					SelectWeapon("raygun");
				}
				else
				{
					SelectWeapon("none");
				}
			}
			else if(selectedWeapon == "raygun")
			{
				SelectWeapon("none");
			}
		}
	}
	
	public void SelectWeapon(string weaponId) //called by SwitchWeapon
	{
		// "none" clears aimingWeapon. Any other id while aiming marks the weapon as aimed and
		// calls Steer(false) on the car if it is steering, as Aim(true) also does.
		if(weaponId == "none")
		{
			selectedWeapon = "none";
			aimingWeapon = false;
		}
		else if(aiming == true)
		{
			aimingWeapon = true;
			
			if(this.gameObject.GetComponent<PlayerCar>().steering == true)
			{
				this.gameObject.GetComponent<PlayerCar>().Steer(false);
			}
		}
		
		// Each block below either shows its own icon, plus its model and crosshair when aiming, or
		// hides all of them. After the call, at most one weapon's visuals remain.
		if(weaponId == "gun")
		{
			selectedWeapon = "gun";
			
			if(aiming == true)
			{
				gun.SetActive(true);
				crosshairGun.SetActive(true);
				aud.PlayOneShot(audioAimGun, 0.1f);
			}
			
			ammoIconGun.SetActive(true);
		}
		else
		{
			gun.SetActive(false);
			crosshairGun.SetActive(false);
			ammoIconGun.SetActive(false);
		}
		
		if(weaponId == "bomb")
		{
			selectedWeapon = "bomb";
			
			if(aiming == true)
			{
				bomb.SetActive(true);
				aud.PlayOneShot(audioAimBomb, 0.1f);
			}
			
			ammoIconBomb.SetActive(true);
		}
		else
		{
			bomb.SetActive(false);
			ammoIconBomb.SetActive(false);
		}
		
		if(weaponId == "bazooka")
		{
			selectedWeapon = "bazooka";
			
			if(aiming == true)
			{
				bazooka.SetActive(true);
				crosshairBazooka.SetActive(true);
				// Narrows the view for the bazooka. Update applies this fov to both cameras only
				// while aiming.
				fov = 15;
				this.gameObject.GetComponent<PlayerMove>().turnSpeed = this.gameObject.GetComponent<PlayerMove>().turnSpeedBazooka;
				aud.PlayOneShot(audioAimBazooka, 0.1f);
			}
			
			ammoIconBazooka.SetActive(true);
			
			if(aiming == true)
			{
				AimBazooka(true);
			}
		}
		else
		{
			// This reset runs for every selection other than the bazooka, including "none". It
			// restores fov 60 and the default turn speed, and AimBazooka(false) also zeroes the
			// head, shoulder and camera tilt.
			this.gameObject.GetComponent<ControlPrompts>().showAimBazooka = false;
			bazooka.SetActive(false);
			crosshairBazooka.SetActive(false);
			ammoIconBazooka.SetActive(false);
			fov = 60;
			this.gameObject.GetComponent<PlayerMove>().turnSpeed = this.gameObject.GetComponent<PlayerMove>().turnSpeedDefault;
			AimBazooka(false);
		}
		
		if(weaponId == "raygun")
		{
			selectedWeapon = "raygun";
			
			if(aiming == true)
			{
				rayGun.SetActive(true);
				aud.PlayOneShot(audioAimRayGun, 0.1f);
			}
			
			ammoIconRayGun.SetActive(true);
		}
		else
		{
			rayGun.SetActive(false);
			ammoIconRayGun.SetActive(false);
		}
		
		// Refreshes the texts and prompts. If the new weapon has no ammo, UpdateAmmo falls back to
		// "none".
		UpdateAmmo();
	}
	
	public void WeaponLockout(bool lockout)
	{
		if(lockout == true)
		{
			// Only the transition into lockout forces "none"; repeated calls with true leave the
			// selection alone.
			if(!weaponLockout)
			{
				weaponLockout = true;
				SelectWeapon("none");
			}
		}
		else if(weaponLockout == true)
		{
			weaponLockout = false;
		}
		
		UpdateAmmo();
	}
	
	public void Shoot()
	{
		// Records that the player has fired at least once.
		if(this.gameObject.GetComponent<ControlPrompts>().confirmShoot == false)
		{
			this.gameObject.GetComponent<ControlPrompts>().confirmShoot = true;
		}
		
		if(selectedWeapon == "gun")
		{
			// Ammo is spent before the raycast. Shoot never checks the count itself; the
			// UpdateAmmo call at the end deselects the weapon when the count reaches zero.
			ammoGun--;
			
			// Casts from the player along its forward axis for up to shootDistance (500) against
			// maskShoot, and reacts only to the nearest hit.
			if(Physics.Raycast(trans.position, trans.forward, out hitShoot, shootDistance, maskShoot))
			{
				// Components are looked up by name here just to test whether they exist. Each of
				// these three enemy types dies from a single shot.
				if(hitShoot.transform.gameObject.GetComponent("EnemyEye") || hitShoot.transform.gameObject.GetComponent("EnemyFairy") || hitShoot.transform.gameObject.GetComponent("EnemyCyborg"))
				{
					hitShoot.transform.gameObject.GetComponent<Enemy>().Die();
				}
				
				if(hitShoot.transform.gameObject.GetComponent("EnemySlime"))
				{
					// A slime of size 1 dies; a larger one starts its Split coroutine on this
					// component instead.
					if(hitShoot.transform.gameObject.GetComponent<EnemySlime>().size == 1)
					{
						hitShoot.transform.gameObject.GetComponent<Enemy>().Die();
					}
					else
					{
						StartCoroutine(hitShoot.transform.gameObject.GetComponent<EnemySlime>().Split());
					}
				}
				
				if(hitShoot.transform.gameObject.GetComponent("PlayerHealth"))
				{
					// Another object carrying PlayerHealth takes 100 damage.
					hitShoot.transform.gameObject.GetComponent<PlayerHealth>().Damage(100, true);
				}
				
				if(hitShoot.transform.gameObject.GetComponent("Mine"))
				{
					hitShoot.transform.gameObject.GetComponent<Mine>().Explode();
				}
				
				if(hitShoot.transform.gameObject.GetComponent("Barrel"))
				{
					hitShoot.transform.gameObject.GetComponent<Barrel>().Explode();
				}
				
				if(hitShoot.transform.gameObject.GetComponent("Bomb"))
				{
					hitShoot.transform.gameObject.GetComponent<Bomb>().Explode();
				}
				
				// The surface tag chooses the impact sound, and the impact effect spawns at the
				// hit point only for the listed surfaces. The checks are independent, so an object
				// matching several of them triggers each one.
				if(hitShoot.transform.tag == "Bone")
				{
					aud.PlayOneShot(audioBulletBone, 0.2f);
					Instantiate(gunshotFx, hitShoot.point, Quaternion.identity);
				}
				
				if(hitShoot.transform.tag == "Crystal" || hitShoot.transform.gameObject.GetComponent("EnemyCrab"))
				{
					aud.PlayOneShot(audioBulletCrystal, 0.2f);
					Instantiate(gunshotFx, hitShoot.point, Quaternion.identity);
				}
				
				if(hitShoot.transform.tag == "Glass")
				{
					aud.PlayOneShot(audioBulletGlass, 0.2f);
					Instantiate(gunshotFx, hitShoot.point, Quaternion.identity);
				}
				
				if(hitShoot.transform.tag == "MetalHollow")
				{
					aud.PlayOneShot(audioBulletMetalHollow, 0.2f);
					Instantiate(gunshotFx, hitShoot.point, Quaternion.identity);
				}
				
				if(hitShoot.transform.tag == "MetalSolid" || hitShoot.transform.tag == "Car")
				{
					aud.PlayOneShot(audioBulletMetalSolid, 0.2f);
					Instantiate(gunshotFx, hitShoot.point, Quaternion.identity);
				}
				
				if(hitShoot.transform.tag == "Wall")
				{
					aud.PlayOneShot(audioBulletWall, 0.2f);
					Instantiate(gunshotFx, hitShoot.point, Quaternion.identity);
				}
				
				if(hitShoot.transform.tag == "Wood")
				{
					aud.PlayOneShot(audioBulletWood, 0.2f);
					Instantiate(gunshotFx, hitShoot.point, Quaternion.identity);
				}
				
				if(hitShoot.transform.gameObject.GetComponent("VendingMachine"))
				{
					StartCoroutine(hitShoot.transform.gameObject.GetComponent<VendingMachine>().Break());
				}
				
				if(hitShoot.transform.gameObject.GetComponent("Tv"))
				{
					hitShoot.transform.gameObject.GetComponent<Tv>().Break();
				}
			}
			
			aud.PlayOneShot(audioShootGun, 0.1f);
			// Restarts the flash timer; Update counts it down and hides the flash once it reaches
			// zero.
			gunFlashTimer = gunFlashTimerMax;
			gunFlashFx.SetActive(true);
			// An alert trigger is spawned at the player for gun and bazooka shots, but not for
			// bombs.
			Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
		}
		else if(selectedWeapon == "bomb")
		{
			ammoBomb--;
			aud.PlayOneShot(audioShootBomb, 0.1f);
			GameObject go = Instantiate(bombPrefab, bomb.transform.position, bomb.transform.rotation) as GameObject;
			// Passes this player to the new bomb's "player" property through the runtime's
			// name-based property setter.
			RuntimeServices.SetProperty(go.GetComponent("Bomb"), "player", this.gameObject);
		}
		else if(selectedWeapon == "bazooka")
		{
			this.gameObject.GetComponent<ControlPrompts>().confirmAimBazooka = true;
			ammoBazooka--;
			
			Quaternion rotation;
			// The ray starts at the player's x and z, at the bazooka's height plus 0.46875, runs
			// along the camera's forward axis, and reaches up to bazookaDistance (1000).
			if(Physics.Raycast(new Vector3(trans.position.x, bazooka.transform.position.y + 0.46875f, trans.position.z), camTrans.forward, out hitBazooka, bazookaDistance, maskShootBazooka))
			{
				// On a hit, the rocket faces from the muzzle point to the hit point; otherwise it
				// faces along the camera's forward axis.
				rotation = Quaternion.LookRotation(hitBazooka.point - new Vector3(bazooka.transform.position.x, bazooka.transform.position.y + 0.46875f, bazooka.transform.position.z), bazooka.transform.up);
				rotateRocket = true;
			}
			else
			{
				rotation = Quaternion.LookRotation(camTrans.forward, bazooka.transform.up);
				rotateRocket = true;
			}
			
			GameObject go = Instantiate(rocketPrefab, new Vector3(bazooka.transform.position.x, bazooka.transform.position.y + 0.46875f, bazooka.transform.position.z), rotation) as GameObject;
			
			if(rotateRocket == true)
			{
				// Adds a pitch around the rocket's local x axis of 90 degrees plus
				// camTrans.localRotation.x, on top of the look rotation.
				go.transform.rotation = go.transform.rotation * Quaternion.Euler(camTrans.localRotation.x + 90, 0, 0);
			}
			
			RuntimeServices.SetProperty(go.GetComponent("Rocket"), "player", this.gameObject);
			aud.PlayOneShot(audioShootBazooka, 0.1f);
			Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
		}
		
		UpdateAmmo();
	}
	
	public void Aim(bool aim)
	{
		if(aim == true)
		{
			this.gameObject.GetComponent<ControlPrompts>().confirmAim = true;
			
			// The shoot prompt appears only when a weapon is selected and the car is not being
			// steered.
			if(selectedWeapon != "none" && this.gameObject.GetComponent<PlayerCar>().steering == false)
			{
				this.gameObject.GetComponent<ControlPrompts>().showShoot = true;
			}
			
			aiming = true;
			
			if(selectedWeapon == "none")
			{
				aimingWeapon = false;
			}
			else
			{
				aimingWeapon = true;
				
				if(this.gameObject.GetComponent<PlayerCar>().steering == true)
				{
					this.gameObject.GetComponent<PlayerCar>().Steer(false);
				}
			}
			
			if(selectedWeapon == "gun")
			{
				gun.SetActive(true);
				crosshairGun.SetActive(true);
				aud.PlayOneShot(audioAimGun, 0.1f);
			}
			else if(selectedWeapon == "bomb")
			{
				bomb.SetActive(true);
				aud.PlayOneShot(audioAimBomb, 0.1f);
			}
			else if(selectedWeapon == "bazooka")
			{
				this.gameObject.GetComponent<ControlPrompts>().showAimBazooka = true;
				bazooka.SetActive(true);
				crosshairBazooka.SetActive(true);
				fov = 15;
				this.gameObject.GetComponent<PlayerMove>().turnSpeed = this.gameObject.GetComponent<PlayerMove>().turnSpeedBazooka;
				AimBazooka(true);
				aud.PlayOneShot(audioAimBazooka, 0.1f);
			}
			else if(selectedWeapon == "raygun")
			{
				rayGun.SetActive(true);
				aud.PlayOneShot(audioAimRayGun, 0.1f);
			}
			
			// Snaps the camera to the player's facing and to its local origin.
			camTrans.rotation = trans.rotation;
			camTrans.localPosition = Vector3.zero;
		}
		else if(aim == false && indoors == false)
		{
			this.gameObject.GetComponent<ControlPrompts>().showShoot = false;
			this.gameObject.GetComponent<ControlPrompts>().showAimBazooka = false;
			aimingWeapon = false;
			aiming = false;
			AimBazooka(false);
			crosshairGun.SetActive(false);
			crosshairBazooka.SetActive(false);
			gun.SetActive(false);
			bomb.SetActive(false);
			bazooka.SetActive(false);
			rayGun.SetActive(false);
			
			// Returns the camera to the pose of refCam.
			camTrans.position = refCam.position;
			camTrans.rotation = refCam.rotation;
			fov = 60;
			this.gameObject.GetComponent<PlayerMove>().turnSpeed = this.gameObject.GetComponent<PlayerMove>().turnSpeedDefault;
		}
	}
	
	public void AimBazooka(bool aim) //called by own script and SelectWeapon
	{
		if(aim == true)
		{
			aimingBazooka = true;
		}
		else if(aim == false)
		{
			aimingBazooka = false;
			// Zeroes the head and shoulder rotations. Unless the car is steering, it also levels
			// the camera: 0 degrees when aiming, 15 degrees downward otherwise.
			this.gameObject.GetComponent<PlayerMove>().head.localRotation = Quaternion.Euler(0, 0, 0);
			this.gameObject.GetComponent<PlayerMove>().shoulders.localRotation = Quaternion.Euler(0, 0, 0);
			
			if(this.gameObject.GetComponent<PlayerCar>().steering == false)
			{
				if(aiming == true)
				{
					camTrans.localRotation = Quaternion.Euler(0, 0, 0);
				}
				else
				{
					camTrans.localRotation = Quaternion.Euler(15, 0, 0);
				}
			}
			
			this.gameObject.GetComponent<PlayerMove>().bazookaAngle = 0;
		}
	}
	
	public void GetAmmo(string weaponId, int amount)
	{
		if(weaponId == "gun")
		{
			// Adds amount * ammoMultiplier and caps the result at the maximum, truncating the
			// float sum. For example, ammoGun 20 plus 6 gives 26, which is not below 24, so
			// ammoGun becomes 24.
			if(ammoGun + amount * ammoMultiplier < ammoGunMax)
			{
				ammoGun = (int)(ammoGun + amount * ammoMultiplier);
			}
			else
			{
				ammoGun = ammoGunMax;
			}
		}
		else if(weaponId == "bomb")
		{
			if(ammoBomb + amount * ammoMultiplier < ammoBombMax)
			{
				ammoBomb = (int)(ammoBomb + amount * ammoMultiplier);
			}
			else
			{
				ammoBomb = ammoBombMax;
			}
		}
		else if(weaponId == "bazooka")
		{
			if(ammoBazooka + amount * ammoMultiplier < ammoBazookaMax)
			{
				ammoBazooka = (int)(ammoBazooka + amount * ammoMultiplier);
			}
			else
			{
				ammoBazooka = ammoBazookaMax;
			}
		}
		else if(weaponId == "raygun")
		{
			// The ray gun adds to the continuous value so that the fraction left by the drain is
			// kept. A continuous 9.92 (shown as 9) plus 10 gives 19.92, which shows as 19.
			if(ammoRayGun + amount * ammoMultiplier < ammoRayGunMax)
			{
				ammoRayGunContinuous += amount * ammoMultiplier;
				ammoRayGun = (int)ammoRayGunContinuous;
			}
			else
			{
				ammoRayGunContinuous = ammoRayGunMax;
				ammoRayGun = ammoRayGunMax;
			}
		}
		
		UpdateAmmo();
	}
	
	public void Update()
	{
		if(gunFlashFx.activeSelf == true)
		{
			// Counts the flash time down each frame, then hides the flash and resets the timer for
			// the next shot.
			if(gunFlashTimer > 0)
			{
				gunFlashTimer -= Time.deltaTime;
			}
			else
			{
				gunFlashFx.SetActive(false);
				gunFlashTimer = gunFlashTimerMax;
			}
		}
		
		if(aiming == true)
		{
			// The field of view is written only when it differs from the target, and both cameras
			// are always kept at the same value.
			if(cam.fieldOfView != fov)
			{
				cam.fieldOfView = fov;
				skyCam.fieldOfView = fov;
			}
		}
		else
		{
			if(cam.fieldOfView != 60)
			{
				cam.fieldOfView = 60;
				skyCam.fieldOfView = 60;
			}
		}
		
		// The ray gun fires while aiming, while PlayerMove's buttonBDown property reads true, and
		// while the ray gun is selected. The property is read by name through the runtime.
		if(aiming == true && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(GetComponent("PlayerMove"), "buttonBDown"), true) && selectedWeapon == "raygun")
		{
			// Calls the Manager's ResetRayGunAudio on every frame of firing.
			UnityRuntimeServices.Invoke(manager.GetComponent("Manager"), "ResetRayGunAudio", new object[]{}, typeof(MonoBehaviour));
			
			// Plays the shot sound once per hold; the else branch clears the flag when firing
			// stops.
			if(shootRayGunAudioPlayed == false)
			{
				shootRayGunAudioPlayed = true;
				aud.PlayOneShot(audioShootRayGun, 0.15f);
			}
			
			rayGunFx.SetActive(true);
			
			if(wavesOffset < 1.0f)
			{
				// Scrolls the wave texture vertically by wavesOffsetSpeed units per second.
				wavesOffset += wavesOffsetSpeed * Time.deltaTime;
			}
			else
			{
				wavesOffset = 0;
			}
			
			rayGunWaves.material.SetTextureOffset("_MainTex", new Vector2(0, wavesOffset));
			// Drains 5 units per second. At 60 frames per second that is about 0.083 per frame, so
			// a full 100 lasts about 20 seconds; UpdateAmmo deselects the ray gun once the count
			// reaches zero.
			ammoRayGunContinuous -= 5 * Time.deltaTime;
			ammoRayGun = (int)ammoRayGunContinuous;
			UpdateAmmo();
		}
		else
		{
			rayGunFx.SetActive(false);
			shootRayGunAudioPlayed = false;
		}
	}
	
	public void Main() {}
	
	/// <summary>
	/// Sets the starting values: the gun selected with 3 rounds, the caps, and the distances.
	/// Unity's serialized inspector values can replace these defaults for public fields.
	/// </summary>
	public PlayerWeapons()
	{
		selectedWeapon = "gun";
		ammoGun = 3;
		ammoGunMax = 24;
		ammoBombMax = 12;
		ammoBazookaMax = 6;
		ammoRayGunMax = 100;
		ammoMultiplier = 1.0f;
		fov = 60;
		shootDistance = 500;
		bazookaDistance = 1000;
		gunFlashTimer = 0.1f;
		gunFlashTimerMax = 0.1f;
		wavesOffsetSpeed = -0.25f;
	}
}
