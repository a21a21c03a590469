/*
 * Fades the owning body's sprite material and name text down to a minimum alpha and back up,
 * hiding or showing sibling body effects along the way. Play reads the body parts from the root
 * and gathers sibling BodyVFX under the same parent. It then uses the creation time to resume a
 * fade already in progress, and Update advances Out until it holds at the minimum. Stop switches
 * to fading back in. Only when that finishes are the references cleared and the object returned to
 * the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Valdalia
{
    public class InvisibleBodyVfx : BodyVFX
    {
        private const string Tag = "BodyInvisibilityManager";
        [Header("Invisible Body Vfx")] 
        [Header("Fade settings")]
        [SerializeField]
        private float fadeOutTime = 0.3f;
        [SerializeField]
        private float fadeInTime = 0.3f;
        [SerializeField, Range(0f, 1f)]
        private float localMinAlphaWhileFade = 0.5f;

        private bool isLocal;
        private Text playerNameText;
        private SpriteRenderer spriteRenderer;
        /// <summary>
        /// The minimum alpha is localMinAlphaWhileFade for the local player and 0 for everyone
        /// else, so other players see the body fully transparent.
        /// </summary>
        private float currentMinAlphaWhileFade;
        private float currentAlpha = 1f;
        private FadeState fadeState;
        private float timer;
        private readonly List<BodyVFX> currentVfxs = new List<BodyVFX>();
        private enum FadeState
        {
            None,
            In,
            Out,
            /// <summary>
            /// InFade holds at the minimum alpha with no timer running until Stop switches to In.
            /// </summary>
            InFade
        }
        
        
        protected override void Update()
        {
            base.Update();
            Fade(Time.deltaTime);
        }

        public override void Play(float creationTime, bool isLocal)
        {
            // isLocal and the body references must be set before anything reaches SetAlpha, and
            // the sibling list must be filled before the first alpha is applied.
            this.isLocal = isLocal;
            SetPlayerFields();
            CheckAllActiveVfx();
            currentMinAlphaWhileFade = isLocal ? localMinAlphaWhileFade : 0f;
            // For example, with fadeOutTime 0.3 and creation 0.1 s ago, the state is Out with
            // timer 0.1, so alpha starts a third of the way from 1 to the minimum (0.833 for a
            // minimum of 0.5). From 0.3 s on, it goes straight to the minimum.
            fadeState = CheckStateTime(creationTime, out var timerTime);

            if (fadeState == FadeState.Out)
                StartFade(timerTime);
            else if (fadeState == FadeState.InFade)
            {
                currentAlpha = currentMinAlphaWhileFade;
                SetAlpha(currentAlpha);
            }
        }

        public override void Stop(bool isInstant)
        {
            // Returning to the pool waits until the fade-in finishes in Fade.
            fadeState = FadeState.In;
            // An instant stop fills the timer, so the next Update reaches full alpha and finishes
            // at once.
            if(isInstant)
                timer = fadeInTime;
        }

        public override void EffectCreated(BodyVFX bodyVfx)
        {
            // Effects created later are tracked too and get the visibility of the current state
            // straight away.
            if (bodyVfx != this)
            {
                currentVfxs.Add(bodyVfx);
                SetAlpha(bodyVfx, currentAlpha);
            }
        }

        public override void EffectRemoved(BodyVFX bodyVfx)
        {
            if (currentVfxs.Contains(bodyVfx))
                currentVfxs.Remove(bodyVfx);
        }

        private FadeState CheckStateTime(float creationTime, out float timerTime)
        {
            timerTime = 0f;
            var state = FadeState.InFade;
            var passedTime = Time.time - creationTime;
            if (passedTime < fadeOutTime)
            {
                timerTime = passedTime;
                state = FadeState.Out;
            }
            return state;
        }
        
        private void StartFade(float timerTime)
        {
            timer = timerTime;
            fadeState = FadeState.Out;
            currentAlpha = Mathf.Lerp(1f, currentMinAlphaWhileFade, timer / fadeOutTime);
            SetAlpha(currentAlpha);
        }

        private void Fade(float deltaTime)
        {
            if (fadeState == FadeState.None || fadeState == FadeState.InFade) 
                return;
            
            timer += deltaTime;

            if (fadeState == FadeState.Out)
            {
                // Clamping makes the last step land exactly on the minimum, which the equality
                // check in SetAlpha(BodyVFX, float) needs in order to hide siblings.
                var t = Mathf.Clamp01(timer / fadeOutTime);
                currentAlpha = Mathf.Lerp(1f, currentMinAlphaWhileFade, t);
                SetAlpha(currentAlpha);
                if (t >= 1f)
                {
                    timer = 0f;
                    fadeState = FadeState.InFade;
                }
            }
            else if (fadeState == FadeState.In)
            {
                var t = Mathf.Clamp01(timer / fadeInTime);
                currentAlpha = Mathf.Lerp(currentMinAlphaWhileFade, 1f, t);
                SetAlpha(currentAlpha);
                if (timer >= fadeInTime)
                {
                    timer = 0f;
                    fadeState = FadeState.None;
                    // References are dropped before pooling, so a reused instance looks up its
                    // body afresh in the next Play.
                    ResetPlayerFields();
                    ReturnToPool(this);
                }
            }
        }

        private void SetAlpha(float alpha)
        {
            if(spriteRenderer != null)
                spriteRenderer.material.SetFloat(SkinMaterialConstants.SkinAlphaPropertyName, alpha);
            if (playerNameText != null)
            {
                var color = playerNameText.color;
                color.a = alpha;
                playerNameText.color = color;
            }

            foreach (var vfx in currentVfxs)
            {
                SetAlpha(vfx, alpha);
            }
        }

        private void SetAlpha(BodyVFX bodyVfx, float alpha)
        {
            // The local player's sibling effects are never toggled. For others, effects are hidden
            // once the body reaches or holds the minimum, and re-enabled as soon as fading back in
            // starts.
            if(isLocal)
                return;
            
            if (fadeState == FadeState.InFade || 
                fadeState == FadeState.Out && alpha == currentMinAlphaWhileFade)
            {
                bodyVfx.gameObject.SetActive(false);
            }
            else if(fadeState == FadeState.In && !bodyVfx.gameObject.activeSelf)
            {
                bodyVfx.gameObject.SetActive(true);
            }
        }

        private void CheckAllActiveVfx()
        {
            // Requires a parent; every BodyVFX on its direct children other than this one is
            // collected.
            var parent = transform.parent;
            var count = parent.childCount;
            for (var i = 0; i < count; i++)
            {
                var bodyVfx = parent.GetChild(i).GetComponent<BodyVFX>();
                if (bodyVfx != null && bodyVfx != this)
                    currentVfxs.Add(bodyVfx);
            }
        }

        private void SetPlayerFields()
        {
            var player = transform.root;
            spriteRenderer = player.GetComponentInChildren<SpriteRenderer>();
            var bodyUI = player.GetComponentInChildren<BodyUI>();
            // Without a BodyUI, the sprite renderer is still used and only the name text is left
            // unset.
            if (bodyUI == null)
            {
                Debug.Log("There is no body UI");
                return;
            }
            playerNameText = bodyUI.PlayerName;
        }

        private void ResetPlayerFields()
        {
            spriteRenderer = null;
            playerNameText = null;
            currentVfxs.Clear();
        }
    }
}
