/*
 * Switches a bush's sprite between the danger and safe sprites from BushSettings, following
 * IBushSizeCheckSystemClient. Awake adds a PrefabInjector and caches the renderer, and Construct
 * receives the settings and the client. Start subscribes to both size events and applies the
 * current state once, and OnDestroy removes the same handlers.
 */
using Valdalia.Settings;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class BushColorChanger : MonoBehaviour
    {
        private BushSettings bushSettings;
        private IBushSizeCheckSystemClient bushSizeCheckSystemClient;
        private SpriteRenderer spriteRenderer;


        [Inject]
        public void Construct(BushSettings bushSettings, IBushSizeCheckSystemClient bushSizeCheckSystemClient)
        {
            this.bushSettings = bushSettings;
            this.bushSizeCheckSystemClient = bushSizeCheckSystemClient;
        }

        private void Awake()
        {
            gameObject.AddComponent<PrefabInjector>();
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        private void Start()
        {
            // If no client was injected, nothing is subscribed and the sprite stays as the prefab
            // set it.
            if (bushSizeCheckSystemClient != null)
            {
                bushSizeCheckSystemClient.OnDangerSizeReached += BushSizeCheckSystemClient_OnDangerSizeReached;
                bushSizeCheckSystemClient.OnSafeSizeReached += BushSizeCheckSystemClient_OnSafeSizeReached;

                // The danger state may already be set before this component exists, and the events
                // fire only on changes, so the sprite is set once here.
                CheckBushDangerState();
            }
        }

        private void OnDestroy()
        {
            if (bushSizeCheckSystemClient != null)
            {
                // Removing the handlers stops the client from calling ChangeSprite on this
                // component after it is destroyed.
                bushSizeCheckSystemClient.OnDangerSizeReached -= BushSizeCheckSystemClient_OnDangerSizeReached;
                bushSizeCheckSystemClient.OnSafeSizeReached -= BushSizeCheckSystemClient_OnSafeSizeReached;
            }
        }


        private void CheckBushDangerState()
        {
            ChangeSprite(bushSizeCheckSystemClient.IsDangerSizeReached);
        }


        private void ChangeSprite(bool isDanger)
        {
            spriteRenderer.sprite = isDanger ? bushSettings.DangerBushSprite : bushSettings.SafeBushSprite;
        }


        private void BushSizeCheckSystemClient_OnSafeSizeReached()
        {
            ChangeSprite(false);
        }

        private void BushSizeCheckSystemClient_OnDangerSizeReached()
        {
            ChangeSprite(true);
        }
    }
}
