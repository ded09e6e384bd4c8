/*
 * Hurts players who touch a trigger. Entering deals a one-off hit to a player who is not in a car,
 * and with continuous set, staying drains health by damage per second.
 */
using UnityEngine;

[System.Serializable]
public class DamageTrigger : MonoBehaviour {

	public int damage=10;
	public bool continuous;
	
	void OnTriggerEnter(Collider other) {
		if (other.transform.gameObject.GetComponent<PlayerHealth>() && other.transform.gameObject.GetComponent<PlayerCar>().inCar==false)
			other.transform.gameObject.GetComponent<PlayerHealth>().Damage(damage,true);
	}

	void OnTriggerStay(Collider other) {
		if (continuous==true && other.transform.gameObject.GetComponent<PlayerHealth>() && other.transform.gameObject.GetComponent<PlayerHealth>().health>0) {
			other.transform.gameObject.GetComponent<PlayerHealth>().Damage(0,true);
			// The drain is scaled by deltaTime: with damage 10 at 60 fps, about 0.17 health is
			// removed each frame.
			other.transform.gameObject.GetComponent<PlayerHealth>().health-=damage*Time.deltaTime;
		}
	}
}
