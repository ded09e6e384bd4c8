/*
 * Hands a car to whatever stands inside this trigger. A collider with a PlayerCar component that
 * is not in a car gets its CarTrigger method called with car. Failing that, a collider with
 * EnemyCyborgCar gets the same call, but only if car's Car component has cyborgCar true and the
 * enemy is not in a car.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CarTrigger : MonoBehaviour
{
	public GameObject car;

	public CarTrigger()
	{
	}

	public virtual void OnTriggerStay(Collider other)
	{
		// PlayerCar is checked first, so an object carrying both components is never handled as an
		// enemy, even when its inCar is true.
		if (other.transform.gameObject.GetComponent("PlayerCar"))
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("PlayerCar"), "inCar"), false))
			{
				// This call repeats on every stay step for as long as inCar reads false.
				UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("PlayerCar"), "CarTrigger", new object[]{car}, typeof(MonoBehaviour));
			}
		}
		else if (other.transform.gameObject.GetComponent("EnemyCyborgCar") && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(car.GetComponent("Car"), "cyborgCar"), true) && Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("EnemyCyborgCar"), "inCar"), false))
		{
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("EnemyCyborgCar"), "CarTrigger", new object[]{car}, typeof(MonoBehaviour));
		}
	}

	public virtual void Main()
	{
	}
}
