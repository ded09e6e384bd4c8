/*
 * Tells a Bomb or Tumbleweed entering the trigger to sink; if an object has both, only the Bomb's
 * Sink is called.
 */
using System;
using UnityEngine;

[Serializable]
public class SlimeTrigger : MonoBehaviour
{
	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.transform.gameObject.GetComponent("Bomb"))
			other.transform.gameObject.GetComponent<Bomb>().Sink();
		else if(other.transform.gameObject.GetComponent("Tumbleweed"))
			other.transform.gameObject.GetComponent<Tumbleweed>().Sink();
	}
}
