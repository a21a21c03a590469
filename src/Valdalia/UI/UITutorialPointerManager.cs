/*
 * Runs the tutorials for the first games as a process-wide singleton. It handles world-space
 * pointers over drops and pickups, one-time signals when a passive effect or an inventory item
 * first arrives, and the joystick hint's stop flag. Create builds the instance once, and the Setup
 * methods then hook it to the static entity events, the player's effect and inventory clients, and
 * the joystick animation. The static Should checks gate everything on the number of games started
 * and on static counters and flags. Dispose unhooks all handlers, resets the pickup counters,
 * destroys pointers and clears the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valdalia.Settings;

namespace Valdalia.UI
{
    public class UITutorialPointerManager
    {
        private const string Tag = "UITutorialPointerManager";

        /// <summary>
        /// One pickup of a kind is enough: after the first, the counter equals 1, the check fails
        /// and every pointer of that kind is destroyed.
        /// </summary>
        private const int NumberOfPickUpsNeedToStopShowingPointer = 1;
        /// <summary>
        /// Tutorials run while fewer than three games have been started, that is, for counts 0, 1
        /// and 2.
        /// </summary>
        private const int NumberOfGamesWhenNeedShowPointer = 3;

        /// <summary>
        /// Set only by Create and cleared by Dispose; Instance returns null outside that span.
        /// </summary>
        private static UITutorialPointerManager instance;

        private UIPickUpTutorialPointerFactory uiPickUpPointerFactory;
        private UITutorialPointersSettings uiTutorialPointersSettings;
        private PlayerEffectsHandlerClient playerEffectsHandlerClient;
        private PlayerInventoryClient playerInventoryClient;
        
        private static int currentNumberOfPickUpsPickedUp;
        private static int currentNumberOfDropsPickedUp;

        /// <summary>
        /// These flags are static and are not reset by Dispose, so a tutorial marked as shown stays
        /// shown after a new instance is created.
        /// </summary>
        private static bool passiveEffectTutorialWasShowed;
        private static bool activeEffectTutorialWasShowed;
        private static bool joystickTutorialWasShowed;

        /// <summary>
        /// Each entity maps to the pointer shown over it, so the detach event can find and destroy
        /// that pointer.
        /// </summary>
        private readonly Dictionary<DropEntity, UIPickUpTutorialPointer> dropEntityPointersDict = new Dictionary<DropEntity, UIPickUpTutorialPointer>();
        private readonly Dictionary<PickUpEntity, UIPickUpTutorialPointer> pickUpEntityPointersDict = new Dictionary<PickUpEntity, UIPickUpTutorialPointer>();

        public static UITutorialPointerManager Instance
        {
            get { return instance; }
        }

        public event Action OnPassiveEffectAdded;
        public event Action OnInventoryEffectAdded;

        private UITutorialPointerManager(UITutorialPointersSettings uiTutorialPointersSettings)
        {
            this.uiTutorialPointersSettings = uiTutorialPointersSettings;
        }

        public static void Create(UITutorialPointersSettings uiTutorialPointersSettings)
        {
            // A later Create while an instance exists keeps the old instance and ignores the new
            // settings.
            if (instance == null)
            {
                instance = new UITutorialPointerManager(uiTutorialPointersSettings);
            }
        }

        public void SetupPickUpTutorial(UIPickUpTutorialPointerFactory uiPickUpPointerFactory)
        {
            // The factory must be set before any attach event arrives, since pointer creation
            // calls it; the attach handlers are only subscribed below, which keeps that order.
            this.uiPickUpPointerFactory = uiPickUpPointerFactory;

            // These events are static, so the handlers stay attached until Dispose removes them.
            DropEntity.OnAttached += DropEntity_OnAttached;
            DropEntity.OnDetached += DropEntity_OnDetached;
            PickUpEntity.OnAttached += PickUpEntity_OnAttached;
            PickUpEntity.OnDetached += PickUpEntity_OnDetached;

            UIPickUpPointerObjectHelper.OnLocalPlayerPickedUpPickUp += UIPickUpPointerObjectHelper_OnLocalPlayerPickUpedPickUp;
            UIDropPointerObjectHelper.OnLocalPlayerPickedUpDrop += UIDropPointerObjectHelper_OnLocalPlayerPickUpedDrop;
        }

        public void SetupPassiveEffectsTutorial(PlayerEffectsHandlerClient playerEffectsHandlerClient)
        {
            this.playerEffectsHandlerClient = playerEffectsHandlerClient;
            playerEffectsHandlerClient.OnEffectActivated += PlayerEffectsHandlerClient_OnEffectActivated;
        }

        public void SetupActiveEffectsTutorial(PlayerInventoryClient playerInventoryClient)
        {
            this.playerInventoryClient = playerInventoryClient;
            playerInventoryClient.OnItemAdded += PlayerInventoryClient_OnItemAdded;
        }

        public void SetupJoystickTutorial()
        {
            JoystickTutorial.OnAnimationStopped += JoystickTutorial_OnAnimationStopped;
        }

        public static bool ShouldCreateTutorialPointerManager()
        {
            return GamePrefs.GetNumberOfGamesStarted() < NumberOfGamesWhenNeedShowPointer;
        }

        public static bool ShouldCreatePassiveEffectsTutorial()
        {
            return ShouldCreateTutorialPointerManager() && !passiveEffectTutorialWasShowed;
        }

        public static bool ShouldCreateActiveEffectsTutorial()
        {
            return ShouldCreateTutorialPointerManager() && !activeEffectTutorialWasShowed;
        }

        public static bool ShouldCreatePickUpPointer()
        {
            // Counts are kept per kind: picking up a drop does not hide pickup pointers, and
            // picking up a pickup does not hide drop pointers.
            bool hasNotPickedUpEnoughPickUps = currentNumberOfPickUpsPickedUp < NumberOfPickUpsNeedToStopShowingPointer;
            return ShouldCreateTutorialPointerManager() && hasNotPickedUpEnoughPickUps;
        }

        public static bool ShouldCreateDropPointer()
        {
            bool hasNotPickedUpEnoughDrops = currentNumberOfDropsPickedUp < NumberOfPickUpsNeedToStopShowingPointer;
            return ShouldCreateTutorialPointerManager() && hasNotPickedUpEnoughDrops;
        }

        public static bool ShouldCreateJoystickTutorial()
        {
            return ShouldCreateTutorialPointerManager() && !joystickTutorialWasShowed;
        }

        public void Dispose()
        {
            // Removing a handler that was never added has no effect, so Dispose works whichever
            // Setup methods were called.
            DropEntity.OnAttached -= DropEntity_OnAttached;
            DropEntity.OnDetached -= DropEntity_OnDetached;
            PickUpEntity.OnAttached -= PickUpEntity_OnAttached;
            PickUpEntity.OnDetached -= PickUpEntity_OnDetached;
            UIPickUpPointerObjectHelper.OnLocalPlayerPickedUpPickUp -= UIPickUpPointerObjectHelper_OnLocalPlayerPickUpedPickUp;
            UIDropPointerObjectHelper.OnLocalPlayerPickedUpDrop -= UIDropPointerObjectHelper_OnLocalPlayerPickUpedDrop;
            JoystickTutorial.OnAnimationStopped -= JoystickTutorial_OnAnimationStopped;

            // The client fields are only set by their Setup methods, hence the null checks.
            if (playerEffectsHandlerClient != null)
            {
                playerEffectsHandlerClient.OnEffectActivated -= PlayerEffectsHandlerClient_OnEffectActivated;
            }

            if (playerInventoryClient != null)
            {
                playerInventoryClient.OnItemAdded -= PlayerInventoryClient_OnItemAdded;
            }

            currentNumberOfPickUpsPickedUp = 0;
            currentNumberOfDropsPickedUp = 0;
            DestroyAllPointers();
            instance = null;
        }

        private void TryCreatePassiveEffectsTutorial(BaseEffectData baseEffectData, bool isEffectActivated)
        {
            // Only passive, non-debuff effects start this tutorial; it fires OnPassiveEffectAdded
            // once, and the flag then blocks later effects.
            if (ShouldCreatePassiveEffectsTutorial() && baseEffectData.IsPassive && !baseEffectData.IsDebuff)
            {
                OnPassiveEffectAdded?.Invoke();
                passiveEffectTutorialWasShowed = true;
            }
        }

        private void TryCreateInventoryCellPointer(InventoryDataClient inventoryDataClient)
        {
            // Any added item qualifies; the event fires once and the flag then suppresses it.
            if (ShouldCreateActiveEffectsTutorial())
            {
                OnInventoryEffectAdded?.Invoke();
                activeEffectTutorialWasShowed = true;
            }
        }

        private void TryCreatePickUpPointer(DropEntity dropEntity)
        {
            // A second attach of the same entity throws, because Add does not accept duplicate
            // keys.
            if (ShouldCreateDropPointer())
            {
                // Drop pointers use their own x offset and text from the settings.
                UIPickUpTutorialPointer uiPickUpPointer = CreatePointerInWorldSpace(dropEntity.transform.position, uiTutorialPointersSettings.XOffsetOfPointerForDrop, uiTutorialPointersSettings.PointerDropsText);
                dropEntityPointersDict.Add(dropEntity, uiPickUpPointer);
            }
        }

        private void TryCreatePickUpPointer(PickUpEntity pickUpEntity)
        {
            if (ShouldCreatePickUpPointer())
            {
                UIPickUpTutorialPointer uiPickUpPointer = CreatePointerInWorldSpace(pickUpEntity.transform.position, uiTutorialPointersSettings.XOffsetOfPointerForPickUp, uiTutorialPointersSettings.PointerPickUpText);
                pickUpEntityPointersDict.Add(pickUpEntity, uiPickUpPointer);
            }
        }

        private void TryRemovePickUpPointer(DropEntity dropEntity)
        {
            // Entities attached while the tutorial was off, or after the pickup limit was reached,
            // have no entry and are skipped.
            if (dropEntityPointersDict.ContainsKey(dropEntity))
            {
                UIPickUpTutorialPointer uiPickUpPointer = dropEntityPointersDict[dropEntity];
                dropEntityPointersDict.Remove(dropEntity);
                DestroyPointer(uiPickUpPointer);
            }
        }

        private void TryRemovePickUpPointer(PickUpEntity pickUpEntity)
        {
            if (pickUpEntityPointersDict.ContainsKey(pickUpEntity))
            {
                UIPickUpTutorialPointer uiPickUpPointer = pickUpEntityPointersDict[pickUpEntity];
                pickUpEntityPointersDict.Remove(pickUpEntity);
                DestroyPointer(uiPickUpPointer);
            }
        }

        private UIPickUpTutorialPointer CreatePointerInWorldSpace(Vector3 position, float xOffset, string pointerText)
        {
            // The pointer sits beside the entity: an entity at x 4 with an offset of 1.5 gets a
            // pointer at x 5.5, with y and z unchanged.
            position.x += xOffset;

            UIPickUpTutorialPointer uiPickUpPointer = uiPickUpPointerFactory.Create();
            uiPickUpPointer.transform.position = position;
            uiPickUpPointer.SetText(pointerText);

            return uiPickUpPointer;
        }

        private void DestroyPointer(UIPickUpTutorialPointer uiPickUpPointer)
        {
            // Unity's bool conversion of the game object is false once the object is destroyed, so
            // pointers removed earlier are skipped rather than passed to Destroy again.
            if (uiPickUpPointer != null && (bool)uiPickUpPointer.gameObject)
            {
                UnityEngine.Object.Destroy(uiPickUpPointer.gameObject);
            }
        }

        private void DestroyAllDropsPointers()
        {
            // Values are copied to an array first; destroying pointers leaves the dictionary
            // entries in place, and a later detach of the same entity reaches DestroyPointer's
            // guard.
            var dictValues = dropEntityPointersDict.Values.ToArray();
            
            for (int i = dictValues.Length - 1; i >= 0; i--)
            {
                DestroyPointer(dictValues[i]);
            }
        }

        private void DestroyAllPickUpsPointers()
        {
            var dictValues = pickUpEntityPointersDict.Values.ToArray();

            for (int i = dictValues.Length - 1; i >= 0; i--)
            {
                DestroyPointer(dictValues[i]);
            }
        }

        private void DestroyAllPointers()
        {
            DestroyAllDropsPointers();
            DestroyAllPickUpsPointers();
        }

        private void PickUpEntity_OnAttached(PickUpEntity pickUpEntity)
        {
            // Null entities are ignored, so the dictionaries never get a null key, which
            // Dictionary would reject.
            if (pickUpEntity != null)
            {
                TryCreatePickUpPointer(pickUpEntity);
            }
        }

        private void PickUpEntity_OnDetached(PickUpEntity pickUpEntity)
        {
            if (pickUpEntity != null)
            {
                TryRemovePickUpPointer(pickUpEntity);
            }
        }

        private void DropEntity_OnAttached(DropEntity dropEntity)
        {
            if (dropEntity != null)
            {
                TryCreatePickUpPointer(dropEntity);
            }
        }

        private void DropEntity_OnDetached(DropEntity dropEntity)
        {
            if (dropEntity != null)
            {
                TryRemovePickUpPointer(dropEntity);
            }
        }

        private void PlayerEffectsHandlerClient_OnEffectActivated(BaseEffectData baseEffectData, bool isEffectActivated)
        {
            TryCreatePassiveEffectsTutorial(baseEffectData, isEffectActivated);
        }

        private void PlayerInventoryClient_OnItemAdded(InventoryDataClient inventoryDataClient)
        {
            TryCreateInventoryCellPointer(inventoryDataClient);
        }

        private void UIPickUpPointerObjectHelper_OnLocalPlayerPickUpedPickUp()
        {
            // The count grows on every pickup, including ones after the threshold, and is only
            // reset by Dispose.
            currentNumberOfPickUpsPickedUp++;

            if (!ShouldCreatePickUpPointer())
            {
                DestroyAllPickUpsPointers();
            }
        }

        private void UIDropPointerObjectHelper_OnLocalPlayerPickUpedDrop()
        {
            // Drops follow the same rule as pickups, with their own counter.
            currentNumberOfDropsPickedUp++;

            if (!ShouldCreateDropPointer())
            {
                DestroyAllDropsPointers();
            }
        }

        private void JoystickTutorial_OnAnimationStopped()
        {
            // Unsubscribes itself so only the first stop is handled; the flag then makes
            // JoystickTutorial stop its animation whenever it is enabled again.
            JoystickTutorial.OnAnimationStopped -= JoystickTutorial_OnAnimationStopped;

            joystickTutorialWasShowed = true;
        }
    }
}
