/*
 * Sets off the parent Bomb when an EnemyEye, EnemySlime, EnemyFairy or EnemyCyborg collider enters
 * this trigger, matching components by name.
 */
using System;

[Serializable]
public class BombTrigger : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject parentObject;

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.gameObject.GetComponent("EnemyEye") || other.gameObject.GetComponent("EnemySlime") || other.gameObject.GetComponent("EnemyFairy") || other.gameObject.GetComponent("EnemyCyborg"))
		{
			parentObject.GetComponent<Bomb>().Explode();
		}
	}
}
