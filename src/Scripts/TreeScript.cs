/*
 * Animates a tree near Doom and blows it up on request. Update runs only while the tree's x is
 * less than 1500 beyond Doom's. During that time it swings six fronds in alternating 0.1 s phases,
 * first toward the A reference directions and then toward the B ones. Explode leaves a debris
 * prefab in the tree's place and plays a destroy sound whose volume depends on the nearest of
 * three players. The Doom, Canvas and AudioManager lookups in Start must succeed before either
 * method runs.
 */
using UnityEngine;

[System.Serializable]
public class TreeScript : MonoBehaviour
{
    public Transform trans;
    public Transform frond1;
    public Transform frond2;
    public Transform frond3;
    public Transform frond4;
    public Transform frond5;
    public Transform frond6;

    public Transform ref1A;
    public Transform ref2A;
    public Transform ref3A;
    public Transform ref4A;
    public Transform ref5A;
    public Transform ref6A;

    public Transform ref1B;
    public Transform ref2B;
    public Transform ref3B;
    public Transform ref4B;
    public Transform ref5B;
    public Transform ref6B;

    Transform doom;

    int frondSpeed = 6;
    bool frondDirection;
    float frondTimer = 0.1f;
    float frondTimerMax = 0.1f;

    public GameObject destroyPrefab;
    public AudioClip audioDestroy;
    AudioSource aud;
    int audioDistance = 100;
    float volumeMax = 0.1f;
    GameObject manager;
    Transform player1Trans;
    Transform player2Trans;
    Transform player3Trans;

    float player1Distance = 1000;
    float player2Distance = 1000;
    float player3Distance = 1000;
    float nearestPlayerDistance = 1000;

    float vol;

    public virtual void Start()
    {
        // These are looked up by object name, so each named object must exist in the scene when
        // Start runs.
        doom = GameObject.Find("Doom").transform;

        manager = GameObject.Find("Canvas");
        player1Trans = manager.GetComponent<Manager>().player1Trans;
        player2Trans = manager.GetComponent<Manager>().player2Trans;
        player3Trans = manager.GetComponent<Manager>().player3Trans;

        aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
    }

    public virtual void Update()
    {
        // Example: with Doom at x=1000, a tree at x=2400 (difference 1400) animates and one at
        // x=2600 does not. A tree behind Doom gives a negative difference, so it also animates.
        if (trans.position.x - doom.position.x < 1500)
        {

            // The two branches take turns: each phase rotates every frond toward its A or B
            // reference for frondTimerMax seconds, then the direction flips.
            if (frondDirection == true)
                if (frondTimer > 0)
                {
                    frondTimer -= Time.deltaTime;

                    // RotateTowards turns at most frondSpeed*deltaTime radians per frame, so one
                    // 0.1 s phase moves a frond by at most about 0.6 rad. A frond already aligned
                    // stops there.
                    frond1.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond1.forward, ref1A.forward, frondSpeed * Time.deltaTime, 0.0f));
                    frond2.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond2.forward, ref2A.forward, frondSpeed * Time.deltaTime, 0.0f));
                    frond3.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond3.forward, ref3A.forward, frondSpeed * Time.deltaTime, 0.0f));
                    frond4.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond4.forward, ref4A.forward, frondSpeed * Time.deltaTime, 0.0f));
                    frond5.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond5.forward, ref5A.forward, frondSpeed * Time.deltaTime, 0.0f));
                    frond6.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond6.forward, ref6A.forward, frondSpeed * Time.deltaTime, 0.0f));
                }
                else
                {
                    // On the frame the timer runs out, the timer resets and the direction flips,
                    // but no frond rotates.
                    frondTimer = frondTimerMax;
                    frondDirection = false;
                }

            else if (frondTimer > 0)
            {
                frondTimer -= Time.deltaTime;

                frond1.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond1.forward, ref1B.forward, frondSpeed * Time.deltaTime, 0.0f));
                frond2.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond2.forward, ref2B.forward, frondSpeed * Time.deltaTime, 0.0f));
                frond3.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond3.forward, ref3B.forward, frondSpeed * Time.deltaTime, 0.0f));
                frond4.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond4.forward, ref4B.forward, frondSpeed * Time.deltaTime, 0.0f));
                frond5.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond5.forward, ref5B.forward, frondSpeed * Time.deltaTime, 0.0f));
                frond6.rotation = Quaternion.LookRotation(Vector3.RotateTowards(frond6.forward, ref6B.forward, frondSpeed * Time.deltaTime, 0.0f));
            }
            else
            {
                frondTimer = frondTimerMax;
                frondDirection = true;
            }
        }
    }

    public virtual void Explode()
    {
        var debris = Instantiate(destroyPrefab, trans.position, trans.rotation);
        // The debris takes the tree's parent, so it stays with the same tile after the tree is
        // gone.
        debris.transform.parent = trans.parent;

        // The sound is played on the shared AudioManager source rather than on this object, so it
        // is not tied to the tree being destroyed.
        DestroyAudio();
        Destroy(gameObject);
    }

    public virtual void DestroyAudio()
    {
        player1Distance = Vector3.Distance(player1Trans.position, trans.position);
        player2Distance = Vector3.Distance(player2Trans.position, trans.position);
        player3Distance = Vector3.Distance(player3Trans.position, trans.position);

        // Picks the smallest of the three distances. On a tie, several branches fire but all
        // assign the same value.
        if (player1Distance <= player2Distance && player1Distance <= player3Distance)
            nearestPlayerDistance = player1Distance;
        if (player2Distance <= player1Distance && player2Distance <= player3Distance)
            nearestPlayerDistance = player2Distance;
        if (player3Distance <= player1Distance && player3Distance <= player2Distance)
            nearestPlayerDistance = player3Distance;

        // Volume falls off linearly to zero at audioDistance. Example: nearest player 40 away
        // gives 0.1*(100-40)/100 = 0.06, and 100 or more gives 0.
        if (nearestPlayerDistance < audioDistance)
            vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
        else
            vol = 0;

        if (vol > 0)
            aud.PlayOneShot(audioDestroy, vol);
    }
}
