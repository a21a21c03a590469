/*
 * Snapshots the size and position of a player's bodies at construction. It reports either their
 * plain average position or a size-weighted centre. Later changes to the bodies are not seen, so
 * fresh values need a new instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valdalia
{
    internal class PlayerCenterMassData
    {
        public float Size { get; private set; }

        public Vector2 Position { get; private set; }

        public PlayerCenterMassData(float size, Vector2 position)
        {
            Size = size;
            Position = position;
        }
    }

    public class PlayerCenterMass
    {
        private List<PlayerCenterMassData> massData = new List<PlayerCenterMassData>();

        public PlayerCenterMass(List<IPlayerBody> bodies)
        {
            foreach (var body in bodies)
            {
                massData.Add(new PlayerCenterMassData(body.Size, body.Position));
            }
        }

        public Vector2 GetCenterBodyes()
        {
            if (CheckBodyCount())
            {
                return Vector2.zero;
            }

            var positionSum = Vector2.zero;
            foreach (var bodyMassData in massData)
            {
                positionSum += bodyMassData.Position;
            }

            // Unweighted mean: bodies at (0,0) and (4,0) give (2,0).
            return (positionSum / massData.Count);
        }

        public Vector2 GetCenterMass()
        {
            if (CheckBodyCount())
            {
                return Vector2.zero;
            }

            var massPositionSum = Vector2.zero;
            var sizeSum = 0f;
            foreach (var bodyData in massData)
            {
                massPositionSum += bodyData.Position * bodyData.Size;
                sizeSum += bodyData.Size;
            }

            // Weighted by Size: sizes 1 at (0,0) and 3 at (4,0) give (12,0) / 4 = (3,0).
            return (massPositionSum / sizeSum);
        }

        /// <summary>
        /// True means the snapshot is empty; both getters then log an error and return the zero
        /// vector.
        /// </summary>
        private bool CheckBodyCount()
        {
            var isCheck = massData.Count <= 0;
            if (isCheck)
            {
                Debug.LogError("PlayerCentrMass : count body <= 0");
            }

            return isCheck;
        }
    }
}
