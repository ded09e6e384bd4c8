/*
 * Runs a floating balloon that bobs up and down and, when popped, plays effects and drops a crate.
 * Start picks one of two looks at random, along with the particle set that matches it. It also
 * caches the three player transforms from the Manager on "Canvas" and the shared AudioSource on
 * "AudioManager". Explode and DestroyAudio need those cached values, so Start must run before
 * them. After ExplodeDelay is called, Update counts down 0.25 s and then calls Explode, which
 * spawns the crate and destroys the balloon.
 */
using UnityEngine;

[System.Serializable]
public class Balloon : MonoBehaviour
{
	/// VARIABLE DECLARATION ///
	// MATERIAL
	public GameObject rend1;
	public GameObject rend2;
	public Transform rendTrans;
	private bool hoverDirection;
	private float hoverAmount = 0.4f;
	private float hoverSpeed = 0.4f;
	
	// CRATE SPAWN POINTS
	public Transform cratePoint;
	public GameObject crate;
	private bool dying = false;
	private float dyingTimer = 0.25f;
	
	// DESTROY OBJECTS
	public GameObject destroyParticles0;
	public Transform destroyParticlesTrans0;
	public GameObject destroyParticles1;
	public Transform destroyParticlesTrans1;
	public GameObject destroyParticles2;
	public Transform destroyParticlesTrans2;
	private GameObject destroyParticles;
	private Transform destroyParticlesTrans;
	
	// AUDIO
	public AudioClip audioDestroy;
	private AudioSource aud;
	private int audioDistance = 250;
	private float volumeMax = 0.8f;
	
	// PLAYER INPUTS
	private GameObject manager;
	private Transform player1Trans;
	private Transform player2Trans;
	private Transform player3Trans;
	private float player1Distance = 1000;
	private float player2Distance = 1000;
	private float player3Distance = 1000;
	private float nearestPlayerDistance = 1000;
	private float vol;
	
	
	/// METHODS ///
	public void Start (){
		// CONTROL MATERIAL
		int matChoice = Random.Range(0, 2);
		if(matChoice == 0)
		{
			rend1.SetActive(true);
			destroyParticles = destroyParticles1;
			destroyParticlesTrans = destroyParticlesTrans1;
		}
		else
		{
			rend2.SetActive(true);
			destroyParticles = destroyParticles2;
			destroyParticlesTrans = destroyParticlesTrans2;
		}
		
		
		// PLAYER INPUTS INITIALISATION
		manager = GameObject.Find("Canvas");
		player1Trans = ((Manager)manager.GetComponent("Manager")).player1Trans;
		player2Trans = ((Manager)manager.GetComponent("Manager")).player2Trans;
		player3Trans = ((Manager)manager.GetComponent("Manager")).player3Trans;
		
		// AUDIO
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
	}
	
	public void Update (){
		// METHOD FOR BOUNCING BALLOON UP AND DOWN
		if (hoverDirection == true)
		{
			// The bob limits are absolute world heights, 87.5 ± 0.4 (87.1 to 87.9), not offsets
			// from the spawn point. At 0.4 units per second, one full sweep takes about 2 s.
			if(rendTrans.position.y < 87.5f + hoverAmount)
			{
				float yPos = rendTrans.position.y + hoverSpeed * Time.deltaTime;
				Vector3 newPos = rendTrans.position;
				newPos.y = yPos;
				rendTrans.position = newPos;
			} else hoverDirection = false;
		} else
		{
			if(rendTrans.position.y > 87.5f - hoverAmount)
			{
				float yPos = rendTrans.position.y - hoverSpeed * Time.deltaTime;
				Vector3 newPos = rendTrans.position;
				newPos.y = yPos;
				rendTrans.position = newPos;
			} else hoverDirection = true;
		}
		
		// TIMER FOR DYING BALLOON
		if (dying == true)
		{
			if(dyingTimer > 0)	dyingTimer -= Time.deltaTime;
			else Explode();
		}
	}
	
	/// <summary>
	/// Update then waits dyingTimer (0.25 s) before calling Explode.
	/// </summary>
	public void ExplodeDelay() { dying = true; } // DELAY EXPLOSION BY DYING FOR SHORT TIME
	
	public void Explode (){
		// EXPLOSION FX AND AUDIO
		destroyParticles0.SetActive(true);
		// Unparenting the particle objects keeps them alive when Destroy removes the balloon
		// below. destroyParticles0 plays for both looks.
		destroyParticlesTrans0.parent = null;
		destroyParticles.SetActive(true);
		destroyParticlesTrans.parent = null;
		DestroyAudio();
		
		// SPAWN CRATE AT CRATE POINT
		Instantiate(crate, cratePoint.position, cratePoint.rotation);
		
		// DESTROY THIS OBJECT
		Destroy(gameObject);
	}
	
	public void DestroyAudio (){
		/// CALCULATE DISTANCE IN RELATION TO EACH PLAYER
		player1Distance = Vector3.Distance(player1Trans.position, rendTrans.position);
		player2Distance = Vector3.Distance(player2Trans.position, rendTrans.position);
		player3Distance = Vector3.Distance(player3Trans.position, rendTrans.position);
		
		// USE CLOSEST
		if(player1Distance <= player2Distance && player1Distance <= player3Distance) 	nearestPlayerDistance = player1Distance;
		if(player2Distance <= player1Distance && player2Distance <= player3Distance) 	nearestPlayerDistance = player2Distance;
		if(player3Distance <= player1Distance && player3Distance <= player2Distance) 	nearestPlayerDistance = player3Distance;
		
		// CALCULATE VOLUME AND PLAY AUDIO
		if(nearestPlayerDistance < audioDistance) 	vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
		else																				vol = 0;
		if(vol > 0)	aud.PlayOneShot(audioDestroy, vol);
	}
}
