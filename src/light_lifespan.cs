/*
 * Dims the light by fadeRate per second; for example, intensity 2 at rate 10 fades in about 0.2
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class LightLifespan : MonoBehaviour
{
	public Light lightLight;
	
	public int fadeRate = 10;
	
	public virtual void Update()
	{
		if (lightLight.intensity > 0)
		{
			lightLight.intensity = lightLight.intensity - fadeRate * Time.deltaTime;
		}
	}
	
	public virtual void Main()
	{
	}
}
