/*
 * Pairs this player with one of up to three other players and moves health from the healthier one
 * to the other. Each Update measures distance and view angle to each active player and decides
 * whom this player could heal. It also reads whether each of them could heal this one, and when
 * both hold it picks a partner and writes itself into the partner's component so the two point at
 * each other. ReadyForHealing locks weapons and caches the partner's transform, and StartHealing
 * and StopHealing start and end the exchange on both sides. Per-frame checks on button B, distance
 * and partner activity cancel readiness or the exchange.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerHealingOld : MonoBehaviour
{
    public int playerId;
    public Transform trans;
    public GameObject manager;
    public GameObject player1;
    public GameObject player2;
    public GameObject player3;
    public Transform player1Trans;
    public Transform player2Trans;
    public Transform player3Trans;
    private float player1Distance;
    private float player2Distance;
    private float player3Distance;
    private float player1Angle;
    private float player2Angle;
    private float player3Angle;
    private float healDistance;
    private int healAngle;
    private float kissDistance;
    private float healDifference;
    private int healRate;
    public ParticleSystem healFxHearts;
    public ParticleSystem healFxSparkles;
    private bool player1Healable;
    private bool player2Healable;
    private bool player3Healable;
    private bool healableByPlayer1;
    private bool healableByPlayer2;
    private bool healableByPlayer3;
    public bool mutuallyHealable;
    public bool readyForHealing;
    public bool healing;
    public GameObject healingPlayer;
    public Transform healingPlayerTrans;
    public AudioSource aud;
    public AudioClip audioKissStart;
    public AudioClip audioKissStop;

    public PlayerHealingOld()
    {
        // The heal range is 6 units and the view cone is 60 degrees from forward. The health gap
        // must be at least 12.5 before pairing, and health moves at 20 per second during an
        // exchange.
        healDistance = 6f;
        healAngle = 60;
        kissDistance = 2f;
        healDifference = 12.5f;
        healRate = 20;
    }

    public virtual void Start()
    {
        var healFxHeartsEmission = healFxHearts.emission; healFxHeartsEmission.enabled = false;
        var healFxSparklesEmission = healFxSparkles.emission; healFxSparklesEmission.enabled = false;
    }

    public virtual void Update()
    {
        // The player's own slot and any missing or inactive player get a distance of 2500. That is
        // far beyond healDistance, so such a player is treated as out of range.
        if (playerId != 1)
        {
            if (player1 != null && player1.activeSelf == true)
            {
                player1Distance = Vector3.Distance(trans.position, player1Trans.position);
            }
            else
            {
                player1Distance = 2500;
            }
        }
        else
        {
            player1Distance = 2500;
        }
        if (playerId != 2)
        {
            if (player2 != null && player2.activeSelf == true)
            {
                player2Distance = Vector3.Distance(trans.position, player2Trans.position);
            }
            else
            {
                player2Distance = 2500;
            }
        }
        else
        {
            player2Distance = 2500;
        }
        if (playerId != 3)
        {
            if (player3 != null && player3.activeSelf == true)
            {
                player3Distance = Vector3.Distance(trans.position, player3Trans.position);
            }
            else
            {
                player3Distance = 2500;
            }
        }
        else
        {
            player3Distance = 2500;
        }
        //Determine who they can share health with
        //If player1 object exists
        if (player1 != null)
        {
            if (player1.activeSelf == true)
            {
                player1Distance = Vector3.Distance(trans.position, player1Trans.position);
                player1Angle = Vector3.Angle(trans.forward, player1Trans.position - trans.position);
                // This player can heal player1 only if all of these hold. This player is out of
                // the car and not aiming. Player1 is closer than healDistance and under healAngle
                // from forward. Neither player can deposit souls. Their health differs by at least
                // healDifference in either direction. For example, 80 against 60 gives a gap of
                // 20, which passes, while 80 against 70 gives 10, which fails.
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "inCar"), false) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "aimingWeapon"), false) && !(player1Distance >= healDistance) && !(player1Angle >= healAngle) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.Invoke(typeof(Mathf), "Abs", new object[]{RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "health"), UnityRuntimeServices.GetProperty(player1.GetComponent("PlayerHealth"), "health"))}, typeof(MonoBehaviour)), healDifference)) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "canDepositSouls"), false) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player1.GetComponent("PlayerHealth"), "canDepositSouls"), false))
                {
                    player1Healable = true;
                }
                else
                {
                    player1Healable = false;
                }
                // This is the reverse check. It reads, from player1's "PlayerHealing" component,
                // the flag named after this player's id. For playerId 1 neither id matches, so
                // healableByPlayer1 is always false on player 1 itself.
                if ((playerId == 2 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player1.GetComponent("PlayerHealing"), "player2Healable"), true)) || (playerId == 3 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player1.GetComponent("PlayerHealing"), "player3Healable"), true)))
                {
                    healableByPlayer1 = true;
                }
                else
                {
                    healableByPlayer1 = false;
                }
            }
            else
            {
                // An inactive player clears both flags, so a stale pairing cannot survive
                // deactivation. A null player1 leaves both flags untouched.
                player1Healable = false;
                healableByPlayer1 = false;
            }
        }
        //If player2 object exists
        if (player2 != null)
        {
            if (player2.activeSelf == true)
            {
                player2Distance = Vector3.Distance(trans.position, player2Trans.position);
                player2Angle = Vector3.Angle(trans.forward, player2Trans.position - trans.position);
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "inCar"), false) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "aimingWeapon"), false) && !(player2Distance >= healDistance) && !(player2Angle >= healAngle) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.Invoke(typeof(Mathf), "Abs", new object[]{RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "health"), UnityRuntimeServices.GetProperty(player2.GetComponent("PlayerHealth"), "health"))}, typeof(MonoBehaviour)), healDifference)) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "canDepositSouls"), false) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player2.GetComponent("PlayerHealth"), "canDepositSouls"), false))
                {
                    player2Healable = true;
                }
                else
                {
                    player2Healable = false;
                }
                if ((playerId == 1 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player2.GetComponent("PlayerHealing"), "player1Healable"), true)) || (playerId == 3 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player2.GetComponent("PlayerHealing"), "player3Healable"), true)))
                {
                    healableByPlayer2 = true;
                }
                else
                {
                    healableByPlayer2 = false;
                }
            }
            else
            {
                player2Healable = false;
                healableByPlayer2 = false;
            }
        }
        //If player3 object exists
        if (player3 != null)
        {
            if (player3.activeSelf == true)
            {
                player3Distance = Vector3.Distance(trans.position, player3Trans.position);
                player3Angle = Vector3.Angle(trans.forward, player3Trans.position - trans.position);
                if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "inCar"), false) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "aimingWeapon"), false) && !(player3Distance >= healDistance) && !(player3Angle >= healAngle) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.Invoke(typeof(Mathf), "Abs", new object[]{RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "health"), UnityRuntimeServices.GetProperty(player3.GetComponent("PlayerHealth"), "health"))}, typeof(MonoBehaviour)), healDifference)) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "canDepositSouls"), false) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player3.GetComponent("PlayerHealth"), "canDepositSouls"), false))
                {
                    player3Healable = true;
                }
                else
                {
                    player3Healable = false;
                }
                if ((playerId == 1 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player3.GetComponent("PlayerHealing"), "player1Healable"), true)) || (playerId == 2 && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(player3.GetComponent("PlayerHealing"), "player2Healable"), true)))
                {
                    healableByPlayer3 = true;
                }
                else
                {
                    healableByPlayer3 = false;
                }
            }
            else
            {
                player3Healable = false;
                healableByPlayer3 = false;
            }
        }
        //If this player is healable by another player and the other player is healable by this player
        //And the healing of health isnt already occuring
        if (!healing && !readyForHealing)
        {
            // Pairing only happens while no exchange is running or pending, so an existing partner
            // is never swapped mid-exchange. A pair needs both directions true for the same
            // player.
            if ((player1Healable == true && healableByPlayer1 == true) || (player2Healable == true && healableByPlayer2 == true) || (player3Healable == true && healableByPlayer3 == true))
            {
                mutuallyHealable = true;
                // A partner is chosen only when none is held. Player1 is checked first, then
                // player2, then player3. The chosen player is also marked mutuallyHealable and
                // given this object as its healingPlayer, so both sides refer to each other.
                if (healingPlayer == null)
                {
                    if (player1Healable == true && healableByPlayer1 == true)
                    {
                        healingPlayer = player1;
                        RuntimeServices.SetProperty(player1.GetComponent("PlayerHealing"), "mutuallyHealable", true);
                        RuntimeServices.SetProperty(player1.GetComponent("PlayerHealing"), "healingPlayer", this.gameObject);
                    }
                    else
                    {
                        if (player2Healable == true && healableByPlayer2 == true)
                        {
                            healingPlayer = player2;
                            RuntimeServices.SetProperty(player2.GetComponent("PlayerHealing"), "mutuallyHealable", true);
                            RuntimeServices.SetProperty(player2.GetComponent("PlayerHealing"), "healingPlayer", this.gameObject);
                        }
                        else
                        {
                            if (player3Healable == true && healableByPlayer3 == true)
                            {
                                healingPlayer = player3;
                                RuntimeServices.SetProperty(player3.GetComponent("PlayerHealing"), "mutuallyHealable", true);
                                RuntimeServices.SetProperty(player3.GetComponent("PlayerHealing"), "healingPlayer", this.gameObject);
                            }
                        }
                    }
                    // ReadyForHealing reads healingPlayer.transform. Inside this branch one of the
                    // three cases above always matches, so healingPlayer is set by this point.
                    ReadyForHealing();
                }
            }
            else
            {
                // With no mutual candidate the partner reference is dropped, which hides the
                // share-health prompt below.
                mutuallyHealable = false;
                healingPlayer = null;
            }
        }
        object nearBoss = UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "nearBoss");
        // As in the prompt logic elsewhere, depositing souls takes precedence and needs more than
        // zero souls.
        if (RuntimeServices.EqualityOperator(nearBoss, true) && RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "souls"), 0)))
        {
            RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showDepositSouls", true);
        }
        else
        {
            RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showDepositSouls", false);
            if (healingPlayer == null)
            {
                RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showShareHealth", false);
            }
            else
            {
                object buttonBDown = UnityRuntimeServices.GetProperty(this.GetComponent("PlayerMove"), "buttonBDown");
                // The share prompt shows only while the partner is active, the pair is mutual, B
                // is not held, and no exchange is running. Holding B hides it.
                if ((healingPlayer.activeSelf == true && mutuallyHealable == true) && RuntimeServices.EqualityOperator(buttonBDown, false) && !(healing))
                {
                    RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showShareHealth", true);
                }
                else
                {
                    RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showShareHealth", false);
                }
            }
        }
        //If the healing has been accepted
        if (readyForHealing == true && !(healing))
        {
            object buttonBDown = UnityRuntimeServices.GetProperty(this.GetComponent("PlayerMove"), "buttonBDown");
            // Readiness lasts only while B is held and the partner stays in range and active. Each
            // failing check calls NotReadyForHealing, and a repeat call in the same frame writes
            // the same values again.
            if (RuntimeServices.EqualityOperator(buttonBDown, false))
            {
                NotReadyForHealing();
            }
            // healingPlayerTrans was cached by ReadyForHealing before readyForHealing became true,
            // so it is available here.
            if (!(Vector3.Distance(trans.position, healingPlayerTrans.position) <= healDistance))
            {
                NotReadyForHealing();
            }
            if (!healingPlayer.activeSelf)
            {
                NotReadyForHealing();
            }
        }
        if (healing == true)
        {
            // The exchange ends at once if the partner reference is gone or the partner is
            // deactivated.
            if (healingPlayer == null || healingPlayerTrans == null)
            {
                StopHealing();
            }
            else
            {
                if (!healingPlayer.activeSelf)
                {
                    StopHealing();
                }
                else
                {
                    // Health moves only while the partner's component reports healing and names
                    // this object as its partner. This keeps both sides in agreement.
                    if ((healingPlayer.activeSelf == true && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(healingPlayer.GetComponent("PlayerHealing"), "healing"), true) && RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(healingPlayer.GetComponent("PlayerHealing"), "healingPlayer"), this.gameObject)))
                    {
                        // The transfer runs while the gap is at least 0.5. Only the side with more
                        // health acts, taking healRate * deltaTime from itself and giving it to
                        // the partner. The partner's own Update finds its health lower and does
                        // nothing, so the amount is not applied twice. For example, with a
                        // deltaTime of 0.02, 0.4 health moves each frame and the gap shrinks by
                        // 0.8, so a gap of 20 closes in about 25 frames.
                        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThanOrEqual", UnityRuntimeServices.Invoke(typeof(Mathf), "Abs", new object[]{RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "health"), UnityRuntimeServices.GetProperty(healingPlayer.GetComponent("PlayerHealth"), "health"))}, typeof(MonoBehaviour)), 0.5f)))
                        {
                            if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "health"), UnityRuntimeServices.GetProperty(healingPlayer.GetComponent("PlayerHealth"), "health"))))
                            {
                                RuntimeServices.SetProperty(this.GetComponent("PlayerHealth"), "health", RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "health"), (healRate * Time.deltaTime)));
                                RuntimeServices.SetProperty(healingPlayer.GetComponent("PlayerHealth"), "health", RuntimeServices.InvokeBinaryOperator("op_Addition", UnityRuntimeServices.GetProperty(healingPlayer.GetComponent("PlayerHealth"), "health"), (healRate * Time.deltaTime)));
                            }
                        }
                        else
                        {
                            StopHealing();
                        }
                        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(this.GetComponent("PlayerMove"), "buttonBDown"), false))
                        {
                            // Releasing B ends the exchange on both sides.
                            StopHealing();
                        }
                    }
                }
            }
            // A StopHealing earlier in this frame may have nulled healingPlayerTrans, which is why
            // it is checked before use.
            if (healingPlayerTrans != null)
            {
                if (!(Vector3.Distance(trans.position, healingPlayerTrans.position) <= healDistance))
                {
                    StopHealing();
                }
            }
        }
    }

    /// <summary>
    /// Hides the move and aim prompts, locks weapons and drops aim, then caches the partner's
    /// transform for the range checks in Update. healingPlayer must already be set.
    /// </summary>
    public virtual void ReadyForHealing()
    {
        RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showMove", false);
        RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showAim", false);
        UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "WeaponLockout", new object[]{true}, typeof(MonoBehaviour));
        UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "Aim", new object[]{false}, typeof(MonoBehaviour));
        healingPlayerTrans = healingPlayer.transform;
        readyForHealing = true;
    }

    public virtual void NotReadyForHealing()
    {
        // The partner references are kept, so a later frame still has a partner. Weapons stay
        // locked while an exchange is running, because StopHealing releases them.
        mutuallyHealable = false;
        readyForHealing = false;
        if (!(healing))
        {
            UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "WeaponLockout", new object[]{false}, typeof(MonoBehaviour));
        }
        RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showAim", true);
    }

    public virtual void StartHealing()
    {
        // healing is set before the partner's StartHealing is invoked. The partner then sees this
        // side already healing and does not call back, so each side runs once.
        healing = true;
        if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(healingPlayer.GetComponent("PlayerHealing"), "healing"), false))
        {
            UnityRuntimeServices.Invoke(healingPlayer.GetComponent("PlayerHealing"), "StartHealing", new object[0], typeof(MonoBehaviour));
        }
        // The particle effects play only on the side with more health, the giver. The start sound
        // plays on both sides.
        if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "health"), UnityRuntimeServices.GetProperty(healingPlayer.GetComponent("PlayerHealth"), "health"))))
        {
            var healFxHeartsEmission = healFxHearts.emission; healFxHeartsEmission.enabled = true;
            var healFxSparklesEmission = healFxSparkles.emission; healFxSparklesEmission.enabled = true;
        }
        aud.PlayOneShot(audioKissStart, 0.15f);
    }

    public virtual void StopHealing()
    {
        // All pairing flags are cleared so the next Update searches for a pair from scratch.
        player1Healable = false;
        player2Healable = false;
        player3Healable = false;
        healableByPlayer1 = false;
        healableByPlayer2 = false;
        healableByPlayer3 = false;
        mutuallyHealable = false;
        readyForHealing = false;
        // healing is cleared before the partner is told to stop. A StopHealing coming back through
        // the partner then finds this side not healing and does not call again.
        healing = false;
        var healFxHeartsEmission = healFxHearts.emission; healFxHeartsEmission.enabled = false;
        var healFxSparklesEmission = healFxSparkles.emission; healFxSparklesEmission.enabled = false;
        UnityRuntimeServices.Invoke(this.GetComponent("PlayerWeapons"), "WeaponLockout", new object[]{false}, typeof(MonoBehaviour));
        if (healingPlayer != null)
        {
            if (RuntimeServices.EqualityOperator(UnityRuntimeServices.GetProperty(healingPlayer.GetComponent("PlayerHealing"), "healing"), true))
            {
                UnityRuntimeServices.Invoke(healingPlayer.GetComponent("PlayerHealing"), "StopHealing", new object[0], typeof(MonoBehaviour));
            }
        }
        // The partner references are dropped only after they have been used to reach the partner.
        healingPlayerTrans = null;
        healingPlayer = null;
        RuntimeServices.SetProperty(this.GetComponent("ControlPrompts"), "showAim", true);
        aud.PlayOneShot(audioKissStop, 0.15f);
    }
}
