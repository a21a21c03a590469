/*
 * A spawned trap that arms after a delay, then triggers its ability on the first player body,
 * other than its owner's, that touches it. It removes itself when triggered or when its lifetime
 * runs out. SetData reads the owner id, lifetime and arming delay from SpawnableTrapData and moves
 * the trap into DelayBeforeActivating. Update advances the arming timer and counts down the
 * lifetime every frame. If SetData finds no trap item data, the trap never leaves its initial
 * state and so never arms.
 */
using Valdalia.Utility;
using UnityEngine;

namespace Valdalia
{
    public class TrapObject : BaseSpawnableObject
    {
        private const string Tag = "TrapObject";
        
        private TrapItemData trapItemData;
        private int ownerId;
        private float lifeTime;
        private float delayBeforeActivate;
        private float timerForDelayBeforeActivate;
        /// <summary>
        /// Start sets this to Active, and the arming timer only advances while it is Active.
        /// </summary>
        private TimerState currentTimerState;
        private TrapObjectState currentTrapObjectState;

        void Start()
        {
            currentTimerState = TimerState.Active;
        }

        void OnTriggerStay2D(Collider2D coll)
        {
            var player = coll.GetComponent<IPlayerBody>();
            // Only armed traps react, and the owner is never affected. OnTriggerStay2D repeats
            // while a body overlaps, but the switch to Destroy after the first hit prevents
            // further triggers.
            if (!player.IsNull() && currentTrapObjectState == TrapObjectState.Active && !Equals(player.PlayerId, ownerId))
            {
                ApplyTrap(player);
            }
        }

        void Update()
        {
            var deltaTime = Time.deltaTime;
            CheckDelayTrapObjectState(deltaTime);
            // The lifetime runs from spawn, including the arming delay. For example, a lifetime of
            // 10 with a delay of 2 leaves 8 seconds armed.
            CountLifeTime(deltaTime);
        }

        public override void SetData(ISpawnableObjectData spawnableObjectData)
        {
            base.SetData(spawnableObjectData);
            
            if (this.spawnableObjectData is SpawnableTrapData spawnableTrapData)
            {
                ownerId = spawnableTrapData.OwnerId;
                trapItemData = spawnableTrapData.TrapItemData;
                if (trapItemData != null)
                {
                    lifeTime = trapItemData.LifeTime;
                    delayBeforeActivate = trapItemData.DelayBeforeActivate;
                    SetTrapObjectState(TrapObjectState.DelayBeforeActivating);
                }
            }
        }

        void SetTrapObjectState(TrapObjectState state)
        {
            // Because unchanged states are ignored, Remove runs only once, even though
            // CountLifeTime keeps requesting Destroy on every later frame.
            if (currentTrapObjectState != state)
            {
                currentTrapObjectState = state;
                if (state == TrapObjectState.Destroy)
                {
                    Remove();
                }
            }
        }
        
        void SetTimerState(TimerState state)
        {
            if (currentTimerState != state)
            {
                currentTimerState = state;
                if (currentTimerState == TimerState.Active)
                {
                    // Returning the timer to Active restarts the arming count from zero.
                    timerForDelayBeforeActivate = 0;
                }
            }
        }

        void CheckDelayTrapObjectState(float deltaTime)
        {
            if (currentTimerState == TimerState.Active && currentTrapObjectState == TrapObjectState.DelayBeforeActivating)
            {
                timerForDelayBeforeActivate += deltaTime;
                // With a delay of 0 the trap arms on its first Update.
                if (timerForDelayBeforeActivate >= delayBeforeActivate)
                {
                    SetTrapObjectState(TrapObjectState.Active);
                }
            }
        }

        void CountLifeTime(float deltaTime)
        {
            lifeTime -= deltaTime;
            if (lifeTime <= 0)
            {
                SetTrapObjectState(TrapObjectState.Destroy);
            }
        }

        void ApplyTrap(IPlayerBody playerBody)
        {
            if (trapItemData != null)
            {
                // The ability is applied with null as its first argument, the trap's GameObject as
                // the second and the victim's GameObject as the third. The trap is single-use and
                // is destroyed right after.
                trapItemData.AbilityData.Apply(null, gameObject, playerBody.gameObject);
                SetTrapObjectState(TrapObjectState.Destroy);
            }
        }
        
        enum TimerState
        {
            None,
            Active,
            Inactive
        }
        
        enum TrapObjectState
        {
            None,
            DelayBeforeActivating,
            Active,
            Destroy
        }
    }
}
