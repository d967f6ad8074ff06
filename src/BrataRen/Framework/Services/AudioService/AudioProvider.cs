using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Services.AudioService
{
    /// <summary>
    /// Plays the game's effects through one AudioSource on a persistent object, while the SFX setting
    /// is on (a missing setting counts as on). Clips come from Resources "Sounds/&lt;EFFECT&gt;" and are
    /// kept once loaded. Effects play as one-shots on one shared source.
    /// </summary>
    public class AudioProvider : Audio, IAudio<Effect>
    {
        private const string SOUNDS_PATH = "Sounds/";

        private GameObject _audioObject;
        private AudioSource _effectSource;
        private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

        public void Awake()
        {
            _audioObject = new GameObject("AudioProvider");
            UnityEngine.Object.DontDestroyOnLoad(_audioObject);
            _effectSource = _audioObject.AddComponent<AudioSource>();
        }

        public void Start()
        {
        }

        public void Destroy()
        {
            if (_audioObject != null)
            {
                UnityEngine.Object.Destroy(_audioObject);
            }
            _clips.Clear();
        }

        /// <summary>
        /// Plays the effect named effect (an Effect name) at the given pitch and volume.
        /// </summary>
        public void PlayEffect(string effect, float pitch = 1f, float volume = 1f, bool loop = false)
        {
            if (!GameServices.GetDB().GetBool(SettingsType.SFX, true))
            {
                return;
            }

            AudioClip clip = GetClip(effect);
            if (clip == null)
            {
                Debug.LogWarning("[AudioProvider] No clip at Resources/" + SOUNDS_PATH + effect);
                return;
            }

            _effectSource.pitch = pitch;
            _effectSource.PlayOneShot(clip, volume);
        }

        public void PlayEffectWithVolume(string effect, float volume)
        {
            PlayEffect(effect, 1f, volume);
        }

        private AudioClip GetClip(string effect)
        {
            AudioClip clip;
            if (!_clips.TryGetValue(effect, out clip))
            {
                clip = Resources.Load<AudioClip>(SOUNDS_PATH + effect);
                if (clip != null)
                {
                    _clips[effect] = clip;
                }
            }
            return clip;
        }

        #region Audio implementation

        public void PlayEffect(Effect effect)
        {
            PlayEffect(effect.ToString());
        }

        public void PlayEffectWithPitch(Effect effect, float pitch)
        {
            PlayEffect(effect.ToString(), pitch);
        }

        public void PlayEffectWithVolume(Effect effect, float volume)
        {
            PlayEffect(effect.ToString(), 1f, volume);
        }

        #endregion
    }
}
