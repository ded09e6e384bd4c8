using System;

[Serializable]
public class BombTrigger : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject parentObject;

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if ((bool)other.gameObject.GetComponent("EnemyEye") || (bool)other.gameObject.GetComponent("EnemySlime") || (bool)other.gameObject.GetComponent("EnemyFairy") || (bool)other.gameObject.GetComponent("EnemyCyborg"))
		{
			parentObject.GetComponent<Bomb>().Explode();
		}
	}
}
