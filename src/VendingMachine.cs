/*
 * Sets up a breakable machine: one in four start already broken and inactive, and the rest pick
 * one of three break sounds and cache the players and audio source. Break is a coroutine, so it
 * must be started with StartCoroutine. It swaps in the broken look, plays the sound scaled by the
 * nearest player's distance, and after a short delay enables itemColl.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VendingMachine : MonoBehaviour{
	public Transform trans;
	public Renderer rend;
	public Collider coll;
	public GameObject item;
	public Collider itemColl;
	public GameObject glassBroken;
	public GameObject lights;
	public GameObject buttonsBroken;
	private AudioClip audioBreak;
	public AudioClip audioBreak1;
	public AudioClip audioBreak2;
	public AudioClip audioBreak3;
	private AudioSource aud;
	private int audioDistance = 50;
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
	public virtual void Start(){
		// Pre-broken machines deactivate their own GameObject and never cache the player
		// transforms or aud, so BreakAudio depends on the other branch having run.
		if(Random.Range(0, 4) == 0){
			glassBroken.SetActive(true);
			item.SetActive(false);
			buttonsBroken.SetActive(true);
			lights.SetActive(false);
			gameObject.SetActive(false);
		} else {
			// Range(1, 4) yields 1, 2 or 3, so one of the three branches always assigns
			// audioBreak.
			int audioRand = Random.Range(1, 4);
			if(audioRand == 1){
				audioBreak = audioBreak1;
			} else if(audioRand == 2){
				audioBreak = audioBreak2;
			} else if(audioRand == 3){
				audioBreak = audioBreak3;
			}
			manager = GameObject.Find("Canvas");
			player1Trans = (manager.GetComponent("Manager") as dynamic).player1Trans;
			player2Trans = (manager.GetComponent("Manager") as dynamic).player2Trans;
			player3Trans = (manager.GetComponent("Manager") as dynamic).player3Trans;
			aud = GameObject.Find("AudioManager").GetComponent(typeof(AudioSource)) as AudioSource;
		}
	}
	public virtual IEnumerator Break(){
		glassBroken.SetActive(true);
		// Disabling rend and coll removes the intact look and collision while the broken glass and
		// buttons are switched on.
		rend.enabled = false;
		coll.enabled = false;
		buttonsBroken.SetActive(true);
		lights.SetActive(false);
		BreakAudio();
		// The wait is 30 times the current frame's deltaTime, about half a second at 60 frames per
		// second, so it scales with the frame rate at the moment Break runs.
		yield return new WaitForSeconds(30 * Time.deltaTime);
		itemColl.enabled = true;
	}
	public virtual void BreakAudio(){
		player1Distance = Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = Vector3.Distance(player3Trans.position, trans.position);
		// These checks pick the smallest of the three distances; ties resolve to the same value.
		if(!(player1Distance > player2Distance) && !(player1Distance > player3Distance)){
			nearestPlayerDistance = player1Distance;
		}
		if(!(player2Distance > player1Distance) && !(player2Distance > player3Distance)){
			nearestPlayerDistance = player2Distance;
		}
		if(!(player3Distance > player1Distance) && !(player3Distance > player2Distance)){
			nearestPlayerDistance = player3Distance;
		}
		if(nearestPlayerDistance < audioDistance){
			// At 10 units: 0.2 * (50 - 10) / 50 = 0.16; at 50 units or more the volume is zero and
			// nothing plays.
			vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
		} else {
			vol = 0;
		}
		if(vol > 0){
			aud.PlayOneShot(audioBreak, vol);
		}
	}
	public virtual void Main(){
	}
}
