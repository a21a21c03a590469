using UnityEngine;

namespace Valdalia
{
    public interface IPhysicalObject
    {
        IPhysicalBody PhysicalBody { get; }

        /// <summary>
        /// Every implementer is a component, so the engine's own gameObject serves.
        /// </summary>
        GameObject gameObject { get; }
    }
}
