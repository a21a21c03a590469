/*
 * Holds the audio configuration asset: editor-filled lists of music, UI and effect sound settings,
 * starting volume levels, and three serialized dictionaries keyed by sound type for runtime
 * lookup. PrepareAllSoundDictionaries rebuilds the dictionaries from the lists, so the dictionary
 * properties reflect list edits only after it has run. The list and dictionary properties return
 * the asset's own instances, so changes made through them change the asset's data.
 */
using System.Collections.Generic;
using SerializableCollections;
using UnityEngine;
using SoundType = Valdalia.SoundType;

namespace Valdalia {
    [CreateAssetMenu(fileName = "AudioSettings", menuName = "Settings/Audio/AudioSettings")]
    public class AudioSettings : ScriptableObject {
        /// <summary>
        /// Closed generic subclasses exist so each dictionary type can be marked serializable and
        /// stored in the asset, one per sound category.
        /// </summary>
        [System.Serializable]
        public class SerializebleDictionaryMusicSettings : SerializableDictionary<SoundType.Music, MusicSoundSettings> { }

        [System.Serializable]
        public class SerializebleDictionaryUISettings : SerializableDictionary<SoundType.UI, UISoundSettings> { }

        [System.Serializable]
        public class SerializebleDictionarySFXSettings : SerializableDictionary<SoundType.SFX, EffectSoundSettings> { }

        //Example to drag and drop in inspector
        //Open the module prefab, find root object, drag to AudioSettings.backgroundMusicSettings.List<> from inspector
        #region Module Settings Lists
        [Header("List of settings set up via editor")]
        [SerializeField] private List<MusicSoundSettings> backgroundMusicSettings;
        [SerializeField] private List<UISoundSettings> uiSoundsSettings;
        [SerializeField] private List<EffectSoundSettings> soundEffectsSettings;
        #endregion Module Settings Lists
        
        private const string AudioPrefabsUploadPath = "Assets/Resources/AudioPrefabs/";
        private const string AudioPrefabsLoadPath = "AudioPrefabs/";
        
        #region Volume Settings
        [Header("Volume settings for game start")]
        [SerializeField] private float musicVolume;
        [SerializeField] private float effectVolume;
        [SerializeField] private float uiVolume;
        [SerializeField] private float globalVolume;
        #endregion

        #region DictionarySettings
        [Header("Dictionary<key,settings> for getting sound settings on runtime")]
        [SerializeField] private SerializebleDictionaryMusicSettings backgroundMusicDictionary; 
        [SerializeField] private SerializebleDictionaryUISettings uiSoundsDictionary; 
        [SerializeField] private SerializebleDictionarySFXSettings soundEffectDictionary; 
        #endregion DictionarySettings
        
        public List<MusicSoundSettings> BackgroundMusic => backgroundMusicSettings;
        public List<UISoundSettings> UiSounds => uiSoundsSettings;
        public List<EffectSoundSettings> SoundEffects => soundEffectsSettings;
        
        public SerializebleDictionaryMusicSettings BackgroundMusicDictionary => backgroundMusicDictionary;
        public SerializebleDictionaryUISettings UISoundsDictionary => uiSoundsDictionary; 
        public SerializebleDictionarySFXSettings SoundEffectDictionary => soundEffectDictionary; 
        
        public float GlobalMusicVolume => musicVolume;
        public float GlobalEffectVolume => effectVolume;
        public float GlobalUIVolume => uiVolume;
        public float GlobalVolume => globalVolume;
        
        /// <summary>
        /// Replaces all three dictionaries with new empty ones before filling them, so a repeated
        /// call starts clean instead of adding to entries from the previous run.
        /// </summary>
        public void PrepareAllSoundDictionaries() {
            backgroundMusicDictionary = new SerializebleDictionaryMusicSettings();
            soundEffectDictionary = new SerializebleDictionarySFXSettings();
            uiSoundsDictionary = new SerializebleDictionaryUISettings();
            
            PrepareSoundByDictionaryFromList(backgroundMusicDictionary, backgroundMusicSettings);
            PrepareSoundByDictionaryFromList(soundEffectDictionary, soundEffectsSettings);
            PrepareSoundByDictionaryFromList(uiSoundsDictionary, uiSoundsSettings);
        }

        /// <summary>
        /// Parameters are dynamic so one helper serves all three dictionary and list pairs.
        /// AudioClip, SoundType and Add are bound at runtime, so a renamed member fails only when
        /// this runs. A null list makes the foreach throw.
        /// </summary>
        private void PrepareSoundByDictionaryFromList(dynamic dictionary, dynamic soundInfos) {
            foreach (var soundInfo in soundInfos) {
                // Entries without a clip are left out, so lookups for that sound type find
                // nothing.
                if (soundInfo.AudioClip != null) {
                    dictionary.Add(soundInfo.SoundType, soundInfo);
                }
            }
        }

        /// <summary>
        /// For example, name "Click" gives "Assets/Resources/AudioPrefabs/Click.prefab".
        /// </summary>
        private string GetLocalPath(string name) {
            return AudioPrefabsUploadPath + name + ".prefab";
        }

        /// <summary>
        /// Resources.Load takes paths relative to a Resources folder with no extension, so "Click"
        /// gives "AudioPrefabs/Click".
        /// </summary>
        private string GetLocalPathWithoutExtension(string name) {
            return AudioPrefabsLoadPath + name;
        }

        /// <summary>
        /// Yields null when nothing is found at the path or when the loaded asset is not a
        /// GameObject, because of the as cast.
        /// </summary>
        private GameObject GetGameObjectByPrefabName(string name) {
            return Resources.Load(name) as GameObject;
        }
    }
}
