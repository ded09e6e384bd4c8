/*
 * Shows a randomly picked picture on a billboard and swaps its day and night versions on a
 * countdown copied from the DayNight component on the Canvas object. Start copies that clock and
 * the three player transforms. Update runs the clock while the instructions object is hidden.
 * Explode swaps the billboard for a debris prefab with the same materials, plays a sound scaled by
 * distance and destroys this object. A Billboard flagged destroyed skips the clock and gets its
 * materials from Explode.
 */
using System;

[Serializable]
public class Billboard : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform trans;

	public UnityEngine.GameObject rendDay;

	public UnityEngine.GameObject rendNight;

	private UnityEngine.Transform player1Trans;

	private UnityEngine.Transform player2Trans;

	private UnityEngine.Transform player3Trans;

	private UnityEngine.GameObject dayNight;

	public string time = "day";

	public float timer = 300f;

	public float dayLength;

	public float nightLength;

	private int rando;

	public UnityEngine.Renderer imageDay1;

	public UnityEngine.Renderer imageDay2;

	public UnityEngine.Renderer imageNight1;

	public UnityEngine.Renderer imageNight2;

	public UnityEngine.Material[] imagesDay;

	public UnityEngine.Material[] imagesNight;

	public UnityEngine.GameObject destroyPrefab;

	public bool destroyed;

	private bool dead;

	public UnityEngine.AudioClip audioDestroy;

	private UnityEngine.AudioSource aud;

	private int audioDistance = 100;

	private float volumeMax = 0.1f;

	private UnityEngine.GameObject manager;

	private float player1Distance = 1000f;

	private float player2Distance = 1000f;

	private float player3Distance = 1000f;

	private float nearestPlayerDistance = 1000f;

	private float vol;

	private UnityEngine.GameObject instructions;

	public virtual void Start()
	{
		dayNight = UnityEngine.GameObject.Find("Canvas");
		instructions = dayNight.GetComponent<DayNight>().instructions;
		time = dayNight.GetComponent<DayNight>().time;
		// Only an intact billboard syncs the clock and picks a picture. The same random index
		// reads both arrays, so imagesNight needs at least as many entries as imagesDay.
		if (!destroyed)
		{
			timer = dayNight.GetComponent<DayNight>().timer;
			dayLength = dayNight.GetComponent<DayNight>().dayLength;
			nightLength = dayNight.GetComponent<DayNight>().nightLength;
			rando = UnityEngine.Random.Range(0, imagesDay.Length);
			imageDay1.material = imagesDay[rando];
			imageDay2.material = imagesDay[rando];
			imageNight1.material = imagesNight[rando];
			imageNight2.material = imagesNight[rando];
		}
		if (time == "night")
		{
			rendNight.SetActive(true);
			rendDay.SetActive(false);
		}
		manager = UnityEngine.GameObject.Find("Canvas");
		player1Trans = manager.GetComponent<Manager>().player1Trans;
		player2Trans = manager.GetComponent<Manager>().player2Trans;
		player3Trans = manager.GetComponent<Manager>().player3Trans;
		aud = UnityEngine.GameObject.Find("AudioManager").GetComponent<UnityEngine.AudioSource>();
	}

	public virtual void Update()
	{
		// The clock pauses while the instructions are showing. When timer runs out, the phase
		// flips and timer reloads with the other phase's length; the flip lands on the frame after
		// timer crosses zero.
		if (!instructions.activeSelf && !destroyed)
		{
			if (timer > 0)
			{
				timer -= UnityEngine.Time.deltaTime;
			}
			else if (time == "day")
			{
				timer = nightLength;
				time = "night";
				rendNight.SetActive(true);
				rendDay.SetActive(false);
			}
			else if (time == "night")
			{
				timer = dayLength;
				time = "day";
				rendDay.SetActive(true);
				rendNight.SetActive(false);
			}
		}
	}

	public virtual void Explode()
	{
		// The dead flag makes repeated calls do nothing, so only one debris object and one sound
		// result.
		if (!dead)
		{
			dead = true;
			UnityEngine.GameObject debris = UnityEngine.Object.Instantiate(destroyPrefab, trans.position, trans.rotation);
			// Copying the materials keeps the debris showing the same picture; destroyPrefab must
			// carry a Billboard with all four renderers set.
			debris.GetComponent<Billboard>().imageDay1.material = imageDay1.material;
			debris.GetComponent<Billboard>().imageDay2.material = imageDay2.material;
			debris.GetComponent<Billboard>().imageNight1.material = imageNight1.material;
			debris.GetComponent<Billboard>().imageNight2.material = imageNight2.material;
			debris.transform.parent = trans.parent;
			DestroyAudio();
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void DestroyAudio()
	{
		player1Distance = UnityEngine.Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = UnityEngine.Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = UnityEngine.Vector3.Distance(player3Trans.position, trans.position);
		// Picks the smallest of the three distances; on a tie several branches run, but they
		// assign the same value.
		if (player1Distance <= player2Distance && player1Distance <= player3Distance)
		{
			nearestPlayerDistance = player1Distance;
		}
		if (player2Distance <= player1Distance && player2Distance <= player3Distance)
		{
			nearestPlayerDistance = player2Distance;
		}
		if (player3Distance <= player1Distance && player3Distance <= player2Distance)
		{
			nearestPlayerDistance = player3Distance;
		}
		// Volume falls linearly from volumeMax at distance 0 to zero at audioDistance: at 40 units
		// it is 0.1 * (100 - 40) / 100 = 0.06, and at 100 or more no sound plays.
		if (!(nearestPlayerDistance >= audioDistance))
		{
			vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
		}
		else
		{
			vol = 0;
		}
		if (!(vol <= 0))
		{
			aud.PlayOneShot(audioDestroy, vol);
		}
	}
}
