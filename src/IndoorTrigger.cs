/*
 * Moves objects to set heights as they pass through this trigger. On entry their world y snaps to
 * a value for their kind, and on exit to a lower value; x and z are left alone. The kind is the
 * first component name that matches, checked in the order PlayerWeapons, Bug, EnemyEye,
 * EnemySlime, so an object with several gets only the first one's heights.
 */
using UnityEngine;

[System.Serializable]
public class IndoorTrigger : MonoBehaviour {
	
	void OnTriggerEnter (Collider other){
		if (other.transform.gameObject.GetComponent("PlayerWeapons")){
			Vector3 temp = other.transform.position;
			temp.y = 4.15f;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("Bug")){
			Vector3 temp = other.transform.position;
			temp.y = 0.2f;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("EnemyEye")){
			Vector3 temp = other.transform.position;
			temp.y = 4.2f;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("EnemySlime")){
			Vector3 temp = other.transform.position;
			temp.y = 0.7f;
			other.transform.position = temp;
		}
	}
	
	void OnTriggerExit (Collider other){
		// The exit heights sit just below the entry ones: for example, a PlayerWeapons holder goes
		// from 4.15 inside to 4 outside, and a Bug from 0.2 to 0.
		if (other.transform.gameObject.GetComponent("PlayerWeapons")){
			Vector3 temp = other.transform.position;
			temp.y = 4;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("Bug")){
			Vector3 temp = other.transform.position;
			temp.y = 0;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("EnemyEye")){
			Vector3 temp = other.transform.position;
			temp.y = 4;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("EnemySlime")){
			Vector3 temp = other.transform.position;
			temp.y = 0.5f;
			other.transform.position = temp;
		}
	}
}
