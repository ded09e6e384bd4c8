/*
 * Drops a crate until it reaches a fixed height, then breaks it into six randomly chosen item
 * prefabs and plays a break sound scaled by the nearest of three players. Start picks the six
 * items and caches the player transforms from the Manager on "Canvas" and the AudioSource on
 * "AudioManager". Update moves the crate and calls Break, which spawns the items, calls
 * DestroyAudio and destroys the crate. Break and DestroyAudio rely on what Start cached.
 */
using UnityEngine;

[System.Serializable]
public class Crate : MonoBehaviour
{
	public Transform trans;
	/// <summary>
	/// Fall speed is in units per second; breakPoint is the height at which the crate counts as
	/// landed.
	/// </summary>
	private int fallSpeed=80;
	private float breakPoint=3.75f;
	public GameObject[] items;
	public  GameObject[] randomItems;
	public GameObject destroyParticles;
	public Transform destroyParticlesTrans;
	public AudioClip audioDestroy;
	private AudioSource aud;
	private int audioDistance=250;
	private float volumeMax=0.4f;
	private GameObject manager;
	private Transform player1Trans;
	private Transform player2Trans;
	private Transform player3Trans;
	private float player1Distance=1000;
	private float player2Distance=1000;
	private float player3Distance=1000;
	private float nearestPlayerDistance=1000;
	private float vol;
	void Start ()
	{
		// Each pick is independent, so the same item can appear more than once. randomItems needs
		// at least six slots and items at least one entry.
		randomItems [0] = items [Random.Range (0, items.Length)];	
		randomItems [1] = items [Random.Range (0, items.Length)];
		randomItems [2] = items [Random.Range (0, items.Length)];
		randomItems [3] = items [Random.Range (0, items.Length)];
		randomItems [4] = items [Random.Range (0, items.Length)];
		randomItems [5] = items [Random.Range (0, items.Length)];
		manager=GameObject.Find("Canvas");
		player1Trans=manager.GetComponent<Manager>().player1Trans;
		player2Trans=manager.GetComponent<Manager>().player2Trans;
		player3Trans=manager.GetComponent<Manager>().player3Trans;
		aud = GameObject.Find ("AudioManager").GetComponent<AudioSource>();
	}

	void Update ()
	{
		// Above breakPoint the crate sinks 80 units per second. A long frame can overshoot: from
		// y=5 with deltaTime 0.02 it reaches 3.4, and Break then snaps it back to 3.75.
		if (trans.position.y > breakPoint)
			trans.position = new Vector3 (trans.position.x, trans.position.y - fallSpeed * Time.deltaTime, trans.position.z);
		else
			Break ();
	}

	public void Break ()
	{
	    trans.position = new Vector3 (trans.position.x, breakPoint, trans.position.z);
		destroyParticles.SetActive(true);
		// Detaching the particles from the crate lets them outlive it, since the crate is
		// destroyed at the end of this method.
		destroyParticlesTrans.parent=null;
		// Items spawn at ground height y=0 directly below the crate, and BumpDelay is started on
		// each item's Item component.
		var instItem = Instantiate (randomItems [0], new Vector3 (trans.position.x, 0, trans.position.z), trans.rotation);
		instItem.GetComponent<Item>().StartCoroutine(instItem.GetComponent<Item>().BumpDelay());
		var instItem1 = Instantiate (randomItems [1], new Vector3 (trans.position.x, 0, trans.position.z), trans.rotation);
		instItem1.GetComponent<Item>().StartCoroutine(instItem1.GetComponent<Item>().BumpDelay());
		var instItem2 = Instantiate (randomItems [2], new Vector3 (trans.position.x, 0, trans.position.z), trans.rotation);
		instItem2.GetComponent<Item>().StartCoroutine(instItem2.GetComponent<Item>().BumpDelay());
		var instItem3 = Instantiate (randomItems [3], new Vector3 (trans.position.x, 0, trans.position.z), trans.rotation);
		instItem3.GetComponent<Item>().StartCoroutine(instItem3.GetComponent<Item>().BumpDelay());
		var instItem4 = Instantiate (randomItems [4], new Vector3 (trans.position.x, 0, trans.position.z), trans.rotation);
		instItem4.GetComponent<Item>().StartCoroutine(instItem4.GetComponent<Item>().BumpDelay());
		var instItem5 = Instantiate (randomItems [5], new Vector3 (trans.position.x, 0, trans.position.z), trans.rotation);
		instItem5.GetComponent<Item>().StartCoroutine(instItem5.GetComponent<Item>().BumpDelay());
		// The sound plays on the AudioManager's source rather than on the crate, so destroying the
		// crate on the next line doesn't cut it off.
		DestroyAudio();
		Destroy (gameObject);
	}
	
	public void DestroyAudio () {
			player1Distance=Vector3.Distance(player1Trans.position,trans.position);
			player2Distance=Vector3.Distance(player2Trans.position,trans.position);
			player3Distance=Vector3.Distance(player3Trans.position,trans.position);
			
			// The comparisons use <=, so ties still pick a player: with distances 40, 40 and 90,
			// player 1 is chosen.
			if (player1Distance<=player2Distance && player1Distance<=player3Distance)
				nearestPlayerDistance=player1Distance;
			else if (player2Distance<=player1Distance && player2Distance<=player3Distance)
				nearestPlayerDistance=player2Distance;
			else if (player3Distance<=player1Distance && player3Distance<=player2Distance)
				nearestPlayerDistance=player3Distance;
			
			// Volume falls off linearly from 0.4 at distance 0 to silence at 250. At distance 50,
			// vol = 0.4 × 200/250 = 0.32.
			if (nearestPlayerDistance<audioDistance)
				vol=volumeMax*((audioDistance-nearestPlayerDistance)/audioDistance);
			else
				vol=0;
			
			if (vol>0)
				aud.PlayOneShot(audioDestroy,vol);
			
	}
}
