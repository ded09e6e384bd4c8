/*
 * Handles a breakable TV. At Start, a 1-in-8 roll breaks it silently; otherwise one of three break
 * clips is chosen and the player transforms and audio source are looked up. Break and BreakSilent
 * both show the broken glass, switch off any lights and deactivate this object. Only Break plays a
 * sound, scaled by the nearest player's distance.
 */
using UnityEngine;

[System.Serializable]
public class Tv : MonoBehaviour
{
    public Transform trans;
    public GameObject glassBroken;
    public GameObject lights;

    AudioClip audioBreak;
    public AudioClip audioBreak1;
    public AudioClip audioBreak2;
    public AudioClip audioBreak3;
    AudioSource aud;
    int audioDistance = 50;
    float volumeMax = 0.2f;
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
        // Random.Range with ints excludes the upper bound, so it returns 0 to 7 and only 0 breaks
        // the TV.
        if (Random.Range(0, 8) == 0)
        {
            BreakSilent();
        }

        else
        {
            // Returns 1, 2 or 3, and each maps to one clip.
            var audioRand = Random.Range(1, 4);
            if (audioRand == 1)
                audioBreak = audioBreak1;
            else if (audioRand == 2)
                audioBreak = audioBreak2;
            else if (audioRand == 3)
                audioBreak = audioBreak3;

            // BreakAudio needs these references. They are set only for TVs that were not broken
            // silently at Start.
            manager = GameObject.Find("Canvas");
            player1Trans = manager.GetComponent<Manager>().player1Trans;
            player2Trans = manager.GetComponent<Manager>().player2Trans;
            player3Trans = manager.GetComponent<Manager>().player3Trans;

            aud = GameObject.Find("AudioManager").GetComponent<AudioSource>();
        }
    }

    public virtual void BreakSilent()
    {
        glassBroken.SetActive(true);

        if (lights != null)
            lights.SetActive(false);

        gameObject.SetActive(false);
    }

    public virtual void Break()
    {
        glassBroken.SetActive(true);

        if (lights != null)
            lights.SetActive(false);

        // The sound is played before this object is deactivated.
        BreakAudio();

        gameObject.SetActive(false);
    }

    public virtual void BreakAudio()
    {
        player1Distance = Vector3.Distance(player1Trans.position, trans.position);
        player2Distance = Vector3.Distance(player2Trans.position, trans.position);
        player3Distance = Vector3.Distance(player3Trans.position, trans.position);

        if (player1Distance <= player2Distance && player1Distance <= player3Distance)
            nearestPlayerDistance = player1Distance;
        if (player2Distance <= player1Distance && player2Distance <= player3Distance)
            nearestPlayerDistance = player2Distance;
        if (player3Distance <= player1Distance && player3Distance <= player2Distance)
            nearestPlayerDistance = player3Distance;

        // Example: nearest player 25 away gives 0.2*(50-25)/50 = 0.1. At 50 or more the volume is
        // 0 and no sound plays.
        if (nearestPlayerDistance < audioDistance)
            vol = volumeMax * ((audioDistance - nearestPlayerDistance) / audioDistance);
        else
            vol = 0;

        if (vol > 0)
            aud.PlayOneShot(audioBreak, vol);
    }
}
