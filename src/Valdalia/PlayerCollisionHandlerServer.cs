/*
 * Routes the trigger contacts of player bodies on the server. AddCallbackToBody wires each newly
 * attached body's stay and exit callbacks. On each stay report, AddCollision reads the other
 * collider's ICollisionObject type and dispatches to food eating, player eating, inventory pickup,
 * passive item use or drop opening. Inventory items and drops are tracked per player in pools of
 * CollisionObject entries. Stay reports refresh their hand counts and FixedUpdate checks them, so
 * a pickup or drop opening fires once on first contact, and RemoveBufferedItem or RemoveDrop runs
 * when contact lapses. Exit reports only release touching player bodies.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Valdalia
{
    public class PlayerCollisionHandlerServer : MonoBehaviour
    {
        private const string Tag = "PlayerCollisionHandler";

        private const int MaxNumberOfPlayers = 30;
        /// <summary>
        /// One lazily created dictionary per player, indexed directly by player id, so ids must lie
        /// in 0 to 29. Each dictionary maps a collider's hash code to the CollisionObject recorded
        /// for it.
        /// </summary>
        private readonly Dictionary<int, CollisionObject>[] playersCollisionObjectPool = new Dictionary<int, CollisionObject>[MaxNumberOfPlayers];
        /// <summary>
        /// Keys of lapsed entries are gathered during enumeration and removed afterwards, because a
        /// Dictionary cannot be modified while it is being enumerated.
        /// </summary>
        private readonly List<int> lostCollision = new List<int>();
        private FoodEater foodEater;

        private PlayerEater playerEater;
        private DropOpenerServer dropOpener;
        private PlayerInventoryServer playerInventory;
        private IPlayerEffectBuilder effectBuilder;
        private PlayersContainer playersContainer;
        private IGameStatistics gameStatistics;
        /// <summary>
        /// Set by Construct. Until injection has happened, AddCollision logs an error and does
        /// nothing.
        /// </summary>
        private bool isConfigured;

        private void FixedUpdate()
        {
            UpdateCollisionPool();
        }

        [Inject]
        public void Construct(PlayersContainer playersContainer, PlayerInventoryServer playerInventory, PlayerEater playerEater, FoodEater foodEater,
            DropOpenerServer dropOpener, IGameStatistics gameStatistics)
        {
            this.playersContainer = playersContainer;
            this.playerInventory = playerInventory;
            this.playerEater = playerEater;
            this.foodEater = foodEater;
            this.dropOpener = dropOpener;
            this.gameStatistics = gameStatistics;
            isConfigured = true;
        }

        /// <summary>
        /// The stay callback does all pickup and eating work, while exit only releases touching
        /// player bodies.
        /// </summary>
        public void AddCallbackToBody(BodyAttachedSignal bodyAttachedSignal)
        {
            var playerBody = bodyAttachedSignal.PlayerBody;
            var physicalBody = playerBody.PhysicalBody;
            physicalBody.SetTriggerStayCallback(AddCollision);
            physicalBody.SetTriggerEnterCallback(AddEnterTriggerCallback);
            physicalBody.SetTriggerExitCallback(RemoveCollisionCallback);
        }

        private void RemoveCollisionCallback(IPlayerBody playerBody, Collider2D collider)
        {
            // Only colliders carrying an IPlayerBody matter on exit. Items and drops are released
            // by the hand check in UpdateCollisionPool instead.
            var collideBody = collider.GetComponent<IPlayerBody>();

            if (collideBody.IsNull() == false)
            {
                ProcessOutOfCollisionEffectsActions(playerBody, collideBody);
            }
        }

        private void ProcessOutOfCollisionEffectsActions(IPlayerBody playerBody, IPlayerBody collideBody)
        {
            var valdaliaPlayer = playersContainer.GetPlayer(playerBody.PlayerId);

            // RemoveBody sends the out-collision effects (PlayerCollisionEffectApplier) only if this
            // body was actually recorded as touching, so they fire once per recorded contact.
            if (valdaliaPlayer != null)
            {
                valdaliaPlayer.PlayerCollisionDataServer.RemoveBody(collideBody);
            }
        }

        private void AddEnterTriggerCallback(IPlayerBody playerBody, Collider2D collider2D)
        {
        }

        private void AddCollision(IPlayerBody sender, Collider2D collider2d)
        {
            if (isConfigured == false)
            {
                GameLogger.Error(Tag + ": AddCollision NullReferenceException");
                return;
            }

            if (sender.IsNull())
            {
                GameLogger.Error($"{Tag}: Sender NullReferenceException <{sender}>");
                return;
            }

            // Colliders without an ICollisionObject are ignored, and Trap contacts do nothing
            // here.
            var unitComponent = collider2d.GetComponent<ICollisionObject>();
            if (unitComponent.IsNull())
            {
                return;
            }

            var type = unitComponent.Type;
            switch (type)
            {
                case ObjectType.Food:
                    var eatableObject = collider2d.GetComponent<IEatableObject>();
                    HandleFoodCollision(sender, eatableObject);
                    break;
                case ObjectType.PlayerBody:
                    var eatableBody = collider2d.GetComponent<IPlayerBody>();
                    HandlePlayerCollision(sender, eatableBody);
                    break;
                case ObjectType.InventoryItem:
                    var inventoryItem = collider2d.GetComponent<IInventoryItemObject>();
                    HandleInventoryItemCollision(sender.PlayerId, collider2d, inventoryItem);
                    break;
                case ObjectType.PassiveItem:
                    var passiveItem = collider2d.GetComponent<IPassiveItemObject>();
                    HandlePassiveItemCollision(sender.PlayerId, passiveItem);
                    break;
                case ObjectType.Drop:
                    var drop = collider2d.GetComponent<IDropObject>();
                    HandleDropCollision(sender.PlayerId, collider2d, drop);
                    break;
                case ObjectType.Trap:
                    break;
            }
        }

        /// <summary>
        /// Runs once per physics step. An entry with zero hands got no stay report since the
        /// previous check, so its contact counts as ended and RemoveCollision undoes it. Any other
        /// entry has its hands reset to zero so counting starts again. Example: an item is
        /// registered with 1 hand, reset to 0 at the next check, and raised back to 1 by each later
        /// stay report. The first check after a step with no report finds 0 and drops the item.
        /// </summary>
        private void UpdateCollisionPool()
        {
            var count = playersCollisionObjectPool.Length;
            for (var i = 0; i < count; i++)
            {
                var collisionObjectPool = playersCollisionObjectPool[i];
                if (collisionObjectPool != null)
                {
                    foreach (var collisionObject in collisionObjectPool)
                    {
                        if (collisionObject.Value.Hands == 0)
                        {
                            // The index i is passed as the player id, matching how the pool is
                            // indexed.
                            RemoveCollision(i, collisionObject.Value);
                            lostCollision.Add(collisionObject.Key);
                        }
                        else
                        {
                            collisionObject.Value.ResetHands();
                        }
                    }

                    foreach (var lost in lostCollision)
                    {
                        collisionObjectPool.Remove(lost);
                    }

                    lostCollision.Clear();
                }
            }
        }

        /// <summary>
        /// Only Drop and InventoryItem entries are undone. Trap is a no-op and any other type is
        /// logged as out of range. A drop is only closed when its player is still registered.
        /// </summary>
        private void RemoveCollision(int playerId, CollisionObject collisionObject)
        {
            var type = collisionObject.ObjectType;
            switch (type)
            {
                case ObjectType.Drop:
                    var drop = collisionObject.Object as IDropObject;
                    if (drop.IsNull())
                    {
                        return;
                    }

                    var valdaliaPlayer = playersContainer.GetPlayer(playerId);
                    if (valdaliaPlayer != null)
                    {
                        var boltConnection = valdaliaPlayer.Connection;
                        dropOpener.RemoveDrop(boltConnection, drop);
                    }

                    return;
                case ObjectType.InventoryItem:
                    var inventoryItem = collisionObject.Object as IInventoryItemObject;
                    if (inventoryItem.IsNull())
                    {
                        return;
                    }

                    RemoveItem(playerId, inventoryItem);
                    return;
                case ObjectType.Trap:
                    return;
                default:
                    GameLogger.Error(Tag + ": RemoveCollision ArgumentOutOfRangeException");
                    break;
            }
        }

        private void HandleFoodCollision(IPlayerBody sender, IEatableObject eatableObject)
        {
            foodEater.Eat(sender, eatableObject);
        }

        private void HandlePlayerCollision(IPlayerBody sender, IPlayerBody eatableBody)
        {
            if (eatableBody.IsNull())
            {
                return;
            }

            if (eatableBody.IsAlive == false)
            {
                return;
            }

            // False means the bodies overlap without an eat, so the other body is recorded as
            // touching. PlayerEater returns true for every own-body contact, so a player's own
            // bodies are never recorded here.
            var bodyWasEaten = playerEater.Eat(sender, eatableBody);

            if (bodyWasEaten == false)
            {
                var valdaliaPlayer = playersContainer.GetPlayer(sender.PlayerId);

                if (valdaliaPlayer != null)
                {
                    valdaliaPlayer.PlayerCollisionDataServer.AddBody(eatableBody);
                }
            }
        }

        private void HandleInventoryItemCollision(int playerId, Collider2D collider2d, IInventoryItemObject inventoryItemObject)
        {
            if (inventoryItemObject.IsNull())
            {
                GameLogger.Error(Tag + ": HandleItemCollision NullReferenceException");
                return;
            }

            // The first stay report for a collider registers it with one hand and performs the
            // pickup. Later reports only add a hand, so AddItem runs once per continuous contact.
            var isUniqueCollision = IsUniqueItemCollision(playerId, collider2d);
            if (isUniqueCollision)
            {
                RegisterNewCollision(playerId, collider2d, inventoryItemObject);

                var player = playersContainer.GetPlayer(playerId);
                playerInventory.AddItem(player, inventoryItemObject);
            }
            else
            {
                RegisterNewHand(playerId, collider2d);
            }
        }

        private void HandleDropCollision(int playerId, Collider2D collider2d, IDropObject drop)
        {
            if (drop == null)
            {
                GameLogger.Error(Tag + ": HandleItemCollision NullReferenceException");
                return;
            }

            // Uses the same once-per-contact scheme as inventory items, here to open the drop.
            var isUniqueCollision = IsUniqueItemCollision(playerId, collider2d);
            if (isUniqueCollision)
            {
                RegisterNewCollision(playerId, collider2d, drop);

                var player = playersContainer.GetPlayer(playerId);
                dropOpener.OpenDrop(player, drop);
            }
            else
            {
                RegisterNewHand(playerId, collider2d);
            }
        }

        /// <summary>
        /// Passive items are not pooled. Apply is called on every stay report, and the item is
        /// removed and the pickup counted only inside the callback handed to Apply.
        /// </summary>
        private void HandlePassiveItemCollision(int playerId, IPassiveItemObject passiveItem)
        {
            var player = playersContainer.GetPlayer(playerId);

            System.Action onItemApplied = () =>
            {
                passiveItem.Remove();
                gameStatistics.SetPlayerUsedPickUp(playerId, passiveItem.AbilityData);
            };

            passiveItem.AbilityData.Apply(player, null, null, onItemApplied, null);
        }

        /// <summary>
        /// A player with no pool yet has seen no collisions, so any collider counts as unique.
        /// </summary>
        private bool IsUniqueItemCollision(int playerId, Collider2D collider2d)
        {
            if (playersCollisionObjectPool[playerId] != null)
            {
                var collisionHash = collider2d.GetHashCode();
                return playersCollisionObjectPool[playerId].ContainsKey(collisionHash) == false;
            }

            return true;
        }

        /// <summary>
        /// Creates the player's dictionary on first use. Dictionary.Add throws on an existing key,
        /// so callers check IsUniqueItemCollision first.
        /// </summary>
        private void RegisterNewCollision(int playerId, Collider2D collider2d, ISpawnableDataObject collObject)
        {
            var collisionObject = new CollisionObject(hands: 1, collObject, collObject.Type);
            if (playersCollisionObjectPool[playerId] == null)
            {
                playersCollisionObjectPool[playerId] = new Dictionary<int, CollisionObject>();
            }

            playersCollisionObjectPool[playerId].Add(collider2d.GetHashCode(), collisionObject);
        }


        /// <summary>
        /// Assumes an entry already exists for this collider, which the preceding
        /// IsUniqueItemCollision check guarantees.
        /// </summary>
        private void RegisterNewHand(int playerId, Collider2D collider2d)
        {
            var hashCode = collider2d.GetHashCode();
            playersCollisionObjectPool[playerId][hashCode].AddHand();
        }

        /// <summary>
        /// Called when an item's contact lapses, after AddItem ran on first contact.
        /// </summary>
        private void RemoveItem(int playerId, IInventoryItemObject inventoryItem)
        {
            var
                player = playersContainer.GetPlayer(playerId);
            playerInventory.RemoveBufferedItem(player, inventoryItem);
        }
    }
}
