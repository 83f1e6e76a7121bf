/*
 * Plays clips on the singleton's object, with one AudioSource per clip, made the first time that
 * clip plays. Playing a clip again restarts its own source instead of adding a second one, and
 * stopping a clip that never played does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game42
{
    internal class SoundManager : LMMonoSingleton<SoundManager>
    {
        /// <summary>
        /// Keyed by clip; SeatScene.Playing reads this map to tell whether a clip is sounding.
        /// </summary>
        private readonly Dictionary<AudioClip, AudioSource> _sources = new Dictionary<AudioClip, AudioSource>();

        /// <summary> Plays the clip on its own audio source, added the first time it plays. </summary>
        internal void PlaySound(AudioClip clip)
        {
            AudioSource source;
            if (!_sources.TryGetValue (clip, out source))
            {
                source = gameObject.AddComponent<AudioSource> ();
                source.clip = clip;
                _sources[clip] = source;
            }
            source.Play ();
        }

        internal void StopSound(AudioClip clip)
        {
            AudioSource source;
            if (_sources.TryGetValue (clip, out source))
            {
                source.Stop ();
            }
        }
    }
}
