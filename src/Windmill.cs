/*
 * Spins a windmill's blades from a random start angle and speeds them up once the object named
 * Doom is within 1500 units along x. Explode replaces the windmill with a debris prefab under the
 * same parent and plays a distance-scaled sound. Start caches Doom, the three player transforms
 * and the shared audio source, which Update and DestroyAudio then use.
 */
using UnityEngine;

[System.Serializable]
public class Windmill : MonoBehaviour{
	public Transform trans;
	public Transform blades;
	private Transform doom;
	private float bladeSpeed = 120;
	private int bladeSpeedMax = 600;
	public GameObject destroyPrefab;
	public AudioClip audioDestroy;
	private AudioSource aud;
	private int audioDistance = 100;
	private float volumeMax = 0.1f;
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
		doom = GameObject.Find("Doom").transform;
		// Int Range gives whole degrees from 0 to 359, so blades start at different angles.
		blades.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
		manager = GameObject.Find("Canvas");
		player1Trans = (manager.GetComponent("Manager") as dynamic).player1Trans;
		player2Trans = (manager.GetComponent("Manager") as dynamic).player2Trans;
		player3Trans = (manager.GetComponent("Manager") as dynamic).player3Trans;
		aud = GameObject.Find("AudioManager").GetComponent(typeof(AudioSource)) as AudioSource;
	}
	public virtual void Update(){
		blades.Rotate(0, 0, bladeSpeed * Time.deltaTime, Space.Self);
		// The difference is signed, so the ramp also runs once Doom has passed this windmill's x.
		if(trans.position.x - doom.position.x < 1500){
			if(bladeSpeed < bladeSpeedMax){
				// Speed grows by 100 degrees per second each second: from 120 it reaches 600 after
				// 4.8 seconds, and a last-frame overshoot is clamped to 600 on the next frame.
				bladeSpeed = bladeSpeed + 100 * Time.deltaTime;
			} else {
				bladeSpeed = bladeSpeedMax;
			}
		}
	}
	public virtual void Explode(){
		GameObject debris = Instantiate(destroyPrefab, trans.position, trans.rotation);
		// Parenting debris to this windmill's parent keeps it in the same hierarchy, so it moves
		// with whatever the windmill was attached to.
		debris.transform.parent = trans.parent;
		DestroyAudio();
		Destroy(gameObject);
	}
	public virtual void DestroyAudio(){
		player1Distance = Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = Vector3.Distance(player3Trans.position, trans.position);
		// These checks pick the nearest of the three players; ties resolve to the same value.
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
			// At 40 units: 0.1 * (100 - 40) / 100 = 0.06.
			vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
		} else {
			vol = 0;
		}
		if(vol > 0){
			aud.PlayOneShot(audioDestroy, vol);
		}
	}
	public virtual void Main(){
	}
}
