/*
 * Keeps a building's lights in step with the day/night cycle held by a "DayNight" component on the
 * Canvas object. At night it also makes at most one ceiling light, one neon light and one lamp
 * flicker. Start copies the cycle's current phase, remaining time and phase lengths, then applies
 * the lights and picks which members flicker. Update counts down its own copy of the clock and
 * switches the phase, lighting the building a few seconds into each night. Lit and dark arrays are
 * paired by index, so ceilingDark and lampDark need at least as many entries as their lit arrays.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Building : MonoBehaviour
{
	private GameObject dayNight;

	private string time;

	private float timer;

	private float dayLength;

	private float nightLength;

	/// <summary>
	/// True once the lights have been switched on for the current night; SetLights clears it during
	/// the day.
	/// </summary>
	private bool lightsSet;

	/// <summary>
	/// Seconds after nightfall before the lights switch on.
	/// </summary>
	private float nightDelay;

	private int rando;

	public GameObject[] ceilingLight;

	public Light[] ceilingLightLight;

	public GameObject[] ceilingDark;

	public GameObject[] neonLight;

	public GameObject[] lampLight;

	public GameObject[] lampDark;

	private GameObject flicker1Light;

	private GameObject flicker1Dark;

	private GameObject flicker2Light;

	private GameObject flicker3Light;

	private GameObject flicker3Dark;

	private bool flickering1;

	private bool flickering2;

	private bool flickering3;

	private float timer1;

	private float timer2;

	private float timer3;

	/// <summary>
	/// Range in seconds for each steady or flickering spell.
	/// </summary>
	private float timerMin;

	private float timerMax;

	private float flickerTimer1;

	private float flickerTimer2;

	private float flickerTimer3;

	/// <summary>
	/// Ranges in seconds for each lit or dark step while flickering.
	/// </summary>
	private float flickerLightMin;

	private float flickerLightMax;

	private float flickerDarkMin;

	private float flickerDarkMax;

	private GameObject instructions;

	public Building()
	{
		time = "day";
		timer = 300f;
		nightDelay = 5f;
		timer1 = 1f;
		timer2 = 1f;
		timer3 = 1f;
		timerMin = 2f;
		timerMax = 4f;
		flickerLightMin = 0.025f;
		flickerLightMax = 0.25f;
		flickerDarkMin = 0.025f;
		flickerDarkMax = 0.25f;
	}

	public virtual void Start()
	{
		dayNight = GameObject.Find("Canvas");
		object instructionsValue = UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "instructions");
		instructions = (GameObject)((!(instructionsValue is GameObject)) ? RuntimeServices.Coerce(instructionsValue, typeof(GameObject)) : instructionsValue);
		object timeValue = UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "time");
		time = (string)((!(timeValue is string)) ? RuntimeServices.Coerce(timeValue, typeof(string)) : timeValue);
		timer = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "timer"));
		// Minutes become seconds, so a dayMinutes of 5 gives a dayLength of 300.
		dayLength = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "dayMinutes"), 60));
		nightLength = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(dayNight.GetComponent("DayNight"), "nightMinutes"), 60));
		SetLights();
		// Integer Random.Range(0, 2) returns 0 or 1, so each group gets a flickering member half
		// the time. The chosen index also selects the matching dark object.
		if (Extensions.get_length(ceilingLight) > 0)
		{
			rando = UnityEngine.Random.Range(0, 2);
			if (rando == 0)
			{
				rando = UnityEngine.Random.Range(0, Extensions.get_length(ceilingLight));
				flicker1Light = ceilingLight[rando];
				flicker1Dark = ceilingDark[rando];
			}
		}
		if (Extensions.get_length(neonLight) > 0)
		{
			rando = UnityEngine.Random.Range(0, 2);
			if (rando == 0)
			{
				rando = UnityEngine.Random.Range(0, Extensions.get_length(neonLight));
				flicker2Light = neonLight[rando];
			}
		}
		if (Extensions.get_length(lampLight) <= 0)
		{
			return;
		}
		rando = UnityEngine.Random.Range(0, 2);
		if (rando == 0)
		{
			rando = UnityEngine.Random.Range(0, Extensions.get_length(lampLight));
			flicker3Light = lampLight[rando];
			flicker3Dark = lampDark[rando];
		}
	}

	public virtual void SetLights()
	{
		// Clearing the flag by day lets the next night switch the lights on again.
		if (time == "day")
		{
			lightsSet = false;
		}
		// A time other than "day" or "night" leaves every object as it is.
		for (int i = 0; i < Extensions.get_length(ceilingLight); i++)
		{
			if (time == "day")
			{
				ceilingDark[i].SetActive(true);
				ceilingLight[i].SetActive(false);
			}
			else if (time == "night")
			{
				ceilingLight[i].SetActive(true);
				ceilingDark[i].SetActive(false);
			}
		}
		for (int j = 0; j < Extensions.get_length(neonLight); j++)
		{
			if (time == "day")
			{
				neonLight[j].SetActive(false);
			}
			else if (time == "night")
			{
				neonLight[j].SetActive(true);
			}
		}
		for (int k = 0; k < Extensions.get_length(lampLight); k++)
		{
			if (time == "day")
			{
				lampDark[k].SetActive(true);
				lampLight[k].SetActive(false);
			}
			else if (time == "night")
			{
				lampLight[k].SetActive(true);
				lampDark[k].SetActive(false);
			}
		}
	}

	public virtual void Update()
	{
		// The clock pauses while the instructions object is active, but flickering below still
		// runs.
		if (!instructions.activeSelf)
		{
			if (timer <= 0f)
			{
				// Nightfall does not call SetLights at once; the check further down does. For
				// example, with nightLength 120 and nightDelay 5, the timer starts at 120 and the
				// lights come on once it falls below 115.
				if (time == "day")
				{
					timer = nightLength;
					time = "night";
				}
				else if (time == "night")
				{
					timer = dayLength;
					time = "day";
					SetLights();
				}
			}
			else
			{
				timer -= Time.deltaTime;
			}
			if (time == "night" && !(timer >= nightLength - nightDelay) && !lightsSet)
			{
				lightsSet = true;
				SetLights();
			}
		}
		// Flickering runs only at night after the lights have been set.
		if (!(time == "night") || lightsSet != true)
		{
			return;
		}
		if (flicker1Light != null)
		{
			// Each time timer1 runs out, the light alternates between a steady spell and a
			// flickering spell. Ending a flickering spell restores the lit state, so the light is
			// not left dark.
			if (timer1 <= 0f)
			{
				timer1 = UnityEngine.Random.Range(timerMin, timerMax);
				if (flickering1 == true)
				{
					flickering1 = false;
					flicker1Light.SetActive(true);
					flicker1Dark.SetActive(false);
				}
				else
				{
					flickering1 = true;
				}
			}
			else
			{
				timer1 -= Time.deltaTime;
			}
			if (flickering1 == true)
			{
				// While flickering, the light alternates between a dark step and a lit step, each
				// lasting 0.025 to 0.25 seconds.
				if (flickerTimer1 <= 0f)
				{
					if (flicker1Light.activeSelf == true)
					{
						flickerTimer1 = UnityEngine.Random.Range(flickerDarkMin, flickerDarkMax);
						flicker1Dark.SetActive(true);
						flicker1Light.SetActive(false);
					}
					else
					{
						flickerTimer1 = UnityEngine.Random.Range(flickerLightMin, flickerLightMax);
						flicker1Light.SetActive(true);
						flicker1Dark.SetActive(false);
					}
				}
				else
				{
					flickerTimer1 -= Time.deltaTime;
				}
			}
		}
		// Neon lights have no dark counterpart, so flickering only toggles the light object
		// itself.
		if (flicker2Light != null)
		{
			if (timer2 <= 0f)
			{
				timer2 = UnityEngine.Random.Range(timerMin, timerMax);
				if (flickering2 == true)
				{
					flickering2 = false;
					flicker2Light.SetActive(true);
				}
				else
				{
					flickering2 = true;
				}
			}
			else
			{
				timer2 -= Time.deltaTime;
			}
			if (flickering2 == true)
			{
				if (flickerTimer2 <= 0f)
				{
					if (flicker2Light.activeSelf == true)
					{
						flickerTimer2 = UnityEngine.Random.Range(flickerDarkMin, flickerDarkMax);
						flicker2Light.SetActive(false);
					}
					else
					{
						flickerTimer2 = UnityEngine.Random.Range(flickerLightMin, flickerLightMax);
						flicker2Light.SetActive(true);
					}
				}
				else
				{
					flickerTimer2 -= Time.deltaTime;
				}
			}
		}
		// The lamp follows the same steady and flickering cycle as the ceiling light.
		if (flicker3Light == null)
		{
			return;
		}
		if (timer3 <= 0f)
		{
			timer3 = UnityEngine.Random.Range(timerMin, timerMax);
			if (flickering3 == true)
			{
				flickering3 = false;
				flicker3Light.SetActive(true);
				flicker3Dark.SetActive(false);
			}
			else
			{
				flickering3 = true;
			}
		}
		else
		{
			timer3 -= Time.deltaTime;
		}
		if (flickering3 == true)
		{
			if (flickerTimer3 <= 0f)
			{
				if (flicker3Light.activeSelf == true)
				{
					flickerTimer3 = UnityEngine.Random.Range(flickerDarkMin, flickerDarkMax);
					flicker3Dark.SetActive(true);
					flicker3Light.SetActive(false);
				}
				else
				{
					flickerTimer3 = UnityEngine.Random.Range(flickerLightMin, flickerLightMax);
					flicker3Light.SetActive(true);
					flicker3Dark.SetActive(false);
				}
			}
			else
			{
				flickerTimer3 -= Time.deltaTime;
			}
		}
	}
}
