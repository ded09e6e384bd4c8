/*
 * Runs a repeating day and night cycle. A countdown timer switches the time string between "day"
 * and "night", and each switch starts a blend over later frames that moves three sky cameras, the
 * sky gradient and ceiling materials, the sun, ambient light and fog from one look to the other.
 * When the blend ends, every value is snapped to its target, the three players' PlayerHealth gets
 * the new time, and the counter text is updated. Three moon transforms turn continuously at a rate
 * tied to the cycle length.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class DayNight : MonoBehaviour
{
	/// <summary>
	/// This state string is compared exactly in Update; only "day" and "night" drive the cycle.
	/// </summary>
	public string time="day";
	public float timer=300;
	public float dayLength;
	public float nightLength;
	public float dayMinutes=5;
	public float nightMinutes=5;
	public GameObject player1;
	public GameObject player2;
	public GameObject player3;
	public GameObject cam1;
	public GameObject cam2;
	public GameObject cam3;
	public Camera skyCam1;
	public Camera skyCam2;
	public Camera skyCam3;
	public Color camColorDay;
	public Color camColorNight;
	public Renderer skyGradient1;
	public Renderer skyGradient2;
	public Renderer skyGradient3;
	public Material skyGradientDay;
	public Material skyGradientNight;
	public Renderer skyCeiling1;
	public Renderer skyCeiling2;
	public Renderer skyCeiling3;
	public Material skyCeilingDay;
	public Material skyCeilingNight;
	public Light sun;
	public float sunIntensityDay=0.875f;
	public float sunIntensityNight=0.625f;
	public float sunIntensitySpeed=0.025f;
	public float shadowDay=0.625f;
	public float shadowNight=0.3125f;
	public Color ambientColorDay;
	public Color ambientColorNight;
	public Color fogColorDay;
	public Color fogColorNight;
	public GameObject carLightsDay;
	public GameObject carLightsNight;
	/// <summary>
	/// Both directions of the blend share these fields, and both reset to 0 when a blend completes.
	/// </summary>
	private bool lerping=false;
	private float lerpTimer=0;
	/// <summary>
	/// This step is added once per frame and is not scaled by time, so a blend takes 1000 frames,
	/// about 16.7 s at 60 fps.
	/// </summary>
	private float lerpSpeed=0.001f;

	public Transform moonRend1;
	public Transform moonRend2;
	public Transform moonRend3;
	public float daysPerMoonCycle=1;
	
	public int day=1;
	public Text dayCounter;

	public GameObject instructions;

	void Start ()
	{
		// Converts minutes to seconds, so the default 5 minutes gives 300 s. The first phase is
		// always day.
		dayLength=dayMinutes*60f;
		nightLength=nightMinutes*60f;
		timer=dayLength;
	}

	void Update ()
	{
		// The rate is in degrees per second, so one full turn spans daysPerMoonCycle day-night
		// cycles. With the defaults, 360/1/600 = 0.6 degrees per second.
		moonRend1.Rotate (-Vector3.right * (360f / daysPerMoonCycle / (dayLength + nightLength)) * Time.deltaTime);
		moonRend2.Rotate (-Vector3.right * (360f / daysPerMoonCycle / (dayLength + nightLength)) * Time.deltaTime);
		moonRend3.Rotate (-Vector3.right * (360f / daysPerMoonCycle / (dayLength + nightLength)) * Time.deltaTime);

		// Once the countdown reaches zero, the next frame flips the phase, reloads the timer with
		// the new phase's length and starts a blend. The bloom component is told only when the
		// GlowQuality preference is 1, which is also its default.
		if (timer>0)
			timer-=Time.deltaTime;
		else if (time=="day") {
			timer=nightLength;
			time="night";
			lerping=true;
			if (PlayerPrefs.GetInt("GlowQuality",1)==1)
				GetComponent<DayNightBloom>().time="night";
		} else if (time=="night") {
			timer=dayLength;
			time="day";
			lerping=true;
			if (PlayerPrefs.GetInt("GlowQuality",1)==1)
				GetComponent<DayNightBloom>().time="day";
		}
		
		if (time=="day" && lerping==true) {
			// Each frame of the blend interpolates from the night values toward the day values by
			// lerpTimer. Renderer.material gives each renderer its own material instance to blend.
			if (lerpTimer<1)
			{
				lerpTimer+=lerpSpeed;
				skyCam1.backgroundColor=Color.Lerp(camColorNight,camColorDay,lerpTimer);
				skyCam2.backgroundColor=Color.Lerp(camColorNight,camColorDay,lerpTimer);
				skyCam3.backgroundColor=Color.Lerp(camColorNight,camColorDay,lerpTimer);
				skyGradient1.material.Lerp(skyGradientNight,skyGradientDay,lerpTimer);
				skyGradient2.material.Lerp(skyGradientNight,skyGradientDay,lerpTimer);
				skyGradient3.material.Lerp(skyGradientNight,skyGradientDay,lerpTimer);
				skyCeiling1.material.Lerp(skyCeilingNight,skyCeilingDay,lerpTimer);
				skyCeiling2.material.Lerp(skyCeilingNight,skyCeilingDay,lerpTimer);
				skyCeiling3.material.Lerp(skyCeilingNight,skyCeilingDay,lerpTimer);
				// The sun changes at its own rate of sunIntensitySpeed per second and stops at the
				// target. Going from 0.625 to 0.875 at 0.025/s takes 10 s, so at 60 fps the sun
				// arrives before the colours do; at higher frame rates the snap below finishes it.
				if (sun.intensity<sunIntensityDay)
					sun.intensity+=sunIntensitySpeed*Time.deltaTime;
				else
					sun.intensity=sunIntensityDay;
				if (sun.shadowStrength<shadowDay)
					sun.shadowStrength+=sunIntensitySpeed*Time.deltaTime;
				else
					sun.shadowStrength=shadowDay;
				RenderSettings.ambientLight=Color.Lerp(ambientColorNight,ambientColorDay,lerpTimer);
				RenderSettings.fogColor=Color.Lerp(fogColorNight,fogColorDay,lerpTimer);

			}
			else
			{
				// When the blend is done, the lerp state resets so the next switch starts from 0,
				// and every value is set exactly to its day target. The day number rises only
				// here, on the change from night to day.
				lerping=false;
				lerpTimer=0;
				skyCam1.backgroundColor=camColorDay;
				skyCam2.backgroundColor=camColorDay;
				skyCam3.backgroundColor=camColorDay;
				skyGradient1.material=skyGradientDay;
				skyGradient2.material=skyGradientDay;
				skyGradient3.material=skyGradientDay;
				skyCeiling1.material=skyCeilingDay;
				skyCeiling2.material=skyCeilingDay;
				skyCeiling3.material=skyCeilingDay;
				sun.intensity=sunIntensityDay;
				sun.shadowStrength=shadowDay;
				RenderSettings.ambientLight=ambientColorDay;
				RenderSettings.fogColor=fogColorDay;
				
				player1.GetComponent<PlayerHealth>().time="day";
				player2.GetComponent<PlayerHealth>().time="day";
				player3.GetComponent<PlayerHealth>().time="day";
				day+=1;
				dayCounter.text="DAY "+day+"";
			}
		}
		if (time=="night" && lerping==true) {
			if (lerpTimer<1)
			{
				lerpTimer+=lerpSpeed;
				skyCam1.backgroundColor=Color.Lerp(camColorDay,camColorNight,lerpTimer);
				skyCam2.backgroundColor=Color.Lerp(camColorDay,camColorNight,lerpTimer);
				skyCam3.backgroundColor=Color.Lerp(camColorDay,camColorNight,lerpTimer);
				skyGradient1.material.Lerp(skyGradientDay,skyGradientNight,lerpTimer);
				skyGradient2.material.Lerp(skyGradientDay,skyGradientNight,lerpTimer);
				skyGradient3.material.Lerp(skyGradientDay,skyGradientNight,lerpTimer);
				skyCeiling1.material.Lerp(skyCeilingDay,skyCeilingNight,lerpTimer);
				skyCeiling2.material.Lerp(skyCeilingDay,skyCeilingNight,lerpTimer);
				skyCeiling3.material.Lerp(skyCeilingDay,skyCeilingNight,lerpTimer);
				if (sun.intensity>sunIntensityNight)
					sun.intensity-=sunIntensitySpeed*Time.deltaTime;
				else
					sun.intensity=sunIntensityNight;
				if (sun.shadowStrength>shadowNight)
					sun.shadowStrength-=sunIntensitySpeed*Time.deltaTime;
				else
					sun.shadowStrength=shadowNight;
				RenderSettings.ambientLight=Color.Lerp(ambientColorDay,ambientColorNight,lerpTimer);
				RenderSettings.fogColor=Color.Lerp(fogColorDay,fogColorNight,lerpTimer);
			}
			else
			{
				// The end of a night blend mirrors the day case but keeps the day number, so the
				// label reads NIGHT with the current day.
				lerping=false;
				lerpTimer=0;
				skyCam1.backgroundColor=camColorNight;
				skyCam2.backgroundColor=camColorNight;
				skyCam3.backgroundColor=camColorNight;
				skyGradient1.material=skyGradientNight;
				skyGradient2.material=skyGradientNight;
				skyGradient3.material=skyGradientNight;
				skyCeiling1.material=skyCeilingNight;
				skyCeiling2.material=skyCeilingNight;
				skyCeiling3.material=skyCeilingNight;
				sun.intensity=sunIntensityNight;
				sun.shadowStrength=shadowNight;
				RenderSettings.ambientLight=ambientColorNight;
				RenderSettings.fogColor=fogColorNight;
				
				player1.GetComponent<PlayerHealth>().time="night";
				player2.GetComponent<PlayerHealth>().time="night";
				player3.GetComponent<PlayerHealth>().time="night";
				dayCounter.text="NIGHT "+day+"";
			}
		}
		
	}
}
