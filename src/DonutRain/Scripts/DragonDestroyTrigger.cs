/*
 * Sits on a trigger and wrecks the object in parentObject when a dragon enters it. A dragon is
 * recognized only by its exact transform name. Each component check then runs independently, so
 * every matching handler fires: PlayerHealth and Enemy get Die, Item destroys the parent directly,
 * and every other listed type gets Explode by name.
 */
using System;

[Serializable]
public class DragonDestroyTrigger : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The object acted on, which may differ from this trigger's own object. It must be assigned,
	/// or the checks below fail.
	/// </summary>
	public UnityEngine.GameObject parentObject;
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		// Names are compared exactly and case-sensitively. The "(Clone)" form matches copies that
		// Unity instantiates from the EnemyDragon prefab.
		if (other.transform.name == "DragonCollider" || other.transform.name == "EnemyDragon" || other.transform.name == "EnemyDragon(Clone)")
		{
			if (parentObject.GetComponent("PlayerHealth"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("PlayerHealth"), "Die", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			// Object.Destroy takes effect only after the current frame's update, so the checks
			// after this one still see parentObject's components and can still fire.
			if (parentObject.GetComponent("Item"))
			{
				UnityEngine.Object.Destroy(parentObject);
			}
			if (parentObject.GetComponent("Enemy"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Enemy"), "Die", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Mushroom"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Mushroom"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Mine"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Mine"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Barrel"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Barrel"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Tent"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Tent"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Car"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Car"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("CrashedCar"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("CrashedCar"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("TreeScript"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("TreeScript"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Ufo"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Ufo"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Billboard"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Billboard"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Windmill"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Windmill"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			if (parentObject.GetComponent("Balloon"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Balloon"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
			// Explode on Destructible spawns debris, plays its distance-scaled sound and destroys
			// its own GameObject.
			if (parentObject.GetComponent("Destructible"))
			{
				UnityScript.Lang.UnityRuntimeServices.Invoke(parentObject.GetComponent("Destructible"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
			}
		}
	}
	public virtual void Main()
	{
	}
}
