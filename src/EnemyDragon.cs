/// <summary>
/// Drives a creature that slides back and forth along its own forward axis on a plane held at
/// height zero. It spins a blade, eases three joints toward randomly chosen neutral or attack
/// poses, and spins slowly about its vertical axis. Update runs the blade, a once-per-second
/// downward raycast, a z-range check and the mode timer. Reverse sets the turning flag, which stops
/// FixedUpdate from pushing, freezes mode cycling and lets Update swing joint0 around for the
/// turn's duration. Collisions either call Reverse or invoke methods by name on components of the
/// object that was hit.
/// </summary>
[System.Serializable]
public class EnemyDragon : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// trans supplies the forward axis for every push and is the transform LateUpdate pins to
    /// height zero; rb receives all forces and torque.
    /// </summary>
    public UnityEngine.Transform trans;
    public UnityEngine.Rigidbody rb;
    /// <summary>
    /// Applied as an acceleration in each physics step while not turning, so it is independent of
    /// the body's mass.
    /// </summary>
    private float moveForce = 50f;
    /// <summary>
    /// Degrees per second about the blade's local x axis; 240 gives two thirds of a revolution per
    /// second.
    /// </summary>
    private int bladeSpeed = 240;
    /// <summary>
    /// Used as the Slerp fraction jointSpeed * deltaTime. At 60 fps that is about 0.0083 of the
    /// remaining angle per frame, so joints approach a pose gradually and never quite reach it.
    /// </summary>
    private float jointSpeed = 0.5f;
    /// <summary>
    /// True means FixedUpdate pushes along +forward, false along -forward; only Reverse changes it.
    /// </summary>
    private bool direction = true;
    private bool turning;
    /// <summary>
    /// Counts down while turning; when it runs out the turn ends and joint0 snaps to its final
    /// angle.
    /// </summary>
    private float turnTimer = 12.5f;
    private float turnTimerMax = 12.5f;
    /// <summary>
    /// Velocity change in units per second given once by Reverse after the velocity is zeroed, with
    /// no mass scaling.
    /// </summary>
    private float bumpForce = 100f;
    public UnityEngine.Transform joint0;
    public UnityEngine.Transform joint1;
    public UnityEngine.Transform joint2;
    public UnityEngine.Transform joint3;
    public UnityEngine.Transform blade;
    /// <summary>
    /// Only "neutral" and "attack" are ever assigned, and the pose and timer logic compares against
    /// exactly these strings.
    /// </summary>
    private string mode = "neutral";
    /// <summary>
    /// Selects which of the four pose arrays drives the joints; Random.Range with integers excludes
    /// the maximum, so it is always 1 to 4.
    /// </summary>
    private int pose = 1;
    private bool flipped;
    /// <summary>
    /// Each pose array is read at indices 0, 1 and 2 as x angles in degrees for joint1, joint2 and
    /// joint3, so it needs at least three entries.
    /// </summary>
    public float[] neutralPose1;
    public float[] neutralPose2;
    public float[] neutralPose3;
    public float[] neutralPose4;
    public float[] attackPose1;
    public float[] attackPose2;
    public float[] attackPose3;
    public float[] attackPose4;
    /// <summary>
    /// Seconds left in the current mode; Start and each switch set it to a whole number from 10 to
    /// 19.
    /// </summary>
    private float modeTimer = 15f;
    private float modeTimeAttack = 15f;
    private float modeTimeNeutral = 15f;
    /// <summary>
    /// Every renderer in this array receives the same randomly chosen material in Start.
    /// </summary>
    public UnityEngine.Renderer[] rendColors;
    public UnityEngine.Material color1;
    public UnityEngine.Material color2;
    public UnityEngine.Material color3;
    private UnityEngine.Material rendColor;
    /// <summary>
    /// Scratch value reused for each random choice.
    /// </summary>
    private int rando;
    public UnityEngine.ParticleSystem dustBack;
    public UnityEngine.ParticleSystem dustFront;
    public UnityEngine.ParticleSystem dustHead;
    public UnityEngine.Transform dustHeadTrans;
    public UnityEngine.Transform bladeRayPoint;
    /// <summary>
    /// Limits the blade raycast to once per bladeRayTimerMax seconds instead of every frame.
    /// </summary>
    private float bladeRayTimer = 1f;
    private float bladeRayTimerMax = 1f;
    private UnityEngine.RaycastHit hitBlade;
    public UnityEngine.LayerMask maskBlade;
    /// <summary>
    /// Nothing in this class changes it, so the yaw torque in FixedUpdate is applied whenever the
    /// body is not turning.
    /// </summary>
    private bool alwaysTurn = true;
    private bool turnDirection;
    /// <summary>
    /// Yaw acceleration applied each physics step; its sign comes from turnDirection.
    /// </summary>
    private float turnTorque = 2.5f;
    
    public virtual void Start()
    {
        // Integer Range gives 10 to 19, so the first mode lasts a random whole number of seconds.
        modeTimer = UnityEngine.Random.Range(10, 20);
        pose = UnityEngine.Random.Range(1, 5);
        // Values 0, 1 and 2 cover all three branches, so rendColor is always assigned before the
        // loop.
        rando = UnityEngine.Random.Range(0, 3);
        if (rando == 0)
            rendColor = color1;
        else if (rando == 1)
            rendColor = color2;
        else if (rando == 2)
            rendColor = color3;
        for (int i = 0; i < rendColors.Length; i++)
            rendColors[i].material = rendColor;
        // Gives each instance a random starting blade angle from 0 to 359 degrees about x.
        blade.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Random.Range(0, 360), 0f, 0f);
        // EmissionModule is a struct, but in Unity its setters write through to the particle
        // system, so changing a local copy takes effect.
        UnityEngine.ParticleSystem.EmissionModule frontEmission = dustFront.emission;
        // direction starts true, matching the state Reverse produces when it turns back forward:
        // front dust off, back dust in use.
        frontEmission.enabled = false;
        // Picks a random initial spin sense; Reverse makes the same choice again on each turn.
        rando = UnityEngine.Random.Range(0, 2);
        if (rando == 0)
            turnDirection = true;
        else
            turnDirection = false;
    }
    
    public virtual void LateUpdate()
    {
        // Runs after Update and the physics step each frame, so any vertical drift from forces or
        // collisions is removed before rendering.
        int waterLevel = 0;
        UnityEngine.Vector3 modPos = trans.position;
        modPos.y = waterLevel;
        trans.position = modPos;
    }
    
    public virtual void Update()
    {
        blade.Rotate((UnityEngine.Vector3.right * bladeSpeed) * UnityEngine.Time.deltaTime);
        // The countdown happens only while positive; when it runs out it resets and one raycast is
        // made, so casts happen about once per second.
        if (bladeRayTimer > 0)
            bladeRayTimer -= UnityEngine.Time.deltaTime;
        else
        {
            bladeRayTimer = bladeRayTimerMax;
            // Casts 500 units straight down from bladeRayPoint on the layers in maskBlade and
            // reverses if the first hit's transform has one of these exact names.
            if (UnityEngine.Physics.Raycast(bladeRayPoint.position, -UnityEngine.Vector3.up, out hitBlade, 500f, maskBlade))
                if (hitBlade.transform.name == "SeaCollider" || hitBlade.transform.name == "SlimeTrigger" || hitBlade.transform.name == "Walls" || hitBlade.transform.name == "Ceiling" || hitBlade.transform.name == "Forcefield" || hitBlade.transform.name == "Bone")
                    Reverse();
        }
        // Reverses when z leaves the range -2400 to 2400; the negated >= test also treats NaN as
        // out of range. Repeated calls during a turn do nothing because Reverse checks turning.
        if (trans.position.z > 2400 || !(trans.position.z >= -2400))
            Reverse();
        // During a turn all three joints ease toward neutralPose1 whatever the current mode or
        // pose, and the mode timer below does not advance.
        if (turning == true)
        {
            joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose1[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
            joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose1[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
            joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose1[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
            // joint0 keeps x at -90 and eases its yaw to 0 when heading forward or to 180 when
            // heading back, turning the body around.
            if (direction == true)
                joint0.localRotation = UnityEngine.Quaternion.Slerp(joint0.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90f, 0f, 0f)), ((jointSpeed * 1) * UnityEngine.Time.deltaTime));
            else
                joint0.localRotation = UnityEngine.Quaternion.Slerp(joint0.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90f, 180f, 0f)), ((jointSpeed * 1) * UnityEngine.Time.deltaTime));
            // After turnTimerMax seconds, about 12.5, the turn ends; forward pushing and mode
            // cycling resume on the next frames.
            if (turnTimer > 0)
                turnTimer -= UnityEngine.Time.deltaTime;
            else
            {
                turning = false;
                turnTimer = turnTimerMax;
                // Snaps joint0 to the exact target the Slerp was approaching and rotates the head
                // dust emitter to face the opposite way.
                if (direction == true)
                {
                    joint0.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90f, 0f, 0f));
                    dustHeadTrans.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, -180f, 0f));
                }
                else
                {
                    joint0.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(-90f, 180f, 0f));
                    dustHeadTrans.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, 0f, 0f));
                }
            }
        }
        else
        {
            // The countdown happens only while positive; when it runs out the mode switches within
            // the same frame.
            if (modeTimer > 0)
                modeTimer -= UnityEngine.Time.deltaTime;
            else
            {
                // Undoes the previous mirroring while mode and pose still hold their old values.
                // FlipPose negates the array in place and is its own inverse, so doing this after
                // the change would negate a different array.
                if (flipped == true)
                {
                    FlipPose();
                    flipped = false;
                }
                // Alternates between the two modes, drawing a new 10 to 19 second duration and a
                // new pose each time.
                if (mode == "neutral")
                {
                    modeTimeAttack = UnityEngine.Random.Range(10, 20);
                    modeTimer = modeTimeAttack;
                    mode = "attack";
                    pose = UnityEngine.Random.Range(1, 5);
                }
                else if (mode == "attack")
                {
                    modeTimeNeutral = UnityEngine.Random.Range(10, 20);
                    modeTimer = modeTimeNeutral;
                    mode = "neutral";
                    pose = UnityEngine.Random.Range(1, 5);
                }
                // One chance in three to mirror the new pose. FlipPose changes only attack arrays,
                // so in neutral mode both this flip and its later undo do nothing.
                rando = UnityEngine.Random.Range(0, 3);
                if (rando == 0)
                {
                    FlipPose();
                    flipped = true;
                }
            }
            // Each frame the three joints ease toward the angles of the selected pose; changing
            // pose or mode just changes the target they ease toward.
            if (mode == "neutral")
            {
                if (pose == 1)
                {
                    joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose1[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose1[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose1[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                }
                else if (pose == 2)
                {
                    joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose2[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose2[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose2[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                }
                else if (pose == 3)
                {
                    joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose3[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose3[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose3[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                }
                else if (pose == 4)
                {
                    joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose4[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose4[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(neutralPose4[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                }
            }
            else if (mode == "attack")
            {
                // Attack arrays may currently be negated by FlipPose, so these targets can be the
                // mirrored angles.
                if (pose == 1)
                {
                    joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose1[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose1[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose1[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                }
                else if (pose == 2)
                {
                    joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose2[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose2[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose2[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                }
                else if (pose == 3)
                {
                    joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose3[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose3[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose3[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                }
                else if (pose == 4)
                {
                    joint1.localRotation = UnityEngine.Quaternion.Slerp(joint1.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose4[0], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint2.localRotation = UnityEngine.Quaternion.Slerp(joint2.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose4[1], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                    joint3.localRotation = UnityEngine.Quaternion.Slerp(joint3.localRotation, UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(attackPose4[2], 0f, 0f)), jointSpeed * UnityEngine.Time.deltaTime);
                }
            }
        }
        // Above a blade height of 47.5 the head dust stops. Otherwise the emitter follows the
        // blade's x and z at height 0.75 and emits at a rate of 25.
        if (blade.position.y > 47.5f)
        {
            dustHead.emissionRate = 0;
            UnityEngine.ParticleSystem.EmissionModule headEmission = dustHead.emission;
            headEmission.enabled = false;
        }
        else
        {
            dustHeadTrans.position = new UnityEngine.Vector3(blade.position.x, 0.75f, blade.position.z);
            UnityEngine.ParticleSystem.EmissionModule headEmission = dustHead.emission;
            headEmission.enabled = true;
            dustHead.emissionRate = 25;
        }
    }
    
    /// <summary>
    /// Negates the three angles of the current attack pose in place, mirroring it. Calling it twice
    /// with the same mode and pose restores the values, and outside attack mode it changes nothing.
    /// </summary>
    public virtual void FlipPose()
    {
        if (mode == "attack")
        {
            if (pose == 1)
            {
                attackPose1[0] = attackPose1[0] * -1;
                attackPose1[1] = attackPose1[1] * -1;
                attackPose1[2] = attackPose1[2] * -1;
            }
            else if (pose == 2)
            {
                attackPose2[0] = attackPose2[0] * -1;
                attackPose2[1] = attackPose2[1] * -1;
                attackPose2[2] = attackPose2[2] * -1;
            }
            else if (pose == 3)
            {
                attackPose3[0] = attackPose3[0] * -1;
                attackPose3[1] = attackPose3[1] * -1;
                attackPose3[2] = attackPose3[2] * -1;
            }
            else if (pose == 4)
            {
                attackPose4[0] = attackPose4[0] * -1;
                attackPose4[1] = attackPose4[1] * -1;
                attackPose4[2] = attackPose4[2] * -1;
            }
        }
    }
    
    /// <summary>
    /// Ignored while a turn is in progress, so overlapping triggers from the raycast, the z check
    /// or collisions start only one turn.
    /// </summary>
    public virtual void Reverse()
    {
        if (!turning)
        {
            turning = true;
            // Zeroing first makes the bump below set the velocity outright; with bumpForce 100 the
            // body moves at 100 units per second opposite its old heading.
            rb.velocity = UnityEngine.Vector3.zero;
            if (direction == true)
            {
                // Pushes backward, flips direction and switches dust from the back emitter to the
                // front one.
                rb.AddForce((-trans.forward * bumpForce), UnityEngine.ForceMode.VelocityChange);
                direction = false;
                UnityEngine.ParticleSystem.EmissionModule backEmission = dustBack.emission;
                backEmission.enabled = false;
                UnityEngine.ParticleSystem.EmissionModule frontEmission = dustFront.emission;
                frontEmission.enabled = true;
            }
            else
            {
                // Mirror case: pushes forward, restores direction to true and moves dust back to
                // the rear emitter.
                rb.AddForce((trans.forward * bumpForce), UnityEngine.ForceMode.VelocityChange);
                direction = true;
                UnityEngine.ParticleSystem.EmissionModule frontEmission = dustFront.emission;
                frontEmission.enabled = false;
                UnityEngine.ParticleSystem.EmissionModule backEmission = dustBack.emission;
                backEmission.enabled = true;
            }
            // Re-rolls the spin sense so each leg of travel may curve either way.
            rando = UnityEngine.Random.Range(0, 2);
            if (rando == 0)
                turnDirection = true;
            else
                turnDirection = false;
        }
    }
    
    /// <summary>
    /// Adds no force or torque while turning, so during a turn the body only coasts on the bump
    /// from Reverse.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (!turning)
        {
            if (direction == true)
                rb.AddForce((trans.forward * moveForce), UnityEngine.ForceMode.Acceleration);
            else
                rb.AddForce((-trans.forward * moveForce), UnityEngine.ForceMode.Acceleration);
            // The constant yaw torque makes the body curve while it moves, changing the heading
            // that trans.forward gives the push.
            if (alwaysTurn == true)
            {
                if (turnDirection == true)
                    rb.AddTorque((UnityEngine.Vector3.up * turnTorque), UnityEngine.ForceMode.Acceleration);
                else
                    rb.AddTorque((-UnityEngine.Vector3.up * turnTorque), UnityEngine.ForceMode.Acceleration);
            }
        }
    }
    
    /// <summary>
    /// Responds to physical contact. The obstacle names differ from the raycast list:
    /// SeaRidgeCollider and RailPivot appear only here, and SeaCollider and SlimeTrigger only in
    /// the raycast.
    /// </summary>
    public virtual void OnCollisionEnter(UnityEngine.Collision other)
    {
        // Tests run in order and only the first match acts. Components are looked up by type name
        // as strings, and Die or Explode is invoked by name through the UnityScript runtime; an
        // object with a Bug component is destroyed directly.
        if (other.transform.name == "SeaRidgeCollider" || other.transform.name == "RailPivot" || other.transform.name == "Walls" || other.transform.name == "Ceiling" || other.transform.name == "Forcefield" || other.transform.name == "Bone")
            Reverse();
        else if (other.transform.gameObject.GetComponent("DragonDestructible"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("DragonDestructible"), "Die", new object[]{}, typeof(UnityEngine.MonoBehaviour));
        else if (other.transform.gameObject.GetComponent("Windmill"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Windmill"), "Explode", new object[]{}, typeof(UnityEngine.MonoBehaviour));
        else if (other.transform.gameObject.GetComponent("Billboard"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Billboard"), "Explode", new object[]{}, typeof(UnityEngine.MonoBehaviour));
        else if (other.transform.gameObject.GetComponent("TreeScript"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("TreeScript"), "Explode", new object[]{}, typeof(UnityEngine.MonoBehaviour));
        else if (other.transform.gameObject.GetComponent("Tent"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Tent"), "Explode", new object[]{}, typeof(UnityEngine.MonoBehaviour));
        else if (other.transform.gameObject.GetComponent("Barrel"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Barrel"), "Explode", new object[]{}, typeof(UnityEngine.MonoBehaviour));
        else if (other.transform.gameObject.GetComponent("Mushroom"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Mushroom"), "Explode", new object[]{}, typeof(UnityEngine.MonoBehaviour));
        else if (other.transform.gameObject.GetComponent("Tumbleweed"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Tumbleweed"), "Explode", new object[]{}, typeof(UnityEngine.MonoBehaviour));
        else if (other.transform.gameObject.GetComponent("Bug"))
            UnityEngine.Object.Destroy(other.transform.gameObject);
        else if (other.transform.gameObject.GetComponent("Enemy"))
            UnityScript.Lang.UnityRuntimeServices.Invoke(other.transform.gameObject.GetComponent("Enemy"), "Die", new object[]{}, typeof(UnityEngine.MonoBehaviour));
    }
}
