// Stand-in for UnityEngine.AudioSource (Unity engine): holds its clip, volume and whether it is playing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        /// <summary>
        /// Host side: the clips given to PlayOneShot, in order.
        /// </summary>
        [NonSerialized] public readonly List<AudioClip> OneShots = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip is not null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            OneShots.Add(clip);
        }
    }
}
