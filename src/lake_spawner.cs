/*
 * Scatters up to three copies of sunkenThingPrefab. Before each placement it spins
 * sunkenThingPivot to a random yaw and pushes sunkenThingPoint to a random local depth. The first
 * copy always spawns, and each later one only spawns if it lands more than 100 units from those
 * before it. Small lakes stop after two tries.
 */
using System;
using UnityEngine;

[Serializable]
public class LakeSpawner : MonoBehaviour
{
	public Transform trans;
	
	public Transform sunkenThingPivot;
	
	public Transform sunkenThingPoint;
	
	private Vector3 point1;
	
	private Vector3 point2;
	
	public GameObject sunkenThingPrefab;
	
	private int rando;
	
	public bool small;
	
	public virtual void Start()
	{
		sunkenThingPivot.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
		Vector3 pointPosition1 = sunkenThingPoint.localPosition;
		pointPosition1.z = UnityEngine.Random.Range(0f, 0.4f);
		sunkenThingPoint.localPosition = pointPosition1;
		GameObject item1 = GameObject.Instantiate(sunkenThingPrefab, sunkenThingPoint.position, sunkenThingPoint.rotation);
		item1.transform.parent = trans.parent;
		point1 = sunkenThingPoint.position;
		sunkenThingPivot.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
		Vector3 pointPosition2 = sunkenThingPoint.localPosition;
		pointPosition2.z = UnityEngine.Random.Range(0f, 0.4f);
		sunkenThingPoint.localPosition = pointPosition2;
		// When the second spot is too close, point2 falls back to point1, so the third check below
		// still compares against a real position.
		if (Vector3.Distance(sunkenThingPoint.position, point1) > 100)
		{
			GameObject item2 = GameObject.Instantiate(sunkenThingPrefab, sunkenThingPoint.position, sunkenThingPoint.rotation);
			item2.transform.parent = trans.parent;
			point2 = sunkenThingPoint.position;
		}
		else
		{
			point2 = point1;
		}
		if (small != true)
		{
			sunkenThingPivot.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
			Vector3 pointPosition3 = sunkenThingPoint.localPosition;
			pointPosition3.z = UnityEngine.Random.Range(0f, 0.4f);
			sunkenThingPoint.localPosition = pointPosition3;
			// Returning here skips only the third copy; the earlier copies are already placed.
			if (Vector3.Distance(sunkenThingPoint.position, point1) <= 100 || Vector3.Distance(sunkenThingPoint.position, point2) <= 100)
			{
				return;
			}
			GameObject item3 = GameObject.Instantiate(sunkenThingPrefab, sunkenThingPoint.position, sunkenThingPoint.rotation);
			item3.transform.parent = trans.parent;
		}
	}
	
	public virtual void Main()
	{
	}
}
