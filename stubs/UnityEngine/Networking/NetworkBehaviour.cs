// Stand-in for the Unity engine: the legacy networking behaviour (plain; nothing is sent).
using System;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        protected uint syncVarDirtyBits { get; private set; }

        /// <summary>
        /// Sets the bit even when the value is unchanged, unlike UNET, which compares first.
        /// </summary>
        protected void SetSyncVar<T>(T value, ref T field, uint dirtyBit)
        {
            field = value;
            syncVarDirtyBits |= dirtyBit;
        }

        public virtual int GetNetworkChannel() => 0;

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NetworkSettingsAttribute : Attribute
    {
        public int channel;
    }
}
