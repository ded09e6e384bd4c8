/*
 * Switches a lamp between its normal and broken looks by toggling child objects, and uses the full
 * light set instead of the low one when shadows are enabled.
 */
using System;
using UnityEngine;

[Serializable]
public class Lamp : MonoBehaviour
{
	public GameObject lightRendDefault;
	
	public GameObject lightRendBroken;
	
	public GameObject lightShadeDefault;
	
	public GameObject lightShadeBroken;
	
	public GameObject lights;
	
	public GameObject lightsLow;
	
	public GameObject darkRendDefault;
	
	public GameObject darkRendBroken;
	
	private bool broken;
	
	public virtual void Start()
	{
		// ShadowQuality defaults to 2 when unset, so the full lights are used unless the stored
		// value is 0 or below.
		if (PlayerPrefs.GetInt("ShadowQuality", 2) > 0)
		{
			lightsLow.SetActive(false);
			lights.SetActive(true);
		}
	}
	
	public virtual void Break()
	{
		if (broken == false)
		{
			broken = true;
			lights.SetActive(false);
			lightsLow.SetActive(false);
			lightRendBroken.SetActive(true);
			lightRendDefault.SetActive(false);
			lightShadeBroken.SetActive(true);
			lightShadeDefault.SetActive(false);
			darkRendBroken.SetActive(true);
			darkRendDefault.SetActive(false);
		}
	}
	
	public virtual void Main()
	{
	}
}
