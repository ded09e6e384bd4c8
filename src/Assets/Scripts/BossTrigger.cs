/*
 * Sets nearBoss on a player's PlayerHealth when their collider enters this trigger and clears it
 * when it leaves; other colliders are ignored.
 */
using System;

[Serializable]
public class BossTrigger : UnityEngine.MonoBehaviour
{
	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.transform.gameObject.GetComponent<PlayerHealth>())
		{
			other.transform.gameObject.GetComponent<PlayerHealth>().nearBoss = true;
		}
	}

	public virtual void OnTriggerExit(UnityEngine.Collider other)
	{
		if (other.transform.gameObject.GetComponent<PlayerHealth>())
		{
			other.transform.gameObject.GetComponent<PlayerHealth>().nearBoss = false;
		}
	}
}
