/*
 * Reacts to objects entering its trigger. Tents, mushrooms and balloons are told to Explode,
 * tumbleweeds are told to Blow, and fairy or slime enemies are told to Die, each through a method
 * call by name.
 */
using System;

[Serializable]
public class DoomWind : UnityEngine.MonoBehaviour
{
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.transform.gameObject.GetComponent("Tent"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Tent"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Mushroom"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Mushroom"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Balloon"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Balloon"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Tumbleweed"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Tumbleweed"), "Blow", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		// The test looks for EnemyFairy, but Die is sent to the Enemy component on the same
		// object.
		if (other.transform.gameObject.GetComponent("EnemyFairy"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Enemy"), "Die", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		// The slime collider does not hold the Enemy itself. Its slime member is read,
		// GetComponent("Enemy") is called on it by name, and Die is invoked on the result.
		if (other.transform.gameObject.GetComponent("EnemySlimeCollider"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.Invoke(UnityScript.Lang.UnityRuntimeServices.GetProperty(other.transform.gameObject.GetComponent("EnemySlimeCollider"), "slime"), "GetComponent", new object[1]{
"Enemy"}, typeof(UnityEngine.MonoBehaviour)), "Die", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
	}
	public virtual void Main()
	{
	}
}
