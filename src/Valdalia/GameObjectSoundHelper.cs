using UnityEngine;

namespace Valdalia.VFX.Data
{
    /// <summary>
    /// Plays the sound effect of the object it sits on, from the object's position, until stopped.
    /// </summary>
    public class GameObjectSoundHelper : MonoBehaviour
    {
        [SerializeField] private SoundType.SFX soundType;

        private int? audioId;

        public void Play()
        {
            Stop();
            audioId = SoundManager.Instance.Play(soundType, transform);
        }

        public void Stop()
        {
            if (audioId.HasValue)
            {
                SoundManager.Instance.StopAudio(audioId.Value);
                audioId = null;
            }
        }
    }
}
