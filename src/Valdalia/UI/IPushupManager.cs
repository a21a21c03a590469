/*
 * Shows text pushups, plain, colored or with a sprite, stops them, and toggles activity,
 * optionally force-hiding current ones.
 */
using UnityEngine;

namespace Valdalia.UI
{
    public interface IPushupManager
    {
        void SetActive(bool isActive, bool needForceHideCurrentPushups = false);

        void ShowPushup(string text);

        void ShowPushup(string text, Color color);
        
        void ShowPushup(string text, Sprite sprite);

        void StopAllPushup();
    }
}
