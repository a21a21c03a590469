/*
 * Networked bush body that wraps Body and mirrors its size into the Bolt state. Every setter
 * changes the local Body and then calls UpdateSizeState, which writes state.Size only on the
 * entity owner. Non-server peers receive Size changes through the callback registered in Attached
 * and apply them with SetSize.
 */
using UnityEngine;

namespace Valdalia
{
    [RequireComponent(typeof(Body))]
    public class BushBody : Bolt.EntityBehaviour<IBushState>, IBushBody
    {
        private Body body;


        public float Radius => body.Radius;
        public float Size => body.Size;
        public float Area => body.Area;
        public Vector2 Position => body.Position;
        public GameObject GameObject => gameObject;


        public override void Attached()
        {
            base.Attached();

            // Only non-server peers get the colour changer and the Size callback. The SetSize call
            // inside UpdateSize writes the state again only if this peer owns the entity.
            if (!BoltNetwork.IsServer)
            {
                gameObject.AddComponent<BushColorChanger>();
                state.AddCallback("Size", UpdateSize);
            }
        }

        private void Awake()
        {
            body = GetComponent<Body>();
        }


        public void ChangeSizeArea(float deltaArea)
        {
            body.ChangeSizeArea(deltaArea);
            UpdateSizeState();
        }


        public void SetPosition(Vector2 position)
        {
            body.SetPosition(position);
            UpdateSizeState();
        }


        public void SetSize(float size)
        {
            body.SetSize(size);
            UpdateSizeState();
        }


        public void SetSizeArea(float area)
        {
            body.SetSizeArea(area);
            UpdateSizeState();
        }


        private void UpdateSize()
        {
            SetSize(state.Size);
        }


        private void UpdateSizeState()
        {
            if (entity.isOwner)
            {
                state.Size = body.Size;
            }
        }
    }
}
