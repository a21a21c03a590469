/*
 * Keeps a set of running hold-on processes and shows a blocking popup from the popup factory while
 * at least one is running and UI blocking is enabled. AddProcess ignores a process already in the
 * set; otherwise it stores the process, creates the popup if allowed, subscribes to its completion
 * and starts it. A completing process is removed, and the popup is closed once the set is empty or
 * blocking has been switched off. SetActiveUIBlocking can be toggled at any time and creates or
 * closes the popup to match the current set.
 */
using System.Collections.Generic;

using Valdalia.UI.Popup;

namespace Valdalia.HoldOn
{
    public class HoldOnSystem : IHoldOnSystem
    {
        private readonly IPopupFactory popupFactory;
        /// <summary>
        /// Running processes; a process leaves the set only when it raises OnComplete, so a
        /// non-zero Count means something is still holding the UI.
        /// </summary>
        private readonly HashSet<IHoldOnProcess> holdOnProcesses = new HashSet<IHoldOnProcess>();
        private IPopupView holdOnPopupView;
        /// <summary>
        /// Changed only by SetActiveUIBlocking; while false no popup is created, and processes
        /// added meanwhile run without one until blocking is enabled.
        /// </summary>
        private bool isHoldOnPopupEnabled;

        public HoldOnSystem(IPopupFactory popupFactory)
        {
            this.popupFactory = popupFactory;
        }

        public void AddProcess(IHoldOnProcess holdOnProcess)
        {
            if (CanAddHoldOnProcess(holdOnProcess))
            {
                holdOnProcesses.Add(holdOnProcess);
                StartHoldOnProcess(holdOnProcess);
            }
        }

        public void SetActiveUIBlocking(bool isActive)
        {
            isHoldOnPopupEnabled = isActive;
            if (isActive)
            {
                CreateHoldOnPopupIfProcessExist();
            }
            else
            {
                DestroyHoldOnPopupIfNeeded();
            }
        }

        private void StartHoldOnProcess(IHoldOnProcess holdOnProcess)
        {
            CreateHoldOnPopupIfNeeded();
            // Subscribing before Start means a process that completes inside its own Start is
            // still removed and can still close the popup.
            holdOnProcess.OnComplete += HoldOnProcess_OnComplete;
            holdOnProcess.Start();
        }

        private bool CanAddHoldOnProcess(IHoldOnProcess holdOnProcess)
        {
            return !holdOnProcesses.Contains(holdOnProcess);
        }

        private void DeleteHoldOnProcess(IHoldOnProcess holdOnProcess)
        {
            holdOnProcesses.Remove(holdOnProcess);
        }

        private void CreateHoldOnPopupIfNeeded()
        {
            if (holdOnPopupView.IsNull() && isHoldOnPopupEnabled)
            {
                holdOnPopupView = popupFactory.CreateHoldOnPopup();
            }
        }

        private void DestroyHoldOnPopupIfNeeded()
        {
            // The popup stays open while any process remains and blocking is on; either an empty
            // set or blocking switched off closes it.
            var isHoldOnPopupNotNeeded = (holdOnProcesses.Count == 0) || !isHoldOnPopupEnabled;
            if (isHoldOnPopupNotNeeded)
            {
                if (!holdOnPopupView.IsNull())
                {
                    holdOnPopupView.Close();
                }
            }
        }

        private void CreateHoldOnPopupIfProcessExist()
        {
            if (holdOnProcesses.Count > 0)
            {
                CreateHoldOnPopupIfNeeded();
            }
        }

        private void HoldOnProcess_OnComplete(IHoldOnProcess holdOnProcess)
        {
            DeleteHoldOnProcess(holdOnProcess);
            DestroyHoldOnPopupIfNeeded();
        }
    }
}
