/*
 * Only holds inspector-set references to detail colliders and a car trigger object; it runs no
 * logic.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CarDetail : MonoBehaviour
{
	public Collider[] detailsColl;

	public GameObject carTrigger;

	public CarDetail()
	{
	}

	public virtual void Main()
	{
	}
}
