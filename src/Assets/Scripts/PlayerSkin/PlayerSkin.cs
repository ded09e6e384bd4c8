/*
 * Chooses one of seven visual and gameplay variants for a player. On start it hides every skin
 * object, reads the saved choice from PlayerPrefs and applies it. Applying a variant turns on its
 * six GameObjects and writes fields by name on the PlayerHealth and PlayerWeapons components on
 * the same object. One variant also writes to a Manager component reached through the manager
 * field. Because these fields are set by name through runtime helpers, a renamed field fails only
 * at run time. ActivateSkin only switches objects on, so DeactivateSkins must run first when
 * changing skin.
 */
using UnityEngine;
using AOT;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;
[System.Serializable()]
public class PlayerSkin : MonoBehaviour
{
    /// <summary>
    /// Must hold a Manager component when skin 5 is applied with playerId 1, 2 or 3.
    /// </summary>
    public GameObject manager;
    /// <summary>
    /// Selects both the PlayerPrefs key and which dropSnacks flag skin 5 sets.
    /// </summary>
    public int playerId;
    /// <summary>
    /// Each of these seven arrays must have at least six entries, since ActivateSkin and
    /// DeactivateSkins index 0 through 5 directly; entries past index 5 are never touched.
    /// </summary>
    public GameObject[] rends0;//basic
    public GameObject[] rends1;//nightvision
    public GameObject[] rends2;//daylight
    public GameObject[] rends3;//plus
    public GameObject[] rends4;//bullets
    public GameObject[] rends5;//snacks
    public GameObject[] rends6;//ray guns;
    /// <summary>
    /// Last id passed to ActivateSkin, stored even if it matched no variant.
    /// </summary>
    public int skin;
    public virtual void Start()
    {
        DeactivateSkins();
        // The key is "Skin" followed by playerId, so playerId 2 reads "Skin2"; with no saved value
        // the basic skin 0 is used.
        ActivateSkin(PlayerPrefs.GetInt((RuntimeServices.op_Addition((RuntimeServices.op_Addition("Skin", playerId)), string.Empty)), 0));
    }
    public virtual void ActivateSkin(int skinId)
    {
        // Each id test is separate rather than else-if, so on every call each modifier below is
        // either set for its skin or reset to its default. For example, skinId 3 sets
        // healMultiplier to 2 and leaves dayMultiplier, nightMultiplier and ammoMultiplier at 1.
        // An id outside 0 to 6 resets all of them and enables no objects.
        if (RuntimeServices.EqualityOperator(skinId, 0))
        {
            rends0[0].SetActive(true);
            rends0[1].SetActive(true);
            rends0[2].SetActive(true);
            rends0[3].SetActive(true);
            rends0[4].SetActive(true);
            rends0[5].SetActive(true);
        }
        if (RuntimeServices.EqualityOperator(skinId, 1))
        {
            rends1[0].SetActive(true);
            rends1[1].SetActive(true);
            rends1[2].SetActive(true);
            rends1[3].SetActive(true);
            rends1[4].SetActive(true);
            rends1[5].SetActive(true);
            RuntimeServices.SetProperty(this.GetComponent("PlayerHealth"), "dayMultiplier", 0.5f);
        }
        else
        {
            RuntimeServices.SetProperty(this.GetComponent("PlayerHealth"), "dayMultiplier", 1);
        }
        if (RuntimeServices.EqualityOperator(skinId, 2))
        {
            rends2[0].SetActive(true);
            rends2[1].SetActive(true);
            rends2[2].SetActive(true);
            rends2[3].SetActive(true);
            rends2[4].SetActive(true);
            rends2[5].SetActive(true);
            RuntimeServices.SetProperty(this.GetComponent("PlayerHealth"), "nightMultiplier", 0.5f);
        }
        else
        {
            RuntimeServices.SetProperty(this.GetComponent("PlayerHealth"), "nightMultiplier", 1);
        }
        if (RuntimeServices.EqualityOperator(skinId, 3))
        {
            rends3[0].SetActive(true);
            rends3[1].SetActive(true);
            rends3[2].SetActive(true);
            rends3[3].SetActive(true);
            rends3[4].SetActive(true);
            rends3[5].SetActive(true);
            RuntimeServices.SetProperty(this.GetComponent("PlayerHealth"), "healMultiplier", 2);
        }
        else
        {
            RuntimeServices.SetProperty(this.GetComponent("PlayerHealth"), "healMultiplier", 1);
        }
        if (RuntimeServices.EqualityOperator(skinId, 4))
        {
            rends4[0].SetActive(true);
            rends4[1].SetActive(true);
            rends4[2].SetActive(true);
            rends4[3].SetActive(true);
            rends4[4].SetActive(true);
            rends4[5].SetActive(true);
            RuntimeServices.SetProperty(this.GetComponent("PlayerWeapons"), "ammoMultiplier", 2);
        }
        else
        {
            RuntimeServices.SetProperty(this.GetComponent("PlayerWeapons"), "ammoMultiplier", 1);
        }
        if (RuntimeServices.EqualityOperator(skinId, 5))
        {
            rends5[0].SetActive(true);
            rends5[1].SetActive(true);
            rends5[2].SetActive(true);
            rends5[3].SetActive(true);
            rends5[4].SetActive(true);
            rends5[5].SetActive(true);
            // Only player ids 1 to 3 have a flag; any other id shows the objects but sets nothing
            // on the Manager. This branch has no else, so other skins do not set these flags back
            // to false.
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
            rends6[0].SetActive(true);
            rends6[1].SetActive(true);
            rends6[2].SetActive(true);
            rends6[3].SetActive(true);
            rends6[4].SetActive(true);
            rends6[5].SetActive(true);
            // Fills continuous ray gun ammo to its maximum. Every other skin sets it to 0, and
            // UpdateAmmo is called in both cases.
            RuntimeServices.SetProperty(this.GetComponent("PlayerWeapons"), "ammoRayGunContinuous", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "ammoRayGunMax"));
            UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "UpdateAmmo", new object[]{}, typeof(MonoBehaviour));
        }
        else
        {
            RuntimeServices.SetProperty(this.GetComponent("PlayerWeapons"), "ammoRayGunContinuous", 0);
            UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "UpdateAmmo", new object[]{}, typeof(MonoBehaviour));
        }
        // Runs after the branch above, so ammoRayGun ends at ammoRayGunMax for skin 6 and at 0 for
        // any other id.
        RuntimeServices.SetProperty(this.GetComponent("PlayerWeapons"), "ammoRayGun", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "ammoRayGunContinuous"));
        // Recorded after all modifiers are written, including for ids that matched no variant.
        skin = skinId;
    }
    /// <summary>
    /// Hides all 42 skin objects regardless of which skin is active. Start calls it before
    /// ActivateSkin so only the chosen set ends up visible.
    /// </summary>
    public virtual void DeactivateSkins()
    {
        rends0[0].SetActive(false);
        rends0[1].SetActive(false);
        rends0[2].SetActive(false);
        rends0[3].SetActive(false);
        rends0[4].SetActive(false);
        rends0[5].SetActive(false);
        rends1[0].SetActive(false);
        rends1[1].SetActive(false);
        rends1[2].SetActive(false);
        rends1[3].SetActive(false);
        rends1[4].SetActive(false);
        rends1[5].SetActive(false);
        rends2[0].SetActive(false);
        rends2[1].SetActive(false);
        rends2[2].SetActive(false);
        rends2[3].SetActive(false);
        rends2[4].SetActive(false);
        rends2[5].SetActive(false);
        rends3[0].SetActive(false);
        rends3[1].SetActive(false);
        rends3[2].SetActive(false);
        rends3[3].SetActive(false);
        rends3[4].SetActive(false);
        rends3[5].SetActive(false);
        rends4[0].SetActive(false);
        rends4[1].SetActive(false);
        rends4[2].SetActive(false);
        rends4[3].SetActive(false);
        rends4[4].SetActive(false);
        rends4[5].SetActive(false);
        rends5[0].SetActive(false);
        rends5[1].SetActive(false);
        rends5[2].SetActive(false);
        rends5[3].SetActive(false);
        rends5[4].SetActive(false);
        rends5[5].SetActive(false);
        rends6[0].SetActive(false);
        rends6[1].SetActive(false);
        rends6[2].SetActive(false);
        rends6[3].SetActive(false);
        rends6[4].SetActive(false);
        rends6[5].SetActive(false);
    }
    public virtual void Main()
    {
    }
}
