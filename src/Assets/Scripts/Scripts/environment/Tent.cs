/*
 * Runs a destructible tent. On Start it picks one of two looks and may spawn an item at each of
 * two points. ExplodeDelay starts a 0.25 s countdown in Update, after which Explode frees the
 * particles and item points, spawns an alert trigger, plays a sound scaled by the nearest player's
 * distance and destroys the tent.
 */
using System;
using UnityEngine;

[Serializable]
public class Tent : MonoBehaviour
{
	public bool preplaced;
	public Transform trans;
	public GameObject rend1;
	public GameObject rend2;
	public Transform itemPoint1;
	public Transform itemPoint2;
	public GameObject itemSpawner;
	int rando;
	public GameObject destroyParticles1;
	public Transform destroyParticlesTrans1;
	public GameObject destroyParticles2;
	public Transform destroyParticlesTrans2;
	GameObject destroyParticles;
	Transform destroyParticlesTrans;
	int spawnChance = 75;
	bool dying;
	float dyingTimer = 0.25f;

	public AudioClip audioDestroy;
	AudioSource aud;
	int audioDistance = 100;
	float volumeMax = 0.1f;
	GameObject manager;
	Transform player1Trans;
	Transform player2Trans;
	Transform player3Trans;
	float player1Distance = 1000;
	float player2Distance = 1000;
	float player3Distance = 1000;
	float nearestPlayerDistance = 1000;
	float vol;

	public GameObject alertTrigger;

    // Start is called before the first frame update
    public virtual void Start()
    {
		if(preplaced == false)
		{
			// Picks the model variant, together with the destruction particles that match it.
			rando = UnityEngine.Random.Range(0, 2);
			if(rando == 0)
			{
				rend1.SetActive(true);
				destroyParticles = destroyParticles1;
				destroyParticlesTrans = destroyParticlesTrans1;
			}
			else
			{
				rend2.SetActive(true);
				destroyParticles = destroyParticles2;
				destroyParticlesTrans = destroyParticlesTrans2;
			}

			// Each item point is moved to a random local x between -2.5 and 2.5; y and z stay the
			// same.
			itemPoint1.localPosition = new Vector3(UnityEngine.Random.Range(2.5f, -2.5f), itemPoint1.localPosition.y, itemPoint1.localPosition.z);
			itemPoint2.localPosition = new Vector3(UnityEngine.Random.Range(2.5f, -2.5f), itemPoint2.localPosition.y, itemPoint2.localPosition.z);

			// The integer range gives 1–100, so each point independently spawns an item 75 times
			// in 100.
			rando = UnityEngine.Random.Range(1, 101);
			if(rando <= spawnChance)
			{
				GameObject spawningItem = Instantiate(itemSpawner, itemPoint1.position, itemPoint1.rotation) as GameObject;
				spawningItem.transform.parent = itemPoint1;
			}
			
			rando = UnityEngine.Random.Range(1, 101);
			if(rando <= spawnChance)
			{
				GameObject spawningItem = Instantiate(itemSpawner, itemPoint2.position, itemPoint2.rotation) as GameObject;
				spawningItem.transform.parent = itemPoint2;
			}
		}
		else
		{
			// Preplaced tents keep their authored look and items and always use the second
			// particle set.
			destroyParticles = destroyParticles2;
			destroyParticlesTrans = destroyParticlesTrans2;
		}

		manager = GameObject.Find("Canvas");
		player1Trans = manager.GetComponent<Manager>().player1Trans;
		player2Trans = manager.GetComponent<Manager>().player2Trans;
		player3Trans = manager.GetComponent<Manager>().player3Trans;

		// The sound is played through the shared AudioManager's AudioSource rather than one on the
		// tent.
		aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    public virtual void Update()
    {
		if(dying == true)
		{
			if(dyingTimer > 0)
				dyingTimer -= Time.deltaTime;
			else
				Explode();
		}
    }

	/// <summary>
	/// Defers the explosion: Update counts dyingTimer down from 0.25 s and then calls Explode.
	/// </summary>
	public virtual void ExplodeDelay()
	{
		dying = true;
	}

	public virtual void Explode()
	{
		destroyParticles.SetActive(true);

		// Detaching the particles and re-parenting both item points to the tent's parent keeps
		// them and any spawned items alive after this object is destroyed.
		destroyParticlesTrans.parent = null;
		itemPoint1.parent = null;
		itemPoint1.parent = trans.parent;
		itemPoint2.parent = null;
		itemPoint2.parent = trans.parent;

		Instantiate(alertTrigger, trans.position, trans.rotation);

		DestroyAudio();

		Destroy(this.gameObject);
	}

	/// <summary>
	/// Uses the shortest of the three player distances; on ties the later check simply reassigns
	/// the same value.
	/// </summary>
	public virtual void DestroyAudio()
	{
		player1Distance = Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = Vector3.Distance(player3Trans.position, trans.position);
		//Calculates which of the 3 players is closest
		if(player1Distance <= player2Distance && player1Distance <= player3Distance)
			nearestPlayerDistance = player1Distance;
		if(player2Distance <= player1Distance && player2Distance <= player3Distance)
			nearestPlayerDistance = player2Distance;
		if(player3Distance <= player1Distance && player3Distance <= player2Distance)
			nearestPlayerDistance = player3Distance;

		// Volume falls off linearly: at 25 units it is 0.1 × (75 / 100) = 0.075, and at 100 units
		// or more nothing is played.
		if(nearestPlayerDistance < audioDistance)
			vol = volumeMax * ((audioDistance-nearestPlayerDistance)/audioDistance);
		else
			vol = 0;

		if(vol > 0)
			aud.PlayOneShot(audioDestroy, vol);
	}
}
