/*
 * Spawns a player piece over the network from the data's prefab at the given position with no
 * rotation. It then adds the components the data requires and hands the data to the piece.
 */
using UnityEngine;

namespace Valdalia
{
    public class PlayerPieceBodyFactory
    {
        private const string Tag = "PlayerPieceBodyFactory";
        public IPlayerPieceBody CreatePieceBody(Vector2 position, PlayerPieceBodyData bodyData)
        {
            return CreateNewPiece(position, bodyData);
        }

        private IPlayerPieceBody CreateNewPiece(Vector2 position, PlayerPieceBodyData bodyData)
        {
            var pBody = BoltNetwork.Instantiate(bodyData.Prefab, position, Quaternion.identity);
            pBody.AddPOI();
            
            bodyData.AddRequiredComponents(pBody.gameObject);
            
            var piece = pBody.gameObject.GetComponent<IPlayerPieceBody>();
            // A prefab without an IPlayerPieceBody yields null after an error is logged.
            if (ObjectExtension.IsNull(piece))
            {
                GameLogger.Error("PlayerPieceBodyFactory: CreateNewPlayerPiece NullReferenceException");
                return null;
            }

            piece.SetData(bodyData);
            return piece;
        }
    }
}
