/*
 * Runs a pickup. It spins in place and gives health, ammo, a soul or a song to a player on foot
 * who touches it. When a car hits it, Bump replaces it with a physics copy built from rbPrefab;
 * BumpDelay does the same after a delay, with a random push. The copy shares this item's origin,
 * so the origin set up in Start bounds how far any copy may travel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Item : MonoBehaviour {
	
	public string itemId;
	
	public Rigidbody rb;
	
	public Transform trans;
	public Transform rendTrans;
	
	private float rendTransRotationY = 0;
	
	private bool got;
	private int rotateSpeed = 200;
	
	public GameObject fx;
	public Transform fxTrans;
	
	public Transform origin;
	
	private int  rando;
	
	private bool bumping;
	public GameObject rbPrefab;
	private Rigidbody newRbRb;
	
	public bool randomizeRotation = true;
	
	public void Start (){
		if (randomizeRotation == true){
			rendTrans.rotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 360) , 0));
		}
		// Moving origin under the item's parent keeps it at the spawn point when the item or a
		// copy moves away.
		origin.parent = null;
		origin.parent = trans.parent;
		// Sounds play on this shared source, not on the item, so they keep playing after the item
		// is destroyed.
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
	}
	
	public void Update (){
			if (itemId!="soul")
			rendTrans.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
		
		// A copy that drifts more than 250 units from the shared origin is removed.
		if (Vector3.Distance(trans.position, origin.position)>250)
		Destroy(gameObject);
	}
	
	public int ammo = 100;
	
	private AudioSource aud;
	
	public AudioClip audioGet;
	public AudioClip audioHit;
	
	void OnTriggerEnter (Collider other){
		
		// Every pickup, not just the healing ones, requires rbPrefab to be set and the player not
		// to be seated in a car.
		if (!got && rbPrefab!=null && other.gameObject.GetComponent("PlayerHealth") && other.gameObject.GetComponent<PlayerCar>().seated==false){
			// This health check covers only the soda-to-burger chain, which heals 50, 100, 200 or
			// 300.
			if (other.gameObject.GetComponent<PlayerHealth>().health < other.gameObject.GetComponent<PlayerHealth>().healthMax)
			if (itemId=="soda"){
				got = true;
				other.gameObject.GetComponent<PlayerHealth>().GetHealth(50);
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.2f);
			}else if(itemId=="pill"){
				got = true;
				other.gameObject.GetComponent<PlayerHealth>().GetHealth(100);
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.2f);
			}else if(itemId=="donut"){
				got = true;
				other.gameObject.GetComponent<PlayerHealth>().GetHealth(200);
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.2f);
			}else if(itemId=="burger"){
				got = true;
				other.gameObject.GetComponent<PlayerHealth>().GetHealth(300);
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.2f);
			}
			// Each ammo item is taken only while that ammo is below its maximum; raygun gives the
			// ammo field (100 by default) instead of a fixed count.
			if (itemId=="gun"&&other.gameObject.GetComponent<PlayerWeapons>().ammoGun < other.gameObject.GetComponent<PlayerWeapons>().ammoGunMax){
				got = true;
				other.gameObject.GetComponent<PlayerWeapons>().GetAmmo("gun", 6);
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.1f);
			}
			else if(itemId=="bomb"&&other.gameObject.GetComponent<PlayerWeapons>().ammoBomb < other.gameObject.GetComponent<PlayerWeapons>().ammoBombMax){
				got = true;
				other.gameObject.GetComponent<PlayerWeapons>().GetAmmo("bomb", 3);
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.1f);
			}
			else if(itemId=="bazooka"&&other.gameObject.GetComponent<PlayerWeapons>().ammoBazooka < other.gameObject.gameObject.GetComponent<PlayerWeapons>().ammoBazookaMax){
				got = true;
				other.gameObject.GetComponent<PlayerWeapons>().GetAmmo("bazooka", 3);
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.1f);
			}
			else if(itemId=="raygun"&&other.gameObject.GetComponent<PlayerWeapons>().ammoRayGun < other.gameObject.gameObject.GetComponent<PlayerWeapons>().ammoRayGunMax){
				got = true;
				other.gameObject.GetComponent<PlayerWeapons>().GetAmmo("raygun", ammo);
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.1f);
			}
			else if (itemId=="soul"){
				got = true;
				other.gameObject.GetComponent<PlayerHealth>().GetSoul();
				fx.SetActive(true);
				// Detaching fxTrans lets the effect outlive the destroyed item.
				fxTrans.parent = null;
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.1f);
			}
			else if(itemId=="song"){
				got = true;
				other.gameObject.GetComponent<PlayerHealth>().GetSong();
				Destroy(gameObject);
				aud.PlayOneShot(audioGet, 0.1f);
			}
		}
		
		if (!got&&rbPrefab!=null&&other.gameObject.GetComponent("Car")){
			Bump(other.gameObject.transform);
		}
	}
	
	public void Bump (Transform car){
		// bumping stops a second trigger in the same frame from spawning another copy before
		// Destroy takes effect.
		if (!bumping){
			bumping = true;
			var newItem = Instantiate(rbPrefab, trans.position, rendTrans.rotation);
			// The copy keeps this item's current facing.
			newItem.GetComponent<Item>().randomizeRotation = false;
			newItem.GetComponent<Item>().origin = origin;
			var parent = trans.parent;
			var itemRb  = newItem.GetComponent<ItemRb>();
			itemRb.trans.parent = parent;
			newRbRb = newItem.GetComponent<ItemRb>().rb;
			if (itemId=="donut")
			GetComponent<Donut>().CopySprinkles(newItem);
			
			// VelocityChange ignores mass. The copy gets 250 units/s along the car's direction of
			// travel plus 125 to a random side (rando is 0 or 1), about 280 in total.
			if (car.gameObject.GetComponent<Car>().drivingForward==true)
				newRbRb.AddForce((car.forward * 2 * 125), ForceMode.VelocityChange);
			else
				newRbRb.AddForce((-car.forward * 2 * 125), ForceMode.VelocityChange);
			rando = Random.Range(0,2);
			if (rando==0)
				newRbRb.AddForce((car.right * 125), ForceMode.VelocityChange);
			else
				newRbRb.AddForce((-car.right * 125), ForceMode.VelocityChange);
				
				// Despite its indentation, this check runs after either side force. The hit sound
				// plays only when the car's first passenger carries PlayerCar.
				if (car.gameObject.GetComponent<Car>().passenger1!=null)
				if (car.gameObject.GetComponent<Car>().passenger1.GetComponent("PlayerCar"))
				aud.PlayOneShot(audioHit, 0.2f);
			
			Destroy(gameObject);
		}
	}
	
	public IEnumerator BumpDelay (){
		if (!bumping){
			bumping = true;
			// Waits one frame's duration, as measured when the coroutine starts, then spawns the
			// copy the same way as Bump.
			yield return new WaitForSeconds(1 * Time.deltaTime);
			var newItem = Instantiate(rbPrefab, trans.position, rendTrans.rotation);
			newItem.GetComponent<Item>().randomizeRotation = false;
			newItem.GetComponent<Item>().origin = origin;
			var parent = trans.parent;
			var itemRb  = newItem.GetComponent<ItemRb>();
			itemRb.trans.parent = parent;
			newRbRb = newItem.GetComponent<ItemRb>().rb;
			if (itemId=="donut")
			GetComponent<Donut>().CopySprinkles(newItem);
			
			// The integer Random.Range gives -50 to 49 along the item's own axes, so the scatter
			// does not depend on any car.
			newRbRb.AddForce(trans.forward * Random.Range(-50,50), ForceMode.VelocityChange);
			newRbRb.AddForce(trans.right * Random.Range(-50,50), ForceMode.VelocityChange);
			
			Destroy(gameObject);
		}
	}
}
