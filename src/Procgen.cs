/*
 * Fills a tile or sea area with randomly placed objects once, on start. A "tile" id first gets one
 * random ground piece. Then three prefab groups are walked, and each entry's prefab, attempt count
 * and percentage chance are copied into shared fields that Spawn reads. Spawn drops a downward ray
 * from a random point 500 units up and places objects only on accepted surfaces, parenting each
 * one under trans.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Procgen : MonoBehaviour
{
	public string id;

	public Transform trans;

	public Transform spawner;

	private RaycastHit hit;

	public int spawnRange;

	private int rando;

	public GameObject[] prefabs1;

	public int[] amounts1;

	public int[] probabilities1;

	public GameObject[] prefabs2;

	public int[] amounts2;

	public int[] probabilities2;

	public GameObject[] prefabs3;

	public int[] amounts3;

	public int[] probabilities3;

	private GameObject spawnPrefab;

	private int amount;

	private int probability;

	public LayerMask rayMask;

	public GameObject[] groundPrefabs;

	public virtual void Start()
	{
		if (id == "tile")
		{
			// Integer Range excludes the upper bound, so this picks index 0 to 11 and
			// groundPrefabs needs at least twelve entries.
			rando = UnityEngine.Random.Range(0, 12);
			GameObject ground = UnityEngine.Object.Instantiate(groundPrefabs[rando], trans.position, trans.rotation);
			ground.transform.parent = trans;
		}

		if (prefabs1.Length > 0)
		{
			int i = 0;
			while (i < prefabs1.Length)
			{
				// The amounts and probabilities arrays must be at least as long as the prefab
				// array; these fields carry the inputs Spawn reads.
				spawnPrefab = prefabs1[i];
				amount = amounts1[i];
				probability = probabilities1[i];
				if (amount > 0)
					Spawn();
				i++;
			}
		}

		if (prefabs2.Length > 0)
		{
			int j = 0;
			while (j < prefabs2.Length)
			{
				spawnPrefab = prefabs2[j];
				amount = amounts2[j];
				probability = probabilities2[j];
				if (amount > 0)
					Spawn();
				j++;
			}
		}

		if (prefabs3.Length > 0)
		{
			int k = 0;
			while (k < prefabs3.Length)
			{
				spawnPrefab = prefabs3[k];
				amount = amounts3[k];
				probability = probabilities3[k];
				if (amount > 0)
					Spawn();
				k++;
			}
		}
	}

	public virtual void Spawn()
	{
		int i = 1;
		while (i <= amount)
		{
			// Each attempt rolls 1 to 100 and succeeds when the roll is at most probability, so 30
			// gives roughly a 30% chance, 100 succeeds every time and 0 never does.
			rando = UnityEngine.Random.Range(1, 101);
			if (rando <= probability)
			{
				if (id == "sea")
					spawner.position
						= new Vector3(trans.position.x + UnityEngine.Random.Range(-spawnRange, spawnRange), 500, trans.position.z + UnityEngine.Random.Range(-spawnRange * 0.5f, spawnRange * 0.5f)
					);
				else if (spawnPrefab.transform.name == "Lake")
					spawner.position
						= new Vector3(trans.position.x + UnityEngine.Random.Range(-spawnRange, spawnRange) * 0.625f, 500, trans.position.z + UnityEngine.Random.Range(-spawnRange, spawnRange) * 0.625f
					);
				else
					spawner.position
						= new Vector3(trans.position.x + UnityEngine.Random.Range(-spawnRange, spawnRange), 500, trans.position.z + UnityEngine.Random.Range(-spawnRange, spawnRange)
					);

				if (UnityEngine.Physics.Raycast(spawner.position, -UnityEngine.Vector3.up, out hit, 1000, rayMask))
				{
					// && binds before ||, so a hit named Ground is accepted for any id and
					// SeaCollider only for sea; the ray starts 500 up with length 1000, so it
					// reaches down to -500.
					if (hit.transform.name == "Ground" || id == "sea" && hit.transform.name == "SeaCollider")
					{
						GameObject spawnObj = UnityEngine.Object.Instantiate(spawnPrefab, hit.point, UnityEngine.Quaternion.Euler(new Vector3(0f, UnityEngine.Random.Range(0, 360), 0f)));
						if (spawnObj.gameObject.GetComponent("EnemyEye") || spawnObj.gameObject.GetComponent("EnemyFairy") || spawnObj.gameObject.GetComponent("Car"))
						{
							Vector3 position = spawnObj.transform.position;
							position.y = 4;
							spawnObj.transform.position = position;
						}
						else if (spawnObj.gameObject.GetComponent("EnemySlime"))
						{
							Vector3 position = spawnObj.transform.position;
							position.y = 0.5f;
							spawnObj.transform.position = position;
						}
						spawnObj.transform.parent = trans;
					}
				}
			}
			i++;
		}
	}
}
