/*
 * Gives a rolling object three responses: a rightward push that weakens with each call, a removal
 * that leaves its particle effect behind, and a slowed, non-colliding sink.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class Tumbleweed : MonoBehaviour
{
	public Rigidbody rb;
	public Collider coll;
	public GameObject destroyParticles;
	public Transform destroyParticlesTrans;
	private int blowForce;

	public virtual void Blow()
	{
		rb.AddForce(Vector3.right * blowForce, ForceMode.VelocityChange);
		// Each Blow steps the push down by 10, from 50 through 40, 30 and 20, then stays at 10 for
		// every later call.
		if (blowForce == 50) blowForce = 40;
		else if (blowForce == 40) blowForce = 30;
		else if (blowForce == 30) blowForce = 20;
		else if (blowForce == 20) blowForce = 10;
	}
	public virtual void Explode()
	{
		destroyParticles.SetActive(true);
		destroyParticlesTrans.parent = null;
		UnityEngine.Object.Destroy(gameObject);
	}
	public virtual void Sink()
	{
		coll.enabled = false;
		rb.angularVelocity = Vector3.zero;
		rb.velocity = new Vector3(rb.velocity.x, rb.velocity.y * 0.1f, rb.velocity.z);
		rb.drag = 10;
	}

	public Tumbleweed() => blowForce = 50;
}
