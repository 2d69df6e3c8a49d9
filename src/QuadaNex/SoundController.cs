using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
    /// <summary>
    /// Plays the interface's sound effects, a clip at a time, on the scene's audio sources.
    /// </summary>
    public class SoundController : MonoSingleton<SoundController>
    {
        [LabelText("Источники звука")]
        [SerializeField]
        private AudioSource[] _audioSources;

        [LabelText("Звуковые эффекты")]
        [SerializeField]
        private AudioClip[] _audioClips;

        public void PlayOneShotClip(int source, int clip)
        {
            _audioSources[source].PlayOneShot(_audioClips[clip]);
        }
    }
}
