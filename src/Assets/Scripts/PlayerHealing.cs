/*
 * Shows the right control prompt for a player and switches the healing effects, sounds and weapon
 * lock. Each frame, Update reads the player's PlayerHealth and the manager's Manager component by
 * type name and chooses between the deposit-souls prompt and the share-health prompt. The other
 * methods are called from outside to hide prompts, lock or release weapons, and start or stop the
 * heart and sparkle particles with a short sound.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerHealing : MonoBehaviour
{
    public GameObject manager;
    public bool healable;
    public bool healing;
    public Transform targetTrans;
    private float kissDistance;
    public ParticleSystem healFxHearts;
    public ParticleSystem healFxSparkles;
    public AudioSource aud;
    public AudioClip audioKissStart;
    public AudioClip audioKissStop;

    public PlayerHealing()
    {
        kissDistance = 2f;
    }

    public virtual void Start()
    {
        // Emission starts off so the hearts and sparkles only play between StartHealing and
        // StopHealing. The emission module is a handle to the particle system, so setting enabled
        // on the local copy changes the system itself.
        var healFxHeartsEmission = healFxHearts.emission; healFxHeartsEmission.enabled = false;
        var healFxSparklesEmission = healFxSparkles.emission; healFxSparklesEmission.enabled = false;
    }

    public virtual void Update()
    {
        object nearBoss = UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "nearBoss");
        // The deposit-souls prompt wins over share-health. Souls must be strictly above zero, so a
        // player near the boss with zero souls falls through to the share-health branch.
        if (RuntimeServices.EqualityOperator(nearBoss, true) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "souls"), 0)))
        {
            RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showDepositSouls", true);
        }
        else
        {
            RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showDepositSouls", false);
            // With no deposit prompt, the share-health prompt follows the healable flag, which
            // other code sets.
            if (healable == true)
            {
                RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showShareHealth", true);
            }
            else
            {
                RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showShareHealth", false);
            }
        }
    }

    public virtual void HideControlPrompts()
    {
        RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showMove", false);
        RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showAim", false);
    }

    public virtual void WeaponLockout()
    {
        // Locking weapons also forces aim off. ReturnWeapons releases the lock and shows the aim
        // prompt again, but it does not restart aiming.
        UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "WeaponLockout", new object[]{true}, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "Aim", new object[]{false}, typeof(MonoBehaviour));
    }

    public virtual void ReturnWeapons()
    {
        UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "WeaponLockout", new object[]{false}, typeof(MonoBehaviour));
        RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showAim", true);
    }

    public virtual void StartHealing()
    {
        var healFxHeartsEmission = healFxHearts.emission; healFxHeartsEmission.enabled = true;
        var healFxSparklesEmission = healFxSparkles.emission; healFxSparklesEmission.enabled = true;
        // The volume scale of 0.15 matches the stop sound, so both kiss sounds play at the same
        // reduced level.
        aud.PlayOneShot(audioKissStart, 0.15f);
    }

    public virtual void StopHealing()
    {
        var healFxHeartsEmission = healFxHearts.emission; healFxHeartsEmission.enabled = false;
        var healFxSparklesEmission = healFxSparkles.emission; healFxSparklesEmission.enabled = false;
        aud.PlayOneShot(audioKissStop, 0.15f);
    }
}
