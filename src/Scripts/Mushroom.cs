/*
 * A mushroom that keeps its own copy of the day/night clock. CheckTime copies time, timer and both
 * phase lengths from the DayNight component on Canvas, and Update counts timer down and flips the
 * phase. At night a mushroom with fairy set replaces itself with a fairyPrefab instance. Explode
 * shows destruction effects and plays a sound scaled by the nearest player's distance.
 */
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.SerializableAttribute()]
public class Mushroom : MonoBehaviour
{
	public Transform trans;
	public Collider coll;
	public GameObject destroyParticles;
	public Transform destroyParticlesTrans;
	public GameObject destroyLight;
	private bool transforming;
	private GameObject dayNight;
	private string time = "day";
	private float timer = 1000f;
	private float dayLength;
	private float nightLength;
	public GameObject fairyPrefab;
	public bool fairy;
	public AudioClip audioDestroy;
	private AudioSource aud;
	private int audioDistance = 25;
	private float volumeMax = 0.15f;
	private GameObject manager;
	private Transform player1Trans;
	private Transform player2Trans;
	private Transform player3Trans;
	private float player1Distance = 1000f;
	private float player2Distance = 1000f;
	private float player3Distance = 1000f;
	private float nearestPlayerDistance = 1000f;
	private float vol;
	public virtual void CheckTime()
	{
		if (dayNight == null)
		{
			dayNight = GameObject.Find("Canvas");
		}
		time = (string)UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "time");
		timer = System.Convert.ToSingle(UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "timer"));
		// dayMinutes and nightMinutes are multiplied by 60 to get seconds, so 5 minutes gives a
		// 300 s phase.
		dayLength = System.Convert.ToSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "dayMinutes"), 60));
		nightLength = System.Convert.ToSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "nightMinutes"), 60));
	}
	public virtual void OnEnable()
	{
		// OnEnable runs before Start, and calling CheckTime here also resyncs the clock each time
		// the object is re-enabled.
		CheckTime();
	}
	public virtual void Start()
	{
CheckTime();
manager = GameObject.Find("Canvas");
player1Trans = (Transform)UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player1Trans");
player2Trans = (Transform)UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player2Trans");
player3Trans = (Transform)UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player3Trans");
aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
	}
	public virtual void Update()
	{
		GameObject newFairy;
		// When a phase ends, timer is refilled with the length of the phase being entered; a day
		// ending sets timer to nightLength.
		if (timer > 0)
		{
			timer -= Time.deltaTime;
		}
		else if (time == "day")
		{
			timer = nightLength;
			time = "night";
		}
		else if (time == "night")
		{
			timer = dayLength;
			time = "day";
		}
		if (fairy == true)
		{
			if (time == "night")
			{
				// The collider is turned off before the swap. The fairy spawns 4 units above,
				// takes the mushroom's parent and is flagged as transforming.
				coll.enabled = false;
				newFairy = Instantiate(fairyPrefab, new Vector3(trans.position.x, trans.position.y + 4, trans.position.z), trans.rotation);
				RuntimeServices.SetProperty(newFairy.GetComponent("EnemyFairy"), "transforming", true);
				newFairy.transform.parent = trans.parent;
				Destroy(gameObject);
			}
		}
	}
	public virtual void Explode()
	{
		if (time == "night")
		{
			destroyLight.SetActive(true);
		}
		destroyParticles.SetActive(true);
		// Detaching the particles keeps them alive after this object is destroyed.
		destroyParticlesTrans.parent = null;
		DestroyAudio();
		Destroy(gameObject);
	}
	public virtual void DestroyAudio()
	{
		player1Distance = Vector3.Distance(player1Trans.position, trans.position);
		player2Distance = Vector3.Distance(player2Trans.position, trans.position);
		player3Distance = Vector3.Distance(player3Trans.position, trans.position);
		// The three tests use <=, so ties still match and nearestPlayerDistance always ends as the
		// smallest distance.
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
		if (nearestPlayerDistance < audioDistance)
		{
			// Volume falls linearly from volumeMax at distance 0 to silence at 25 units: a player
			// 10 units away gives 0.15 * 15 / 25 = 0.09. The subtraction yields a float, so this
			// is not integer division.
			vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
		}
		else
		{
			vol = 0;
		}
		if (vol > 0)
		{
			aud.PlayOneShot(audioDestroy, vol);
		}
	}
}
