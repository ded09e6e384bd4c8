/*
 * Each physics step that a collider with a Car component stays inside this trigger, that Car is
 * alerted with trans.
 */
using System;
using UnityEngine;

[Serializable]
public class ShrineTrackerTrigger : MonoBehaviour
{
	public Transform trans;

	public virtual void OnTriggerStay(Collider other)
	{
		if(other.transform.gameObject.GetComponent("Car"))
			other.transform.gameObject.GetComponent<Car>().Alert(trans);
	}
}
