/*
 * Base behaviour for effects attached to a body. Play starts the optional sound, and Stop stops it
 * and then returns the object to its pool or destroys it. It also runs a blink cycle for
 * innerVfxGO: an Out phase hides it for FadeOutVfxEffectTime, then an In phase shows it for
 * FadeInVfxEffectTime. Update drives that cycle once SetFadeActive(true) has chosen a starting
 * phase. EffectCreated and EffectRemoved are empty hooks that subclasses override to track sibling
 * effects.
 */
using Valdalia.VFX.Data;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class BodyVFX : MonoBehaviour
    {
        private const string Tag = "BodyVFX";
        
        [SerializeField]
        [Header("BodyVFX")]
        private GameObject innerVfxGO;

        private EffectsVfxSettings effectsVfxSettings;
        private GameObjectSoundHelper gameObjectSoundHelper;
        /// <summary>
        /// None means the blink cycle is off and innerVfxGO stays visible.
        /// </summary>
        private FadeState currentFadeState = FadeState.None;
        private float fadeTimer;

        [Inject]
        public void Construct(EffectsVfxSettings effectsVfxSettings)
        {
            this.effectsVfxSettings = effectsVfxSettings;
        }

        protected virtual void Awake()
        {
            gameObjectSoundHelper = GetComponent<GameObjectSoundHelper>();
        }

        protected virtual void Update()
        {
            if(currentFadeState != FadeState.None)
                Fade(Time.deltaTime);
        }

        public virtual void Play(float creationTime, bool isLocal)
        {
            gameObjectSoundHelper.IfNotNull()?.Play();
        }

        public virtual void Stop(bool isInstant)
        {
            gameObjectSoundHelper.IfNotNull()?.Stop();
            ReturnToPool(this);
        }

        public virtual void EffectCreated(BodyVFX bodyVfx) { }
        
        public virtual void EffectRemoved(BodyVFX bodyVfx) { }

        public void SetFadeActive(bool isActive, float fadedTime = 0f)
        {
            // When turning on, the phase and time already spent in it come from fadedTime.
            // GetFadeTimerForFadedTime writes the phase straight into currentFadeState through its
            // ref parameter, so the next line only overrides it when turning off.
            fadeTimer = isActive ? 
                GetFadeTimerForFadedTime(fadedTime, ref currentFadeState) : 0f;
            currentFadeState = isActive ? currentFadeState : FadeState.None;
            FadeInnerGO();
        }
        
        /// <summary>
        /// Objects with an EffectPoolObject go back through it; objects without one are destroyed
        /// instead.
        /// </summary>
        protected void ReturnToPool(BodyVFX vfx)
        {
            var poolObject = vfx.GetComponent<EffectPoolObject>();
            if (poolObject != null)
                poolObject.ReturnToPool();
            else
                Destroy(vfx.gameObject);
        }

        private void Fade(float deltaTime)
        {
            fadeTimer += deltaTime;
            var neededTime = GetNeededTimeForCurrentFadeState();
            if(fadeTimer > neededTime)
                SwitchFadeState(neededTime);
        }

        private float GetNeededTimeForCurrentFadeState()
        {
            return currentFadeState != FadeState.Out ?
                effectsVfxSettings.FadeInVfxEffectTime 
                : effectsVfxSettings.FadeOutVfxEffectTime;
        }

        private void SwitchFadeState(float totalFadeTime)
        {
            currentFadeState = currentFadeState == FadeState.Out ? FadeState.In : FadeState.Out;
            FadeInnerGO();
            // Subtracting the phase length instead of zeroing keeps this frame's overshoot, so the
            // cycle does not drift.
            fadeTimer -= totalFadeTime;
        }

        private void FadeInnerGO()
        {
            var isVisible = currentFadeState != FadeState.Out;
            innerVfxGO.SetActive(isVisible);
        }
        
        private float GetFadeTimerForFadedTime(float fadedTime, ref FadeState currentFadeState)
        {
            // Finds the position inside one full Out+In cycle. With FadeOut 1, FadeIn 2 and
            // fadedTime 4.5 this gives 1.5, which is past the Out span, so the phase is In with
            // 0.5 s already elapsed.
            var ratio = fadedTime % (
                effectsVfxSettings.FadeOutVfxEffectTime + 
                effectsVfxSettings.FadeInVfxEffectTime);
            if (ratio > effectsVfxSettings.FadeOutVfxEffectTime)
            {
                currentFadeState = FadeState.In;
                return Mathf.Abs(ratio - effectsVfxSettings.FadeOutVfxEffectTime);
            }
            currentFadeState = FadeState.Out;
            return Mathf.Abs(ratio);
        }

        private enum FadeState
        {
            None,
            Out,
            In
        }
    }
}
