/*
 * Plays sounds by index: PlayAudio puts Clips[clip] on Sources[source] and starts it, and an index
 * out of range throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class SoundController : MonoBehaviour
    {
        public List<AudioClip> Clips;
        public List<AudioSource> Sources;

        private void Awake()
        {
            StateController.SoundController = this;
        }

        public void PlayAudio(int clip, int source)
        {
            Sources[source].clip = Clips[clip];
            Sources[source].Play();
        }
    }
}
