/*
 * Spawns one object at its own transform on Start and parents it to its own parent. When spawnCd
 * is set it has a 1-in-11 chance to spawn cdPrefab instead. Otherwise it spawns the first prefab
 * or a random one, optionally only if all four corners stand over ground.
 */
using System;
using UnityEngine;

[Serializable]
public class Spawner : MonoBehaviour
{
	public Transform trans;

	public GameObject[] prefabs;
	GameObject spawnPrefab;

	public GameObject cdPrefab;
	public GameObject umbrella;

	public bool spawnCd;
	bool spawnCdConfirm;

	public bool spawnRandom;

	public bool checkCorners;
	public Transform corner1;
	public Transform corner2;
	public Transform corner3;
	public Transform corner4;

	bool check1;
	bool check2;
	bool check3;
	bool check4;
	RaycastHit hit;
	public LayerMask rayMask;

    // Start is called before the first frame update
    public virtual void Start()
    {
		// Random.Range with ints excludes the maximum, so it returns 0–10 and the CD is chosen 1
		// time in 11.
		if(spawnCd == true && UnityEngine.Random.Range(0, 11) == 0)
			spawnCdConfirm = true;

		GameObject spawningObject;
		if(spawnCdConfirm == true)
		{
			spawningObject = Instantiate(cdPrefab, trans.position, trans.rotation);
			spawningObject.transform.parent = trans.parent;
		}
		else
		{
			if(spawnRandom == true)
				spawnPrefab = prefabs[UnityEngine.Random.Range(0, prefabs.Length)];
			else
				spawnPrefab = prefabs[0];

			if(checkCorners == true)
			{
				// Each corner casts straight down up to 1000 units on rayMask and passes only if
				// the first hit is named "Ground"; one failed corner means nothing spawns.
				if(Physics.Raycast(corner1.position, -Vector3.up, out hit, 1000, rayMask) && hit.transform.name == "Ground")
					check1 = true;
				if(Physics.Raycast(corner2.position, -Vector3.up, out hit, 1000, rayMask) && hit.transform.name == "Ground")
					check2 = true;
				if(Physics.Raycast(corner3.position, -Vector3.up, out hit, 1000, rayMask) && hit.transform.name == "Ground")
					check3 = true;
				if(Physics.Raycast(corner4.position, -Vector3.up, out hit, 1000, rayMask) && hit.transform.name == "Ground")
					check4 = true;

				// The umbrella is shown whenever corner checking is on, whether or not the spawn
				// passes.
				if(umbrella != null)
					umbrella.SetActive(true);
			}

			if(checkCorners == false || (check1 == true && check2 == true && check3 == true && check4 == true))
			{
				spawningObject = Instantiate(spawnPrefab, trans.position, trans.rotation);
				spawningObject.transform.parent = trans.parent;
			}
		}
    }
}
