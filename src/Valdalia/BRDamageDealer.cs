/*
 * Drains mass from player bodies that are outside the battle-royale safe zone. The zone cell's
 * exit event puts a body in a pending list and fires a start signal. Its enter event takes the
 * body out and fires a stop signal. Update is called from outside with the frame time. It walks
 * the list, drops bodies that are gone and shrinks the rest; a body that would fall below default
 * mass is destroyed instead. Dispose unhooks the two zone cell events taken in the constructor.
 */
using System.Collections.Generic;
using Zenject;
using UnityEngine;

namespace Valdalia
{
    public class BRDamageDealer
    {
        private readonly PlayerSettings playerSettings;
        private readonly BRZoneSettings brZoneSettings;
        private readonly BRZoneCell bRZoneCell;
        private readonly IBodyDestroyer bodyDestroyer;
        private readonly SignalBus signalBus;
        private readonly PlayersContainer playersContainer;
        private readonly IGameStatistics gameStatistics;

        /// <summary>
        /// Bodies currently outside the safe zone, one entry each; AddBody's Contains check stops a
        /// repeated exit event from adding a duplicate or firing a second start signal.
        /// </summary>
        private readonly List<IPlayerBody> bodiesNeedDamage = new List<IPlayerBody>();

        public BRDamageDealer(PlayerSettings playerSettings, BRZoneSettings brZoneSettings, BRZoneCell bRZoneCell,
            IBodyDestroyer bodyDestroyer, SignalBus signalBus, PlayersContainer playersContainer,
            IGameStatistics gameStatistics)
        {
            this.playerSettings = playerSettings;
            this.brZoneSettings = brZoneSettings;
            this.bRZoneCell = bRZoneCell;
            this.bodyDestroyer = bodyDestroyer;
            this.signalBus = signalBus;
            bRZoneCell.OnBodyEnterSafeZone += BRZoneCell_OnBodyEnterSafeZone;
            bRZoneCell.OnBodyExitSafeZone += BRZoneCell_OnBodyExitSafeZone;
            this.gameStatistics = gameStatistics;
            this.playersContainer = playersContainer;
        }

        public void Dispose()
        {
            bRZoneCell.OnBodyEnterSafeZone -= BRZoneCell_OnBodyEnterSafeZone;
            bRZoneCell.OnBodyExitSafeZone -= BRZoneCell_OnBodyExitSafeZone;
        }


        public void Update(float deltaTime)
        {
            // Walking from the end lets ApplyDamage and RemoveBody take out the current entry
            // without skipping the next one.
            for (int i = bodiesNeedDamage.Count - 1; i >= 0; i--)
            {
                IPlayerBody playerBody = bodiesNeedDamage[i];
                // A body that is already gone is removed, which still fires the stop signal for
                // it.
                if (playerBody.IsNull())
                {
                    RemoveBody(playerBody);
                    continue;
                }
                ApplyDamage(playerBody, deltaTime);
            }
        }

        private void AddBody(IPlayerBody playerBody)
        {
            if (!bodiesNeedDamage.Contains(playerBody))
            {
                bodiesNeedDamage.Add(playerBody);
                SendStartApplyDamage(playerBody);
            }            
        }

        private void RemoveBody(IPlayerBody playerBody)
        {
            if (bodiesNeedDamage.Contains(playerBody))
            {
                bodiesNeedDamage.Remove(playerBody);
                SendStopApplyDamage(playerBody);
            }
        }

        private void ApplyDamage(IPlayerBody playerBody, float deltaTime)
        {
            float curBodyMass = playerBody.MassValue;
            // Loss per second is a percentage of the current mass plus a flat offset, scaled by
            // deltaTime; e.g. mass 200, MassLostInPercents 5, offset 2, deltaTime 0.1 gives 5 *
            // 0.01 * 200 = 10, then (10 + 2) * 0.1 = 1.2, so the new mass is 198.8.
            float massDecreaseFromPercent = brZoneSettings.MassLostInPercents * 0.01f * curBodyMass;
            float bodyMassAfterDecrease = curBodyMass - (massDecreaseFromPercent + brZoneSettings.MassLostOffset) * deltaTime;
            // A body that would drop under default mass is destroyed rather than shrunk. The
            // zone-death flag is set first, while the player's body count still includes this
            // body.
            if (bodyMassAfterDecrease < playerSettings.body.DefaultMass)
            {
                SetIsPlayerDiedFromZoneIfEmpty(playerBody.PlayerId);
                bodyDestroyer.DestroyEnemyBody(playerBody, string.Empty);
                // Taking the body out of the list here also fires the stop signal.
                RemoveBody(playerBody);
                return;
            }

            // ChangeSizeArea gets the negative change, -1.2 in the example above, not the new
            // mass.
            playerBody.ChangeSizeArea(bodyMassAfterDecrease - curBodyMass);
        }

        private void SendStartApplyDamage(IPlayerBody playerBody)
        {
            signalBus.Fire(new StartDamageSignalizationSignal(playerBody));
        }

        private void SendStopApplyDamage(IPlayerBody playerBody)
        {
            signalBus.Fire(new StopDamageSignalizationSignal(playerBody));
        }

        private void SetIsPlayerDiedFromZoneIfEmpty(int playerId)
        {
            ValdaliaPlayer player = playersContainer.GetPlayer(playerId);
            // A body count of 1 means the body about to be destroyed is the player's last, so only
            // then is the player's death recorded as caused by the zone.
            if (player.PlayerBodyContainer.BodyCount == 1)
            {
                gameStatistics.SetIsPlayerDiedFromZone(player.UserData.Id, true);
            }
        }

        /// <summary>
        /// Leaving the safe zone starts the damage and entering it stops the damage.
        /// </summary>
        private void BRZoneCell_OnBodyExitSafeZone(IPlayerBody playerBody)
        {
            AddBody(playerBody);
        }

        private void BRZoneCell_OnBodyEnterSafeZone(IPlayerBody playerBody)
        {
            RemoveBody(playerBody);
        }
    }
}
