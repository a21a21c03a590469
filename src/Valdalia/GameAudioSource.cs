using System;
using UnityEngine;

namespace Valdalia
{
    /// <summary>
    /// The pooled sound object that SoundManager drives: it plays one sound settings entry, follows
    /// the global volumes on every Tick and fades out when stopped.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class GameAudioSource : MonoBehaviour
    {
        private BaseSoundSettings soundSettings;
        private Action stopCallback;
        private float fadeOutSeconds;
        private float fadeVolume = 1f;
        private bool isStopping;

        public int AudioID { get; private set; }

        public AudioSource AudioSource { get; private set; }

        public AudioClip clip => AudioSource.clip;

        /// <summary>
        /// True while the clip plays, including a fade-out that has not finished.
        /// </summary>
        public bool IsPlaying => IsActivated && !IsPaused;

        public bool IsPaused { get; private set; }

        public bool IsPersist => soundSettings != null && soundSettings.IsPersist;

        /// <summary>
        /// Set by Play and cleared once the sound has ended or has been stopped.
        /// </summary>
        public bool IsActivated { get; private set; }

        private void Awake()
        {
            AudioSource = GetComponent<AudioSource>();
        }

        public void Play(BaseSoundSettings soundSettings)
        {
            this.soundSettings = soundSettings;
            fadeOutSeconds = soundSettings.FadeOutSeconds;
            fadeVolume = 1f;
            isStopping = false;
            IsPaused = false;
            IsActivated = true;

            AudioSource.clip = soundSettings.AudioClip;
            AudioSource.loop = soundSettings.IsLoop;
            AudioSource.volume = GetVolume();
            AudioSource.Play();
        }

        public void SetAudioId(int audioId)
        {
            AudioID = audioId;
        }

        /// <summary>
        /// The callback runs only when the clip ends by itself, not on Stop, so a stopped track does
        /// not start the next one.
        /// </summary>
        public void SetStopCallback(Action stopCallback)
        {
            this.stopCallback = stopCallback;
        }

        /// <summary>
        /// The sound follows the transform and is heard in 3D.
        /// </summary>
        public void SetParentTransform(Transform parentTransform)
        {
            AudioSource.spatialBlend = 1f;
            transform.SetParent(parentTransform, false);
            transform.localPosition = Vector3.zero;
        }

        public void SetFadeOutSeconds(float fadeOutSeconds)
        {
            this.fadeOutSeconds = fadeOutSeconds;
        }

        public void Tick()
        {
            if (!IsActivated || IsPaused)
            {
                return;
            }

            if (isStopping)
            {
                fadeVolume -= Time.unscaledDeltaTime / fadeOutSeconds;
                if (fadeVolume <= 0f)
                {
                    StopNow();
                    return;
                }
            }
            else if (!AudioSource.isPlaying)
            {
                IsActivated = false;
                stopCallback?.Invoke();
                return;
            }

            AudioSource.volume = GetVolume();
        }

        /// <summary>
        /// A paused sound is stopped and plays its clip again from the start when resumed.
        /// </summary>
        public void Pause(bool isPaused)
        {
            if (!IsActivated || IsPaused == isPaused)
            {
                return;
            }

            IsPaused = isPaused;
            if (isPaused)
            {
                AudioSource.Stop();
            }
            else
            {
                AudioSource.Play();
            }
        }

        public void Stop()
        {
            if (IsActivated && fadeOutSeconds > 0f && !IsPaused)
            {
                isStopping = true;
            }
            else
            {
                StopNow();
            }
        }

        private void StopNow()
        {
            IsActivated = false;
            IsPaused = false;
            isStopping = false;
            AudioSource.Stop();
        }

        private float GetVolume()
        {
            var soundManager = SoundManager.Instance;
            float categoryVolume = soundSettings is MusicSoundSettings ? soundManager.GlobalMusicVolume
                : soundSettings is UISoundSettings ? soundManager.GlobalUISoundsVolume
                : soundManager.GlobalSoundsVolume;
            return soundSettings.Volume * categoryVolume * soundManager.GlobalVolume * fadeVolume;
        }
    }
}
