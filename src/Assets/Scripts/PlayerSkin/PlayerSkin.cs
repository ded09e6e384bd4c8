using UnityEngine;
using AOT;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class PlayerSkin : MonoBehaviour
{
    public GameObject manager;
    public int playerId;
    public GameObject[] rends0;//basic
    public GameObject[] rends1;//nightvision
    public GameObject[] rends2;//daylight
    public GameObject[] rends3;//plus
    public GameObject[] rends4;//bullets
    public GameObject[] rends5;//snacks
    public GameObject[] rends6;//ray guns;
    public int skin;
    public virtual void Start()
    {
        DeactivateSkins();
        ActivateSkin(PlayerPrefs.GetInt((RuntimeServices.op_Addition((RuntimeServices.op_Addition("Skin", playerId)), string.Empty)), 0));
    }
    public virtual void ActivateSkin(int skinId)
    {
        if (RuntimeServices.EqualityOperator(skinId, 0))
        {
            ((GameObject)rends0[0]).SetActive(true);
            ((GameObject)rends0[1]).SetActive(true);
            ((GameObject)rends0[2]).SetActive(true);
            ((GameObject)rends0[3]).SetActive(true);
            ((GameObject)rends0[4]).SetActive(true);
            ((GameObject)rends0[5]).SetActive(true);
        }
        if (RuntimeServices.EqualityOperator(skinId, 1))
        {
            ((GameObject)rends1[0]).SetActive(true);
            ((GameObject)rends1[1]).SetActive(true);
            ((GameObject)rends1[2]).SetActive(true);
            ((GameObject)rends1[3]).SetActive(true);
            ((GameObject)rends1[4]).SetActive(true);
            ((GameObject)rends1[5]).SetActive(true);
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerHealth"), "dayMultiplier", 0.5f);
        }
        else
        {
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerHealth"), "dayMultiplier", 1);
        }
        if (RuntimeServices.EqualityOperator(skinId, 2))
        {
            ((GameObject)rends2[0]).SetActive(true);
            ((GameObject)rends2[1]).SetActive(true);
            ((GameObject)rends2[2]).SetActive(true);
            ((GameObject)rends2[3]).SetActive(true);
            ((GameObject)rends2[4]).SetActive(true);
            ((GameObject)rends2[5]).SetActive(true);
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerHealth"), "nightMultiplier", 0.5f);
        }
        else
        {
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerHealth"), "nightMultiplier", 1);
        }
        if (RuntimeServices.EqualityOperator(skinId, 3))
        {
            ((GameObject)rends3[0]).SetActive(true);
            ((GameObject)rends3[1]).SetActive(true);
            ((GameObject)rends3[2]).SetActive(true);
            ((GameObject)rends3[3]).SetActive(true);
            ((GameObject)rends3[4]).SetActive(true);
            ((GameObject)rends3[5]).SetActive(true);
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerHealth"), "healMultiplier", 2);
        }
        else
        {
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerHealth"), "healMultiplier", 1);
        }
        if (RuntimeServices.EqualityOperator(skinId, 4))
        {
            ((GameObject)rends4[0]).SetActive(true);
            ((GameObject)rends4[1]).SetActive(true);
            ((GameObject)rends4[2]).SetActive(true);
            ((GameObject)rends4[3]).SetActive(true);
            ((GameObject)rends4[4]).SetActive(true);
            ((GameObject)rends4[5]).SetActive(true);
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerWeapons"), "ammoMultiplier", 2);
        }
        else
        {
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerWeapons"), "ammoMultiplier", 1);
        }
        if (RuntimeServices.EqualityOperator(skinId, 5))
        {
            ((GameObject)rends5[0]).SetActive(true);
            ((GameObject)rends5[1]).SetActive(true);
            ((GameObject)rends5[2]).SetActive(true);
            ((GameObject)rends5[3]).SetActive(true);
            ((GameObject)rends5[4]).SetActive(true);
            ((GameObject)rends5[5]).SetActive(true);
            if (RuntimeServices.EqualityOperator(playerId, 1))
            {
                RuntimeServices.SetProperty(manager.GetComponent("Manager"), "dropSnacks1", true);
            }
            if (RuntimeServices.EqualityOperator(playerId, 2))
            {
                RuntimeServices.SetProperty(manager.GetComponent("Manager"), "dropSnacks2", true);
            }
            if (RuntimeServices.EqualityOperator(playerId, 3))
            {
                RuntimeServices.SetProperty(manager.GetComponent("Manager"), "dropSnacks3", true);
            }
        }
        if (RuntimeServices.EqualityOperator(skinId, 6))
        {
            ((GameObject)rends6[0]).SetActive(true);
            ((GameObject)rends6[1]).SetActive(true);
            ((GameObject)rends6[2]).SetActive(true);
            ((GameObject)rends6[3]).SetActive(true);
            ((GameObject)rends6[4]).SetActive(true);
            ((GameObject)rends6[5]).SetActive(true);
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerWeapons"), "ammoRayGunContinuous", UnityRuntimeServices.GetProperty(((Component)this).GetComponent("PlayerWeapons"), "ammoRayGunMax"));
            UnityRuntimeServices.Invoke(((Component)this).GetComponent("PlayerWeapons"), "UpdateAmmo", new object[]{}, typeof(MonoBehaviour));
        }
        else
        {
            RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerWeapons"), "ammoRayGunContinuous", 0);
            UnityRuntimeServices.Invoke(((Component)this).GetComponent("PlayerWeapons"), "UpdateAmmo", new object[]{}, typeof(MonoBehaviour));
        }
        RuntimeServices.SetProperty(((Component)this).GetComponent("PlayerWeapons"), "ammoRayGun", UnityRuntimeServices.GetProperty(((Component)this).GetComponent("PlayerWeapons"), "ammoRayGunContinuous"));
        skin = skinId;
    }
    public virtual void DeactivateSkins()
    {
        ((GameObject)rends0[0]).SetActive(false);
        ((GameObject)rends0[1]).SetActive(false);
        ((GameObject)rends0[2]).SetActive(false);
        ((GameObject)rends0[3]).SetActive(false);
        ((GameObject)rends0[4]).SetActive(false);
        ((GameObject)rends0[5]).SetActive(false);
        ((GameObject)rends1[0]).SetActive(false);
        ((GameObject)rends1[1]).SetActive(false);
        ((GameObject)rends1[2]).SetActive(false);
        ((GameObject)rends1[3]).SetActive(false);
        ((GameObject)rends1[4]).SetActive(false);
        ((GameObject)rends1[5]).SetActive(false);
        ((GameObject)rends2[0]).SetActive(false);
        ((GameObject)rends2[1]).SetActive(false);
        ((GameObject)rends2[2]).SetActive(false);
        ((GameObject)rends2[3]).SetActive(false);
        ((GameObject)rends2[4]).SetActive(false);
        ((GameObject)rends2[5]).SetActive(false);
        ((GameObject)rends3[0]).SetActive(false);
        ((GameObject)rends3[1]).SetActive(false);
        ((GameObject)rends3[2]).SetActive(false);
        ((GameObject)rends3[3]).SetActive(false);
        ((GameObject)rends3[4]).SetActive(false);
        ((GameObject)rends3[5]).SetActive(false);
        ((GameObject)rends4[0]).SetActive(false);
        ((GameObject)rends4[1]).SetActive(false);
        ((GameObject)rends4[2]).SetActive(false);
        ((GameObject)rends4[3]).SetActive(false);
        ((GameObject)rends4[4]).SetActive(false);
        ((GameObject)rends4[5]).SetActive(false);
        ((GameObject)rends5[0]).SetActive(false);
        ((GameObject)rends5[1]).SetActive(false);
        ((GameObject)rends5[2]).SetActive(false);
        ((GameObject)rends5[3]).SetActive(false);
        ((GameObject)rends5[4]).SetActive(false);
        ((GameObject)rends5[5]).SetActive(false);
        ((GameObject)rends6[0]).SetActive(false);
        ((GameObject)rends6[1]).SetActive(false);
        ((GameObject)rends6[2]).SetActive(false);
        ((GameObject)rends6[3]).SetActive(false);
        ((GameObject)rends6[4]).SetActive(false);
        ((GameObject)rends6[5]).SetActive(false);
    }
    public virtual void Main()
    {
    }
}
