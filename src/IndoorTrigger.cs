using UnityEngine;

[System.Serializable]
public class IndoorTrigger : MonoBehaviour {
	
	void OnTriggerEnter (Collider other){
		if (other.transform.gameObject.GetComponent("PlayerWeapons")){
			var x = 4.15f;
			Vector3 temp = other.transform.position;
			temp.y = x;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("Bug")){
			var x = 0.2f;
			Vector3 temp = other.transform.position;
			temp.y = x;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("EnemyEye")){
			var x = 4.2f;
			Vector3 temp = other.transform.position;
			temp.y = x;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("EnemySlime")){
			var x = 0.7f;
			Vector3 temp = other.transform.position;
			temp.y = x;
			other.transform.position = temp;
		}
	}
	
	void OnTriggerExit (Collider other){
		if (other.transform.gameObject.GetComponent("PlayerWeapons")){
			var x = 4;
			Vector3 temp = other.transform.position;
			temp.y = x;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("Bug")){
			var x = 0;
			Vector3 temp = other.transform.position;
			temp.y = x;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("EnemyEye")){
			var x = 4;
			Vector3 temp = other.transform.position;
			temp.y = x;
			other.transform.position = temp;
		}
		else if (other.transform.gameObject.GetComponent("EnemySlime")){
			var x = 0.5f;
			Vector3 temp = other.transform.position;
			temp.y = x;
			other.transform.position = temp;
		}
	}
}
