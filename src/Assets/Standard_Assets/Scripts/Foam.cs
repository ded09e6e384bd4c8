/*
 * Animates a foam material each frame by scrolling its main texture horizontally at -0.005 per
 * second and writing an alpha cutoff that ping-pongs between 0.625 and 0.875 at 0.05 per second.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Foam : MonoBehaviour
{
    private float offset;
    private float offsetSpeed;
    private float cutoff;
    private float cutoffSpeed;
    private bool cutoffDirection;
    public Renderer rend;

    public Foam()
    {
        offsetSpeed = -0.005f;
        cutoff = 0.75f;
        cutoffSpeed = 0.05f;
        cutoffDirection = true;
    }

    public virtual void Update()
    {
        if (!(offset >= 1)) offset += offsetSpeed * Time.deltaTime;
        else offset = 0;
        // Starting at 0.75 and rising, the cutoff takes 2.5 seconds to reach 0.875, then 5 seconds
        // for each later leg.
        if (cutoffDirection == true)
        {
            if (!(cutoff >= 0.875f)) cutoff += cutoffSpeed * Time.deltaTime;
            else cutoffDirection = false;
        }
        else if (!(cutoff <= 0.625f)) cutoff -= cutoffSpeed * Time.deltaTime;
        else cutoffDirection = true;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        rend.material.SetFloat("_Cutoff", cutoff);
    }
}
