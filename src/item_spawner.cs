/*
 * Decides once at start whether to spawn anything, then places one object at a random offset or a
 * random spawn point and parents it beside the spawner. A rare roll swaps the chosen prefab for
 * cdPrefab. Otherwise a few prefabs, recognised by their clone name, get a fixed height or keep
 * their rotation, and the rest get a random yaw.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class ItemSpawner : MonoBehaviour
{
	public Transform trans;
	
	public float spawnRangeX;
	
	public float spawnRangeZ;
	
	public Transform[] spawnPoints;
	
	public bool useRange;
	
	public bool usePoints;
	
	public int spawnChance = 25;
	
	private int rando;
	
	private Transform randomPoint;
	
	public GameObject[] prefabs;
	
	public bool spawnCd;
	
	private bool spawnCdConfirm;
	
	public GameObject cdPrefab;
	
	public virtual void Start()
	{
		// Integer Range excludes the upper bound, so this rolls 1 to 100; with spawnChance 25,
		// only rolls 1 to 25 spawn, a 25% chance.
		rando = UnityEngine.Random.Range(1, 101);
		if (rando <= spawnChance)
		{
			rando = UnityEngine.Random.Range(0, prefabs.Length);
			// useRange wins over usePoints when both are set; with neither set, the spawner's own
			// position is used.
			if (useRange == true)
			{
				trans.localPosition = new Vector3(trans.localPosition.x + UnityEngine.Random.Range(spawnRangeX, -spawnRangeX), trans.localPosition.y, trans.localPosition.z + UnityEngine.Random.Range(spawnRangeZ, -spawnRangeZ));
			}
			else
			{
				if (usePoints == true)
				{
					randomPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
					trans.localPosition = randomPoint.localPosition;
					trans.localRotation = randomPoint.localRotation;
				}
			}
			// Range(0, 5) yields 0 to 4, so this is a one-in-five chance when spawnCd is on.
			if (spawnCd == true && UnityEngine.Random.Range(0, 5) == 0)
			{
				spawnCdConfirm = true;
			}
			GameObject item;
			if (spawnCdConfirm == true)
			{
				item = GameObject.Instantiate(cdPrefab, trans.position, trans.rotation);
			}
			else
			{
				item = GameObject.Instantiate(prefabs[rando], trans.position, trans.rotation);
				// Instantiate appends "(Clone)" to the prefab name, and these name checks depend
				// on it.
				if (item.transform.name == "Soul(Clone)")
				{
					RuntimeServices.SetProperty(item.gameObject.GetComponent("Item"), "randomizeRotation", false);
				}
				else
				{
					if (item.transform.name == "EnemyEye(Clone)")
					{
						Vector3 eyePosition = item.transform.position;
						eyePosition.y = 4.2f;
						item.transform.position = eyePosition;
					}
					else
					{
						if (item.transform.name == "EnemySlime1(Clone)")
						{
							Vector3 slimePosition = item.transform.position;
							slimePosition.y = 0.7f;
							item.transform.position = slimePosition;
						}
						else
						{
							if (item.transform.name != "VendingMachine(Clone)")
							{
								item.transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
							}
						}
					}
				}
			}
			item.transform.parent = trans.parent;
		}
	}
	
	public virtual void Main()
	{
	}
}
