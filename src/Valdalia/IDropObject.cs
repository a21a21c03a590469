using UnityEngine;

namespace Valdalia
{
    public interface IDropObject : ISpawnableDataObject
    {
        Vector2 Position { get; }

        DropData DropData { get; }

        BoltEntity Enity { get; }

        void Open();

        /// <summary>
        /// -1 when no player is inside the drop.
        /// </summary>
        int GetPlayerIdWhoOpenedDrop();
    }
}
