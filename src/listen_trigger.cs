/*
 * While another collider stays in this trigger, each enabled hear flag checks it for a matching
 * component looked up by name. On a match, it calls Target on enemy's Enemy component with that
 * object. Cars count only when their rb velocity magnitude is at least 50.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ListenTrigger : MonoBehaviour
{
	public GameObject enemy;
	
	public bool hearMovingCar;
	
	public bool hearCyborg;
	
	public bool hearEye;
	
	public bool hearFairy;
	
	public bool hearSlime;
	
	/// <summary>
	/// Unity calls this every physics step while the overlap lasts, so Target repeats for as long
	/// as the source stays inside.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		// The checks are independent, so an object that matches several enabled flags calls Target
		// more than once in the same step.
		if (hearMovingCar == true && other.transform.gameObject.GetComponent("Car") && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("Car"), "rb"), "velocity"), "magnitude"), 50)))
		{
			UnityRuntimeServices.Invoke(enemy.GetComponent("Enemy"), "Target", new object[] {
				other.transform.gameObject}, typeof(MonoBehaviour));
		}
		if (hearCyborg == true && other.transform.gameObject.GetComponent("EnemyCyborg"))
		{
			UnityRuntimeServices.Invoke(enemy.GetComponent("Enemy"), "Target", new object[] {
				other.transform.gameObject}, typeof(MonoBehaviour));
		}
		if (hearEye == true && other.transform.gameObject.GetComponent("EnemyEye"))
		{
			UnityRuntimeServices.Invoke(enemy.GetComponent("Enemy"), "Target", new object[] {
				other.transform.gameObject}, typeof(MonoBehaviour));
		}
		if (hearFairy == true && other.transform.gameObject.GetComponent("EnemyFairy"))
		{
			UnityRuntimeServices.Invoke(enemy.GetComponent("Enemy"), "Target", new object[] {
				other.transform.gameObject}, typeof(MonoBehaviour));
		}
		if (hearSlime == true && other.transform.gameObject.GetComponent("EnemySlime"))
		{
			UnityRuntimeServices.Invoke(enemy.GetComponent("Enemy"), "Target", new object[] {
				other.transform.gameObject}, typeof(MonoBehaviour));
		}
	}
	
	public virtual void Main()
	{
	}
}
