/*
 * Maps a body's physics type to its Unity layer through LayersConstants, falling back to layer 0.
 */
namespace Valdalia
{
    public static class PlayerBodyPhysicsHelper
    {
        public static int PhysicTypeToLayer(PlayerBodyPhysicType type)
        {
            // Any type without a case keeps 0, which is Unity's Default layer.
            int layer = 0;
            switch (type)
            {
                case PlayerBodyPhysicType.ServerBody:
                    layer = LayersConstants.ServerLayer;
                    break;
                case PlayerBodyPhysicType.ClientBody:
                    layer = LayersConstants.ClientLayer;
                    break;
                case PlayerBodyPhysicType.LocalBody:
                    layer = LayersConstants.LocalClientLayer;
                    break;
            }

            return layer;
        }
    }
}
