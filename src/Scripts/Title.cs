/*
 * Runs the title screen. Start locks and hides the cursor, keeps audio2 alive across scene loads,
 * applies the saved quality level and writes first-launch PlayerPrefs defaults. Update then steps
 * through a small state sequence. On the first frame it sets the three mixers from saved volumes
 * and plays audio1. It waits for that clip to end, then plays audio2 and shows the start text.
 * After that, Escape quits and any key loads MainMenu, and the text alpha pulses while audio2 is
 * silent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.UI;

[System.Serializable]
public class Title : MonoBehaviour
{
    bool ready;

    public AudioSource audio1;
    public AudioSource audio2;
    public Text textStart;

    bool textDirection;
    int fadeSpeed = 1;

    bool audioSetup;
    public AudioMixer mixerSfx;
    public AudioMixer mixerMusic1;
    public AudioMixer mixerMusic2;

    public virtual void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        // Marked so audio2 can keep playing after LoadScene switches to MainMenu.
        DontDestroyOnLoad(audio2);

        Time.timeScale = 1;

        // ========
        // Settings
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("ShadowQuality", 2), true);

        // Each unlock flag is written only while it still reads 0, so these lines change nothing
        // on later launches.
        if (PlayerPrefs.GetInt("Skin10", 0) == 0)
            PlayerPrefs.SetInt("Skin10", 1);
        if (PlayerPrefs.GetInt("Skin20", 0) == 0)
            PlayerPrefs.SetInt("Skin20", 1);
        if (PlayerPrefs.GetInt("Skin30", 0) == 0)
            PlayerPrefs.SetInt("Skin30", 1);

        // The chosen-item key is set together with its unlock flag only on the first launch, so a
        // selection the player changes later is not reset. Each pair matches a flag to its index:
        // CarAccessoryMiddle3 selects 3, CarAccessoryFront6 selects 6.
        if (PlayerPrefs.GetInt("CarColor0", 0) == 0)
        {
            PlayerPrefs.SetInt("CarColor0", 1);
            PlayerPrefs.SetInt("CarColor", 0);
        }

        if (PlayerPrefs.GetInt("CarSticker0", 0) == 0)
        {
            PlayerPrefs.SetInt("CarSticker0", 1);
            PlayerPrefs.SetInt("CarSticker", 0);
        }

        if (PlayerPrefs.GetInt("CarAccessoryBack0", 0) == 0)
        {
            PlayerPrefs.SetInt("CarAccessoryBack0", 1);
            PlayerPrefs.SetInt("CarAccessoryBack", 0);
        }

        if (PlayerPrefs.GetInt("CarAccessoryMiddle3", 0) == 0)
        {
            PlayerPrefs.SetInt("CarAccessoryMiddle3", 1);
            PlayerPrefs.SetInt("CarAccessoryMiddle", 3);
        }

        if (PlayerPrefs.GetInt("CarAccessoryFront6", 0) == 0)
        {
            PlayerPrefs.SetInt("CarAccessoryFront6", 1);
            PlayerPrefs.SetInt("CarAccessoryFront", 6);
        }
    }

    public virtual void Update()
    {
        // Runs once, on the first Update. Audio1 starts only after the mixer volumes are set.
        if (!audioSetup)
        {
            audioSetup = true;
            mixerSfx
            .SetFloat("Volume", PlayerPrefs.GetInt("VolumeSfx", 0));
            mixerMusic1
            .SetFloat("Volume", PlayerPrefs.GetInt("VolumeMusic", 0));
            mixerMusic2
            .SetFloat("Volume", PlayerPrefs.GetInt("VolumeMusic", 0));

            audio1.Play();
        }

        else
        {
            if (!ready)
            {
                // The start text turns fully opaque the moment the intro clip ends, and input is
                // ignored until then.
                if (!audio1.isPlaying)
                {
                    ready = true;
                    audio2.Play();
                    var color = textStart.color;
                    color.a = 1;
                    textStart.color = color;
                }
            }

            else
            {
                if (Input.GetKeyDown("escape"))
                    Application.Quit();

                // The pulse pauses while audio2 plays, so the text holds its current alpha until
                // the clip ends.
                if (!audio2.isPlaying)
                {
                    // Alpha ramps between 0 and 1 at fadeSpeed per second, so each way takes about
                    // one second. It is clamped at each end before the direction flips. Because
                    // textDirection starts false and alpha starts at 1, the first pulse is a fade
                    // out.
                    if (textDirection == true)
                    {
                        if (textStart.color.a < 1)
                        {
                            var color = textStart.color;
                            color.a += fadeSpeed * Time.deltaTime;
                            textStart.color = color;
                        }
                        else
                        {
                            var color = textStart.color;
                            color.a = 1;
                            textStart.color = color;

                            textDirection =
                            false;
                        }
                    }

                    else if (textStart.color.a > 0)
                    {
                        var color = textStart.color;
                        color.a -= fadeSpeed * Time.deltaTime;
                        textStart.color = color;
                    }

                    else
                    {
                        var color = textStart.color;
                        color.a = 0;
                        textStart.color = color;

                        textDirection =
                        true;
                    }
                }

                if (Input.anyKey)
                {
                    SceneManager.LoadScene("MainMenu");
                }
            }
        }
    }
}
