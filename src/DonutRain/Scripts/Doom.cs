/*
 * Fires three lightning particle systems on independent random timers and wrecks whatever enters
 * its trigger. In each Update every timer counts down by frame time. When a timer runs out, it is
 * reset to 0.5 to 1 second, and its system is stopped, moved to a random world Z and played again.
 * OnTriggerEnter looks up components by name on the entering object and calls Die or Explode on
 * them by name, or destroys the object outright for Bug.
 */
using System;

[Serializable]
public class Doom : UnityEngine.MonoBehaviour
{
	public UnityEngine.ParticleSystem lightning1;
	public UnityEngine.ParticleSystem lightning2;
	public UnityEngine.ParticleSystem lightning3;
	public UnityEngine.Transform lightningTrans1;
	public UnityEngine.Transform lightningTrans2;
	public UnityEngine.Transform lightningTrans3;
	/// <summary>
	/// Timers start at one second, so the first strikes come about one second after the object
	/// becomes active.
	/// </summary>
	private float lightningTimer1 = 1f;
	private float lightningTimer2 = 1f;
	private float lightningTimer3 = 1f;
	public virtual void Update()
	{
		// A timer that has reached zero or gone below it fires on this frame. Any overshoot is
		// dropped when the timer is reset.
		if (lightningTimer1 > 0)
		{
			lightningTimer1 -= UnityEngine.Time.deltaTime;
		}
		else
		{
			lightningTimer1 = UnityEngine.Random.Range(0.5f, 1f);
			// Stopping and then playing restarts the system, so each strike begins anew at the new
			// position.
			if (lightning1.isPlaying == true)
			{
				lightning1.Stop();
			}
			// The integer Range excludes its maximum, so Z falls between -2250 and 2249. X and Y
			// stay unchanged.
			int randomZ = UnityEngine.Random.Range(-2250, 2250);
			UnityEngine.Vector3 position = lightningTrans1.position;
			// Index 2 is z. Vector3 is a struct, so the changed copy has to be written back
			// through the position property.
			position[2] = randomZ;
			lightningTrans1.position = position;
			if (!lightning1.isPlaying)
			{
				lightning1.Play();
			}
		}
		// Same cycle for the second bolt, with its own timer.
		if (lightningTimer2 > 0)
		{
			lightningTimer2 -= UnityEngine.Time.deltaTime;
		}
		else
		{
			lightningTimer2 = UnityEngine.Random.Range(0.5f, 1f);
			if (lightning2.isPlaying == true)
			{
				lightning2.Stop();
			}
			int randomZ = UnityEngine.Random.Range(-2250, 2250);
			UnityEngine.Vector3 position = lightningTrans2.position;
			position[2] = randomZ;
			lightningTrans2.position = position;
			if (!lightning2.isPlaying)
			{
				lightning2.Play();
			}
		}
		// Same cycle for the third bolt.
		if (lightningTimer3 > 0)
		{
			lightningTimer3 -= UnityEngine.Time.deltaTime;
		}
		else
		{
			lightningTimer3 = UnityEngine.Random.Range(0.5f, 1f);
			if (lightning3.isPlaying == true)
			{
				lightning3.Stop();
			}
			int randomZ = UnityEngine.Random.Range(-2250, 2250);
			UnityEngine.Vector3 position = lightningTrans3.position;
			position[2] = randomZ;
			lightningTrans3.position = position;
			if (!lightning3.isPlaying)
			{
				lightning3.Play();
			}
		}
	}
	/// <summary>
	/// Each check is independent, so an object carrying several of these components gets every
	/// matching action.
	/// </summary>
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		// GetComponent by string returns null when the component is absent, and a Unity object
		// tests false when null.
		if (other.transform.gameObject.GetComponent("PlayerHealth"))
		{
			// The method is found by name at runtime, so a renamed method is only detected when
			// this line runs.
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("PlayerHealth"), "Die", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Enemy"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Enemy"), "Die", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Mine"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Mine"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Barrel"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Barrel"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Bomb"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Bomb"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Rocket"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Rocket"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Tent"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Tent"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Mushroom"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Mushroom"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		if (other.transform.gameObject.GetComponent("Tumbleweed"))
		{
			UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Tumbleweed"), "Explode", new object[0], typeof(UnityEngine.MonoBehaviour));
		}
		// Bug objects get no method call. Their whole GameObject is destroyed.
		if (other.transform.gameObject.GetComponent("Bug"))
		{
			UnityEngine.Object.Destroy(other.transform.gameObject);
		}
	}
	public virtual void Main()
	{
	}
}
