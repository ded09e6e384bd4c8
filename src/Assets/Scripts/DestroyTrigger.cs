/*
 * Any collider that enters makes parentObject explode, but only if it holds a Mushroom.
 */
using UnityEngine;

[System.Serializable]
public class DestroyTrigger : MonoBehaviour {

	public GameObject parentObject;

	void OnTriggerEnter(Collider other) {
		if (parentObject.GetComponent<Mushroom>())
			parentObject.GetComponent<Mushroom>().Explode();
	}
}
