/*
 * Keeps an object's renderer and particle materials and its night light in step with a day/night
 * cycle. CheckTime copies the cycle's state from the DayNight component on the Canvas object;
 * Start uses it to choose the starting material, applies it through SetMats and caches the three
 * player transforms from the Manager component. Update then runs its own countdown, swapping
 * between "day" and "night", and cross-fades materials when any player is within 2500 units or
 * snaps them otherwise, telling any EnemySlime component on the object about each change.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Glow : MonoBehaviour
{
    /// <summary>
    /// Records which mode, "day" or "night", SetMats last applied; Update's far branch compares it
    /// with time to decide whether materials need snapping.
    /// </summary>
    private string currentMat;
    private Material previousMat;
    public Material targetMat;
    public GameObject nightLightObject;
    public Light nightLight;
    private float nightLightSpeed;
    private Transform player1Trans;
    private Transform player2Trans;
    private Transform player3Trans;
    /// <summary>
    /// Distances start at 1000, inside the 2500 range, so checks that run before the first
    /// measurement in Update treat each player as near.
    /// </summary>
    private float player1Distance;
    private float player2Distance;
    private float player3Distance;
    private GameObject dayNight;
    public string time;
    public float timer;
    private GameObject instructions;
    public Transform trans;
    public GameObject rendObject;
    public Renderer[] rends;
    public ParticleSystemRenderer[] particles;
    public Material matDay;
    public Material matNight;
    public float nightLightIntensity;
    public float dayLength;
    public float nightLength;
    private bool lerping;
    private float lerpTimer;
    /// <summary>
    /// Added to lerpTimer once per frame, not scaled by frame time, so a fade takes about 1000
    /// frames, roughly 16.7 seconds at 60 fps.
    /// </summary>
    private float lerpSpeed;

    public Glow()
    {
        currentMat = string.Empty;
        player1Distance = 1000;
        player2Distance = 1000;
        player3Distance = 1000;
        time = "day";
        timer = 300f;
        lerpSpeed = 0.001f;
    }

    /// <summary>
    /// Finds the Canvas object once and caches it, then reads DayNight's fields by name; minute
    /// counts are multiplied by 60 into seconds, so 5 day minutes give a dayLength of 300.
    /// </summary>
    public virtual void CheckTime()
    {
        if (dayNight == null) dayNight = GameObject.Find("Canvas");
        var dayNight_component = dayNight.GetComponent("DayNight");
        instructions = RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(dayNight_component, "instructions"), typeof(GameObject)) as GameObject;
        time = RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(dayNight_component, "time"), typeof(string)) as string;
        timer = RuntimeServices.UnboxSingle(UnityRuntimeServices.GetProperty(dayNight_component, "timer"));
        dayLength = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(dayNight_component, "dayMinutes"), 60));
        nightLength = RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityRuntimeServices.GetProperty(dayNight_component, "nightMinutes"), 60));
    }

    /// <summary>
    /// Resyncs with the cycle whenever the object is re-enabled, since Update's own countdown does
    /// not run while it is inactive.
    /// </summary>
    public virtual void OnEnable() => CheckTime();

    public virtual void Start()
    {
        CheckTime();
        // The night light ramps at a tenth of its full intensity per second, so a full ramp takes
        // 10 seconds; intensity 2 gives 0.2 per second.
        nightLightSpeed = nightLightIntensity * 0.1f;
        if (time == "day")
        {
            previousMat = matNight;
            targetMat = matDay;
            if (GetComponent("EnemySlime")) UnityRuntimeServices.Invoke(GetComponent("EnemySlime"), "Day", new object[] {}, typeof(MonoBehaviour));
        }
        else if (time == "night")
        {
            previousMat = matDay;
            targetMat = matNight;
            if (GetComponent("EnemySlime")) UnityRuntimeServices.Invoke(GetComponent("EnemySlime"), "Night", new object[] {}, typeof(MonoBehaviour));
        }
        SetMats();
        var manager_component = GameObject.Find("Canvas").GetComponent("Manager");
        player1Trans = RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(manager_component, "player1Trans"), typeof(Transform)) as Transform;
        player2Trans = RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(manager_component, "player2Trans"), typeof(Transform)) as Transform;
        player3Trans = RuntimeServices.Coerce(UnityRuntimeServices.GetProperty(manager_component, "player3Trans"), typeof(Transform)) as Transform;
    }

    public virtual void Update()
    {
        // While the instructions object is active, the whole update, countdown included, is
        // paused.
        if (!instructions.activeSelf)
        {
            if (time == "night")
            {
                // At night the night light object follows player proximity, judged by distances
                // measured on the previous frame.
                if (player1Distance <= 2500 || player2Distance <= 2500 || !(player3Distance > 2500))
                {
                    if (!nightLightObject.activeSelf) nightLightObject.SetActive(true);
                }
                else if (nightLightObject.activeSelf == true) nightLightObject.SetActive(false);
            }
            // After the initial sync this countdown runs independently; at zero the phase flips
            // and the timer reloads with the other phase's length in seconds.
            if (!(timer <= 0)) timer -= Time.deltaTime;
            else
            {
                if (time == "day")
                {
                    timer = nightLength;
                    time = "night";
                    previousMat = matDay;
                    targetMat = matNight;
                    if (GetComponent("EnemySlime")) UnityRuntimeServices.Invoke(GetComponent("EnemySlime"), "Night", new object[] {}, typeof(MonoBehaviour));
                }
                else if (time == "night")
                {
                    timer = dayLength;
                    time = "day";
                    previousMat = matNight;
                    targetMat = matDay;
                    if (GetComponent("EnemySlime")) UnityRuntimeServices.Invoke(GetComponent("EnemySlime"), "Day", new object[] {}, typeof(MonoBehaviour));
                }
                // A fade starts only when a player was near; far objects are snapped instead in
                // the else branch below.
                if (player1Distance <= 2500 || player2Distance <= 2500 || !(player3Distance > 2500)) lerping = true;
            }
            player1Distance = Vector3.Distance(player1Trans.position, trans.position);
            player2Distance = Vector3.Distance(player2Trans.position, trans.position);
            player3Distance = Vector3.Distance(player3Trans.position, trans.position);
            if (player1Distance <= 2500 || player2Distance <= 2500 || player3Distance <= 2500)
            {
                rendObject.SetActive(true);
                if (lerping == true)
                {
                    // lerpTimer climbs from 0 toward 1; each frame rends[0]'s material is blended
                    // between previousMat and targetMat, then assigned to renderers at indices 1
                    // to 12 and particle renderers 0 to 2.
                    if (!(lerpTimer >= 1))
                    {
                        lerpTimer += lerpSpeed;
                        // rends needs at least one element while fading; slots beyond those
                        // indices keep their old material until SetMats runs at the end of the
                        // fade.
                        rends[0].material.Lerp(previousMat, targetMat, lerpTimer);
                        if (rends.Length > 1) rends[1].material = rends[0].material;
                        if (rends.Length > 2) rends[2].material = rends[0].material;
                        if (rends.Length > 3) rends[3].material = rends[0].material;
                        if (rends.Length > 4) rends[4].material = rends[0].material;
                        if (rends.Length > 5) rends[5].material = rends[0].material;
                        if (rends.Length > 6) rends[6].material = rends[0].material;
                        if (rends.Length > 7) rends[7].material = rends[0].material;
                        if (rends.Length > 8) rends[8].material = rends[0].material;
                        if (rends.Length > 9) rends[9].material = rends[0].material;
                        if (rends.Length > 10) rends[10].material = rends[0].material;
                        if (rends.Length > 11) rends[11].material = rends[0].material;
                        if (rends.Length > 12) rends[12].material = rends[0].material;
                        if (particles.Length > 0) particles[0].material = rends[0].material;
                        if (particles.Length > 1) particles[1].material = rends[0].material;
                        if (particles.Length > 2) particles[2].material = rends[0].material;
                        // Intensity moves toward its end value by nightLightSpeed per second and
                        // is clamped there, so at 60 fps the 10-second light ramp finishes before
                        // the material fade.
                        if (time == "night")
                        {
                            if (!(nightLight.intensity >= nightLightIntensity)) nightLight.intensity = nightLight.intensity + nightLightSpeed * Time.deltaTime;
                            else nightLight.intensity = nightLightIntensity;
                        }
                        if (time == "day")
                        {
                            if (!(nightLight.intensity <= 0)) nightLight.intensity = nightLight.intensity - nightLightSpeed * Time.deltaTime;
                            else nightLight.intensity = 0;
                        }
                    }
                    else 
                    {
                        // Once the fade reaches 1, SetMats assigns targetMat directly to every
                        // slot and sets the light's exact end intensity.
                        lerping = false;
                        lerpTimer = 0;
                        SetMats();
                    }
                }
            }
            else
            {
                // Far objects skip the fade and switch materials only when the applied mode no
                // longer matches time.
                if (currentMat != time)
                {
                    if (time == "day") targetMat = matDay;
                    if (time == "night") targetMat = matNight;
                    SetMats();
                }
            }
        }
    }

    /// <summary>
    /// Applies targetMat to every non-null renderer and particle renderer, cancels any fade and
    /// sets the light to 0 by day or full intensity by night; it reads time, so time and targetMat
    /// must be set before calling it.
    /// </summary>
    public virtual void SetMats()
    {
        lerping = false;
        lerpTimer = 0;
        for (int i = 0; i < rends.Length; i++) if (rends[i] != null) rends[i].material = targetMat;
        for (int i = 0; i < particles.Length; i++) if (particles[i] != null) particles[i].material = targetMat;
        if (time == "day")
        {
            nightLight.intensity = 0;
            currentMat = "day";
            if (GetComponent("EnemySlime")) UnityRuntimeServices.Invoke(GetComponent("EnemySlime"), "Day", new object[] {}, typeof(MonoBehaviour));
        }
        else if (time == "night")
        {
            nightLight.intensity = nightLightIntensity;           
            currentMat = "night";
            if (GetComponent("EnemySlime")) UnityRuntimeServices.Invoke(GetComponent("EnemySlime"), "Night", new object[] {}, typeof(MonoBehaviour));
        }
    }
}
