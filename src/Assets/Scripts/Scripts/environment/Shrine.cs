/*
 * Runs a shrine that keeps its own day/night countdown, copied from the Canvas's DayNight
 * component at Start. While any of the three players is within fxDistance, it lights the fire. At
 * night, once nightDelay has passed and the shrine is at least 625 units ahead of Doom on x, it
 * also grows a forcefield and turns on the flames, lights and audio. A separate check, with a near
 * and a far range, raises or sinks a boss and swings its arms. Its trigger collider sets a
 * player's shrineMultiplier to 0 while inside and back to 1 on leaving.
 */
using System;
using UnityEngine;

[Serializable]
public class Shrine : MonoBehaviour
{
	public Transform trans;
	public GameObject fire;
	/// <summary>
	/// Indices 0–7 of fireLight and fireFlames belong to the shrine fire and 8–11 to the boss, so
	/// both arrays need at least 12 entries. Only the first index of each group is checked before
	/// the whole group is switched.
	/// </summary>
	public GameObject[] fireLight;
	public ParticleSystem[] fireFlames;
	Transform player1Trans;
	Transform player2Trans;
	Transform player3Trans;
	/// <summary>
	/// Truncated to whole units each frame; 2500 starts them outside fxDistance until the first
	/// Update.
	/// </summary>
	int player1Distance = 2500;
	int player2Distance = 2500;
	int player3Distance = 2500;
	Transform doom;
	int fxDistance = 1500;

	public GameObject boss;
	public Transform bossTrans;
	bool summonBoss;
	float bossSpeed = 6.25f;
	/// <summary>
	/// A player within this range can summon the boss; the boss is released only when every player
	/// is beyond twice this (125).
	/// </summary>
	float bossDistance = 62.5f;
	public Transform bossArmL;
	public Transform bossArmR;
	public Transform refArmL1;
	public Transform refArmL2;
	public Transform refArmR1;
	public Transform refArmR2;
	/// <summary>
	/// Passed to Vector3.RotateTowards as the maximum radians turned per frame once scaled by
	/// deltaTime, so about 0.5 rad per second.
	/// </summary>
	float limbSpeed = 0.5f;

	GameObject dayNight;
	GameObject instructions;
	string time = "day";
	/// <summary>
	/// Overwritten in Start with the DayNight timer, so the Inspector value only matters before
	/// Start runs.
	/// </summary>
	public float timer = 300.0f;
	float dayLength;
	float nightLength;
	/// <summary>
	/// Seconds into the night before the forcefield and boss may appear.
	/// </summary>
	float nightDelay = 5;

	public GameObject forcefield;
	public Transform forcefieldTrans;
	public Collider forcefieldColl;
	float forcefieldSpeed = 1.0f;

	public GameObject smallForcefield;

	public GameObject trackerTrigger;
	float trackerTriggerTimer = 5.0f;

	public GameObject shrineAudio;

    // Start is called before the first frame update
    public virtual void Start()
    {
		// Needs a "Canvas" object carrying DayNight and Manager, and an object named "Doom". The
		// clock values are copied once and then advanced locally in Update.
		dayNight = GameObject.Find("Canvas");
		instructions = dayNight.GetComponent<DayNight>().instructions;
		time = dayNight.GetComponent<DayNight>().time;
		timer = dayNight.GetComponent<DayNight>().timer;
		dayLength = dayNight.GetComponent<DayNight>().dayLength;
		nightLength = dayNight.GetComponent<DayNight>().nightLength;

		player1Trans = GameObject.Find("Canvas").GetComponent<Manager>().player1Trans;
		player2Trans = GameObject.Find("Canvas").GetComponent<Manager>().player2Trans;
		player3Trans = GameObject.Find("Canvas").GetComponent<Manager>().player3Trans;
		// Lets every player pass through the forcefield while other colliders are still blocked by
		// it.
		Physics.IgnoreCollision(player1Trans.GetComponent<Collider>(), forcefieldColl);
		Physics.IgnoreCollision(player2Trans.GetComponent<Collider>(), forcefieldColl);
		Physics.IgnoreCollision(player3Trans.GetComponent<Collider>(), forcefieldColl);
		doom = GameObject.Find("Doom").transform;
    }

    // Update is called once per frame
    public virtual void Update()
    {
		// Everything, including both timers, pauses while the instructions object is shown.
		if(instructions.activeSelf == false)
		{
			// After an initial 5 s wait, the tracker trigger is on for 0.1 s and then off for 2.9
			// s, repeating every 3 s.
			if(trackerTriggerTimer > 0)
				trackerTriggerTimer -= Time.deltaTime;
			else
			{
				if(trackerTrigger.activeSelf == false)
				{
					trackerTriggerTimer = 0.1f;
					trackerTrigger.SetActive(true);
				}
				else
				{
					trackerTriggerTimer = 2.9f;
					trackerTrigger.SetActive(false);
				}
			}

			// When the countdown reaches zero it reloads with the length of the next phase and
			// flips the phase string.
			if(timer > 0)
				timer -= Time.deltaTime;
			else
			{
				if(time == "day")
				{
					timer = nightLength;
					time = "night";
				}
				else if(time == "night")
				{
					timer = dayLength;
					time = "day";
				}
			}

			player1Distance = (int)Vector3.Distance(player1Trans.position, trans.position);
			player2Distance = (int)Vector3.Distance(player2Trans.position, trans.position);
			player3Distance = (int)Vector3.Distance(player3Trans.position, trans.position);

			// The fire shows if any single player is within 1500 units.
			if(player1Distance <= fxDistance || player2Distance <= fxDistance || player3Distance <= fxDistance)
			{
				fire.SetActive(true);

				// The timer counts down from nightLength, so with nightLength 120 and nightDelay 5
				// this is true once the timer drops below 115, that is 5 s into the night.
				if(time == "night" && timer < nightLength - nightDelay)
				{
					// The shrine only activates while it is at least 625 units ahead of Doom on
					// the x axis.
					if(trans.position.x - doom.position.x >= 625)
					{
						forcefield.SetActive(true);
						smallForcefield.SetActive(true);
						// At forcefieldSpeed 1 the scale grows from 0.1 to 1 in about 0.9 s and is
						// then clamped to exactly 1.
						if(forcefieldTrans.localScale.y < 1)
						{
							forcefieldTrans.localScale = new Vector3(forcefieldTrans.localScale.x + forcefieldSpeed * Time.deltaTime, forcefieldTrans.localScale.y + forcefieldSpeed * Time.deltaTime, forcefieldTrans.localScale.z + forcefieldSpeed * Time.deltaTime);
						}
						else
							forcefieldTrans.localScale = new Vector3(1, 1, 1);

						if(fireFlames[0].isPlaying == false)
						{
							fireFlames[0].Play();
							fireFlames[1].Play();
							fireFlames[2].Play();
							fireFlames[3].Play();
							fireFlames[4].Play();
							fireFlames[5].Play();
							fireFlames[6].Play();
							fireFlames[7].Play();
						}
						if(fireLight[0].activeSelf == false)
						{
							fireLight[0].SetActive(true);
							fireLight[1].SetActive(true);
							fireLight[2].SetActive(true);
							fireLight[3].SetActive(true);
							fireLight[4].SetActive(true);
							fireLight[5].SetActive(true);
							fireLight[6].SetActive(true);
							fireLight[7].SetActive(true);
						}
						shrineAudio.SetActive(true);
					}
					else
					{
						// Resetting to 0.1 makes the forcefield grow again the next time it
						// activates.
						forcefieldTrans.localScale = new Vector3(0.1f, 0.1f, 0.1f);
						forcefield.SetActive(false);
						smallForcefield.SetActive(false);

						if(fireFlames[0].isPlaying == true)
						{
							fireFlames[0].Stop();
							fireFlames[1].Stop();
							fireFlames[2].Stop();
							fireFlames[3].Stop();
							fireFlames[4].Stop();
							fireFlames[5].Stop();
							fireFlames[6].Stop();
							fireFlames[7].Stop();
						}
						if(fireLight[0].activeSelf == true)
						{
							fireLight[0].SetActive(false);
							fireLight[1].SetActive(false);
							fireLight[2].SetActive(false);
							fireLight[3].SetActive(false);
							fireLight[4].SetActive(false);
							fireLight[5].SetActive(false);
							fireLight[6].SetActive(false);
							fireLight[7].SetActive(false);
						}
						shrineAudio.SetActive(false);
					}
				}
				else
				{
					forcefieldTrans.localScale = new Vector3(0.1f, 0.1f, 0.1f);
					forcefield.SetActive(false);
					smallForcefield.SetActive(false);

					if(fireFlames[0].isPlaying == true)
					{
						fireFlames[0].Stop();
						fireFlames[1].Stop();
						fireFlames[2].Stop();
						fireFlames[3].Stop();
						fireFlames[4].Stop();
						fireFlames[5].Stop();
						fireFlames[6].Stop();
						fireFlames[7].Stop();
					}
					if(fireLight[0].activeSelf == true)
					{
						fireLight[0].SetActive(false);
						fireLight[1].SetActive(false);
						fireLight[2].SetActive(false);
						fireLight[3].SetActive(false);
						fireLight[4].SetActive(false);
						fireLight[5].SetActive(false);
						fireLight[6].SetActive(false);
						fireLight[7].SetActive(false);
					}
					shrineAudio.SetActive(false);
				}
			}
			else
			{
				forcefieldTrans.localScale = new Vector3(0.1f, 0.1f, 0.1f);
				forcefield.SetActive(false);
				smallForcefield.SetActive(false);

				if(fireFlames[0].isPlaying == true)
				{
					fireFlames[0].Stop();
					fireFlames[1].Stop();
					fireFlames[2].Stop();
					fireFlames[3].Stop();
					fireFlames[4].Stop();
					fireFlames[5].Stop();
					fireFlames[6].Stop();
					fireFlames[7].Stop();
				}
				if(fireLight[0].activeSelf == true)
				{
					fireLight[0].SetActive(false);
					fireLight[1].SetActive(false);
					fireLight[2].SetActive(false);
					fireLight[3].SetActive(false);
					fireLight[4].SetActive(false);
					fireLight[5].SetActive(false);
					fireLight[6].SetActive(false);
					fireLight[7].SetActive(false);
				}
				// The fire object itself is only hidden here, when no player is in range; in the
				// night-not-ready branches it stays lit.
				fire.SetActive(false);
				shrineAudio.SetActive(false);
			}

			// Summoning needs a player within 62.5, a ready night and the Doom margin. Release
			// happens when all players are beyond 125, when it is day, or when Doom is close. A
			// player between 62.5 and 125 keeps the previous state, so the boss doesn't flicker at
			// the edge.
			if((player1Distance <= bossDistance || player2Distance <= bossDistance || player3Distance <= bossDistance) && time == "night" && timer < nightLength - nightDelay)
			{
				if(trans.position.x - doom.position.x >= 625)
					summonBoss = true;
				else
					summonBoss = false;
			}
			else if(player1Distance > bossDistance * 2 && player2Distance > bossDistance * 2 && player3Distance > bossDistance * 2 || time == "day" || trans.position.x - doom.position.x < 625)
				summonBoss = false;

			if(summonBoss == true)
			{
				boss.SetActive(true);

				if(fireFlames[8].isPlaying == false)
				{
					fireFlames[8].Play();
					fireFlames[9].Play();
					fireFlames[10].Play();
					fireFlames[11].Play();
				}
				if(fireLight[8].activeSelf == false)
				{
					fireLight[8].SetActive(true);
					fireLight[9].SetActive(true);
					fireLight[10].SetActive(true);
					fireLight[11].SetActive(true);
				}

				// Rising at 6.25 units per second from -12.5, the boss reaches y = 0 in 2 s and is
				// then clamped there.
				if(bossTrans.localPosition.y < 0)
					bossTrans.localPosition = new Vector3(bossTrans.localPosition.x, bossTrans.localPosition.y + bossSpeed * Time.deltaTime, bossTrans.localPosition.z);
				else
					bossTrans.localPosition = new Vector3(bossTrans.localPosition.x, 0, bossTrans.localPosition.z);
				
				// While summoned, the arms turn toward the refArm*2 directions; when dismissed
				// they turn back toward refArm*1.
				bossArmL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(bossArmL.transform.forward, refArmL2.transform.forward, limbSpeed * Time.deltaTime, 0));
				bossArmR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(bossArmR.transform.forward, refArmR2.transform.forward, limbSpeed * Time.deltaTime, 0));
			}
			else
			{
				// The boss sinks back to -12.5, and its flames, lights and object are switched off
				// only once it is fully down.
				if(bossTrans.localPosition.y > -12.5f)
					bossTrans.localPosition = new Vector3(bossTrans.localPosition.x, bossTrans.localPosition.y - bossSpeed * Time.deltaTime, bossTrans.localPosition.z);
				else
				{
					bossTrans.localPosition = new Vector3(bossTrans.localPosition.x, -12.5f, bossTrans.localPosition.z);

					if(fireFlames[8].isPlaying == true)
					{
						fireFlames[8].Stop();
						fireFlames[9].Stop();
						fireFlames[10].Stop();
						fireFlames[11].Stop();
					}
					if(fireLight[8].activeSelf == true)
					{
						fireLight[8].SetActive(false);
						fireLight[9].SetActive(false);
						fireLight[10].SetActive(false);
						fireLight[11].SetActive(false);
					}

					boss.SetActive(false);
				}

				bossArmL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(bossArmL.transform.forward, refArmL1.transform.forward, limbSpeed * Time.deltaTime, 0));
				bossArmR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(bossArmR.transform.forward, refArmR1.transform.forward, limbSpeed * Time.deltaTime, 0));
			}
		}
    }

	/// <summary>
	/// Any collider with a PlayerHealth component entering the shrine's trigger gets its
	/// shrineMultiplier set to 0.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.transform.gameObject.GetComponent("PlayerHealth"))
			other.transform.gameObject.GetComponent<PlayerHealth>().shrineMultiplier = 0;
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if(other.transform.gameObject.GetComponent("PlayerHealth"))
			other.transform.gameObject.GetComponent<PlayerHealth>().shrineMultiplier = 1;
	}
}
