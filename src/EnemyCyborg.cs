/*
 * Runs a three-state machine (idle, attacking, chasing), kept as a string, for a cyborg enemy,
 * following the idle and attacking flags of the Enemy component. While chasing a target that is
 * more than 125 away or in a car, it points Enemy at its own car from EnemyCyborgCar if that car
 * has fuel. The other branch spawns search triggers that report back to this object, then returns
 * to idle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityScript.Lang;

[Serializable]
public class EnemyCyborg : MonoBehaviour
{
	public Transform trans;
	
	private string behavior = "idle";
	
	private bool carSearched;
	
	public GameObject carSearchTrigger;
	
	private float carSearchTimer;
	
	private float carFuel;
	
	private bool targetSearched;
	
	public GameObject targetSearchTrigger;
	
	private float targetSearchTimer;

	public virtual void Update()
	{
		// With no car, carFuel is 0.
		if (GetComponent<EnemyCyborgCar>().car != null)
		{
			carFuel = GetComponent<EnemyCyborgCar>().car.GetComponent<Car>().fuel;
		}
		else
		{
			carFuel = 0;
		}
		
		if (behavior == "idle")
		{
			// Clearing both flags here lets the next chase start its searches again.
			carSearched = false;
			targetSearched = false;
			if (GetComponent<Enemy>().idle == false)
			{
				if (GetComponent<Enemy>().attacking == true)
				{
					behavior = "attacking";
				}
				else
				{
					behavior = "chasing";
				}
			}
		}
		else if (behavior == "attacking")
		{
			if (GetComponent<Enemy>().idle == true)
			{
				behavior = "idle";
			}
			else
			{
				if (GetComponent<Enemy>().attacking == false)
				{
					behavior = "chasing";
				}
			}
		}
		else if (behavior == "chasing")
		{
			if (GetComponent<Enemy>().idle == true)
			{
				behavior = "idle";
			}
			else
			{
				if (GetComponent<Enemy>().targetDistance > 125 || GetComponent<Enemy>().target.GetComponent<PlayerCar>().inCar == true)
				{
					if (carFuel > 0)
					{
						if (GetComponent<EnemyCyborgCar>().car != null)
						{
							// Sets the car as Enemy's targetCar and turns targetOverride on.
							// Nothing in this class clears either value.
							GetComponent<Enemy>().targetCar = GetComponent<EnemyCyborgCar>().car.transform;
							GetComponent<Enemy>().targetOverride = true;
						}
						else
						{
							if (!carSearched)
							{
								carSearchTimer = 1;
								carSearched = true;
								
								// Spawned once per chase, with this object as the trigger's
								// receiver. After 1 s a target search trigger follows, and 1 s
								// after that the state returns to idle, which resets both flags.
								GameObject searchTriggerInstance = (GameObject)Instantiate(carSearchTrigger, trans.position, trans.rotation);
								searchTriggerInstance.GetComponent<SearchTrigger>().receiver = gameObject;
							}
							else
							{
								if (carSearchTimer > 0)
								{
									carSearchTimer -= Time.deltaTime;
								}
								else
								{
									if (!targetSearched)
									{
										targetSearchTimer = 1;
										targetSearched = true;
										
										GameObject searchTriggerInstance = (GameObject)Instantiate(targetSearchTrigger, trans.position, trans.rotation);
										searchTriggerInstance.GetComponent<SearchTrigger>().receiver = gameObject;
									}
									else
									{
										if (targetSearchTimer > 0)
										{
											targetSearchTimer -= Time.deltaTime;
										}
										else
										{
											behavior = "idle";
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	public virtual void Main()
	{
	}
}
