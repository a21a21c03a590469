/*
 * A networked trap whose owner id is replicated through state. The owner sets it to -1 on attach.
 * On other peers, each OwnerId change compares the local player's id with it and picks a friendly
 * or enemy sprite through the virtual GetTrapSprite, which subclasses override; the base version
 * returns null. The size properties return 0 and the size setters do nothing.
 */
using Bolt;
using UnityEngine;

namespace Valdalia
{
    public class TrapBody : EntityBehaviour<ITrapState>, ITrapBody
    {
        private const string Tag = "TrapBody";
        
        private PlayersContainer playersContainer;
        
        protected Settings.TrapSettings trapSettings;
        
        private SpriteRenderer trapSpriteRenderer;
        
        private Transform cachedTransform;
        
        public IPhysicalBody PhysicalBody
        {
            get; private set;
        }

        public float Radius
        {
            get { return 0; }
        }

        public float Size
        {
            get { return 0; }
        }

        public float Area
        {
            get { return 0; }
        }

        public Vector2 Position
        {
            get { return cachedTransform.position; }
        }

        public GameObject GameObject
        {
            get { return gameObject; }
        }

        [Zenject.Inject]
        public void Construct(PlayersContainer playersContainer,
                              Settings.TrapSettings trapSettings)
        {
            this.playersContainer = playersContainer;
            this.trapSettings = trapSettings;
        }
        
        private void Awake()
        {
            // Position and SetPosition go through cachedTransform, and SyncOwnerId needs the
            // renderer, so both are cached before Attached runs.
            PhysicalBody = GetComponent<IPhysicalBody>();
            trapSpriteRenderer = GetComponent<SpriteRenderer>();
            cachedTransform = transform;
        }
        
        public override void Attached()
        {
            // Binds the state transform to this object so the position replicates.
            state.SetTransforms(state.Transform, cachedTransform);

            if (!entity.isOwner)
            {
                state.AddCallback("OwnerId", SyncOwnerId);
            }
            else
            {
                // The owner starts with -1 and writes a real id through SetOwnerId.
                SetOwnerId(-1);
            }
        }

        public void SetSize(float size)
        {
        }

        public void SetSizeArea(float area)
        {
        }

        public void ChangeSizeArea(float deltaArea)
        {
        }

        public void SetPosition(Vector2 position)
        {
            cachedTransform.position = position;
        }

        public void SetOwnerId(int ownerId)
        {
            if (entity.isOwner)
            {
                state.OwnerId = ownerId;
            }
        }

        public void SyncOwnerId()
        {
            // Without a SpriteRenderer there is nothing to update.
            if (trapSpriteRenderer == null)
            {
                return;
            }
            
            ValdaliaPlayer player = playersContainer.GetLocalPlayer();
            // With no local player, the sprite is left unchanged.
            if (player != null)
            {
                // For example, local id 7 and state OwnerId 7 choose the friendly sprite; any
                // other value chooses the enemy sprite.
                bool isFriendlyTrap = player.UserData.Id == state.OwnerId;
                trapSpriteRenderer.sprite = GetTrapSprite(isFriendlyTrap);
            }
        }
        
        protected virtual Sprite GetTrapSprite(bool isFriendlyTrap)
        {
            return null;
        }
    }
}
