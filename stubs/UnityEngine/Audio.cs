// Stand-in for Unity's audio: nothing is heard. An AudioSource plays for its clip's length (in unscaled
// time, as sound does) or until stopped (a clone plays from its awakening when playOnAwake and it has a
// clip); PlayOneShot calls are recorded; mixers keep named floats.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        public AudioMixerGroup outputAudioMixerGroup;
        /// <summary>Each PlayOneShot call, in order, for the host to read.</summary>
        [System.NonSerialized] public readonly List<(AudioClip clip, float volume)> oneShots = new List<(AudioClip, float)>();
        [System.NonSerialized] float startedAt = -1;

        public bool isPlaying => startedAt >= 0 && clip != null && (loop || Time.unscaledTime - startedAt < clip.length);
        public void Play() => startedAt = Time.unscaledTime;
        public void Stop() => startedAt = -1;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add((clip, volumeScale));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object { }
}
