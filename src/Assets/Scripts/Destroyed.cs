/*
 * At start, pushes each listed Rigidbody away from explosionPoint, upward and in a random
 * direction, using velocity changes; the outward speed grows with each body's distance from the
 * point.
 */
using UnityEngine;

[System.Serializable]
public class Destroyed : MonoBehaviour
{
	public Transform explosionPoint;
	public Rigidbody[] rb;

	public float forceOutward=10f;
	public float forceUpward=15f;
	public float forceRandom=5f;
	public float torqueRandom=10f;

	public bool windmill;

	void Start ()
	{
		for (int i = 0; i<rb.Length; i++) {
			rb [i].AddForce ((rb [i].transform.position - explosionPoint.position) * forceOutward, ForceMode.VelocityChange);
			rb [i].AddForce (Vector3.up * forceUpward, ForceMode.VelocityChange);
			rb [i].AddForce (Random.onUnitSphere * forceRandom, ForceMode.VelocityChange);
			
			// With windmill set, the first body gets a very large spin about the world Z axis
			// instead of a random one.
			if (windmill==true && i==0)
				rb [i].AddTorque (Vector3.forward*600000, ForceMode.VelocityChange);
			else
				rb [i].AddTorque (Random.onUnitSphere * torqueRandom, ForceMode.VelocityChange);
		}
	}
}
