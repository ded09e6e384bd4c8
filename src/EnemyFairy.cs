/*
 * Drives an enemy that flaps its wings, swings its tentacles and antennae, and changes into a
 * mushroom by day and back by night. CheckTime copies the clock state from the DayNight component
 * on the Canvas object. OnEnable and Start call it, and after that Update counts down its own
 * copy. Each frame Update swings the limbs between pairs of reference orientations and spawns the
 * cloud prefab while the enemy is moving. While the instructions object is hidden, Update also
 * steps the day/night change, ending in InstantMushroom, which replaces the enemy, or
 * InstantFairy, which restores the flying form.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemyFairy : MonoBehaviour
{
    /// <summary>
    /// Every member is read through dynamic, so a missing DayNight or Manager member fails only at
    /// run time with a binder exception. Minutes become seconds so they can count down against
    /// Time.deltaTime: a dayMinutes of 5 gives a dayLength of 300.
    /// </summary>
    public virtual void CheckTime()
    {
        // The Canvas lookup is cached in dayNight, so later calls skip the scene search but still
        // query the component each time.
        if (dayNight == null) dayNight = GameObject.Find("Canvas");
        instructions = (GameObject)((dynamic)dayNight.GetComponent("DayNight")).instructions;
        time = (string)((dynamic)dayNight.GetComponent("DayNight")).time;
        timer = (float) ((dynamic)dayNight.GetComponent("DayNight")).timer;
        dayLength = (float) (((dynamic)dayNight.GetComponent("DayNight")).dayMinutes * 60);
        nightLength = (float) (((dynamic)dayNight.GetComponent("DayNight")).nightMinutes * 60);
    }

    public virtual void OnEnable()
    {
        // Re-syncing on each enable means a re-enabled enemy takes the current phase instead of
        // its stale local countdown.
        CheckTime();
    }

    public virtual void Start()
    {
        CheckTime();
        // Starting the wing and tentacle timers at half their period halves the first swing, for
        // example 0.0625 s for the wings. The antenna timer keeps its full constructor value.
        wingTimer = wingTimerMax * 0.5f;
        tentacleTimer = tentacleTimerMax * 0.5f;
        // These three transforms feed the 2500-unit distance checks in Update, which require all
        // three to be assigned.
        player1Trans = (Transform)((dynamic)GameObject.Find("Canvas").GetComponent("Manager")).player1Trans;
        player2Trans = (Transform)((dynamic)GameObject.Find("Canvas").GetComponent("Manager")).player2Trans;
        player3Trans = (Transform)((dynamic)GameObject.Find("Canvas").GetComponent("Manager")).player3Trans;
        // When it is night and transforming is already set, the enemy starts in the fully sunk
        // pose. This pose matches the end of the day sinking in Update, so the night branch can
        // raise it from there.
        if (time == "night" && transforming == true)
        {
            rb.isKinematic = true;
            nav.speed = 0;
            rendTrans.localPosition = new Vector3(rendTrans.localPosition.x, -2.625f, rendTrans.localPosition.z);
            antennaL.localScale = new Vector3(0, 0, 0);
            antennaR.localScale = new Vector3(0, 0, 0);
            wingL.localScale = new Vector3(wingL.localScale.x, 0, 0);
            wingR.localScale = new Vector3(wingR.localScale.x, 0, 0);
        }
    }

    public virtual void Update()
    {
        if (cloudTimer <= 0)
        {
            cloudTimer = cloudTimerMax;
            // Clouds spawn only while the rigidbody moves faster than 0.5 and the enemy is not
            // changing form.
            if (rb.velocity.magnitude > 0.5f && !transforming)
            {
                GameObject.Instantiate(cloud, trans.position, trans.rotation);
                // The new random period takes effect only at the next reset, because cloudTimer
                // was already reloaded from the old value above.
                cloudTimerMax = UnityEngine.Random.Range(0.125f, 0.5f);
            }
        }
        else cloudTimer -= Time.deltaTime;
        if (wingDirection == true)
        {
            // RotateTowards turns each part by at most wingSpeed*deltaTime radians, and the pivots
            // turn twice that. With wingSpeed 1.2 and a 0.125 s half-period, a wing turns at most
            // 0.15 rad before reversing and a pivot 0.3 rad.
            wingL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(wingL.forward, refWingL1.forward, wingSpeed * Time.deltaTime, 0));
            wingR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(wingR.forward, refWingR1.forward, wingSpeed * Time.deltaTime, 0));
            wingPivotL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(wingPivotL.forward, refWingPivotL1.forward, (wingSpeed * 2) * Time.deltaTime, 0));
            wingPivotR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(wingPivotR.forward, refWingPivotR1.forward, (wingSpeed * 2) * Time.deltaTime, 0));
        }
        else
        {
            wingL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(wingL.forward, refWingL2.forward, wingSpeed * Time.deltaTime, 0));
            wingR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(wingR.forward, refWingR2.forward, wingSpeed * Time.deltaTime, 0));
            wingPivotL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(wingPivotL.forward, refWingPivotL2.forward, (wingSpeed * 2) * Time.deltaTime, 0));
            wingPivotR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(wingPivotR.forward, refWingPivotR2.forward, (wingSpeed * 2) * Time.deltaTime, 0));
        }
        if (wingTimer <= 0)
        {
            wingTimer = wingTimerMax;
            // Each time the timer runs out, the target flips between the 1 and 2 reference sets,
            // which makes the parts swing back and forth.
            if (wingDirection == true) wingDirection = false; else wingDirection = true;
        }
        else wingTimer -= Time.deltaTime;
        if (tentacleDirection == true)
        {
            // At 0.0375 rad/s over a 0.5 s half-period, a tentacle moves at most about 0.019 rad
            // per swing.
            tentacleL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(tentacleL.forward, refTentacleL1.forward, tentacleSpeed * Time.deltaTime, 0));
            tentacleR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(tentacleR.forward, refTentacleR1.forward, tentacleSpeed * Time.deltaTime, 0));
        }
        else
        {
            tentacleL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(tentacleL.forward, refTentacleL2.forward, tentacleSpeed * Time.deltaTime, 0));
            tentacleR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(tentacleR.forward, refTentacleR2.forward, tentacleSpeed * Time.deltaTime, 0));
        }
        if (tentacleTimer <= 0)
        {
            tentacleTimer = tentacleTimerMax;
            if (tentacleDirection == true) tentacleDirection = false; else tentacleDirection = true;
        }
        else tentacleTimer -= Time.deltaTime;
        if (antennaDirection == true)
        {
            // At 0.15 rad/s over 0.25 s, an antenna moves at most 0.0375 rad per swing.
            antennaL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(antennaL.forward, refAntennaL1.forward, antennaSpeed * Time.deltaTime, 0));
            antennaR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(antennaR.forward, refAntennaR1.forward, antennaSpeed * Time.deltaTime, 0));
        }
        else
        {
            antennaL.rotation = Quaternion.LookRotation(Vector3.RotateTowards(antennaL.forward, refAntennaL2.forward, antennaSpeed * Time.deltaTime, 0));
            antennaR.rotation = Quaternion.LookRotation(Vector3.RotateTowards(antennaR.forward, refAntennaR2.forward, antennaSpeed * Time.deltaTime, 0));
        }
        if (antennaTimer <= 0)
        {
            antennaTimer = antennaTimerMax;
            if (antennaDirection == true) antennaDirection = false; else antennaDirection = true;
        }
        else antennaTimer -= Time.deltaTime;
        // The local clock and the form change both pause while the instructions object is active.
        if (!instructions.activeSelf)
        {
            // Only the night-to-day switch is made here. A timer at zero during the day changes
            // nothing until CheckTime copies new values from DayNight.
            if (timer <= 0)
            {
                if (time == "night")
                {
                    timer = dayLength;
                    time = "day";
                }
            }
            else timer -= Time.deltaTime;
            if (time == "day")
            {
                if (!transforming)
                {
                    // The first day frame freezes physics and disables the collider. Later frames
                    // fall to the else branch and animate the sinking.
                    transforming = true;
                    coll.enabled = false;
                    rb.isKinematic = true;
                    // If every player is more than 2500 units away, the swap happens at once with
                    // no animation. Unity defers Destroy to the end of the frame, so the hover
                    // write on the Enemy component still runs after InstantMushroom.
                    if (Vector3.Distance(player1Trans.position, trans.position) > 2500 && Vector3.Distance(player2Trans.position, trans.position) > 2500 && Vector3.Distance(player3Trans.position, trans.position) > 2500) InstantMushroom();
                    ((dynamic)GetComponent("Enemy")).hover = false;
                }
                else
                {
                    // With sinkSpeed 1, the body drops 2.625 units in 2.625 s. Antennae lose 1 per
                    // second on every axis and wings half that on y and z, so antennae at the
                    // scale of 2 that InstantFairy sets reach zero after about 2 s.
                    if (rendTrans.localPosition.y > -2.625f)
                    {
                        rendTrans.localPosition = new Vector3(rendTrans.localPosition.x, rendTrans.localPosition.y - sinkSpeed * Time.deltaTime, rendTrans.localPosition.z);
                        if (antennaL.localScale.x > 0)
                        {
                            antennaL.localScale = new Vector3(antennaL.localScale.x - sinkSpeed * Time.deltaTime, antennaL.localScale.y - sinkSpeed * Time.deltaTime, antennaL.localScale.z - sinkSpeed * Time.deltaTime);
                            antennaR.localScale = new Vector3(antennaR.localScale.x - sinkSpeed * Time.deltaTime, antennaR.localScale.y - sinkSpeed * Time.deltaTime, antennaR.localScale.z - sinkSpeed * Time.deltaTime);
                            wingL.localScale = new Vector3(wingL.localScale.x, wingL.localScale.y - (sinkSpeed * 0.5f) * Time.deltaTime, wingL.localScale.z - (sinkSpeed * 0.5f) * Time.deltaTime);
                            wingR.localScale = new Vector3(wingR.localScale.x, wingR.localScale.y - (sinkSpeed * 0.5f) * Time.deltaTime, wingR.localScale.z - (sinkSpeed * 0.5f) * Time.deltaTime);
                        }
                        else
                        {
                            // A frame can overshoot below zero. The next frame sees an x at or
                            // below zero and pins the scales to exactly zero.
                            antennaL.localScale = new Vector3(0, 0, 0);
                            antennaR.localScale = new Vector3(0, 0, 0);
                            wingL.localScale = new Vector3(wingL.localScale.x, 0, 0);
                            wingR.localScale = new Vector3(wingR.localScale.x, 0, 0);
                        }
                    }
                    else
                    {
                        // Once the body reaches -2.625, the mushroom replaces this enemy.
                        InstantMushroom();
                    }
                }
            }
            if (time == "night" && transforming == true)
            {
                // This mirrors the day branch: distant players get an instant restore, and
                // otherwise the body rises back to 0.
                if (Vector3.Distance(player1Trans.position, trans.position) > 2500 && Vector3.Distance(player2Trans.position, trans.position) > 2500 && Vector3.Distance(player3Trans.position, trans.position) > 2500) InstantFairy();
                else
                {
                    if (rendTrans.localPosition.y < 0)
                    {
                        rendTrans.localPosition = new Vector3(rendTrans.localPosition.x, rendTrans.localPosition.y + sinkSpeed * Time.deltaTime, rendTrans.localPosition.z);
                        // Antennae grow toward 2 and wings toward 1 at the same rates used for
                        // shrinking, then snap to those values once the antennae reach 2.
                        if (antennaL.localScale.x < 2)
                        {
                            antennaL.localScale = new Vector3(antennaL.localScale.x + sinkSpeed * Time.deltaTime, antennaL.localScale.y + sinkSpeed * Time.deltaTime, antennaL.localScale.z + sinkSpeed * Time.deltaTime);
                            antennaR.localScale = new Vector3(antennaR.localScale.x + sinkSpeed * Time.deltaTime, antennaR.localScale.y + sinkSpeed * Time.deltaTime, antennaR.localScale.z + sinkSpeed * Time.deltaTime);
                            wingL.localScale = new Vector3(wingL.localScale.x, wingL.localScale.y + (sinkSpeed * 0.5f) * Time.deltaTime, wingL.localScale.z + (sinkSpeed * 0.5f) * Time.deltaTime);
                            wingR.localScale = new Vector3(wingR.localScale.x, wingR.localScale.y + (sinkSpeed * 0.5f) * Time.deltaTime, wingR.localScale.z + (sinkSpeed * 0.5f) * Time.deltaTime);
                        }
                        else
                        {
                            antennaL.localScale = new Vector3(2, 2, 2);
                            antennaR.localScale = new Vector3(2, 2, 2);
                            wingL.localScale = new Vector3(wingL.localScale.x, 1, 1);
                            wingR.localScale = new Vector3(wingR.localScale.x, 1, 1);
                        }
                    }
                    else
                    {
                        InstantFairy();
                    }
                }
            }
        }
    }

    public virtual void InstantMushroom()
    {
        // The mushroom is placed 4 units below the enemy with the same rotation and parent, and it
        // is flagged so its Mushroom component knows it came from a fairy.
        GameObject mushroom = (GameObject)GameObject.Instantiate(mushroomPrefab, new Vector3(trans.position.x, trans.position.y - 4, trans.position.z), trans.rotation);
        ((dynamic)mushroom.GetComponent("Mushroom")).fairy = true;
        mushroom.transform.parent = trans.parent;
        // This destroys the whole game object, so no later frame of this component runs.
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void InstantFairy()
    {
        // This sets the final flying pose directly, so it works from any point in the rise. The
        // speed of 25 replaces the zero set in Start. Clearing transforming lets the next day
        // start the sinking again.
        antennaL.localScale = new Vector3(2, 2, 2);
        antennaR.localScale = new Vector3(2, 2, 2);
        wingL.localScale = new Vector3(wingL.localScale.x, 1, 1);
        wingR.localScale = new Vector3(wingR.localScale.x, 1, 1);
        rendTrans.localPosition = new Vector3(rendTrans.localPosition.x, 0, rendTrans.localPosition.z);
        nav.speed = 25;
        rb.isKinematic = false;
        transforming = false;
    }

    public virtual void Main()
    {
    }

    /// <summary>
    /// These defaults hold only until OnEnable runs CheckTime, which overwrites time and timer from
    /// DayNight.
    /// </summary>
    public EnemyFairy()
    {
        wingDirection = true;
        wingTimer = 0.125f;
        wingTimerMax = 0.125f;
        wingSpeed = 1.2f;
        tentacleDirection = true;
        tentacleTimer = 0.5f;
        tentacleTimerMax = 0.5f;
        tentacleSpeed = 0.0375f;
        antennaDirection = true;
        antennaTimer = 0.25f;
        antennaTimerMax = 0.25f;
        antennaSpeed = 0.15f;
        cloudTimer = 1f;
        cloudTimerMax = 1f;
        time = "day";
        timer = 300f;
        sinkSpeed = 1f;
    }

    public Transform trans;
    public Transform rendTrans;
    public Rigidbody rb;
    public Collider coll;
    public UnityEngine.AI.NavMeshAgent nav;
    public Transform wingL;
    public Transform wingR;
    public Transform refWingL1;
    public Transform refWingL2;
    public Transform refWingR1;
    public Transform refWingR2;
    public Transform wingPivotL;
    public Transform wingPivotR;
    public Transform refWingPivotL1;
    public Transform refWingPivotL2;
    public Transform refWingPivotR1;
    public Transform refWingPivotR2;
    /// <summary>
    /// When true, the wings move toward the 1 references, and when false toward the 2 references.
    /// The tentacle and antenna flags work the same way.
    /// </summary>
    private bool wingDirection;
    private float wingTimer;
    private float wingTimerMax;
    private float wingSpeed;
    public Transform tentacleL;
    public Transform tentacleR;
    public Transform refTentacleL1;
    public Transform refTentacleL2;
    public Transform refTentacleR1;
    public Transform refTentacleR2;
    private bool tentacleDirection;
    private float tentacleTimer;
    private float tentacleTimerMax;
    private float tentacleSpeed;
    public Transform antennaL;
    public Transform antennaR;
    public Transform refAntennaL1;
    public Transform refAntennaL2;
    public Transform refAntennaR1;
    public Transform refAntennaR2;
    private bool antennaDirection;
    private float antennaTimer;
    private float antennaTimerMax;
    private float antennaSpeed;
    public GameObject cloud;
    private float cloudTimer;
    private float cloudTimerMax;
    private Transform player1Trans;
    private Transform player2Trans;
    private Transform player3Trans;
    /// <summary>
    /// Set on the first day frame and cleared only by InstantFairy. It blocks cloud spawning and
    /// selects the night restore branch.
    /// </summary>
    private bool transforming;
    private GameObject dayNight;
    /// <summary>
    /// Compared against "day" and "night". Any other value skips both transformation branches.
    /// </summary>
    private string time;
    private float timer;
    private float dayLength;
    private float nightLength;
    public GameObject mushroomPrefab;
    /// <summary>
    /// One rate drives both the body offset and the scale changes, so sinking and shrinking stay in
    /// step.
    /// </summary>
    private float sinkSpeed;
    private GameObject instructions;
}
