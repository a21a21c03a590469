/*
 * Shows on-screen pushups and keeps at most three of them tracked at once. Each ShowPushup
 * overload does nothing while inactive or when the text is null or empty. Otherwise it builds a
 * view, shows it and adds it to the list. Views leave the list when evicted, when StopAllPushup
 * runs, or when their OnDestroy event fires after fading.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia.UI
{
    public class PushupManager : IPushupManager
    {
        private const int MaxPushupCount = 3;

        private readonly PushupBuilder pushupBuilder;

        private readonly List<IPushupView> allPushups = new List<IPushupView>();

        private bool isActive;

        public PushupManager(PushupBuilder pushupBuilder)
        {
            this.pushupBuilder = pushupBuilder;
        }

        public void SetActive(bool isActive, bool needForceHideCurrentPushups = false)
        {
            this.isActive = isActive;

            if (needForceHideCurrentPushups)
            {
                StopAllPushup();
            }
        }

        public void ShowPushup(string text)
        {
            if (isActive && !string.IsNullOrEmpty(text))
            {
                IPushupView pushup = pushupBuilder.CreatePushup(text);
                AddPushup(pushup);
            }
        }

        public void ShowPushup(string text, Color color)
        {
            if (isActive && !string.IsNullOrEmpty(text))
            {
                IPushupView pushup = pushupBuilder.CreatePushup(text, color);
                AddPushup(pushup);
            }
        }

        public void ShowPushup(string text, Sprite sprite)
        {
            if (isActive && !string.IsNullOrEmpty(text) && sprite != null)
            {
                IPushupView pushup = pushupBuilder.CreatePushup(text, sprite);
                AddPushup(pushup);
            }
        }

        public void StopAllPushup()
        {
            // ForceHide only starts a fade, and OnDestroy fires later from the view's Update, so
            // the list is not changed during this loop.
            foreach (IPushupView pushup in allPushups)
            {
                pushup.ForceHide();
            }

            allPushups.Clear();
        }

        private void AddPushup(IPushupView pushup)
        {
            pushup.OnDestroy += Pushup_OnDestroy;
            pushup.Show();
            allPushups.Add(pushup);

            // Adding a fourth view force-hides the first in the list and removes it at once, so
            // its later OnDestroy removal finds nothing.
            if (allPushups.Count > MaxPushupCount)
            {
                IPushupView oldestPushup = allPushups.FirstItem();
                oldestPushup.ForceHide();
                allPushups.Remove(oldestPushup);
            }
        }

        private void Pushup_OnDestroy(IPushupView pushup)
        {
            pushup.OnDestroy -= Pushup_OnDestroy;
            allPushups.Remove(pushup);
        }
    }
}
