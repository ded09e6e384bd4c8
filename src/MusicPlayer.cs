/*
 * Switches one audio source between a default and a lowpass mixer group.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MusicPlayer : MonoBehaviour
{
    public AudioMixerGroup mixerDefault;
    public AudioMixerGroup mixerLowpass;

    public AudioSource aud;
    // Start is called before the first frame update
    void Start()
    {
        // Applies the default group only while time runs; with timeScale 0 the existing group
        // stays.
        if (Time.timeScale > 0)
            Lowpass(false);
    }

   


    public void Lowpass(bool on)
    {
        if(on == true)
            aud.outputAudioMixerGroup = mixerLowpass;
        else
            aud.outputAudioMixerGroup = mixerDefault;
    }
}
