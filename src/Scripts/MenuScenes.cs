/*
 * Sets up one of several menu backdrops. ShowScene moves camTrans to camPoints[sceneId] and, by
 * dayNight[sceneId], switches sky colour, sky materials, sun, ambient and fog between their day
 * and night values. camPoints and dayNight are indexed together, and Start shows scene 0.
 */
using UnityEngine;
using UnityScript.Lang;

[System.SerializableAttribute()]
public class MenuScenes : MonoBehaviour
{
	public Transform camTrans;
	public Transform[] camPoints;
	public string[] dayNight;
	public Camera skyCam;
	public Color camColorDay;
	public Color camColorNight;
	public Renderer skyGradient;
	public Material skyGradientDay;
	public Material skyGradientNight;
	public Renderer skyCeiling;
	public Material skyCeilingDay;
	public Material skyCeilingNight;
	public Light sun;
	public float sunIntensityDay = 0.875f;
	public float sunIntensityNight = 0.625f;
	public float shadowDay = 0.625f;
	public float shadowNight = 0.3125f;
	public Color ambientColorDay;
	public Color ambientColorNight;
	public Color fogColorDay;
	public Color fogColorNight;
	public virtual void Start()
	{
		ShowScene(0);
	}
	public virtual void ShowScene(int sceneId)
	{
		camTrans.position = camPoints[sceneId].position;
		camTrans.rotation = camPoints[sceneId].rotation;
		// A dayNight entry other than "day" or "night" only moves the camera and keeps the
		// previous scene's lighting.
		if (dayNight[sceneId] == "day")
		{
			skyCam.backgroundColor = camColorDay;
			skyGradient.material = skyGradientDay;
			skyCeiling.material = skyCeilingDay;
			sun.intensity = sunIntensityDay;
			sun.shadowStrength = shadowDay;
			RenderSettings.ambientLight = ambientColorDay;
			RenderSettings.fogColor = fogColorDay;
			UnityRuntimeServices.Invoke(GetComponent("DayNightBloom"), "Day", new object[0], typeof(MonoBehaviour));
		}
		if (dayNight[sceneId] == "night")
		{
			skyCam.backgroundColor = camColorNight;
			skyGradient.material = skyGradientNight;
			skyCeiling.material = skyCeilingNight;
			sun.intensity = sunIntensityNight;
			sun.shadowStrength = shadowNight;
			RenderSettings.ambientLight = ambientColorNight;
			RenderSettings.fogColor = fogColorNight;
			// Night bloom is applied only when the stored GlowQuality is 1, the default when
			// unset; the day branch calls Day unconditionally.
			if (PlayerPrefs.GetInt("GlowQuality", 1) == 1)
			{
				UnityRuntimeServices.Invoke(GetComponent("DayNightBloom"), "Night", new object[0], typeof(MonoBehaviour));
			}
		}
	}
}
