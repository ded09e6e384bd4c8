/*
 * Runs a cloud effect's lifetime: for 10 seconds nothing changes, then the collider's radius
 * shrinks by 3.75 units per second until it is at most 0.5, when the collider is disabled. From
 * that point both particle emitters are switched off each frame and a second 10-second timer runs,
 * after which the whole GameObject is destroyed.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FairyCloud : MonoBehaviour
{
    private float timer1;
    private float timer2;
    public Collider coll;
    public ParticleSystem fx1;
    public ParticleSystem fx2;

    public FairyCloud()
    {
        timer1 = 10f;
        timer2 = 10f;
    }

    public virtual void Update()
    {
        if (!(timer1 <= 0)) timer1 -= Time.deltaTime;
        else
        {
            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(coll, "radius"), 0.5f))) RuntimeServices.SetProperty(coll, "radius", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(coll, "radius"), 3.75f * Time.deltaTime));
            else coll.enabled = false;
            ParticleSystem.EmissionModule fx1Emission = fx1.emission;
            fx1Emission.enabled = false;
            ParticleSystem.EmissionModule fx2Emission = fx2.emission;
            fx2Emission.enabled = false;
            if (!(timer2 <= 0)) timer2 -= Time.deltaTime;
            else UnityEngine.Object.Destroy(gameObject);
        }
    }
}
