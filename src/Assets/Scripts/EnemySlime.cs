/*
 * Drives one slime enemy: a timed hop, fusing with a slime of the same size into a bigger one, and
 * splitting into two smaller ones. Each frame Update first counts down a newborn grace period.
 * While not fusing, it runs the hop cycle: Jump, then a rise and fall of the visual child
 * rendTrans, then Land. The fuse leader instead pulls both slimes together and spawns the merged
 * slime. State that AI and effects share lives on a sibling component named "Enemy", read and
 * written by property name at runtime. Sounds are scaled by the nearest of three players taken
 * from the "Canvas" Manager.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemySlime : MonoBehaviour
{
    /// <summary>
    /// Root transform; spawn points, rotations and the player distance check in PlayAudio all use
    /// it rather than rendTrans.
    /// </summary>
    public Transform trans;
    public Rigidbody rb;
    public Collider coll;
    /// <summary>
    /// Visual child that is moved up and down for the hop and pulled together during fusing, while
    /// the root stays put.
    /// </summary>
    public Transform rendTrans;
    public ParticleSystem trail;
    /// <summary>
    /// True from Jump until Land. While it is set, the countdown in Update stops and only the rise
    /// and fall run.
    /// </summary>
    private bool jumping;
    private float jumpTimer;
    private float jumpTimerMax1;
    private float jumpTimerMax2;
    /// <summary>
    /// Switches the hop from rising at constant jumpSpeed to falling with growing fallSpeed.
    /// </summary>
    private bool falling;
    public float jumpSpeed;
    /// <summary>
    /// Current fall speed. It grows by fallSpeedRate per second up to roughly fallSpeedMax, and
    /// Land resets it to zero.
    /// </summary>
    private float fallSpeed;
    private float fallSpeedMax;
    private float fallSpeedRate;
    public float jumpHeight;
    public float fallHeight;
    /// <summary>
    /// While this is set and the slime is on the ground, the jump countdown is frozen, so the slime
    /// does not hop.
    /// </summary>
    public bool attacking;
    private float attackRate;
    public GameObject deathFxDay;
    public GameObject deathFxNight;
    /// <summary>
    /// Fuse accepts only matching sizes below 4. The branches handle 1 and 2 when fusing, and 4 and
    /// 2 when splitting.
    /// </summary>
    public int size;
    /// <summary>
    /// Stays true for the first newbornTimer seconds; Fuse refuses to start while it is set.
    /// </summary>
    private bool newborn;
    private float newbornTimer;
    /// <summary>
    /// Set on both slimes of a pair by Fuse. It stops the hop cycle for both, but only the one with
    /// fuseLeader set moves the pair and spawns the result.
    /// </summary>
    private bool fusing;
    private bool fuseLeader;
    private GameObject fuseTarget;
    private Transform fuseTargetTrans;
    private Transform fuseTargetRendTrans;
    public float fuseDistance;
    public float fuseSpeed;
    private Vector3 fusePoint;
    public GameObject slime1;
    public GameObject slime2;
    public GameObject slime4;
    private float splitForce;
    public Transform[] eyes;
    public GameObject slimeTrigger;
    public GameObject fuseFx;
    public GameObject splitFx;
    public GameObject fuseFxDay;
    public GameObject fuseFxNight;
    public GameObject splitFxDay;
    public GameObject splitFxNight;
    public AudioClip audioFuse;
    public AudioClip audioJump;
    public AudioClip audioLand;
    private AudioSource aud;
    /// <summary>
    /// Players farther than this from the slime hear none of its sounds, since PlayAudio sets the
    /// volume to zero.
    /// </summary>
    private int audioDistance;
    private float volumeMax;
    private GameObject manager;
    private Transform player1Trans;
    private Transform player2Trans;
    private Transform player3Trans;
    private float player1Distance;
    private float player2Distance;
    private float player3Distance;
    private float nearestPlayerDistance;
    private float vol;

    /// <summary>
    /// Field defaults. jumpTimer is replaced in Start by a random value between jumpTimerMax1 and
    /// jumpTimerMax2, so hops are 5 to 7.5 seconds apart.
    /// </summary>
    public EnemySlime()
    {
        this.jumpTimer = 5f;
        this.jumpTimerMax1 = 5f;
        this.jumpTimerMax2 = 7.5f;
        this.jumpSpeed = 17.5f;
        this.fallSpeedMax = 40f;
        this.fallSpeedRate = 120f;
        this.attackRate = 12.5f;
        this.size = 1;
        this.newborn = true;
        this.newbornTimer = 1f;
        this.fuseDistance = 0.25f;
        this.fuseSpeed = 5f;
        this.splitForce = 50f;
        this.audioDistance = 50;
        this.volumeMax = 0.2f;
        this.player1Distance = 1000f;
        this.player2Distance = 1000f;
        this.player3Distance = 1000f;
        this.nearestPlayerDistance = 1000f;
    }

    /// <summary>
    /// Looks up the shared objects by name, so the scene needs a "Canvas" with a Manager component
    /// and an "AudioManager" with an AudioSource before any slime starts.
    /// </summary>
    public virtual void Start()
    {
        manager = GameObject.Find("Canvas");
        player1Trans = UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player1Trans") as Transform;
        player2Trans = UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player2Trans") as Transform;
        player3Trans = UnityRuntimeServices.GetProperty(manager.GetComponent("Manager"), "player3Trans") as Transform;
        aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        // A random first delay keeps slimes spawned together from hopping in step.
        jumpTimer = UnityEngine.Random.Range(jumpTimerMax1, jumpTimerMax2);

        // Gives each eye a small random tilt, between -2.5 and -7.5 degrees around x and up to
        // 3.75 degrees either way around y, so slimes don't look identical.
        for (int i = 0; i < eyes.Length; i++)
            eyes[i].localRotation = Quaternion.Euler(new Vector3(UnityEngine.Random.Range(-2.5f, -7.5f), UnityEngine.Random.Range(-3.75f, 3.75f), 0f));
    }

    public virtual void Update()
    {
        // Grace period: during the first second newborn stays true. After that, the trigger object
        // is turned on once, unless the slime is mid-hop; in that case Land turns it on instead.
        if (newbornTimer > 0)
        {
            newbornTimer = newbornTimer - Time.deltaTime;
        }
        else if (newborn)
        {
            newborn = false;
            slimeTrigger.SetActive(!jumping);
        }

        if (fusing == false)
        {
            if (jumping == false)
            {
                if (attacking == false)
                {
                    // Counts down only while grounded, not attacking and not fusing, then rolls a
                    // new delay and hops.
                    if (jumpTimer > 0)
                    {
                        jumpTimer = jumpTimer - Time.deltaTime;
                    }
                    else
                    {
                        jumpTimer = UnityEngine.Random.Range(jumpTimerMax1, jumpTimerMax2);
                        Jump();
                    }
                }
            }
            else
            {
                if (falling == false)
                {
                    // Rise phase: moves the visual up at jumpSpeed (17.5 units/s). Any overshoot
                    // is clamped to exactly jumpHeight before falling begins.
                    if (rendTrans.localPosition.y < jumpHeight)
                    {
                        rendTrans.localPosition = rendTrans.localPosition + Vector3.up * (jumpSpeed * Time.deltaTime);
                    }
                    else
                    {
                        rendTrans.localPosition = new Vector3(rendTrans.localPosition.x, jumpHeight, rendTrans.localPosition.z);
                        falling = true;
                    }
                }
                else
                {
                    // Fall phase accelerates at fallSpeedRate (120 units/s²). The speed stops
                    // growing once it reaches fallSpeedMax, which takes about 40/120 = 0.33 s from
                    // a standstill.
                    if (fallSpeed < fallSpeedMax)
                        fallSpeed = fallSpeed + fallSpeedRate * Time.deltaTime;

                    // When the visual reaches fallHeight, it is snapped there and Land restores
                    // the grounded state.
                    if (rendTrans.localPosition.y > fallHeight)
                    {
                        rendTrans.localPosition = rendTrans.localPosition - Vector3.up * (fallSpeed * Time.deltaTime);
                    }
                    else
                    {
                        rendTrans.localPosition = new Vector3(rendTrans.localPosition.x, fallHeight, rendTrans.localPosition.z);
                        Land();
                    }
                }
            }
        }

        // Only the leader runs the merge. If its partner has been destroyed, the leader destroys
        // itself too, so no slime is left stuck in the fusing state.
        if (fusing == true && fuseLeader == true)
        {
            if (fuseTarget == null || fuseTargetTrans == null)
            {
                UnityEngine.Object.Destroy(gameObject);
                return;
            }

            // Both visuals step toward each other at fuseSpeed, so the gap shrinks by up to 2 × 5
            // = 10 units per second until it is within fuseDistance (0.25).
            if (Vector3.Distance(rendTrans.position, fuseTargetRendTrans.position) > fuseDistance)
            {
                rendTrans.position = Vector3.MoveTowards(rendTrans.position, fuseTargetRendTrans.position, fuseSpeed * Time.deltaTime);
                fuseTargetRendTrans.position = Vector3.MoveTowards(fuseTargetRendTrans.position, rendTrans.position, fuseSpeed * Time.deltaTime);
            }
            else
            {
                // The merged slime appears at the midpoint of the two visuals. For example, x of 1
                // and 2 gives 1.5.
                fusePoint = new Vector3((rendTrans.position.x + fuseTargetRendTrans.position.x) * 0.5f, (rendTrans.position.y + fuseTargetRendTrans.position.y) * 0.5f, (rendTrans.position.z + fuseTargetRendTrans.position.z) * 0.5f);

                // Two size-1 slimes make a slime2 prefab and two size-2 slimes make a slime4. The
                // new slime copies the leader's facing and its Enemy AI state, and it starts with
                // a hop.
                if (size == 1)
                {
                    var newSlime = UnityEngine.Object.Instantiate(slime2, fusePoint, trans.rotation);
                    newSlime.GetComponent<EnemySlime>().rendTrans.rotation = rendTrans.rotation;
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "target", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "targetTrans", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetTrans"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "idle", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "idle"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "gazing", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "gazing"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "attacking", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "attacking"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "noLookingAllowed", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "noLookingAllowed"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "targetLostTimer", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetLostTimer"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "lookAroundTimer", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "lookAroundTimer"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "ignoreTimer", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "ignoreTimer"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "dyingTimer", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "dyingTimer"));
                    // The hop hides the new slime's trigger object until it lands.
                    newSlime.GetComponent<EnemySlime>().Jump();
                }
                else if (size == 2)
                {
                    var newSlime = UnityEngine.Object.Instantiate(slime4, fusePoint, trans.rotation);
                    newSlime.GetComponent<EnemySlime>().rendTrans.rotation = rendTrans.rotation;
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "target", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "targetTrans", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetTrans"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "idle", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "idle"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "gazing", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "gazing"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "attacking", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "attacking"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "noLookingAllowed", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "noLookingAllowed"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "targetLostTimer", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetLostTimer"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "lookAroundTimer", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "lookAroundTimer"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "ignoreTimer", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "ignoreTimer"));
                    RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "dyingTimer", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "dyingTimer"));
                    newSlime.GetComponent<EnemySlime>().Jump();
                }

                // The effect is spawned before both source objects are destroyed; fuseFx follows
                // the current Day or Night choice.
                UnityEngine.Object.Instantiate(fuseFx, fusePoint, trans.rotation);
                UnityEngine.Object.Destroy(fuseTarget);
                UnityEngine.Object.Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Picks the day variants of the death, fuse and split effects. Night mirrors this, and the
    /// choice holds until the other is called.
    /// </summary>
    public virtual void Day()
    {
        RuntimeServices.SetProperty(GetComponent("Enemy"), "deathFx", deathFxDay);
        fuseFx = fuseFxDay;
        splitFx = splitFxDay;
    }

    public virtual void Night()
    {
        RuntimeServices.SetProperty(GetComponent("Enemy"), "deathFx", deathFxNight);
        fuseFx = fuseFxNight;
        splitFx = splitFxNight;
    }

    /// <summary>
    /// Guarded by jumping, so a second call during a hop does nothing. It only sets the state;
    /// Update then animates the rise.
    /// </summary>
    public virtual void Jump()
    {
        if (jumping == false)
        {
            jumping = true;
            // Blocks looking in the Enemy component for the length of the hop; Land clears it.
            RuntimeServices.SetProperty(GetComponent("Enemy"), "noLookingAllowed", true);
            // Frees the physics Y position that Land locks, leaving only rotation frozen while
            // airborne.
            rb.constraints = RigidbodyConstraints.FreezeRotation;

            // Stretches the visual tall and thin for the hop, except for size 4 and above.
            if (size < 4)
                rendTrans.localScale = new Vector3(0.875f, 1.125f, 0.875f);

            // Turns off the trail and the trigger object while airborne; Land turns both back on.
            ParticleSystem.EmissionModule module = trail.emission;
            module.enabled = false;
            slimeTrigger.SetActive(false);
            StartCoroutine(PlayAudio(audioJump));
        }
    }

    /// <summary>
    /// Resets every hop flag and the fall speed, so the next Jump starts from rest. It also locks
    /// physics Y again and restores the normal scale.
    /// </summary>
    public virtual void Land()
    {
        jumping = false;
        falling = false;
        fallSpeed = 0;
        rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
        RuntimeServices.SetProperty(GetComponent("Enemy"), "noLookingAllowed", false);
        rendTrans.localScale = new Vector3(1, 1, 1);
        ParticleSystem.EmissionModule module = trail.emission;
        module.enabled = true;
        slimeTrigger.SetActive(true);
        StartCoroutine(PlayAudio(audioLand));
    }

    /// <summary>
    /// Requires both slimes to be out of their grace period (only this one's newborn is checked)
    /// and neither to be fusing already. Sizes must match and be below 4. The caller becomes the
    /// leader and the other the follower.
    /// </summary>
    public virtual void Fuse(GameObject other)
    {
        if (newborn == false && fusing == false && size < 4 && size == other.GetComponent<EnemySlime>().size && other.GetComponent<EnemySlime>().fusing == false)
        {
            // Setting acceleration to 100 and speed to 0 stops both slimes' navigation quickly, so
            // they stay in place while merging.
            RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "nav"), "acceleration", 100);
            RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "nav"), "speed", 0);
            fusing = true;
            fuseLeader = true;
            fuseTarget = other;
            fuseTargetTrans = other.transform;
            fuseTargetRendTrans = other.GetComponent<EnemySlime>().rendTrans;
            RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(other.GetComponent("Enemy"), "nav"), "acceleration", 100);
            RuntimeServices.SetProperty(UnityRuntimeServices.GetProperty(other.GetComponent("Enemy"), "nav"), "speed", 0);
            other.GetComponent<EnemySlime>().fusing = true;
            other.GetComponent<EnemySlime>().fuseLeader = false;
            other.GetComponent<EnemySlime>().fuseTarget = gameObject;
            other.GetComponent<EnemySlime>().fuseTargetTrans = trans;
            // Turns off collision between the pair so their colliders don't push them apart while
            // they merge.
            Physics.IgnoreCollision(coll, other.GetComponent<EnemySlime>().coll, true);
            RuntimeServices.SetProperty(GetComponent("Enemy"), "noLookingAllowed", true);
            // Clearing jumping stops the hop cycle mid-air. The visual keeps its current height
            // until the merge finishes.
            jumping = false;
            ParticleSystem.EmissionModule module = trail.emission;
            module.enabled = false;
            StartCoroutine(PlayAudio(audioFuse));
        }
    }

    /// <summary>
    /// Coroutine: it replaces this slime with two of the next smaller size and then calls Die on
    /// its Enemy component. Any other size spawns nothing, and only the effect and Die run.
    /// </summary>
    public virtual IEnumerator Split()
    {
        GameObject twinSlime;
        GameObject newSlime;

        if (size == 4)
        {
            // Both children spawn on the same spot at height 0.5. Their mutual collision is off at
            // first so they don't push each other out unpredictably.
            newSlime = UnityEngine.Object.Instantiate(slime2, new Vector3(trans.position.x, 0.5f, trans.position.z), trans.rotation);
            twinSlime = UnityEngine.Object.Instantiate(slime2, new Vector3(trans.position.x, 0.5f, trans.position.z), trans.rotation);
            Physics.IgnoreCollision(twinSlime.GetComponent<EnemySlime>().coll, newSlime.GetComponent<EnemySlime>().coll, true);
            newSlime.GetComponent<EnemySlime>().rendTrans.rotation = rendTrans.rotation;
            RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "target", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"));
            RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "targetTrans", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetTrans"));
            RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "idle", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "idle"));
            // Each child starts a hop and gets an instant velocity change of splitForce (50) along
            // the parent visual's right axis. Their signs are opposite, so they fly apart.
            newSlime.GetComponent<EnemySlime>().Jump();
            newSlime.GetComponent<EnemySlime>().rb.AddForce(rendTrans.right * splitForce, ForceMode.VelocityChange);
            twinSlime.GetComponent<EnemySlime>().rendTrans.rotation = rendTrans.rotation;
            RuntimeServices.SetProperty(twinSlime.GetComponent("Enemy"), "target", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"));
            RuntimeServices.SetProperty(twinSlime.GetComponent("Enemy"), "targetTrans", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetTrans"));
            RuntimeServices.SetProperty(twinSlime.GetComponent("Enemy"), "idle", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "idle"));
            twinSlime.GetComponent<EnemySlime>().Jump();
            twinSlime.GetComponent<EnemySlime>().rb.AddForce(-rendTrans.right * splitForce, ForceMode.VelocityChange);
            // Waits about 2.5 frames' worth of time, judged by this frame's deltaTime, before the
            // twins may collide again.
            yield return new WaitForSeconds(2.5f * Time.deltaTime);
            Physics.IgnoreCollision(twinSlime.GetComponent<EnemySlime>().coll, newSlime.GetComponent<EnemySlime>().coll, false);
        }
        else if (size == 2)
        {
            // The same sequence as for size 4, producing two slime1 prefabs.
            newSlime = UnityEngine.Object.Instantiate(slime1, new Vector3(trans.position.x, 0.5f, trans.position.z), trans.rotation);
            twinSlime = UnityEngine.Object.Instantiate(slime1, new Vector3(trans.position.x, 0.5f, trans.position.z), trans.rotation);
            Physics.IgnoreCollision(twinSlime.GetComponent<EnemySlime>().coll, newSlime.GetComponent<EnemySlime>().coll, true);
            newSlime.GetComponent<EnemySlime>().rendTrans.rotation = rendTrans.rotation;
            RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "target", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"));
            RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "targetTrans", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetTrans"));
            RuntimeServices.SetProperty(newSlime.GetComponent("Enemy"), "idle", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "idle"));
            newSlime.GetComponent<EnemySlime>().Jump();
            newSlime.GetComponent<EnemySlime>().rb.AddForce(rendTrans.right * splitForce, ForceMode.VelocityChange);
            twinSlime.GetComponent<EnemySlime>().rendTrans.rotation = rendTrans.rotation;
            RuntimeServices.SetProperty(twinSlime.GetComponent("Enemy"), "target", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "target"));
            RuntimeServices.SetProperty(twinSlime.GetComponent("Enemy"), "targetTrans", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "targetTrans"));
            RuntimeServices.SetProperty(twinSlime.GetComponent("Enemy"), "idle", UnityRuntimeServices.GetProperty(GetComponent("Enemy"), "idle"));
            twinSlime.GetComponent<EnemySlime>().Jump();
            twinSlime.GetComponent<EnemySlime>().rb.AddForce(-rendTrans.right * splitForce, ForceMode.VelocityChange);
            yield return new WaitForSeconds(2.5f * Time.deltaTime);
            Physics.IgnoreCollision(twinSlime.GetComponent<EnemySlime>().coll, newSlime.GetComponent<EnemySlime>().coll, false);
        }

        // The split effect uses the current Day or Night choice. Die is invoked by name on the
        // Enemy component after the children exist.
        UnityEngine.Object.Instantiate(splitFx, trans.position, trans.rotation);
        UnityRuntimeServices.Invoke(GetComponent("Enemy"), "Die", new object[0], typeof(MonoBehaviour));
    }

    /// <summary>
    /// The short delay scales with deltaTime. The volume then falls off linearly with the distance
    /// to the nearest of the three players.
    /// </summary>
    public virtual IEnumerator PlayAudio(AudioClip audClip)
    {
        yield return new WaitForSeconds(0.1f * Time.deltaTime);
        player1Distance = Vector3.Distance(player1Trans.position, trans.position);
        player2Distance = Vector3.Distance(player2Trans.position, trans.position);
        player3Distance = Vector3.Distance(player3Trans.position, trans.position);

        // Three separate checks pick the minimum. On ties, more than one assigns, but always the
        // same value.
        if (player1Distance <= player2Distance && player1Distance <= player3Distance)
            nearestPlayerDistance = player1Distance;
        if (player2Distance <= player1Distance && player2Distance <= player3Distance)
            nearestPlayerDistance = player2Distance;
        if (player3Distance <= player1Distance && player3Distance <= player2Distance)
            nearestPlayerDistance = player3Distance;
        // Example: with audioDistance 50 and volumeMax 0.2, a player at 20 units gives 0.2 × 30/50
        // = 0.12. At 50 or beyond, the volume is 0.
        if (nearestPlayerDistance < audioDistance)
            vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
        else
            vol = 0;

        // Skipping a zero volume avoids a silent PlayOneShot on the shared AudioManager source.
        if (vol > 0)
            aud.PlayOneShot(audClip, vol);
    }
}
