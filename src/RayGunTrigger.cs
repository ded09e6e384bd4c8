/*
 * Runs every physics step while a collider stays inside the ray gun's trigger. A living player
 * loses health over time and gets the damage overlay switched on or off by whether they are
 * aiming. Any of four enemy kinds, or a slime reached through its collider helper, is killed.
 * Members are looked up by name at runtime, so the named components and members must exist under
 * those names.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class RayGunTrigger : MonoBehaviour
{
	private float attackRate = 25f;

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.transform.gameObject.GetComponent("PlayerHealth") && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("PlayerHealth"), "health"), 0)))
		{
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("PlayerHealth"), "Damage", new object[] { 0, true }, typeof(MonoBehaviour));
			if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("PlayerWeapons"), "aiming"), true))
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("PlayerHealth"), "damageOverlay"), "SetActive", new object[] { true }, typeof(MonoBehaviour));
			else
				UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("PlayerHealth"), "damageOverlay"), "SetActive", new object[] { false }, typeof(MonoBehaviour));

			// Health drops by attackRate per second scaled by the step time, e.g. 25 × 0.02 = 0.5
			// per call; the health > 0 check above stops the drain once it reaches zero.
			RuntimeServices.SetProperty(
				other.transform.gameObject.GetComponent("PlayerHealth"),
				"health",
				RuntimeServices.InvokeBinaryOperator(
					"op_Subtraction",
					UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("PlayerHealth"), "health"),
					attackRate * Time.deltaTime
				)
			);
		}
		if (other.transform.gameObject.GetComponent("EnemyEye") || other.transform.gameObject.GetComponent("EnemySlime") || other.transform.gameObject.GetComponent("EnemyFairy") || other.transform.gameObject.GetComponent("EnemyCyborg"))
			UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Enemy"), "Die", new object[0], typeof(MonoBehaviour));
		if (other.transform.gameObject.GetComponent("EnemySlimeCollider"))
			UnityRuntimeServices.Invoke(UnityRuntimeServices.Invoke(UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("EnemySlimeCollider"), "slime"), "GetComponent", new object[] { "Enemy" }, typeof(MonoBehaviour)), "Die", new object[0], typeof(MonoBehaviour));
	}
}
