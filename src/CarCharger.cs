/*
 * While a collider carrying a component named Car stays inside this trigger, the car's fuel rises
 * toward 100 and its light fuel border is shown; when the car leaves, the dark border comes back.
 * Every access to the Car goes through late-bound lookups by member name, so Car must expose fuel,
 * fuelBorderLight, fuelBorderDark and charging under exactly those names.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CarCharger : MonoBehaviour
{
	/// <summary>
	/// Fuel added per second while charging; the constructor sets it to 2.5, so an empty tank of 0
	/// takes 40 seconds to reach 100.
	/// </summary>
	private float rate;

	public CarCharger()
	{
		rate = 2.5f;
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.gameObject.GetComponent("Car"))
		{
			// Below 100, fuel grows by rate times frame time. At or above 100 it is set to exactly
			// 100, so one step can overshoot briefly, e.g. 99.99 + 0.05 = 100.04, and the next
			// call clamps it.
			if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityRuntimeServices.GetProperty(other.gameObject.GetComponent("Car"), "fuel"), 100)))
			{
				RuntimeServices.SetProperty(other.gameObject.GetComponent("Car"), "fuel", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(other.gameObject.GetComponent("Car"), "fuel"), rate * Time.deltaTime));
			}
			else
			{
				RuntimeServices.SetProperty(other.gameObject.GetComponent("Car"), "fuel", 100);
			}
			// The light and dark borders are switched as a pair, and charging is set true, on
			// every call while the car stays.
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(other.gameObject.GetComponent("Car"), "fuelBorderLight"), "SetActive", new object[]{true}, typeof(MonoBehaviour));
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(other.gameObject.GetComponent("Car"), "fuelBorderDark"), "SetActive", new object[]{false}, typeof(MonoBehaviour));
			RuntimeServices.SetProperty(other.gameObject.GetComponent("Car"), "charging", true);
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		// Reverses the border pair from the stay handler and clears charging; fuel is left
		// unchanged.
		if (other.gameObject.GetComponent("Car"))
		{
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(other.gameObject.GetComponent("Car"), "fuelBorderDark"), "SetActive", new object[]{true}, typeof(MonoBehaviour));
			UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(other.gameObject.GetComponent("Car"), "fuelBorderLight"), "SetActive", new object[]{false}, typeof(MonoBehaviour));
			RuntimeServices.SetProperty(other.gameObject.GetComponent("Car"), "charging", false);
		}
	}

	public virtual void Main()
	{
	}
}
