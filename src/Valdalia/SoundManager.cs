/*
 * Plays music, sound effects and UI sounds through one instance that survives scene loads and gets
 * AudioSettings and an object pool from Zenject method injection. Each Play call looks up the
 * type's entry in AudioSettings, spawns a pooled GameObject carrying a GameAudioSource, and
 * registers it under a new integer ID in one of three dictionaries, one per category. Every frame
 * Update ticks all registered sources and despawns the ones that are neither playing nor paused,
 * and a scene load despawns non-persistent ones. Bulk stop, pause, resume and lookup all go
 * through two helpers that loop over a copied key list, so callbacks may remove entries during a
 * pass.
 */
using System;
using System.Collections.Generic;
using Zenject;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Valdalia
{
    public class SoundManager : MonoBehaviour
    {
        #region Variables
        
        private const string soundPoolPrefabPath = "AudioPrefabs/SoundPool";

        private static SoundManager instance;
        public static SoundManager Instance { get { return instance; } }

        /// <summary>
        /// One map per category, keyed by the ID returned from Play; an entry lives from
        /// InitializeAudioGameObject until Tick or a scene load despawns it.
        /// </summary>
        private readonly Dictionary<int, GameAudioSource> musicAudio = new Dictionary<int, GameAudioSource>();
        private readonly Dictionary<int, GameAudioSource> soundsAudio = new Dictionary<int, GameAudioSource>();
        private readonly Dictionary<int, GameAudioSource> uiSoundsAudio = new Dictionary<int, GameAudioSource>();

        /// <summary>
        /// Rotation list filled once by PrepareInGameListForRandom and walked cyclically by
        /// IfNeedPlayNextInGameMusic.
        /// </summary>
        private readonly List<SoundType.Music> inGameMusic = new List<SoundType.Music>();
        
        /// <summary>
        /// One counter serves all three maps, so IDs are unique across categories and the first ID
        /// handed out is 0.
        /// </summary>
        private int audioIDCounter = 0;
        /// <summary>
        /// Grows by one per rotation track and is reduced modulo the list size only when read.
        /// </summary>
        private int currentInGameMusicIndex = 0;

        /// <summary>
        /// Guards Constructor so that a repeated injection does not append the in-game tracks a
        /// second time.
        /// </summary>
        private bool initialized = false; 
        /// <summary>
        /// Raised by the stop callback of a rotation track and consumed by
        /// IfNeedPlayNextInGameMusic, which then starts the next track.
        /// </summary>
        private bool needPlayNextInGameMusic = false; 

        private Transform soundsParent;
        public Transform SoundsParent
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed parent as null, so a fresh
                // "Sounds" object is created on the next access.
                if (soundsParent == null)
                {
                    soundsParent = new GameObject("Sounds").transform;
                }
                return soundsParent;
            }
        }

        /// <summary>
        /// Set only in Constructor: music refuses to restart a clip that is already registered,
        /// while effects and UI sounds may overlap.
        /// </summary>
        public bool IsIgnoreDuplicateMusic { get; private set; }
        public bool IsIgnoreDuplicateSounds { get; private set; }
        
        public bool IsIgnoreDuplicateUISounds { get; private set; }

        /// <summary>
        /// actual values
        /// </summary>
        
        private AudioSettings audioSettings;
        public AudioSettings AudioSettings { get { return audioSettings; }}

        /// <summary>
        /// for compact referencing
        /// </summary>
        public GameObject Gameobject { get { return SoundManager.Instance.gameObject; } }

        /// <summary>
        /// setted settings
        /// </summary>
        public float GlobalVolume { get; private set; }
        
        public float GlobalMusicVolume { get; private set; }
        
        public float GlobalSoundsVolume { get; private set; }
        
        public float GlobalUISoundsVolume { get; private set; }

        /// <summary>
        /// One reusable key buffer shared by both iteration helpers; a callback that started
        /// another pass would refill it during the loop.
        /// </summary>
        private List<int> cachedKeys = new List<int>();
        private IObjectPool soundGameObjectsPool;

        #endregion

        #region MonoBehaviour Callbacks

        /// <summary>
        /// Zenject calls this after creation; GlobalVolume starts at 1 or 0 from the saved sound
        /// toggle, and the three category volumes come from AudioSettings.
        /// </summary>
        [Inject]
        private void Constructor(AudioSettings audioSettings, IObjectPool objectPool)
        {
            if (!initialized)
            {
                soundGameObjectsPool = objectPool;
            
                IsIgnoreDuplicateMusic = true;
                IsIgnoreDuplicateSounds = false;
                IsIgnoreDuplicateUISounds = false;

                this.audioSettings = audioSettings;

                if (GamePrefs.IsSoundEnabled)
                {
                    GlobalVolume = 1f;
                }
                else
                {
                    GlobalVolume = 0f;
                }
                GlobalMusicVolume = audioSettings.GlobalMusicVolume;
                GlobalUISoundsVolume = audioSettings.GlobalUIVolume;
                GlobalSoundsVolume = audioSettings.GlobalEffectVolume;

                // Kept inside the guard because the list is appended to, not replaced; a second
                // run would list each track twice.
                PrepareInGameListForRandom();

                initialized = true;
            }
        }

        /// <summary>
        /// Keeps the first instance as Instance and destroys any later copy, logging an error.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else
            {
                if (instance != this)
                {
                    GameLogger.Error("there should never be more than 1 singleton");
                    Destroy(gameObject);
                }
            }
            DontDestroyOnLoad(gameObject);
        }
        
        private void OnEnable()
        {
            // Paired with OnDisable so OnSceneLoaded is subscribed only while the component is
            // enabled.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }
        
        /// <summary>
        /// A paused source is never removed here, so it stays registered until it is resumed and
        /// finishes or is stopped.
        /// </summary>
        private void Update()
        {           
            DoActionForEveryInCachedDictionary(musicAudio, Tick);
            DoActionForEveryInCachedDictionary(soundsAudio, Tick);
            DoActionForEveryInCachedDictionary(uiSoundsAudio, Tick);
        }

        /// <summary>
        /// Starts the next rotation track once the flag has been raised during the frame, outside
        /// the stop callback that raised it.
        /// </summary>
        private void LateUpdate()
        {
            IfNeedPlayNextInGameMusic();
        }

        #endregion

        #region Custom Methods

        #region Volume

        /// <summary>
        /// Each volume setter stores the value as given, with no clamping or range check.
        /// </summary>
        public void SetGlobalVolume(float vol)
        {
            GlobalVolume = vol;
        }

        public void SetGlobalMusicVolume(float vol)
        {
            GlobalMusicVolume = vol;
        }

        public void SetGlobalEffectVolume(float vol)
        {
            GlobalSoundsVolume = vol;
        }

        public void SetGlobalUIVolume(float vol)
        {
            GlobalUISoundsVolume = vol;
        }

        #endregion

        #region Music

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so with two tracks the start
        /// index is 0 or 1; the flag is raised and checked at once, so the chosen track starts
        /// immediately.
        /// </summary>
        public void PlayInGameMusicFromRandomSong()
        {
            currentInGameMusicIndex = UnityEngine.Random.Range(0, inGameMusic.Count);
            needPlayNextInGameMusic = true;
            IfNeedPlayNextInGameMusic();
        }
        
        /// <summary>
        /// Example with two tracks: field 1 plays index 1 (InGame2) and leaves 2; the next call
        /// reads 2 % 2 = 0 and plays InGame1. Needs the list filled by Constructor, since an empty
        /// list makes the modulo throw.
        /// </summary>
        public void IfNeedPlayNextInGameMusic()
        {
            if (needPlayNextInGameMusic)
            {
                needPlayNextInGameMusic = false;
                // The local shadows the field; post-increment reads the old value and then
                // advances the field.
                int currentInGameMusicIndex = this.currentInGameMusicIndex++ % inGameMusic.Count;
                Play(inGameMusic[currentInGameMusicIndex] , TurnOnNeedPlayNextInGameMusic);
            }
        }
        #endregion

        #region Play Methods

        /// <summary>
        /// A fade of -1 stops current music at once, since StopMusic fades only for positive
        /// values; no transform means a 2D source under SoundsParent.
        /// </summary>
        public int Play(SoundType.Music musicType, Action stopCallback = null)
        {
             return Play(musicType, -1f, null, stopCallback);
        }
        
        public int Play(SoundType.SFX soundEffectType)
        {
            return Play(soundEffectType, null);
        }

        /// <summary>
        /// With duplicate ignoring on, a clip already in musicAudio returns that entry's ID and
        /// nothing else changes; otherwise all current music is stopped, with a fade if the seconds
        /// are positive, before one new source is spawned and registered.
        /// </summary>
        public int Play(SoundType.Music musicType, float currentMusicfadeOutSeconds, Transform sourceTransform, Action stopCallback)
        {
            if (IsIgnoreDuplicateMusic)
            {
                AudioClip audioClip = audioSettings.BackgroundMusicDictionary[musicType].AudioClip;
                
                GameAudioSource soundWithSameClip = DoFuncForFirstSuitedInCachedDictionary(GetSoundByAudioClip, musicAudio, audioClip);
                
                if (soundWithSameClip != null)
                {
                    return soundWithSameClip.AudioID;
                }
            }

            // Stopped entries stay in musicAudio until Tick finds them not playing and removes
            // them.
            StopAllMusic(currentMusicfadeOutSeconds);

            GameAudioSource gameAudioSource = soundGameObjectsPool.Spawn().GetComponent<GameAudioSource>();
            
            gameAudioSource.Play(audioSettings.BackgroundMusicDictionary[musicType]);
            
            return InitializeAudioGameObject(musicAudio, gameAudioSource, sourceTransform, stopCallback);
        }

        /// <summary>
        /// Same flow as music but nothing is stopped first, so effects overlap; a given
        /// sourceTransform replaces SoundsParent as the attachment point.
        /// </summary>
        public int Play(SoundType.SFX soundEffectType, Transform sourceTransform)
        {
            if (IsIgnoreDuplicateSounds)
            {
                AudioClip audioClip = audioSettings.SoundEffectDictionary[soundEffectType].AudioClip;
                
                GameAudioSource soundWithSameClip = DoFuncForFirstSuitedInCachedDictionary(GetSoundByAudioClip, soundsAudio, audioClip);
                
                if (soundWithSameClip != null)
                {
                    return soundWithSameClip.AudioID;
                }
            }
       
            GameAudioSource gameAudioSource = soundGameObjectsPool.Spawn().GetComponent<GameAudioSource>();
            
            gameAudioSource.Play(audioSettings.SoundEffectDictionary[soundEffectType]);
          
            return InitializeAudioGameObject(soundsAudio, gameAudioSource, sourceTransform);
        }

        /// <summary>
        /// UI sounds never get a source transform or a stop callback, so they are always 2D and
        /// parented under SoundsParent.
        /// </summary>
        public int Play(SoundType.UI uiSoundType)
        {
            if (IsIgnoreDuplicateUISounds)
            {
                AudioClip audioClip = audioSettings.UISoundsDictionary[uiSoundType].AudioClip;
                
                GameAudioSource soundWithSameClip = DoFuncForFirstSuitedInCachedDictionary(GetSoundByAudioClip, uiSoundsAudio, audioClip);
                
                if (soundWithSameClip != null)
                {
                    return soundWithSameClip.AudioID;
                }
            }

            GameAudioSource gameAudioSource = soundGameObjectsPool.Spawn().GetComponent<GameAudioSource>();
            
            gameAudioSource.Play(audioSettings.UISoundsDictionary[uiSoundType]);
           
            return InitializeAudioGameObject(uiSoundsAudio, gameAudioSource);
        }

        #endregion

        #region Stop Methods

        public void StopAll()
        {
            StopAll(-1f);
        }
        
        public void StopAll(float fadeOutSeconds)
        {
            StopAllMusic(fadeOutSeconds);
            StopAllSounds();
            StopAllUISounds();
        }
        
        public void StopAllMusic()
        {
            StopAllMusic(-1f);
        }

        /// <summary>
        /// The seconds travel in SoundParamsForAction; StopMusic applies them only when positive.
        /// </summary>
        public void StopAllMusic(float fadeOutSeconds)
        {
            DoActionForEveryInCachedDictionary(musicAudio, StopMusic, fadeOutSeconds);
        }

        /// <summary>
        /// Effects and UI sounds stop with no fade.
        /// </summary>
        public void StopAllSounds()
        {
            DoActionForEveryInCachedDictionary(soundsAudio, StopSound);
        }

        public void StopAllUISounds()
        {
            DoActionForEveryInCachedDictionary(uiSoundsAudio, StopSound);
        }

        /// <summary>
        /// IDs that are unknown or already removed by Tick give null from GetAudio.
        /// </summary>
        public void StopAudio(int audioId)
        {
            ObjectExtension.IfNotNull(GetAudio(audioId))?.Stop();
        }

        #endregion

        #region Get Audio Methods

        /// <summary>
        /// All three lookups always run; music wins, then effects, then UI, though the shared ID
        /// counter lets at most one of them match.
        /// </summary>
        public GameAudioSource GetAudio(int audioID)
        {
            GameAudioSource musicSound = GetMusicAudio(audioID);
            GameAudioSource sound = GetSoundAudio(audioID);
            GameAudioSource uiSound = GetUISoundAudio(audioID);

            return musicSound ?? sound ?? uiSound ?? (GameAudioSource) null;
        }

        /// <summary>
        /// Several categories may hold the same clip; the same music-first order picks one, and
        /// within a category the first match found.
        /// </summary>
        public GameAudioSource GetAudio(AudioClip audioClip)
        {
            GameAudioSource musicSound = GetMusicAudio(audioClip);
            GameAudioSource sound = GetSoundAudio(audioClip);
            GameAudioSource uiSound = GetUISoundAudio(audioClip);

            return musicSound ?? sound ?? uiSound ?? (GameAudioSource) null;
        }

        public GameAudioSource GetMusicAudio(int audioID)
        {
            // The clip argument is null because GetSoundByID compares only the key with the ID.
            return DoFuncForFirstSuitedInCachedDictionary(GetSoundByID, musicAudio, null, audioID);
        }
        
        public GameAudioSource GetMusicAudio(AudioClip audioClip)
        {
            return DoFuncForFirstSuitedInCachedDictionary(GetSoundByAudioClip, musicAudio, audioClip);
        }

        public GameAudioSource GetSoundAudio(int audioID)
        {
            return DoFuncForFirstSuitedInCachedDictionary(GetSoundByID, soundsAudio, null, audioID);
        }

        public GameAudioSource GetSoundAudio(AudioClip audioClip)
        {
            return DoFuncForFirstSuitedInCachedDictionary(GetSoundByAudioClip, soundsAudio, audioClip);
        }

        public GameAudioSource GetUISoundAudio(int audioID)
        {
            return DoFuncForFirstSuitedInCachedDictionary(GetSoundByID, uiSoundsAudio, null, audioID);
        }

        public GameAudioSource GetUISoundAudio(AudioClip audioClip)
        {
            return DoFuncForFirstSuitedInCachedDictionary(GetSoundByAudioClip, uiSoundsAudio, audioClip);
        }

        #endregion
        
        #region Play/Resume Methods

        public void PauseAll()
        {
            PauseAllMusic();
            PauseAllSounds();
            PauseAllUISounds();
        }
        
        /// <summary>
        /// Passing true as isPaused makes PauseSound pause; the 0 fade is not read by it.
        /// </summary>
        public void PauseAllMusic()
        {
            DoActionForEveryInCachedDictionary(musicAudio, PauseSound, 0, true);
        }

        public void PauseAllSounds()
        {
            DoActionForEveryInCachedDictionary(soundsAudio, PauseSound, 0, true);
        }

        public void PauseAllUISounds()
        {
            DoActionForEveryInCachedDictionary(uiSoundsAudio, PauseSound, 0, true);
        }

        public void ResumeAll()
        {
            ResumeAllMusic();
            ResumeAllSounds();
            ResumeAllUISounds();
        }
        
        public void ResumeAllMusic()
        {
            // Resume reuses PauseSound with the default isPaused of false.
            DoActionForEveryInCachedDictionary(musicAudio, PauseSound);
        }

        public void ResumeAllSounds()
        {
            DoActionForEveryInCachedDictionary(soundsAudio, PauseSound);
        }

        public void ResumeAllUISounds()
        {
            DoActionForEveryInCachedDictionary(uiSoundsAudio, PauseSound);
        }
        #endregion

        public void TurnSoundOnOff()
        {
            // Only an exact 0 turns sound on; any other value, such as 0.5 from SetGlobalVolume,
            // becomes 0.
            GlobalVolume = (GlobalVolume == 0) ? 1 : 0;
        }

        /// <summary>
        /// Given to rotation tracks as their stop callback; it only raises the flag, and the next
        /// track starts on the next IfNeedPlayNextInGameMusic call.
        /// </summary>
        public void TurnOnNeedPlayNextInGameMusic()
        {
            needPlayNextInGameMusic = true;
        }
        
        #region Utility methods

        /// <summary>
        /// Looping over a copy lets callbacks such as Tick remove entries, which would make a
        /// direct Dictionary enumerator throw.
        /// </summary>
        private void InsertCopyOfKeysToCacheList(Dictionary<int, GameAudioSource>.KeyCollection keyDictionary)
        {
            cachedKeys.Clear();
            cachedKeys.AddRange(keyDictionary);
        }
        
        /// <summary>
        /// Builds one SoundParamsForAction per key, carrying the same fade and pause values for the
        /// whole pass.
        /// </summary>
        private void DoActionForEveryInCachedDictionary(Dictionary<int, GameAudioSource> dictionary, Action<SoundParamsForAction> action
            , float fadeOutSeconds = 0, bool isPaused = false)
        {
            InsertCopyOfKeysToCacheList(dictionary.Keys);
            
            foreach (var key in cachedKeys)
            {
                action.Invoke(new SoundParamsForAction(dictionary, key, fadeOutSeconds, isPaused));
            }
        }

        /// <summary>
        /// Scans every key and returns the first non-null func result, or null when the dictionary
        /// is empty or nothing matches; the clip and ID are forwarded for the func to choose from.
        /// </summary>
        private GameAudioSource DoFuncForFirstSuitedInCachedDictionary(
            Func<SoundParamsForFunc, GameAudioSource> func, Dictionary<int, GameAudioSource> dictionary,
            AudioClip audioClip = null, int audioID = 0)
        {
            InsertCopyOfKeysToCacheList(dictionary.Keys);
            
            foreach (var key in cachedKeys)
            {
                GameAudioSource suitedAudio = func.Invoke(new SoundParamsForFunc(dictionary, key, audioClip, audioID));

                if (suitedAudio != null)
                {
                    return suitedAudio;
                }
            }

            return null;
        }

        /// <summary>
        /// A source that is neither playing nor paused after its tick goes back to the pool and
        /// leaves the map, so its ID then resolves to null.
        /// </summary>
        private void Tick(SoundParamsForAction soundParamsForAction)
        {
            Dictionary<int, GameAudioSource> currentlyEnumerableDictionary = soundParamsForAction.CurrentlyEnumerableDictionary;
            int currentIterationKey = soundParamsForAction.CurrentIterationKey;
            
            GameAudioSource audio = currentlyEnumerableDictionary[currentIterationKey];
            
            audio.Tick();

            if (audio.IsPlaying == false && audio.IsPaused == false)
            {
                soundGameObjectsPool.Despawn(audio.gameObject);
                currentlyEnumerableDictionary.Remove(currentIterationKey);
            }
        }

        /// <summary>
        /// Called on scene load; persistent sources and sources not activated stay registered.
        /// </summary>
        private void RemoveNonPersistance(SoundParamsForAction soundParamsForAction)
        {
            Dictionary<int, GameAudioSource> currentlyEnumerableDictionary = soundParamsForAction.CurrentlyEnumerableDictionary;
            int currentIterationKey = soundParamsForAction.CurrentIterationKey;
            
            GameAudioSource audio = currentlyEnumerableDictionary[currentIterationKey];

            if (audio.IsPersist == false && audio.IsActivated)
            {
                soundGameObjectsPool.Despawn(audio.gameObject);
                currentlyEnumerableDictionary.Remove(currentIterationKey);
            }
        }

        /// <summary>
        /// both for pause/resume
        /// </summary>
        /// <param name="soundParamsForAction"></param>
        private void PauseSound(SoundParamsForAction soundParamsForAction)
        {
            Dictionary<int, GameAudioSource> currentlyEnumerableDictionary = soundParamsForAction.CurrentlyEnumerableDictionary;
            int currentIterationKey = soundParamsForAction.CurrentIterationKey;
            
            GameAudioSource audio = currentlyEnumerableDictionary[currentIterationKey];
            
            audio.Pause(soundParamsForAction.IsPaused);
        }

        private void StopSound(SoundParamsForAction soundParamsForAction)
        {
            Dictionary<int, GameAudioSource> currentlyEnumerableDictionary = soundParamsForAction.CurrentlyEnumerableDictionary;
            int currentIterationKey = soundParamsForAction.CurrentIterationKey;
            
            GameAudioSource audio = currentlyEnumerableDictionary[currentIterationKey];
            
            audio.Stop();
        }

        private void StopMusic(SoundParamsForAction soundParamsForAction)
        {
            Dictionary<int, GameAudioSource> currentlyEnumerableDictionary = soundParamsForAction.CurrentlyEnumerableDictionary;
            int currentIterationKey = soundParamsForAction.CurrentIterationKey;
            float fadeOutSeconds = soundParamsForAction.FadeOutSeconds;
            
            GameAudioSource audio = currentlyEnumerableDictionary[currentIterationKey];
            
            // Only positive values set a fade, so -1 and 0 both stop without one.
            if (fadeOutSeconds > 0)
            {
                audio.SetFadeOutSeconds(fadeOutSeconds);
            }

            audio.Stop();
        }

        private GameAudioSource GetSoundByAudioClip(SoundParamsForFunc soundParamsForFunc)
        {
            Dictionary<int, GameAudioSource> currentlyEnumerableDictionary = soundParamsForFunc.CurrentlyEnumerableDictionary;
            int currentIterationKey = soundParamsForFunc.CurrentIterationKey;
            
            GameAudioSource audio = currentlyEnumerableDictionary[currentIterationKey];
            
            // Unity object equality compares references; a null desired clip matches only sources
            // whose clip is null.
            if (audio.clip == soundParamsForFunc.DesiredAudioClip)
            {
                return audio;
            }

            return null;
        }
        
        private GameAudioSource GetSoundByID(SoundParamsForFunc soundParamsForFunc)
        {
            Dictionary<int, GameAudioSource> currentlyEnumerableDictionary = soundParamsForFunc.CurrentlyEnumerableDictionary;
            int currentIterationKey = soundParamsForFunc.CurrentIterationKey;

            GameAudioSource audio = currentlyEnumerableDictionary[currentIterationKey];

            // Keys equal AudioID, as InitializeAudioGameObject adds them that way, so comparing
            // the key is comparing the ID.
            if (soundParamsForFunc.DesiredAudioID == currentIterationKey)
            {
                return audio;
            }

            return null;
        } 
        
        #endregion
        #endregion

        #region Private Methods

        /// <summary>
        /// The ID is assigned first because the dictionary key and the return value are both read
        /// back from audio.AudioID.
        /// </summary>
        private int InitializeAudioGameObject(Dictionary<int, GameAudioSource> dictionary, GameAudioSource audio, Transform sourceTransform = null,
            Action stopCallback = null)
        {
            // Post-increment: the first source gets 0, the next 1, and so on.
            audio.SetAudioId(audioIDCounter++);

            audio.SetStopCallback(stopCallback);

            if (sourceTransform == null)
            {
                // A spatialBlend of 0 makes the source fully 2D, so its volume does not depend on
                // listener position.
                audio.AudioSource.spatialBlend = 0;
                audio.transform.SetParent(SoundsParent);
            }
            else
            {
                audio.SetParentTransform(sourceTransform);
            }

            // Dictionary.Add throws on an existing key; the counter keeps keys distinct.
            dictionary.Add(audio.AudioID, audio);
            return audio.AudioID;
        }

        /// <summary>
        /// The order sets the rotation: index 0 is InGame1 and index 1 is InGame2.
        /// </summary>
        private void PrepareInGameListForRandom()
        {
            inGameMusic.Add(SoundType.Music.InGame1);
            inGameMusic.Add(SoundType.Music.InGame2);
        }

        #endregion
        
        #region Events
        
        /// <summary>
        /// Runs on every scene load, additive ones included, since the mode is not checked.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            DoActionForEveryInCachedDictionary(musicAudio, RemoveNonPersistance);
            DoActionForEveryInCachedDictionary(soundsAudio, RemoveNonPersistance);
            DoActionForEveryInCachedDictionary(uiSoundsAudio, RemoveNonPersistance);
        }

        #endregion
    }

    /// <summary>
    /// Argument bundle for DoActionForEveryInCachedDictionary callbacks, rebuilt for each key;
    /// FadeOutSeconds is read only by StopMusic and IsPaused only by PauseSound.
    /// </summary>
    public struct SoundParamsForAction
    {
        public Dictionary<int, GameAudioSource> CurrentlyEnumerableDictionary { get; private set; }
            
        public int CurrentIterationKey { get; private set; }
        
        public float FadeOutSeconds { get; private set; }
        
        public bool IsPaused { get; private set; }

        public SoundParamsForAction(Dictionary<int, GameAudioSource> currentlyEnumerableDictionary, int currentIterationKey = 0,
            float fadeOutSeconds = 0, bool isPaused = false)
        {
            CurrentlyEnumerableDictionary = currentlyEnumerableDictionary;
            CurrentIterationKey = currentIterationKey;
            FadeOutSeconds = fadeOutSeconds;
            IsPaused = isPaused;
        }
    }

    /// <summary>
    /// Argument bundle for lookup funcs; GetSoundByAudioClip reads DesiredAudioClip and
    /// GetSoundByID reads DesiredAudioID, whose default of 0 is also a real ID.
    /// </summary>
    public struct SoundParamsForFunc
    {
        public Dictionary<int, GameAudioSource> CurrentlyEnumerableDictionary { get; private set; }
            
        public int CurrentIterationKey { get; private set; }
        
        public AudioClip DesiredAudioClip { get; private set; }
        
        public int DesiredAudioID { get; private set; }

        public SoundParamsForFunc(Dictionary<int, GameAudioSource> currentlyEnumerableDictionary, int currentIterationKey = 0, 
            AudioClip desiredAudioClip = null, int desiredAudioID = 0)
        {
            CurrentlyEnumerableDictionary = currentlyEnumerableDictionary;
            CurrentIterationKey = currentIterationKey;
            DesiredAudioClip = desiredAudioClip;
            DesiredAudioID = desiredAudioID;
        }
    }   
}
