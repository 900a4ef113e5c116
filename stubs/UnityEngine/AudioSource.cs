// Stand-in for Unity's AudioSource (UnityEngine); plain C#, no engine. Nothing is heard: the clip and
// settings are kept, Play/Stop have nothing to do, and the one-shots played are listed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float pitch { get; set; } = 1f;

        public float volume { get; set; } = 1f;

        // Every clip given to PlayOneShot, in order (stand-in only, for the host to read).
        [System.NonSerialized]
        public readonly List<AudioClip> oneShotsPlayed = new List<AudioClip>();

        public void Play() { }

        public void Stop() { }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) oneShotsPlayed.Add(clip);
        }
    }
}
