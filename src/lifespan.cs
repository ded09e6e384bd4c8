/*
 * Destroys its object once lifespan seconds of frame time have counted down to zero.
 */
using System;
using UnityEngine;

[Serializable]
public class Lifespan : MonoBehaviour
{
	public float lifespan = 1;
	
	public virtual void Update()
	{
		if (lifespan > 0)
		{
			lifespan -= Time.deltaTime;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
}
