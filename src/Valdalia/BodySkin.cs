/*
 * Applies a skin to a body by looking up a skin id in the injected BodySettings and copying its
 * material and sprite onto the SpriteRenderer, which Awake caches. SetSkin needs both injection
 * and Awake to have run. SetActive hides the body by disabling the renderer rather than
 * deactivating the GameObject.
 */
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class BodySkin : MonoBehaviour
    {
        private const string Tag = "BodySkin";

        /// <summary>
        /// Unity's Renderer.material returns this renderer's own material instance, so reading or
        /// changing it does not alter the shared asset.
        /// </summary>
        public Material BodySkinMaterial => spriteRenderer.material;

        private BodySettings bodySettings;
        private SpriteRenderer spriteRenderer;

        [Inject]
        public void Construct(BodySettings bodySettings)
        {
            this.bodySettings = bodySettings;
        }

        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        public void SetSkin(int bodyID)
        {
            var skin = bodySettings.GetSkinBySkinId(bodyID);
            // With an unknown id the current sprite and material stay as they are and only an
            // error is logged.
            if (skin != null)
            {
                spriteRenderer.material = skin.SkinMaterial;
                spriteRenderer.sprite = skin.SkinSprite;
            }
            else
            {
                GameLogger.Error($"{Tag}, SetSkin: There is no skin with id <{bodyID}>! Fix it!");
            }
        }

        public void SetActive(bool isActive)
        {
            spriteRenderer.enabled = isActive;
        }
    }
}
