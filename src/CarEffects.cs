/*
 * Holds a car's two dust particle systems and six renderer objects. MakeVisible moves all six
 * objects to layer 0, Unity's Default layer.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CarEffects : MonoBehaviour
{
	public ParticleSystem dustBack;

	public ParticleSystem dustFront;

	public GameObject rend1;

	public GameObject rend2;

	public GameObject rend3;

	public GameObject rend4;

	public GameObject rend5;

	public GameObject rend6;

	public CarEffects()
	{
	}

	public virtual void MakeVisible()
	{
		rend1.layer = 0;
		rend2.layer = 0;
		rend3.layer = 0;
		rend4.layer = 0;
		rend5.layer = 0;
		rend6.layer = 0;
	}

	public virtual void Main()
	{
	}
}
