/*
 * Poses the player's body every frame by turning limb joints a capped angle toward reference
 * transforms. Update reads flags from the sibling components PlayerHealing, PlayerCar,
 * PlayerWeapons and PlayerHealth, looking each one up by component name and property name at run
 * time. It then runs three passes in order: the arm pose by priority (healing, steering, aiming,
 * idle), then either car seating or a timed walk cycle with footprints, and last the copying of
 * joint rotations onto damage overlay transforms. The walk cycle keeps its own timer and leg-side
 * state across frames. The car pass also writes a seat rotation and per-seat angles back into
 * PlayerCar.
 */
using System;

[Serializable]
public class PlayerAnimation : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Root transform of the player. It is pinned onto the car seat while seated and is the forward
    /// reference for the seat and exit angles.
    /// </summary>
    public UnityEngine.Transform trans;

    /// <summary>
    /// Only the length of its velocity is read, to choose between the walk cycle and the standing
    /// pose.
    /// </summary>
    public UnityEngine.Rigidbody rb;

    /// <summary>
    /// Largest turn, in radians per second, passed to RotateTowards. At 60 fps, 5 * 0.0167 allows
    /// about 0.083 rad (roughly 4.8 degrees) per frame. Aim poses multiply it by 10.
    /// </summary>
    private int limbSpeed = 5;

    /// <summary>
    /// Set on every frame spent outside a car from rigidbody speed. It is left untouched while in a
    /// car, so it keeps its last value there.
    /// </summary>
    public bool walking;

    private bool inCar;

    private bool steering;

    private bool healing;

    public UnityEngine.Transform head;

    public UnityEngine.Transform shoulders;

    public UnityEngine.Transform jointArmL;

    public UnityEngine.Transform jointArmR;

    /// <summary>
    /// Reference transforms define target poses: only their forward vectors are read, and each
    /// joint is turned toward the chosen one. L0 and R0 are the arm rest pose.
    /// </summary>
    public UnityEngine.Transform refArmL0;

    public UnityEngine.Transform refArmL1;

    public UnityEngine.Transform refArmL2;

    public UnityEngine.Transform refArmR0;

    public UnityEngine.Transform refArmR1;

    public UnityEngine.Transform refArmR2;

    /// <summary>
    /// Arm targets used while PlayerCar reports steering.
    /// </summary>
    public UnityEngine.Transform refArmDriveL;

    public UnityEngine.Transform refArmDriveR;

    public UnityEngine.Transform refArmAimGunL;

    public UnityEngine.Transform refArmAimGunR;

    public UnityEngine.Transform refArmAimBazookaL;

    public UnityEngine.Transform refArmAimBazookaR;

    public UnityEngine.Transform refArmHealL;

    public UnityEngine.Transform refArmHealR;

    /// <summary>
    /// Whole leg object, hidden partway into entering a car and shown again partway through
    /// exiting.
    /// </summary>
    public UnityEngine.GameObject legs;

    public UnityEngine.Transform jointLegL;

    public UnityEngine.Transform jointLegR;

    /// <summary>
    /// Walk-cycle side. While true the left leg swings toward refLeg1 and the right toward refLeg2;
    /// the flag flips each time legTimer runs out.
    /// </summary>
    private bool legDirection = true;

    private float legTimer;

    /// <summary>
    /// Seconds per stride phase. Two phases make a full left-right cycle of about 0.25 s, plus one
    /// frame for each swap.
    /// </summary>
    private float legRate = 0.125f;

    /// <summary>
    /// Footprint emitter, moved sideways to the stepping side on every phase swap.
    /// </summary>
    public UnityEngine.Transform footprintsTrans;

    public UnityEngine.ParticleSystem footprints;

    /// <summary>
    /// Leg targets: refLeg0 for standing, and refLeg1 and refLeg2 for the two ends of a stride.
    /// </summary>
    public UnityEngine.Transform refLeg0;

    public UnityEngine.Transform refLeg1;

    public UnityEngine.Transform refLeg2;

    /// <summary>
    /// First damage overlay set. It copies the live joint rotations whenever the damage bubble is
    /// shown.
    /// </summary>
    public UnityEngine.Transform headDamage1;

    public UnityEngine.Transform shouldersDamage1;

    public UnityEngine.Transform armLDamage1;

    public UnityEngine.Transform armRDamage1;

    public UnityEngine.Transform legLDamage1;

    public UnityEngine.Transform legRDamage1;

    /// <summary>
    /// Second overlay set, synced only while the player is not aiming.
    /// </summary>
    public UnityEngine.Transform headDamage3;

    public UnityEngine.Transform shouldersDamage3;

    public UnityEngine.Transform armLDamage3;

    public UnityEngine.Transform armRDamage3;

    public UnityEngine.Transform legLDamage3;

    public UnityEngine.Transform legRDamage3;

    /// <summary>
    /// Leg objects of the second overlay set, hidden while in a car.
    /// </summary>
    public UnityEngine.GameObject legLDamage3Obj;

    public UnityEngine.GameObject legRDamage3Obj;

    /// <summary>
    /// The order of the passes matters: overlays are copied after the arms and legs are posed, so
    /// they mirror this frame's pose. Every sibling member is found by its string name, so renaming
    /// a member in those components means updating the matching string here.
    /// </summary>
    public virtual void Update()
    {
        // Healing takes top priority for the arms. EqualityOperator compares the boxed property
        // value with true.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealing"), "healing"), true))
        {
            // RotateTowards with a magnitude delta of 0 changes only the direction, capped at
            // limbSpeed * deltaTime radians. The arm therefore eases toward the heal pose over
            // several frames.
            jointArmL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmL.forward, refArmHealL.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
            jointArmR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmR.forward, refArmHealR.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
        }
        else
        {
            // Steering is checked second, so it applies only when not healing.
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "steering"), true))
            {
                // Turns from the player's forward toward carTrans.forward by up to enterSpeed *
                // 0.5 * deltaTime radians. For example, an enterSpeed of 4 at 60 fps allows about
                // 0.033 rad per frame.
                var seatRotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(
                    trans.forward,
                    (UnityEngine.Vector3)UnityScript.Lang.UnityRuntimeServices
                        .GetProperty(
                            UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "carTrans"),
                            "forward"),
                    Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Multiply", UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "enterSpeed"), 0.5f), UnityEngine.Time.deltaTime)), 0));
                // The result goes into PlayerCar's seatPoint. The seated branch below copies that
                // rotation back onto trans, so the player turns with the seat.
                var playerCar = this.GetComponent("PlayerCar");
                object seatPoint = UnityScript.Lang.UnityRuntimeServices.GetProperty(playerCar, "seatPoint");
                Boo.Lang.Runtime.RuntimeServices.SetProperty(seatPoint, "rotation", seatRotation);
                // Writes the modified seatPoint back into the PlayerCar member; this matters when
                // that member holds a value type.
                UnityScript.Lang.UnityRuntimeServices.PropagateValueTypeChanges(new UnityScript.Lang.UnityRuntimeServices.ValueTypeChange[] { new UnityScript.Lang.UnityRuntimeServices.MemberValueTypeChange(playerCar, "seatPoint", seatPoint) });
                // Arms ease toward the driving pose at normal limb speed.
                jointArmL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmL.forward, refArmDriveL.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                jointArmR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmR.forward, refArmDriveR.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
            }
            else
            {
                // Aiming is checked third, only when neither healing nor steering.
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "aiming"), true))
                {
                    // Aiming with no weapon sends the arms to the rest pose at normal speed, not
                    // the tenfold aim speed.
                    if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "selectedWeapon"), "none"))
                    {
                        jointArmL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmL.forward, refArmL0.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                        jointArmR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmR.forward, refArmR0.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                    }
                    else
                    {
                        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "selectedWeapon"), "gun"))
                        {
                            // Aim poses turn at 50 rad/s, about 0.83 rad (48 degrees) per frame at
                            // 60 fps, so the arms reach the pose within a few frames.
                            jointArmL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmL.forward, refArmAimGunL.forward, limbSpeed * 10 * UnityEngine.Time.deltaTime, 0));
                            jointArmR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmR.forward, refArmAimGunR.forward, limbSpeed * 10 * UnityEngine.Time.deltaTime, 0));
                        }
                        else
                        {
                            // A bomb uses the same arm pose as the gun.
                            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "selectedWeapon"), "bomb"))
                            {
                                jointArmL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmL.forward, refArmAimGunL.forward, limbSpeed * 10 * UnityEngine.Time.deltaTime, 0));
                                jointArmR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmR.forward, refArmAimGunR.forward, limbSpeed * 10 * UnityEngine.Time.deltaTime, 0));
                            }
                            else
                            {
                                // The bazooka has its own pair of targets.
                                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "selectedWeapon"), "bazooka"))
                                {
                                    jointArmL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmL.forward, refArmAimBazookaL.forward, limbSpeed * 10 * UnityEngine.Time.deltaTime, 0));
                                    jointArmR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmR.forward, refArmAimBazookaR.forward, limbSpeed * 10 * UnityEngine.Time.deltaTime, 0));
                                }
                                else
                                {
                                    // The raygun also uses the gun pose. Any selectedWeapon value
                                    // not tested here leaves the arms where they are.
                                    if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "selectedWeapon"), "raygun"))
                                    {
                                        jointArmL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmL.forward, refArmAimGunL.forward, limbSpeed * 10 * UnityEngine.Time.deltaTime, 0));
                                        jointArmR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmR.forward, refArmAimGunR.forward, limbSpeed * 10 * UnityEngine.Time.deltaTime, 0));
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When not aiming, the arms drift back to the rest pose.
                    if (!healing && !steering)
                    {
                        jointArmL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmL.forward, refArmL0.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                        jointArmR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointArmR.forward, refArmR0.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                    }
                }
            }
        }

        // Leg pass. The car branch replaces the walk cycle entirely, so walking, legDirection and
        // legTimer keep their last values while in a car.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "inCar"), true))
        {
            // EmissionModule is a struct handle, but setting enabled on the copy still changes the
            // particle system. Footprints stop as soon as the player is in a car.
            var parEmission = footprints.emission;
            parEmission.enabled = false;
            // Until seated, PlayerCar may be entering, exiting or switching seats.
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seated"), false))
            {
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "entering"), true))
                {
                    // The legs hide once seatDistance drops below 0.875: a value of 0.9 keeps
                    // them, 0.8 hides them. Nothing here hides them again after that.
                    if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seatDistance"), 0.875f)))
                    {
                        legs.SetActive(false);
                    }
                }
                else
                {
                    // While switching seats the legs are left as they are. Only an exit that has
                    // moved past 0.875 shows them again, mirroring the entry threshold.
                    if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "switching"), true))
                    {
                        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "exiting"), true) && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seatDistance"), 0.875f)))
                        {
                            legs.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                // When seated, the player is pinned to seatPoint on every frame, taking both its
                // position and the rotation eased in above.
                trans.position = (UnityEngine.Vector3)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seatPoint"), "position");
                trans.rotation = (UnityEngine.Quaternion)UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seatPoint"), "rotation");
                if (!steering)
                {
                    // Angles in degrees, from 0 to 180, between the player's facing and the
                    // direction to each seat and exit point. They are stored on PlayerCar as
                    // seat1Angle through exit4Angle: a point straight ahead gives 0, one directly
                    // behind gives 180. All are recomputed on each seated frame from the pose just
                    // copied.
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent("PlayerCar"), "seat1Angle", UnityEngine.Vector3.Angle(trans.forward, (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seatPoint1"), "position"), trans.position)));
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent("PlayerCar"), "seat2Angle", UnityEngine.Vector3.Angle(trans.forward, (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seatPoint2"), "position"), trans.position)));
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent("PlayerCar"), "seat3Angle", UnityEngine.Vector3.Angle(trans.forward, (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seatPoint3"), "position"), trans.position)));
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent("PlayerCar"), "seat4Angle", UnityEngine.Vector3.Angle(trans.forward, (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "seatPoint4"), "position"), trans.position)));
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent("PlayerCar"), "exit1Angle", UnityEngine.Vector3.Angle(trans.forward, (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "exitPoint1"), "position"), trans.position)));
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent("PlayerCar"), "exit2Angle", UnityEngine.Vector3.Angle(trans.forward, (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "exitPoint2"), "position"), trans.position)));
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent("PlayerCar"), "exit3Angle", UnityEngine.Vector3.Angle(trans.forward, (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "exitPoint3"), "position"), trans.position)));
                    Boo.Lang.Runtime.RuntimeServices.SetProperty(this.GetComponent("PlayerCar"), "exit4Angle", UnityEngine.Vector3.Angle(trans.forward, (UnityEngine.Vector3)Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", UnityScript.Lang.UnityRuntimeServices.GetProperty(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "exitPoint4"), "position"), trans.position)));
                }
            }
        }
        else
        {
            // Written as "not less than", so a speed of exactly 10 counts as walking. Velocity
            // includes vertical motion, so falling at 10 or more also runs the cycle.
            if (!(rb.velocity.magnitude < 10))
            {
                walking = true;
                var parEmission = footprints.emission;
                parEmission.enabled = true;
                // Each phase counts legTimer down while the legs swing. When it reaches zero, the
                // side flips, the footprints move across and the timer resets; the legs do not
                // rotate on that swap frame.
                if (legDirection == true)
                {
                    if (legTimer <= 0)
                    {
                        legDirection = false;
                        var footprintsPos = footprintsTrans.localPosition;
                        // For the phase that starts now the footprints sit at x = +0.3125; the
                        // opposite swap uses -0.3125.
                        footprintsPos.x = 0.3125f;
                        footprintsTrans.localPosition = footprintsPos;
                        // legTimer can overshoot below zero by up to one deltaTime. Resetting to
                        // legRate, rather than adding to it, drops that overshoot, so a phase
                        // lasts slightly longer on slow frames.
                        legTimer = legRate;
                    }
                    else
                    {
                        // Left leg swings toward refLeg1 and right toward refLeg2, each capped at
                        // limbSpeed * deltaTime radians.
                        legTimer -= UnityEngine.Time.deltaTime;
                        jointLegL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointLegL.forward, refLeg1.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                        jointLegR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointLegR.forward, refLeg2.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                    }
                }
                else
                {
                    // The mirrored phase uses the same timing and swap logic with the sides
                    // reversed.
                    if (legTimer <= 0)
                    {
                        legDirection = true;
                        var footprintsPos = footprintsTrans.localPosition;
                        footprintsPos.x = -0.3125f;
                        footprintsTrans.localPosition = footprintsPos;
                        legTimer = legRate;
                    }
                    else
                    {
                        legTimer -= UnityEngine.Time.deltaTime;
                        // Legs swing to the opposite extremes of the stride.
                        jointLegL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointLegL.forward, refLeg2.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                        jointLegR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointLegR.forward, refLeg1.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                    }
                }
            }
            else
            {
                // Below speed 10 the player stands: footprints stop and both legs ease toward
                // refLeg0.
                walking = false;
                var parEmission = footprints.emission;
                parEmission.enabled = false;
                jointLegL.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointLegL.forward, refLeg0.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
                jointLegR.rotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.RotateTowards(jointLegR.forward, refLeg0.forward, limbSpeed * UnityEngine.Time.deltaTime, 0));
            }
        }

        // Damage overlays are updated only while PlayerHealth has both visualizeDamage and
        // visualizeDamageBubble set.
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "visualizeDamage"), true))
        {
            if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerHealth"), "visualizeDamageBubble"), true))
            {
                // Copies the rotations set earlier in this frame, so the overlay matches the
                // visible body.
                headDamage1.rotation = head.rotation;
                shouldersDamage1.rotation = shoulders.rotation;
                armLDamage1.rotation = jointArmL.rotation;
                armRDamage1.rotation = jointArmR.rotation;
                legLDamage1.rotation = jointLegL.rotation;
                legRDamage1.rotation = jointLegR.rotation;
                // While aiming, this set is not updated and holds the last pose it copied.
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerWeapons"), "aiming"), false))
                {
                    headDamage3.rotation = head.rotation;
                    shouldersDamage3.rotation = shoulders.rotation;
                    armLDamage3.rotation = jointArmL.rotation;
                    armRDamage3.rotation = jointArmR.rotation;
                    legLDamage3.rotation = jointLegL.rotation;
                    legRDamage3.rotation = jointLegR.rotation;
                    // These leg objects are set on every frame from the car state, so they
                    // reappear as soon as inCar is false.
                    if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(UnityScript.Lang.UnityRuntimeServices.GetProperty(this.GetComponent("PlayerCar"), "inCar"), true))
                    {
                        legLDamage3Obj.SetActive(false);
                        legRDamage3Obj.SetActive(false);
                    }
                    else
                    {
                        legLDamage3Obj.SetActive(true);
                        legRDamage3Obj.SetActive(true);
                    }
                }
            }
        }
    }
}
