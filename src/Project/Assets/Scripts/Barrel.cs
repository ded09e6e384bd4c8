using UnityEngine;

[System.Serializable]
public class Barrel : MonoBehaviour
{
	/// VARIABLE DECLARATION ///
	// TRANS
	public Transform trans;
	
	// FX
	public GameObject explosion;
	private bool exploded = false;
	public GameObject fire;
	public GameObject fireLight;
	public ParticleSystem fireFlames;
	public ParticleSystem fireSparks;
	public GameObject bubbles;
	
	// PLAYER INPUTS
	private Transform player1Trans;
	private Transform player2Trans;
	private Transform player3Trans;
	private float player1Distance = 2500;
	private float player2Distance = 2500;
	private float player3Distance = 2500;
	
	// DOOMSDAY CLOCK
	private Transform doom;
	
	// DAY NIGHT VARIABLES
	private GameObject dayNight;
	private string time = "day";
	private float timer = 300;
	private float dayLength;
	private float nightLength;
	
	// DESTROY
	private bool dying = false;
	private float dyingTimer = 0.25f;
	public GameObject weaponAlertTrigger;
	
	// AUDIO
	private int audioDistance = 250;
	private int fxDistance = 1500;
	private AudioSource aud;
	public AudioClip audioExplode;
	
	// INSTRUCTIONS
	private GameObject instructions;
	
	/// METHODS ///
	// INITILISATION
	public void Start (){
		// AUDIO
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
		
		// DAY NIGHT VARIABLES
		dayNight = GameObject.Find("Canvas");
		// The day/night state is copied once here. From then on this barrel advances its own copy.
		instructions = ((DayNight)dayNight.GetComponent("DayNight")).instructions;
		time = ((DayNight)dayNight.GetComponent("DayNight")).time;
		timer = ((DayNight)dayNight.GetComponent("DayNight")).timer;
		dayLength = ((DayNight)dayNight.GetComponent("DayNight")).dayLength;
		nightLength = ((DayNight)dayNight.GetComponent("DayNight")).nightLength;
		
		// PLAYER INPUTS INITIALISATION
		player1Trans = ((Manager)GameObject.Find("Canvas").GetComponent("Manager")).player1Trans;
		player2Trans = ((Manager)GameObject.Find("Canvas").GetComponent("Manager")).player2Trans;
		player3Trans = ((Manager)GameObject.Find("Canvas").GetComponent("Manager")).player3Trans;
		
		// DOOMSDAY CLOCK
		doom = GameObject.Find("Doom").transform;
		
		// REMOVE ROTATION IF BARREL HAS BEEN ROTATED
		trans.rotation = Quaternion.identity;
	}
	
	public void Update (){
		// TIMER FOR DYING BARREL
		if (dying == true)
		{
			// The dying countdown keeps running even while the instructions screen is shown.
			if(dyingTimer > 0)	dyingTimer -= Time.deltaTime;
			else Explode();
		}
		
		// RUN FUNCTIONS IF THE GAME INTRAO SCREEN IS NOT PRESENT OR ACTIVE
		if(instructions.activeSelf != true)
		{
			// RUN DAY/NIGHT CYCLE
			if(timer > 0) 	timer -= Time.deltaTime;
			else if(time == "day")
			{
				timer = nightLength;
				time = "night";
			}
			else if(time == "night")
			{
				timer = dayLength;
				time = "day";
			}
			
			/// CALCULATE DISTANCE IN RELATION TO EACH PLAYER
			player1Distance = Vector3.Distance(player1Trans.position, trans.position);
			player2Distance = Vector3.Distance(player2Trans.position, trans.position);
			player3Distance = Vector3.Distance(player3Trans.position, trans.position);
			
			/// ENABLE FIRE IF PLAYER IS CLOSE
			if(player1Distance <= fxDistance || player2Distance <= fxDistance || player3Distance <= fxDistance)
			{
				fire.SetActive(true);
				bubbles.SetActive(true);
				
				// ENABLE PARTICLE EMITTER ON NIGHT
				if(time == "night")
				{
					// SPAWN FIRE, SPARK AND LIGHT CLOSER TO DOOM
					if((trans.position.x - doom.position.x < 625))
					{
						// Checking isPlaying stops Play from restarting the systems every frame.
						if(fireFlames.isPlaying != true)
						{
							fireFlames.Play();
							fireSparks.Play();
						}
						if(fireLight.activeSelf != true)
						{
							fireLight.SetActive(true);
						}
					}
					// TURN OFF FIRE, SPARK AND LIGHT FURTHER AWAY FROM DOOM
					else
					{
						if(fireFlames.isPlaying == true)
						{
							fireFlames.Stop();
							fireSparks.Stop();
						}
						if(fireLight.activeSelf == true)
						{
							fireLight.SetActive(false);
						}
					}
					
					// ANIMATE FIRE IF FLAMES ARE SPAWNED
					if(trans.position.x - doom.position.x < 1250)
					{
						ParticleSystem.ForceOverLifetimeModule flamesForce = fireFlames.forceOverLifetime;
						flamesForce.enabled = true;
						ParticleSystem.ForceOverLifetimeModule sparksForce = fireSparks.forceOverLifetime;
						sparksForce.enabled = true;
					}
					else
					{
						ParticleSystem.ForceOverLifetimeModule flamesForce = fireFlames.forceOverLifetime;
						flamesForce.enabled = false;
						ParticleSystem.ForceOverLifetimeModule sparksForce = fireSparks.forceOverLifetime;
						sparksForce.enabled = false;
					}
				}
				else
				{
					if(fireFlames.isPlaying == true)
					{
						fireFlames.Stop();
						fireSparks.Stop();
					}
					if(fireLight.activeSelf == true)
					{
						fireLight.SetActive(false);
					}
				}
			}
				// TURN OFF FIRE IF PLAYER IS FAR
			else
			{
				if(fireFlames.isPlaying == true)
				{
					fireFlames.Stop();
					fireSparks.Stop();
				}
				if(fireLight.activeSelf == true)
				{
					fireLight.SetActive(false);
				}
				fire.SetActive(false);
				bubbles.SetActive(false);
			}
		}
	}
	
	public void ExplodeDelay() { dying = true; } // DELAY EXPLOSION BY DYING FOR SHORT TIME
	
	public void Explode (){
		// Explode can be reached again before Destroy takes effect at the end of the frame. The
		// flag limits it to one blast and one alert trigger.
		if(exploded == false)
		{
			// PREVENT MULITPLE BARRELS FROM EXPLODING
			exploded = true;
			
			// SPAWN FX AND PLAY AUDIO
			if(Vector3.Distance(player1Trans.position, trans.position) < fxDistance || Vector3.Distance(player2Trans.position, trans.position) < fxDistance || Vector3.Distance(player3Trans.position, trans.position) < fxDistance)
			{
				// The visual explosion spawns only if a player is within 1500.
				Instantiate(explosion, trans.position, trans.rotation);
			}
			if(Vector3.Distance(player1Trans.position, trans.position) < audioDistance || Vector3.Distance(player2Trans.position, trans.position) < audioDistance || Vector3.Distance(player3Trans.position, trans.position) < audioDistance)
			{
				// Fixed volume with no falloff, heard only within 250.
				aud.PlayOneShot(audioExplode, 0.1f);
			}
			
			// SPAWN ALERT TRIGGER FOR WEAPONS BEING DESTROYED
			Instantiate(weaponAlertTrigger, trans.position, trans.rotation);
			
			// DESTROY THIS OBJECT
			Destroy(gameObject);
		}
	}
}
