/*
 * Hands a newly entered object to the receiver. In "car to cyborg" mode a car flagged cyborgCar
 * becomes the receiver's EnemyCyborgCar car, and in "target to cyborg" mode a player with health
 * becomes its Enemy target; other types do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class SearchTrigger : MonoBehaviour
{
	public string type = string.Empty;

	public GameObject receiver;

	public virtual void OnTriggerEnter(Collider other)
	{
		if (type == "car to cyborg")
		{
			if (other.transform.gameObject.GetComponent("Car") && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("Car"), "cyborgCar"), true))
				RuntimeServices.SetProperty(receiver.GetComponent("EnemyCyborgCar"), "car", other.transform.gameObject);
		}
		else if (type == "target to cyborg" && other.transform.gameObject.GetComponent("PlayerHealth"))
			RuntimeServices.SetProperty(receiver.GetComponent("Enemy"), "target", other.transform.gameObject);
	}
}
