/*
 * Keeps one background music object alive across scene loads and picks its tracks from the
 * unlocked count saved in PlayerPrefs under "tracks". On enable it either adopts an existing
 * object named "Music" or starts a new pick, and GetSong raises the unlocked count and starts
 * music if none exists. FindNewTrack writes the outgoing track into a three-slot history and
 * chooses the next id, then PlayNextTrack spawns that prefab and resets the title state. Update
 * starts the next pick when playback stops, and it fades the track's title and overlay in, holds
 * them, then fades them out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
    public AudioMixerGroup mixerDefault;
    public AudioMixerGroup mixerLowpass;
    /// <summary>
    /// Indexes both prefabs and titles, so the two arrays must line up entry for entry; it is saved
    /// under "track" so a later scene resumes from the last pick.
    /// </summary>
    int trackId = 0; //contains the id of the current music track
    GameObject currentMusic;
    AudioSource currentMusicAud;
    public GameObject[] prefabs; //contains all the possible music tracks
    bool musicPlaying = false;

    public int[] previousTracks;
    /// <summary>
    /// Set once a pick has written the outgoing track to history and cleared by PlayNextTrack, so
    /// recursive retries in FindNewTrack don't record it again.
    /// </summary>
    bool rememberPreviousTrack = false;
    int rando;

    public Text[] titles;
    bool titleShown = false;
    float titleTimer = 0;
    /// <summary>
    /// fadeSpeed is alpha per second, so a title goes from 0 to 1 in two seconds, then holds for
    /// titleTime seconds.
    /// </summary>
    float titleTime = 1.0f;
    float fadeSpeed = 0.5f;
    public Image overlay;
    /// <summary>
    /// Hidden in OnEnable when the saved music volume is exactly -80.
    /// </summary>
    public GameObject[] displayObjects;

    private void OnEnable()
    {
        trackId = PlayerPrefs.GetInt("track",0);

        // PlayNextTrack names its object "Music" and marks it DontDestroyOnLoad, so finding it
        // here means a track is still playing and is adopted rather than replaced; titleShown
        // starts false, so its title fades in again.
        if(GameObject.Find("Music"))
        {
            currentMusic = GameObject.Find("Music");
            currentMusicAud = currentMusic.GetComponent<AudioSource>();
            musicPlaying = true;
            Lowpass(false);
        }
        else if (PlayerPrefs.GetInt("tracks",0) > 0)
        {
            FindNewTrack();
        }

        if (PlayerPrefs.GetInt("VolumeMusic", 0) == -80)
        {
            for(int x = 0; x < displayObjects.Length; x++)
                displayObjects[x].SetActive(false);
        }
        
    }

    public void GetSong()
    {
        // The first twelve unlocks come one per call; the thirteenth also needs every listed skin,
        // colour, sticker and accessory flag to equal 1, so at 12 with any flag still 0 the count
        // stays 12.
        if (PlayerPrefs.GetInt("tracks", 0) < 12)
            PlayerPrefs.SetInt("tracks", PlayerPrefs.GetInt("tracks", 0) + 1);
        else if (PlayerPrefs.GetInt("tracks", 0) < 13 && 
            PlayerPrefs.GetInt("Skin11",0) == 1 && PlayerPrefs.GetInt("Skin12", 0) == 1 && PlayerPrefs.GetInt("Skin13", 0) == 1 && PlayerPrefs.GetInt("Skin14", 0) == 1 && PlayerPrefs.GetInt("Skin15", 0) == 1 && PlayerPrefs.GetInt("Skin16", 0) == 1 &&
            PlayerPrefs.GetInt("Skin21", 0) == 1 && PlayerPrefs.GetInt("Skin22", 0) == 1 && PlayerPrefs.GetInt("Skin23", 0) == 1 && PlayerPrefs.GetInt("Skin24", 0) == 1 && PlayerPrefs.GetInt("Skin25", 0) == 1 && PlayerPrefs.GetInt("Skin26", 0) == 1 &&
            PlayerPrefs.GetInt("Skin31", 0) == 1 && PlayerPrefs.GetInt("Skin32", 0) == 1 && PlayerPrefs.GetInt("Skin33", 0) == 1 && PlayerPrefs.GetInt("Skin34", 0) == 1 && PlayerPrefs.GetInt("Skin35", 0) == 1 && PlayerPrefs.GetInt("Skin36", 0) == 1 &&
            PlayerPrefs.GetInt("CarColor0", 0) == 1 && PlayerPrefs.GetInt("CarColor1", 0) == 1 && PlayerPrefs.GetInt("CarColor2", 0) == 1 && PlayerPrefs.GetInt("CarColor3", 0) == 1 && PlayerPrefs.GetInt("CarColor4", 0) == 1 && PlayerPrefs.GetInt("CarColor5", 0) == 1 && PlayerPrefs.GetInt("CarColor6", 0) == 1 && PlayerPrefs.GetInt("CarColor7", 0) == 1 && PlayerPrefs.GetInt("CarColor8", 0) == 1 &&
            PlayerPrefs.GetInt("CarSticker0", 0) == 1 && PlayerPrefs.GetInt("CarSticker1", 0) == 1 && PlayerPrefs.GetInt("CarSticker2", 0) == 1 && PlayerPrefs.GetInt("CarSticker3", 0) == 1 && PlayerPrefs.GetInt("CarSticker4", 0) == 1 && PlayerPrefs.GetInt("CarSticker5", 0) == 1 && PlayerPrefs.GetInt("CarSticker6", 0) == 1 && PlayerPrefs.GetInt("CarSticker7", 0) == 1 && PlayerPrefs.GetInt("CarSticker8", 0) == 1 &&
            PlayerPrefs.GetInt("CarAccessoryBack0", 0) == 1 && PlayerPrefs.GetInt("CarAccessoryBack1", 0) == 1 && PlayerPrefs.GetInt("CarAccessoryBack2", 0) == 1 && PlayerPrefs.GetInt("CarAccessoryMiddle3", 0) == 1 && PlayerPrefs.GetInt("CarAccessoryMiddle4", 0) == 1 && PlayerPrefs.GetInt("CarAccessoryMiddle5", 0) == 1 && PlayerPrefs.GetInt("CarAccessoryFront6", 0) == 1 && PlayerPrefs.GetInt("CarAccessoryFront7", 0) == 1 && PlayerPrefs.GetInt("CarAccessoryFront8", 0) == 1)
           PlayerPrefs.SetInt("tracks", PlayerPrefs.GetInt("tracks", 0) + 1);


        // Starts music only if none exists; for example, the first unlock moves "tracks" from 0 to
        // 1, and FindNewTrack then plays track 0.
        if (currentMusic == null)
            FindNewTrack();
    }

    public void FindNewTrack()
    {
        // The history rotates through slots 1, 2, 3 and back to 1, so each pick overwrites the
        // oldest entry.
        if(rememberPreviousTrack == false)
        {
            if (PlayerPrefs.GetInt("previousTrackSlot", 1) == 1)
            {
                PlayerPrefs.SetInt("previousTrack1", trackId);
                PlayerPrefs.SetInt("previousTrackSlot", 2);
            }
            else if (PlayerPrefs.GetInt("previousTrackSlot", 1) == 2)
            {
                PlayerPrefs.SetInt("previousTrack2", trackId);
                PlayerPrefs.SetInt("previousTrackSlot", 3);
            }
            else if (PlayerPrefs.GetInt("previousTrackSlot", 1) == 3)
            {
                PlayerPrefs.SetInt("previousTrack3", trackId);
                PlayerPrefs.SetInt("previousTrackSlot", 1);
            }

            rememberPreviousTrack = true;
        }


        // With one to three tracks the order is a fixed cycle, for example 0, 1, 2, 0 with three.
        if (PlayerPrefs.GetInt("tracks", 0) == 1)
        {
            trackId = 0;
            PlayNextTrack();
        }
        else if(PlayerPrefs.GetInt("tracks", 0) == 2)
        {
            if (trackId == 0)
                trackId = 1;
            else if (trackId == 1)
                trackId = 0;

            PlayNextTrack();
        }
        else if (PlayerPrefs.GetInt("tracks", 0) == 3)
        {
            if (trackId == 0)
                trackId = 1;
            else if (trackId == 1)
                trackId = 2;
            else if (trackId == 2)
                trackId = 0;

            PlayNextTrack();
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, giving 0 to tracks-1. A
            // draw that matches any of the last three tracks retries by recursion, and unset
            // history slots read as 0, so track 0 is also skipped until those slots are written.
            // Example: with 5 tracks and history 2, 4, 1, only 0 or 3 is accepted.
            rando = UnityEngine.Random.Range(0, PlayerPrefs.GetInt("tracks", 0));

            if (rando == PlayerPrefs.GetInt("previousTrack1", 0) || rando == PlayerPrefs.GetInt("previousTrack2", 0) || rando == PlayerPrefs.GetInt("previousTrack3", 0))
            {
                FindNewTrack();
            }

            else
            {
                trackId = rando;
                PlayNextTrack();
            }
        }

        
    }


    public void PlayNextTrack()
    {
        

        // Saved before spawning so OnEnable in a later scene restores this id.
        PlayerPrefs.SetInt("track", trackId);

        if (currentMusic != null)
            Destroy(currentMusic);

        rememberPreviousTrack = false;

        currentMusic = Instantiate(prefabs[trackId], Vector3.zero, Quaternion.identity);
        currentMusicAud = currentMusic.GetComponent<AudioSource>();

        // This name is what OnEnable looks up to reuse the object after a scene change.
        currentMusic.transform.name = "Music";
        DontDestroyOnLoad(currentMusic);
        titleShown = false;
        musicPlaying = true;
    }

    private void Update()
    {
        if(musicPlaying == true)
        {
            // Playback that has stopped, including a track that ended, triggers the next pick;
            // musicPlaying is cleared first and set again by PlayNextTrack.
            if(currentMusic.GetComponent<AudioSource>().isPlaying == false)
            {
                musicPlaying = false;
                FindNewTrack();
            }

            if (titleShown == false)
            {
                // The title gains fadeSpeed alpha per second and the overlay half that up to 0.5,
                // so both reach their peaks together after about two seconds when they start from
                // 0.
                if (titles[trackId].color.a < 1)
                {
                    Color titleColor = titles[trackId].color;
                    titleColor.a = titles[trackId].color.a + fadeSpeed * Time.deltaTime;
                    titles[trackId].color = titleColor;

                    if (overlay.color.a < 0.5f)
                    {
                        Color overlayColor = overlay.color;
                        overlayColor.a = overlay.color.a + fadeSpeed * 0.5f * Time.deltaTime;
                        overlay.color = overlayColor;
                    }


                }

                else
                {
                    titleTimer = titleTime;
                    titleShown = true;
                }


            }

            else
            {
                // After the hold, both fade out at the same rates they faded in, so they reach
                // zero together.
                if (titleTimer > 0)
                    titleTimer -= Time.deltaTime;

                else if (titles[trackId].color.a > 0)
                {
                    Color titleColor = titles[trackId].color;
                    titleColor.a = titles[trackId].color.a - fadeSpeed * Time.deltaTime;
                    titles[trackId].color = titleColor;

                    if (overlay.color.a > 0)
                    {
                        Color overlayColor = overlay.color;
                        overlayColor.a = overlay.color.a - fadeSpeed * 0.5f * Time.deltaTime;
                        overlay.color = overlayColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing while no music object exists.
    /// </summary>
    public void Lowpass(bool on)
    {
        if (currentMusic != null)
        {
            if (on == true)
                currentMusicAud.outputAudioMixerGroup = mixerLowpass;
            else
                currentMusicAud.outputAudioMixerGroup = mixerDefault;
        }
    }
}
